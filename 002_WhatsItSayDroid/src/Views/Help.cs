using Android.App;
using Android.OS;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Help screen: the help text of each topic under its heading, and a banner ad.
   /// </summary>
   [Activity(Label = "Help", Icon = "@drawable/TransparentIcon")]
   public class Help : ActivityBase
   {
      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(Resource.Layout.Help);

         CreateAdView(Resource.Id.adView);
      }
   }
}
