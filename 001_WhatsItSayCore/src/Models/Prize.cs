/*
 * Keeps a prize record (text, category ID, optional image, last-update time) and saves it to its
 * SQLite table through SQLite.Net. Reads go through a DBHelper, which defaults to App.DB.
 * Single-row writes open a connection from the object's DBHelper and run one transaction that must
 * affect exactly one row or throw. Loaded prizes are trimmed, bound to the helper they came from,
 * and marked unchanged, so Changed later means the object was edited since it was read.
 */
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace WhatsItSay.Core.Models
{
    public class Prize : DataModel
    {
        private bool _Changed;
        private int _CategoryID = Unknown;
        private DateTime _LastUpdate = DateTime.Now;
        private bool _HasImage;
        private byte[] _Image;
        private int _PrizeID = Unknown;
        private string _Text = "";
        public const int TableID = 2;
        /// <summary>
        /// Marks PrizeID and CategoryID as not set; Delete skips any negative PrizeID.
        /// </summary>
        public const int Unknown = -1;

        /// <summary>
        /// Binds the prize to App.DB; the overload below binds it to the given helper, which
        /// Insert, Update and Delete then use for their connections.
        /// </summary>
        public Prize()
        {
            DBHelper = App.DB;
        }

        public Prize(DBHelper dbHelper)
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
                // Unlike Player, this marks the prize changed even when the same timestamp is
                // assigned again.
                Changed = true;
                SetProperty(ref _LastUpdate, value);
            }
        }

        /// <summary>
        /// New prizes start at Unknown (-1); the AutoIncrement key lets the database assign the
        /// real value on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int PrizeID
        {
            get { return _PrizeID; }
            set
            {
                Changed = true;
                SetProperty(ref _PrizeID, value);
            }
        }

        public string Text
        {
            get { return _Text; }
            set
            {
                Changed = true;
                // Text is stored trimmed, and a null value throws here.
                SetProperty(ref _Text, value.Trim());
            }
        }

        public static int Count()
        {
            return Count(App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<Prize>();
        }

        /// <summary>
        /// After the row is removed, the object is reset through its setters to an unsaved state
        /// with both IDs Unknown, which leaves Changed true.
        /// </summary>
        public void Delete()
        {
            if (PrizeID < 0)
                return;

            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Exactly one row must be removed; any other count throws, and the reset below
                    // does not run.
                    if (db.Delete(this) != 1)
                        throw new Exception(string.Format("Prize[{0}] not deleted", Text));
                });
            }

            PrizeID = Unknown;
            CategoryID = Unknown;
            HasImage = false;
            Image = null;
            LastUpdate = DateTime.Now;
            Text = "";
        }

        public void Insert()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    if (db.Insert(this) != 1)
                        throw new Exception(string.Format("Prize[{0}] not inserted", Text));
                    Changed = false;
                });
            }
        }

        public static ObservableCollection<Prize> Select()
        {
            return Select(App.DB);
        }

        public static ObservableCollection<Prize> Select(DBHelper dbHelper)
        {
            // No ordering is asked for. Each prize is marked unchanged only after the Text setter,
            // which itself sets Changed.
            var list = dbHelper.SelectObservableCollection<Prize>();
            foreach (var p in list)
            {
                p.Text = p.Text.Trim();
                p.DBHelper = dbHelper;
                p.Changed = false;
            }
            return list;
        }

        public static Prize SelectByPrizeID(int sayingID)
        {
            return SelectByPrizeID(App.DB, sayingID);
        }

        public static Prize SelectByPrizeID(DBHelper dbHelper, int sayingID)
        {
            var student = dbHelper.SelectObservableCollectionWhere<Prize>(b => b.PrizeID == sayingID);
            // When no row matches, a new Prize with PrizeID Unknown is returned rather than null.
            if (student.Count > 0)
            {
                student[0].Text = student[0].Text.Trim();
                student[0].DBHelper = dbHelper;
                student[0].Changed = false;
                return student[0];
            }
            else
                return new Prize(dbHelper);
        }

        public static Prize SelectByText(string text)
        {
            return SelectByText(App.DB, text);
        }

        public static Prize SelectByText(DBHelper dbHelper, string text)
        {
            // Exact comparison: unlike Player.SelectByName, case and surrounding spaces must
            // match, and the stored Text is not trimmed again after loading.
            var list = dbHelper.SelectObservableCollectionWhere<Prize>(t => t.Text == text);
            if (list.Count > 0)
            {
                list[0].DBHelper = dbHelper;
                list[0].Changed = false;
                return list[0];
            }
            else
                return new Prize(dbHelper);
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
                        throw new Exception(string.Format("Prize[{0}] not updated", Text));
                    Changed = false;
                });
            }
        }
    }
}
