using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views;

using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Base of the app's screens: gives the view model the screen's size, which sets its
   /// orientation and ad size, tells it when it is shown and left, and adds the banner ad.
   /// </summary>
   public class ActivityBase : MvxActivity
   {
      protected int ScreenWidth { get { return Resources.DisplayMetrics.WidthPixels; } }
      protected int ScreenHeight { get { return Resources.DisplayMetrics.HeightPixels; } }

      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);
         Screens.Measure(this, (ViewModel)ViewModel);
      }

      protected override void OnResume()
      {
         base.OnResume();
         ((ViewModel)ViewModel).NavigatedTo();
      }

      protected override void OnPause()
      {
         ((ViewModel)ViewModel).NavigatedFrom();
         base.OnPause();
      }

      protected void CreateAdView(int layoutId)
      {
         Screens.CreateAdView(this, (ViewModel)ViewModel, layoutId);
      }
   }

   /// <summary>
   /// ActivityBase for the screens that host support-library fragments.
   /// </summary>
   public class ActivityBaseFragmentActivity : MvxFragmentActivity
   {
      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);
         Screens.Measure(this, (ViewModel)ViewModel);
      }

      protected override void OnResume()
      {
         base.OnResume();
         ((ViewModel)ViewModel).NavigatedTo();
      }

      protected override void OnPause()
      {
         ((ViewModel)ViewModel).NavigatedFrom();
         base.OnPause();
      }

      protected void CreateAdView(int layoutId)
      {
         Screens.CreateAdView(this, (ViewModel)ViewModel, layoutId);
      }
   }

   static class Screens
   {
      /// <summary>
      /// The ad unit of the app's account, which this source does not hold.
      /// </summary>
      const string AdUnitId = "ad-unit-id";

      internal static void Measure(Activity activity, ViewModel viewModel)
      {
         viewModel.ScreenWidth = activity.Resources.DisplayMetrics.WidthPixels;
         viewModel.ScreenHeight = activity.Resources.DisplayMetrics.HeightPixels;
         activity.RequestedOrientation = viewModel.Landscape ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
      }

      /// <summary>
      /// Adds a banner, leaderboard or large banner to the layout, as the view model's ad flags say.
      /// </summary>
      internal static void CreateAdView(Activity activity, ViewModel viewModel, int layoutId)
      {
         if (viewModel.DisableAds)
            return;
         AdView adView = new AdView(activity)
         {
            AdSize = viewModel.BigAdsVisible ? AdSize.Leaderboard : viewModel.SmallAdsVisible ? AdSize.LargeBanner : AdSize.Banner,
            AdUnitId = AdUnitId
         };
         activity.FindViewById<LinearLayout>(layoutId).AddView(adView);
         adView.LoadAd(new AdRequest.Builder().Build());
      }
   }
}
