/*
 * Static "What's New?" screen: it shows its layout and creates the ad view in adView, and has no
 * other logic.
 */
using Android.App;
using Android.OS;
using Android.Widget;

using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   [Activity(Label = "What's New?", Icon = "@drawable/TransparentIcon")]
   public class WhatsNew : ActivityBase
   {
      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(Resource.Layout.WhatsNew);

         CreateAdView(Resource.Id.adView);
      }
   }
}
