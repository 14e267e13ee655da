using Android.App;
using MvvmCross.Droid.Views;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// The launcher: runs the Setup, then shows the app start, the board.
   /// </summary>
   [Activity(Label = "What's It Say?", Icon = "@drawable/TransparentIcon", MainLauncher = true, NoHistory = true)]
   public class SplashScreen : MvxSplashScreenActivity
   {
   }
}
