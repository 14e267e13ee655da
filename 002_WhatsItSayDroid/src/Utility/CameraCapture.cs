using System;
using Android.App;
using Android.Content;
using Android.Provider;

namespace WhatsItSay.Droid.Utility
{
    /// <summary>
    /// Has the phone's camera take a picture into a file of the app's, then reads it in.
    /// </summary>
    public class CameraCapture : IDisposable
    {
        Java.IO.File _File;

        public byte[] Photo { get; private set; }

        public void DispatchTakePictureIntent(Activity activity, int requestCode)
        {
            _File = new Java.IO.File(activity.FilesDir, "CameraCapture.jpg");

            Intent intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_File));
            activity.StartActivityForResult(intent, requestCode);
        }

        public void LoadPicture()
        {
            Photo = (_File != null && _File.Exists()) ? System.IO.File.ReadAllBytes(_File.AbsolutePath) : null;
        }

        /// <summary>
        /// Deletes the picture file and forgets the picture.
        /// </summary>
        public void Dispose()
        {
            _File?.Delete();
            _File = null;
            Photo = null;
        }
    }
}
