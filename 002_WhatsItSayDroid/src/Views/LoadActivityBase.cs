using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using WhatsItSay.Droid.Utility;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Base of the screens that load new records: Browse picks the record's picture from a file,
   /// Save stores the record and starts a fresh one.
   /// </summary>
   public abstract class LoadActivityBase : ActivityBase
   {
      ImageFile _ImageFile;

      protected abstract int LayoutId { get; }

      protected abstract byte[] Image { get; set; }

      protected abstract void Insert();

      protected abstract void NewRecord();

      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(LayoutId);

         CreateAdView(Resource.Id.adView);

         FindViewById<Button>(Resource.Id.browseButton).Click += BrowseButton_Click;
         FindViewById<Button>(Resource.Id.saveButton).Click += SaveButton_Click;
      }

      protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
      {
         // The request code 101 must match the one passed in BrowseButton_Click.
         if ((requestCode == 101) && (resultCode == Result.Ok))
         {
            try
            {
               _ImageFile.LoadPicture(this, data);

               Image = _ImageFile.Photo;
            }
            catch (System.Exception)
            {
            }
         }
      }

      void BrowseButton_Click(object sender, System.EventArgs e)
      {
         _ImageFile = new ImageFile();

         _ImageFile.DispatchGetFileIntent(this, 101);
      }

      void SaveButton_Click(object sender, System.EventArgs e)
      {
         try
         {
            Insert();

            Toast.MakeText(this, "Saved", ToastLength.Short).Show();

            NewRecord();
         }
         catch (System.Exception ex)
         {
            MsgDialog.Info(this, ex.Message, "Error", (s1, e1) => { });
         }
      }
   }
}
