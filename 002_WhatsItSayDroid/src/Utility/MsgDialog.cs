/*
 * Static helpers that build and show an Android AlertDialog in one call. Each helper sets the
 * message and title, turns off cancelling, attaches the caller's handlers to fixed English button
 * labels, then creates and shows the dialog. The dialog can be closed only through its buttons, so
 * one of the supplied handlers decides what happens next.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace WhatsItSay.Droid.Utility
{
    public class MsgDialog
    {
        /// <summary>
        /// These labels are the button captions; the methods below show no other text on their
        /// buttons.
        /// </summary>
        public const string Browse = "Browse";
        public const string Camera = "Camera";
        public const string Cancel = "Cancel";
        public const string Choose = "Choose";
        public const string No = "No";
        public const string OK = "OK";
        public const string Yes = "Yes";

        public static void Info(Context context, string content, string title, EventHandler<DialogClickEventArgs> okHandler)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetMessage(content);
            builder.SetTitle(title);
            // With cancelling off, Back or a tap outside the dialog does not dismiss it, so the
            // user must press a button.
            builder.SetCancelable(false);
            // OK is the only button, so okHandler is the only handler that can run.
            builder.SetPositiveButton(OK, okHandler);
            AlertDialog alert = builder.Create();
            alert.Show();
        }

        public static void OKCancel(Context context, string content, string title, EventHandler<DialogClickEventArgs> okHandler, EventHandler<DialogClickEventArgs> cancelHandler)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetMessage(content);
            builder.SetTitle(title);
            builder.SetCancelable(false);
            builder.SetPositiveButton(OK, okHandler);
            builder.SetNegativeButton(Cancel, cancelHandler);
            AlertDialog alert = builder.Create();
            alert.Show();
        }

        public static void YesNo(Context context, string content, string title, EventHandler<DialogClickEventArgs> yesHandler, EventHandler<DialogClickEventArgs>  noHandler)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetMessage(content);
            builder.SetTitle(title);
            builder.SetCancelable(false);
            // Yes goes on the positive button and No on the negative one, so Android places each
            // of them by its role.
            builder.SetPositiveButton(Yes, yesHandler);
            builder.SetNegativeButton(No, noHandler);
            AlertDialog alert = builder.Create();
            alert.Show();
        }

        public static void BrowseCameraChoose(Context context, string content, string title, EventHandler<DialogClickEventArgs> browseHandler, EventHandler<DialogClickEventArgs> cameraHandler, EventHandler<DialogClickEventArgs> chooseHandler)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetMessage(content);
            builder.SetTitle(title);
            builder.SetCancelable(false);
            // This dialog uses all three button roles: Browse is positive, Camera is negative, and
            // Choose is neutral. Each handler fires only for its own label.
            builder.SetPositiveButton(Browse, browseHandler);
            builder.SetNegativeButton(Camera, cameraHandler);
            builder.SetNeutralButton(Choose, chooseHandler);
            AlertDialog alert = builder.Create();
            alert.Show();
        }
    }

}
