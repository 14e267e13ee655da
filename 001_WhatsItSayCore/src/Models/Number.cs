/*
 * Maps a row of integer values with an optional image to a SQLite table and tracks unsaved edits
 * in a Changed flag. Setters for the stored columns raise Changed, while Insert and Update clear
 * it and the Select methods reset it on loaded rows. Each instance holds the DBHelper it was
 * created or loaded with, and every write opens its own connection from that helper's platform and
 * path inside a transaction. Static overloads without a helper fall back to App.DB.
 */
using SQLite.Net.Attributes;
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core.Models
{
    public class Number : DataModel
    {
        #region Data Members

        private bool _Changed;
        private bool _HasImage;
        private byte[] _Image;
        private DateTime _LastUpdate = DateTime.Now; // default
        /// <summary>
        /// Unknown marks an instance not yet backed by a row; Delete relies on it being negative.
        /// </summary>
        private int _NumberID = Unknown;
        private int _Value;

        public const int TableID = 2;

        public const int Unknown = -1;

        #endregion Data Members

        #region Construtor

        public Number()
        {
            DBHelper = App.DB;
        }

        public Number(DBHelper dbHelper)
        {
            DBHelper = dbHelper;
        }

        #endregion Construtor

        #region Properties

        /// <summary>
        /// Ignored columns are not stored, so Changed and HasImage exist only in memory.
        /// </summary>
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
            get { return _Image; }
            // Changed is raised even when the same array is assigned again, unlike the other
            // setters, which compare first.
            set
            {
                Changed = true;
                SetProperty(ref _Image, value);
                // HasImage follows the new value, so a null or zero-length array gives false and a
                // 3-byte array gives true.
                HasImage = _Image != null && _Image.Length > 0;
            }
        }

        public DateTime LastUpdate
        {
            get { return _LastUpdate; }
            set
            {
                if (_LastUpdate != value)
                {
                    Changed = true;
                    SetProperty(ref _LastUpdate, value);
                }
            }
        }

        /// <summary>
        /// SQLite assigns the key on insert, so a new instance keeps Unknown until Insert succeeds.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int NumberID
        {
            get { return _NumberID; }
            set
            {
                if (!_NumberID.Equals(value))
                {
                    Changed = true;
                    SetProperty(ref _NumberID, value);
                }
            }
        }

        public int Value
        {
            get { return _Value; }
            set
            {
                if (!_Value.Equals(value))
                {
                    Changed = true;
                    SetProperty(ref _Value, value);
                }
            }
        }

        #endregion Properties

        #region Methods

        public static int Count()
        {
            return Count(App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<Number>();
        }

        public void Delete()
        {
            // An instance with NumberID Unknown has no row, so nothing is deleted and its fields
            // are left as they are.
            if (NumberID < 0) return;
            using (var db = new SQLite.Net.SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Any count other than one throws inside the transaction, which rolls it back
                    // and skips the field reset below.
                    if (db.Delete(this) != 1)
                    {
                        throw new Exception(string.Format(@"Number[{0}] not deleted", Value));
                    }
                });
            }
            // Resetting through the setters leaves Changed true, since Image is cleared even when
            // already null.
            NumberID = Unknown; // no longer points to database
            HasImage = false;
            Image = null;
            LastUpdate = DateTime.Now;
            Value = 0;
        }

        public void Insert()
        {
            using (var db = new SQLite.Net.SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    if (db.Insert(this) != 1)
                    {
                        throw new Exception(string.Format(@"Number[{0}] not inserted", Value));
                    }
                    // Cleared only after the row count is confirmed, so a failed insert leaves
                    // Changed as it was.
                    Changed = false;
                });
            }
        }

        [Ignore]
        static public bool PhotoImageEnabled { get; set; }

        public static ObservableCollection<Number> Select()
        {
            return Select(App.DB);
        }

        public static ObservableCollection<Number> Select(DBHelper dbHelper)
        {
            // Loaded rows get this helper and a cleared Changed flag, so they start out unmodified
            // and write back through the same database.
            ObservableCollection<Number> numbers = dbHelper.SelectObservableCollection<Number>();
            foreach (Number number in numbers)
            {
                number.DBHelper = dbHelper;
                number.Changed = false;
            }
            return numbers;
        }

        public static Number SelectByNumberID(int numberID)
        {
            return SelectByNumberID(App.DB, numberID);
        }

        public static Number SelectByNumberID(DBHelper dbHelper, int numberID)
        {
            ObservableCollection<Number> numbers = dbHelper.SelectObservableCollectionWhere<Number>(b => b.NumberID == numberID);
            // A missing ID yields a fresh instance with NumberID Unknown rather than null, so
            // callers test NumberID instead of checking for null.
            if (numbers.Count > 0)
            {
                numbers[0].DBHelper = dbHelper;
                numbers[0].Changed = false;
                return numbers[0];
            }
            else
            {
                return new Number(dbHelper);
            }
        }

        public static Number SelectByValue(int value)
        {
            return SelectByValue(App.DB, value);
        }

        public static Number SelectByValue(DBHelper dbHelper, int value)
        {
            // If several rows share the value, only the first one returned is used.
            ObservableCollection<Number> numbers = dbHelper.SelectObservableCollectionWhere<Number>(t => t.Value == value);
            if (numbers.Count > 0)
            {
                numbers[0].DBHelper = dbHelper;
                numbers[0].Changed = false;
                return numbers[0];
            }
            else
            {
                return new Number(dbHelper);
            }
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public void Update()
        {
            Update(true); // default to adjust LastUpdate
        }

        public void Update(bool adjustLastUpdate)
        {
            using (var db = new SQLite.Net.SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    if (adjustLastUpdate)
                    {
                        // Writing the field directly skips the setter, so the new time is saved
                        // without raising Changed just before it is cleared.
                        _LastUpdate = DateTime.Now;
                    }
                    if (db.Update(this) != 1)
                    {
                        throw new Exception(string.Format(@"Number[{0}] not updated", Value));
                    }
                    Changed = false;
                });
            }
        }

        #endregion Methods
    }
}
