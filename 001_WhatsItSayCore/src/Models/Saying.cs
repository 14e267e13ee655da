/*
 * Keeps a saying record (text, category ID, level, use count, optional image, last-update time)
 * and saves it to its SQLite table through SQLite.Net. Reads go through a DBHelper, which defaults
 * to App.DB; the use-count query picks sayings used a given number of times. Insert, Update and
 * Delete open their own connection from the object's DBHelper and run one transaction that must
 * affect exactly one row or throw. Loaded sayings have Text trimmed and Changed cleared, so
 * Changed later means the object was edited since it was read.
 */
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace WhatsItSay.Core.Models
{
    public class Saying : DataModel
    {
        public const int TableID = 2;
        /// <summary>
        /// Marks SayingID and CategoryID as not set; Delete skips any negative SayingID.
        /// </summary>
        public const int Unknown = -1;

        private bool _Changed;
        private int _CategoryID = Unknown;
        private DateTime _LastUpdate = DateTime.Now;
        private int _Level = 1;
        private bool _HasImage;
        private byte[] _Image;
        private int _SayingID = Unknown;
        private string _Text = "";
        private int _UseCount = 0;

        /// <summary>
        /// Binds the saying to App.DB; the overload below binds it to the given helper, which
        /// Insert, Update and Delete then use for their connections.
        /// </summary>
        public Saying()
        {
            DBHelper = App.DB;
        }

        public Saying(DBHelper dbHelper)
        {
            DBHelper = dbHelper;
        }

        public int CategoryID
        {
            get { return _CategoryID; }
            set
            {
                Changed = true;
                SetProperty(ref _CategoryID, value);
            }
        }

        [Ignore]
        public bool Changed
        {
            get { return _Changed; }
            set { SetProperty(ref _Changed, value); }
        }

        [Ignore]
        public bool HasImage
        {
            get { return _HasImage; }
            set { SetProperty(ref _HasImage, value); }
        }

        public byte[] Image
        {
            get
            {
                return _Image;
            }
            set
            {
                Changed = true;
                SetProperty(ref _Image, value);
                // HasImage follows the new value: null or a zero-length array gives false, any
                // other array true.
                HasImage = ((_Image == null) || (_Image.Length == 0)) ? false : true;
            }
        }

        public DateTime LastUpdate
        {
            get { return _LastUpdate; }
            set
            {
                Changed = true;
                SetProperty(ref _LastUpdate, value);
            }
        }

        public int Level
        {
            get { return _Level; }
            set
            {
                Changed = true;
                SetProperty(ref _Level, value);
            }
        }

        public string Text
        {
            get { return _Text; }
            set
            {
                Changed = true;
                // Unlike Prize.Text, the value is stored as given; the select methods trim it
                // after loading.
                SetProperty(ref _Text, value);
            }
        }

        /// <summary>
        /// New sayings start at Unknown (-1); the AutoIncrement key lets the database assign the
        /// real value on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int SayingID
        {
            get { return _SayingID; }
            set
            {
                Changed = true;
                SetProperty(ref _SayingID, value);
            }
        }

        public int UseCount
        {
            get { return _UseCount; }
            set
            {
                Changed = true;
                SetProperty(ref _UseCount, value);
            }
        }

        public static int Count()
        {
            return Count(App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<Saying>();
        }

        /// <summary>
        /// After the row is removed, the object returns to the constructor defaults (Level 1,
        /// UseCount 0, IDs Unknown) through setters, so Changed ends true.
        /// </summary>
        public void Delete()
        {
            if (SayingID < 0)
                return;

            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Exactly one row must be removed; any other count throws, and the reset below
                    // does not run.
                    if (db.Delete(this) != 1)
                        throw new Exception(string.Format("Saying[{0}] not deleted", Text));
                });
            }

            SayingID = Unknown;
            CategoryID = Unknown;
            HasImage = false;
            Image = null;
            LastUpdate = System.DateTime.Now;
            Level = 1;
            Text = "";
            UseCount = 0;
        }

        public void Insert()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    if (db.Insert(this) != 1)
                        throw new Exception(string.Format("Saying[{0}] not inserted", Text));
                    // Changed is cleared only once the insert reports one row.
                    Changed = false;
                });
            }
        }

        public static ObservableCollection<Saying> Select()
        {
            return Select(App.DB);
        }

        public static ObservableCollection<Saying> Select(DBHelper dbHelper)
        {
            // No ordering is asked for. Each saying is marked unchanged only after the Text
            // setter, which itself sets Changed.
            var list = dbHelper.SelectObservableCollection<Saying>();
            foreach (var p in list)
            {
                p.Text = p.Text.Trim();
                p.DBHelper = dbHelper;
                p.Changed = false;
            }
            return list;
        }

        public static ObservableCollection<Saying> SelectByUseCount(int useCount)
        {
            return SelectByUseCount(App.DB, useCount);
        }

        public static ObservableCollection<Saying> SelectByUseCount(DBHelper dbHelper, int useCount)
        {
            // Exact match on UseCount, so passing 0 returns every saying not yet counted; the
            // result is an empty collection when none match.
            var list = dbHelper.SelectObservableCollectionWhere<Saying>(s => s.UseCount == useCount);
            foreach (var p in list)
            {
                p.Text = p.Text.Trim();
                p.DBHelper = dbHelper;
                p.Changed = false;
            }
            return list;
        }

        public static Saying SelectBySayingID(int sayingID)
        {
            return SelectBySayingID(App.DB, sayingID);
        }

        public static Saying SelectBySayingID(DBHelper dbHelper, int sayingID)
        {
            var student = dbHelper.SelectObservableCollectionWhere<Saying>(b => b.SayingID == sayingID);
            // When no row matches, a new Saying with SayingID Unknown is returned rather than
            // null.
            if (student.Count > 0)
            {
                student[0].Text = student[0].Text.Trim();
                student[0].DBHelper = dbHelper;
                student[0].Changed = false;
                return student[0];
            }
            else
                return new Saying(dbHelper);
        }

        public override string ToString()
        {
            return Text;
        }

        public void Update()
        {
            Update(true);
        }

        public void Update(bool adjustLastUpdate)
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Sets the field directly, which stamps the current time without the
                    // LastUpdate setter; passing false keeps the existing timestamp.
                    if (adjustLastUpdate)
                        _LastUpdate = DateTime.Now;
                    if (db.Update(this) != 1)
                        throw new Exception(string.Format("Saying[{0}] not updated", Text));
                    Changed = false;
                });
            }
        }
    }
}
