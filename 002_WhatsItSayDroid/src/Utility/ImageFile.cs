using Android.App;
using Android.Content;

namespace WhatsItSay.Droid.Utility
{
    /// <summary>
    /// Has the phone's file picker choose a picture, then reads it in.
    /// </summary>
    public class ImageFile
    {
        public byte[] Photo { get; private set; }

        public void DispatchGetFileIntent(Activity activity, int requestCode)
        {
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");
            activity.StartActivityForResult(intent, requestCode);
        }

        public void LoadPicture(Context context, Intent data)
        {
            Photo = System.IO.File.ReadAllBytes(data.Data.Path);
        }
    }
}
