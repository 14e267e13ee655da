/*
 * Holds one player's stored profile (name, type, level, percentages, image) along with in-memory
 * game state such as scores, and saves it to a SQLite table through SQLite.Net. Setters go through
 * the DataModel SetProperty helper, and most stored ones also set Changed; members tagged Ignore
 * are not table columns. The static Select and Count methods read through a DBHelper, which
 * defaults to App.DB, and clear Changed on each loaded player. Insert, Update and Delete each open
 * their own connection from the object's DBHelper Platform and Path, and run one transaction that
 * must affect exactly one row or throw.
 */
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace WhatsItSay.Core.Models
{
    public class Player : DataModel
    {
        public const int TableID = 2;
        /// <summary>
        /// Marks a PlayerID with no database row, both before insert and after Delete; Delete does
        /// nothing for any negative ID.
        /// </summary>
        public const int Unknown = -1;

        /// <summary>
        /// Set by most stored-property setters and cleared after a successful Insert or Update and
        /// after each load in the Select methods; not a table column.
        /// </summary>
        private bool _Changed;
        private DateTime _LastUpdate = DateTime.Now;
        private int _Level = 1;
        private int _GameScore = 0;
        private bool _HasImage;
        private byte[] _Image;
        private bool _IsActive;
        private int _LevelPoints = 0;
        private double _MemoryPercentage;
        private string _Name = "";
        private int _PlayerID  = Unknown;
        private string _PossessiveName = "";
        private double _SayingPercentage = 0;
        private int _Score;
        private int _Type = 0;  // human

        /// <summary>
        /// Binds the player to App.DB; the overload below binds it to the given helper, which
        /// Insert, Update and Delete then use for their connections.
        /// </summary>
        public Player()
        {
            DBHelper = App.DB;
        }

        public Player(DBHelper dbHelper)
        {
            DBHelper = dbHelper;
        }

        [Ignore]
        public bool Changed
        {
            get { return _Changed; }
            set { SetProperty(ref _Changed, value); }
        }

        [Ignore]
        public int GameScore
        {
            get { return _GameScore; }
            set { SetProperty(ref _GameScore, value); }
        }

        [Ignore]
        public bool HasImage
        {
            get { return _HasImage; }
            set { SetProperty(ref _HasImage, value); }
        }

        [Ignore]
        public bool IsActive
        {
            get { return _IsActive; }
            set { SetProperty(ref _IsActive, value); }
        }

        [Ignore]
        public bool IsHuman
        {
            get { return _IsHuman; }
            // Writes _Type directly rather than through Type, so it neither sets Changed nor
            // re-enters the Type setter; false makes _Type 1.
            set
            {
                SetProperty(ref _IsHuman, value);
                _Type = _IsHuman ? 0 : 1;
            }
        }
        private bool _IsHuman = false;

        [Ignore]
        public bool IsRobot
        {
            get { return _IsRobot; }
            // Mirror of IsHuman: true makes _Type 1 and false makes it 0, again without setting
            // Changed.
            set
            {
                SetProperty(ref _IsRobot, value);
                _Type = _IsRobot ? 1 : 0;
            }
        }
        private bool _IsRobot = false;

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
                // Only a different timestamp marks the player changed, so assigning the same value
                // leaves Changed as it was.
                if (_LastUpdate != value)
                {
                    Changed = true;
                    SetProperty(ref _LastUpdate, value);
                }
            }
        }

        [Ignore]
        public int Score
        {
            get { return _Score; }
            set { SetProperty(ref _Score, value); }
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

        public int LevelPoints
        {
            get { return _LevelPoints; }
            set
            {
                Changed = true;
                SetProperty(ref _LevelPoints, value);
            }
        }

        public double MemoryPercentage
        {
            get { return _MemoryPercentage; }
            set
            {
                Changed = true;
                SetProperty(ref _MemoryPercentage, value);
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                Changed = true;
                // Name is stored trimmed, and a null value throws here.
                SetProperty(ref _Name, value.Trim());
                // A name ending in s in any case gets a bare apostrophe, so "James" gives "James'"
                // and "Ann" gives "Ann's". PossessiveName is not stored, so it is rebuilt here
                // each time Name is set.
                PossessiveName = (_Name.ToLower ().Trim().EndsWith("s"))
                    ? _Name.Trim() + "'" : _Name.Trim() + "'s";
            }
        }

        /// <summary>
        /// New players start at Unknown (-1); the AutoIncrement key lets the database assign the
        /// real value on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int PlayerID
        {
            get { return _PlayerID; }
            set
            {
                Changed = true;
                SetProperty(ref _PlayerID, value);
            }
        }

        [Ignore]
        public string PossessiveName
        {
            get { return _PossessiveName; }
            set
            {
                Changed = true;
                SetProperty(ref _PossessiveName, value);
            }
        }

        public double SayingPercentage
        {
            get { return _SayingPercentage; }
            set
            {
                Changed = true;
                SetProperty(ref _SayingPercentage, value);
            }
        }

        public int Type
        {
            get { return _Type; }
            set
            {
                Changed = true;
                SetProperty(ref _Type, value);
                // Type 0 means human and 1 robot. Tracing these two setters: 0 ends with _Type 0
                // and 1 with _Type 1, while any other value, such as 2, first becomes 1 through
                // IsHuman and then 0 through IsRobot.
                IsHuman = _Type == 0;
                IsRobot = _Type == 1;
            }
        }

        public static int Count()
        {
            return Count(App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<Player>();
        }

        /// <summary>
        /// After the row is removed, the object is reset to an unsaved state through its setters,
        /// so Changed ends true and PossessiveName becomes "'s" from the empty name.
        /// </summary>
        public void Delete()
        {
            if (PlayerID < 0)
                return;

            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Exactly one row must be removed; any other count throws inside the
                    // transaction, and the reset below does not run.
                    if (db.Delete(this) != 1)
                        throw new Exception(string.Format("Player[{0}] not deleted", Name));
                });
            }

            PlayerID = Unknown;
            Name = "";
            HasImage = false;
            Image = null;
            LastUpdate = DateTime.Now;
            MemoryPercentage = 0;
            SayingPercentage = 0;
        }

        public void Insert()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Changed is cleared only after the insert reports one row, so a failed insert
                    // leaves Changed as it was.
                    if (db.Insert(this) != 1)
                        throw new Exception(string.Format("Player[{0}] not inserted", Name));
                    Changed = false;
                });
            }
        }

        /// <summary>
        /// Compares names without regard to case against every player loaded through App.DB, and
        /// skips the record with this PlayerID. Renaming a player to "ann" when "Ann" has the same
        /// ID stays unique; a match under another ID returns false.
        /// </summary>
        public bool NameIsUnique()
        {
            var isUnique = true;    // default
            var list = Select();
            foreach (var p in list)
            {
                if ((p.Name.ToLower() == Name.ToLower()) && (p.PlayerID != PlayerID))
                {
                    isUnique = false;
                    break;
                }
            }
            return isUnique;
        }

        public static ObservableCollection<Player> Select()
        {
            return Select(App.DB);
        }

        public static ObservableCollection<Player> Select(DBHelper dbHelper)
        {
            // Rows come back sorted by Name. Each one is trimmed and bound to the helper it came
            // from, and only then marked unchanged, because the Name setter sets Changed.
            var list = dbHelper.SelectObservableCollectionOrderBy<Player>(p => p.Name);
            foreach (var p in list)
            {
                p.Name = p.Name.Trim();
                p.DBHelper = dbHelper;
                p.Changed = false;
            }
            return list;
        }

        public static Player SelectByPlayerID(int sayingID)
        {
            return SelectByPlayerID(App.DB, sayingID);
        }

        public static Player SelectByPlayerID(DBHelper dbHelper, int sayingID)
        {
            var player = dbHelper.SelectObservableCollectionWhere<Player>(b => b.PlayerID == sayingID);
            // When no row matches, a new Player with PlayerID Unknown is returned rather than
            // null, so callers check PlayerID.
            if (player.Count > 0)
            {
                player[0].Name = player[0].Name.Trim();
                player[0].DBHelper = dbHelper;
                player[0].Changed = false;
                return player[0];
            }
            else
                return new Player(dbHelper);
        }

        public static Player SelectByName(string name)
        {
            return SelectByName(App.DB, name);
        }

        public static Player SelectByName(DBHelper dbHelper, string name)
        {
            // Matching ignores case and surrounding spaces on both sides, so " bob" finds a stored
            // "Bob"; if several rows match, only the first is returned.
            var list = dbHelper.SelectObservableCollectionWhere<Player>(t => t.Name.Trim().ToUpper() == name.Trim().ToUpper());
            if (list.Count > 0)
            {
                list[0].DBHelper = dbHelper;
                list[0].Changed = false;
                return list[0];
            }
            else
                return new Player(dbHelper);
        }

        public override string ToString()
        {
            return Name;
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
                    if (adjustLastUpdate)
                        _LastUpdate = DateTime.Now;
                    if (db.Update(this) != 1)
                        throw new Exception(string.Format("Player[{0}] not updated", Name));
                    Changed = false;
                });
            }
        }
    }
}
