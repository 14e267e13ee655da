using Android.App;
using Android.OS;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Database screen: the row count of each table and the database version, and a banner ad.
   /// </summary>
   [Activity(Label = "Database", Icon = "@drawable/TransparentIcon")]
   public class Database : ActivityBase
   {
      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(Resource.Layout.Database);

         CreateAdView(Resource.Id.adView);
      }
   }
}
