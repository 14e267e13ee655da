/*
 * Maps a stored avatar image row and gives it its own insert, update, delete, count and select
 * calls. Each call opens a short-lived SQLite connection from the DBHelper the object holds, and
 * the static overloads without a DBHelper fall back to App.DB. Setters for stored columns mark the
 * object Changed, and the select and write methods clear that flag once the object matches its
 * row. A new or deleted avatar carries AvatarID -1, which Delete treats as not stored.
 */
using SQLite.Net;
using SQLite.Net.Attributes;
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core.Models
{
    public class Avatar : DataModel
    {
        #region Data member methods...

        public const int TableID = 2;
        public const int Unknown = -1;

        /// <summary>
        /// Changed and HasImage are marked Ignore, so they exist only in memory and never become
        /// table columns.
        /// </summary>
        private bool _Changed;
        private bool _HasImage;
        private DateTime _LastUpdate = DateTime.Now;

        /// <summary>
        /// Starts at -1, the same value as Unknown, until a row supplies a real key.
        /// </summary>
        private int _AvatarID = -1;
        private byte[] _Image;

        public Avatar()
        {
            DBHelper = WhatsItSay.Core.App.DB;
        }

        public Avatar(DBHelper dbHelper)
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
        public bool HasImage
        {
            get { return _HasImage; }
            set { SetProperty(ref _HasImage, value); }
        }

        public byte[] Image
        {
            get { return _Image; }
            set
            {
                Changed = true;
                SetProperty(ref _Image, value);
                // HasImage follows the array: null or zero-length gives false, so assigning new
                // byte[0] leaves HasImage false while Changed still becomes true.
                HasImage = ((_Image != null) && (_Image.Length > 0)) ? true : false;
            }
        }

        public DateTime LastUpdate
        {
            get
            {
                return _LastUpdate;
            }
            set
            {
                Changed = true;
                SetProperty(ref _LastUpdate, value);
            }
        }

        [PrimaryKey, AutoIncrement]
        public int AvatarID
        {
            get { return _AvatarID; }
            set
            { 
                Changed = true;
                SetProperty(ref _AvatarID, value);
            }
        }
        
        public static int Count()
        {
            return Count(WhatsItSay.Core.App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<Avatar>();
        }

        public void Delete()
        {
            // An ID below zero means the object was never stored or was already deleted, so there
            // is no row to remove.
            if (AvatarID < 0)
            {
                return;
            }

            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                // Anything other than exactly one deleted row throws inside the transaction, which
                // rolls it back and leaves the local fields untouched.
                db.RunInTransaction(() =>
                {
                    if (db.Delete(this) != 1)
                    {
                        throw new Exception(string.Format("Avatar[{0}] not deleted", AvatarID));
                    }

                });
            }

            // The fields are reset only after the transaction succeeds, and because this goes
            // through the setters the now-empty object is marked Changed.
            AvatarID = -1;

            HasImage = false;
            Image = null;
            LastUpdate = DateTime.Now;
        }

        public void Insert()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    if (db.Insert(this) != 1)
                    {
                        throw new Exception(string.Format("Avatar[{0}] not inserted", AvatarID));
                    }

                    // Cleared only after exactly one row was written, so a failed insert leaves
                    // Changed as it was.
                    Changed = false;
                });
            }
        }

        public static ObservableCollection<Avatar> Select()
        {
            return Select(WhatsItSay.Core.App.DB);
        }

        public static ObservableCollection<Avatar> Select(DBHelper dbHelper)
        {
            ObservableCollection<Avatar> avatars = dbHelper.SelectObservableCollection<Avatar>();

            // Loading rows runs the property setters, which set Changed, so every loaded avatar is
            // reset to unchanged and bound to the DBHelper it came from.
            foreach (var avatar in avatars)
            {
                avatar.DBHelper = dbHelper;
                avatar.Changed = false;
            }

            return avatars;
        }

        public static Avatar SelectByAvatarID(int avatarID)
        {
            return SelectByAvatarID(WhatsItSay.Core.App.DB, avatarID);
        }

        public static Avatar SelectByAvatarID(DBHelper dbHelper, int avatarID)
        {
            // The filter is a delegate, so every avatar row is read and matched in memory, and
            // only the first match is returned.
            ObservableCollection<Avatar> avatars = dbHelper.SelectObservableCollectionWhere<Avatar>(b => b.AvatarID == avatarID);

            if (avatars.Count > 0)
            {
                avatars[0].DBHelper = dbHelper;
                avatars[0].Changed = false;
                return avatars[0];
            }
            else
            {
                // No match gives a blank avatar with AvatarID -1 rather than null, so callers test
                // the ID, not the reference.
                return new Avatar(dbHelper);
            }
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
                    {
                        // The field is written directly, so the new time is saved without raising
                        // a LastUpdate change notification.
                        _LastUpdate = DateTime.Now;
                    }

                    if (db.Update(this) != 1)
                    {
                        throw new Exception(string.Format("Avatar[{0}] not updated", AvatarID));
                    }

                    Changed = false;
                });
            }
        }

        #endregion
    }
}
