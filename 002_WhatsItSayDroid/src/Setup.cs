using System.IO;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using SQLite.Net;
using SQLite.Net.Platform.XamarinAndroid;
using WhatsItSay.Core;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Droid
{
    /// <summary>
    /// The app's start: MvvmCross runs it once, from the splash screen.
    /// </summary>
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        /// <summary>
        /// App.DB is the data folder's database; a missing one is made from the seed script in
        /// Assets, and then the schema changes are applied.
        /// </summary>
        protected override IMvxApplication CreateApp()
        {
            string folder = ApplicationContext.FilesDir.AbsolutePath;
            if (!File.Exists(Path.Combine(folder, App.DATABASE_NAME)))
            {
                using (var reader = new StreamReader(ApplicationContext.Assets.Open("WhatsItSay.sql")))
                using (var db = new SQLiteConnection(new SQLitePlatformAndroid(), Path.Combine(folder, App.DATABASE_NAME)))
                {
                    string seed = reader.ReadToEnd();
                    db.RunInTransaction(() => db.Execute(seed));
                }
            }
            App.DB = new DBHelper(new SQLitePlatformAndroid(), folder, App.DATABASE_NAME);
            App.DB.ApplySchemaChanges(App.DB);
            return new App();
        }
    }
}
