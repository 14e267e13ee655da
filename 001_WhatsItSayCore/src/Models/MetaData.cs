/*
 * Stores named text values as rows, such as the SCHEMA version row that DBHelper reads, and gives
 * them their own insert, update, delete, count and select calls. Each call opens a short-lived
 * SQLite connection through the object's DBHelper and wraps the work in a transaction. The static
 * overloads without a DBHelper fall back to App.DB. Setters raise a change notification only when
 * the value actually differs, and unlike Avatar there is no Changed flag.
 */
using SQLite.Net;
using SQLite.Net.Attributes;
using System;
using System.Collections.ObjectModel;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core.Models
{
    public class MetaData : DataModel
    {
        #region Data member methods...

        public const int TableID = 6;
        public const int Unknown = -1;

        /// <summary>
        /// Name and Value start as empty strings and the key as -1 until a row is loaded or
        /// inserted.
        /// </summary>
        private string _Name = "";
        private DateTime _LastUpdate = DateTime.Now;
        private int _MetaDataID = -1;
        private string _Value = "";

        public MetaData()
        {
            DBHelper = WhatsItSay.Core.App.DB;
        }

        public MetaData(DBHelper dbHelper)
        {
            DBHelper = dbHelper;
        }

        public DateTime LastUpdate
        {
            get
            {
                return _LastUpdate;
            }
            set
            {
                // Each setter compares first, so assigning the same value raises no notification.
                if (_LastUpdate != value)
                {
                    _LastUpdate = value;
                    RaisePropertyChanged("LastUpdate");
                }
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        [PrimaryKey, AutoIncrement]
        public int MetaDataID
        {
            get
            {
                return _MetaDataID;
            }
            set
            {
                if (!_MetaDataID.Equals(value))
                {
                    _MetaDataID = value;
                    RaisePropertyChanged("MetaDataID");
                }
            }
        }

        public string Value 
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                {
                    _Value = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        public static int Count()
        {
            return Count(WhatsItSay.Core.App.DB);
        }

        public static int Count(DBHelper dbHelper)
        {
            return dbHelper.Count<MetaData>();
        }

        public void Delete()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // The row count is kept and checked only after CheckIntegrity has run in the
                    // same transaction; a count other than one throws and rolls the transaction
                    // back.
                    int rows = db.Delete(this);
                    DBHelper.CheckIntegrity();

                    if (rows != 1)
                    {
                        throw new Exception(string.Format("MetaData[{0}] not deleted", Name));
                    }
                });
            }

            // The key and text are cleared only after a successful delete; LastUpdate keeps its
            // old value.
            MetaDataID = -1;
            Name = "";
            Value = "";
        }

        public void Insert()
        {
            using (var db = new SQLiteConnection(DBHelper.Platform, DBHelper.Path))
            {
                db.RunInTransaction(() =>
                {
                    // Anything other than exactly one inserted row throws, and the transaction
                    // rolls back.
                    int rows = db.Insert(this);
                    if (rows != 1)
                    {
                        throw new Exception(string.Format("MetaData[{0}] not inserted", Name));
                    }
                });
            }
        }

        public static ObservableCollection<MetaData> Select()
        {
            return Select(WhatsItSay.Core.App.DB); 
        }

        public static ObservableCollection<MetaData> Select(DBHelper dbHelper)
        {
            ObservableCollection<MetaData> metaDatas = dbHelper.SelectObservableCollection<MetaData>();

            // Loaded rows get the caller's DBHelper, so their later Update or Delete uses the same
            // database file.
            foreach (var metaData in metaDatas)
            {
                metaData.DBHelper = dbHelper;
            }

            return metaDatas;
        }

        public static ObservableCollection<MetaData> SelectByName(string name)
        {
            return SelectByName(WhatsItSay.Core.App.DB, name);
        }

        public static ObservableCollection<MetaData> SelectByName(DBHelper dbHelper, string name)
        {
            // The name test runs in memory over every row because the filter is a delegate.
            // Several rows with the same name are all returned, and no match gives an empty
            // collection.
            ObservableCollection<MetaData> metaDatas = dbHelper.SelectObservableCollectionWhere<MetaData>(md => md.Name == name);

            foreach (var metaData in metaDatas)
            {
                metaData.DBHelper = dbHelper;
            }
            
            return metaDatas;
        }

        public void Update()
        {
            // The parameterless form always stamps LastUpdate with the current time before saving.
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
                        // Set through the field, not the property, so the new time is stored
                        // without a LastUpdate notification.
                        _LastUpdate = DateTime.Now;
                    }

                    int rows = db.Update(this);
                    if (rows != 1)
                    {
                        throw new Exception(string.Format("MetaData[{0}] not updated", Name));
                    }
                });
            }
        }

        #endregion
    }
}
