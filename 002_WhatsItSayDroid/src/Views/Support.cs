using Android.App;
using Android.OS;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Support screen: the app's name, support contact and legal notice, and a banner ad.
   /// </summary>
   [Activity(Label = "Support", Icon = "@drawable/TransparentIcon")]
   public class Support : ActivityBase
   {
      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(Resource.Layout.Support);

         CreateAdView(Resource.Id.adView);
      }
   }
}
