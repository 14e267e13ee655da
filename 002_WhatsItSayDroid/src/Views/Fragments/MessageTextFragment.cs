/*
 * Modal fragment on the board that shows the view model's message text with an OK button. OK
 * raises MessageAcknowledged, which TheBoard routes to the view model.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;

using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views.Fragments
{
   public class MessageTextFragment : MvxFragment
   {
      /// <summary>
      /// ViewModel must be a TheBoardViewModel set before the view is created, because OnCreateView
      /// casts it.
      /// </summary>
      TheBoardViewModel _ViewModel;

      TextView _MessageTextView;
      Button _OKButton;

      public event EventHandler MessageAcknowledged;

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View view = base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.MessageText, null);

         _ViewModel = (TheBoardViewModel)ViewModel;

         _MessageTextView = rootView.FindViewById<TextView>(Resource.Id.messageTextTextView);
         // The text is copied once, when the view is created, so a later change to MessageText
         // does not update this view.
         _MessageTextView.Text = _ViewModel.MessageText;

         _OKButton = rootView.FindViewById<Button>(Resource.Id.okButton);
         _OKButton.Click += OKButton_Click;

         return rootView;
      }

      void OKButton_Click(object sender, EventArgs e)
      {   
         // The null check covers the case where no listener is attached; clicking OK then does
         // nothing.
         if (MessageAcknowledged != null)
         {
            MessageAcknowledged(this, EventArgs.Empty);
         }
      }
   }
}
