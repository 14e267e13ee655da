using Android.App;
using Android.OS;
using Android.Widget;

using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Tools screen: its layout and a banner ad, with nothing else to wire up.
   /// </summary>
   [Activity(Label = "Tools", Icon = "@drawable/TransparentIcon")]
   public class Tools : ActivityBase
   {      
      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

#if DEBUG
         // Debug builds show the tools for the game's data.
         ((ToolsViewModel)ViewModel).IsDebug = true;
#endif

         SetContentView(Resource.Layout.Tools);

         CreateAdView(Resource.Id.adView);
      }
   }
}
