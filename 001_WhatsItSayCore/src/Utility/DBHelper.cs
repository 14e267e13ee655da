/*
 * Holds the SQLite platform and full file path of one database, and gives models generic count and
 * select helpers, each opening its own connection that is disposed before returning. It also reads
 * the schema version from the SCHEMA MetaData row and upgrades older databases step by step with
 * SQL, then records the new version. Two static string helpers normalise line endings and quote
 * SQL literals.
 */
using SQLite.Net;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.Utility
{
    public class DBHelper
    {
        private string _DBName;
        private string _DBPath;
        private ISQLitePlatform _Platform;

        public DBHelper(ISQLitePlatform platform, string path, string dbName)
        {
            _Platform = platform;
            _DBName = dbName;
            // Connections use only the combined file path; the bare name is kept separately.
            _DBPath = System.IO.Path.Combine(path, _DBName);
        }

        /// <summary>
        /// Works entirely on the dbHelper argument and rereads its stored version before each step,
        /// so a database already at or above a step's version skips that step. For a stored 1.10,
        /// CompareVersions gives 2 against 1.8 and -1 against 1.11, so only the second block runs.
        /// </summary>
        public void ApplySchemaChanges(DBHelper dbHelper)
        {
            try
            {
                // Version 1.8
                if (CompareVersions(dbHelper.Version, "1.8") < 0)
                {
                    using (var db = new SQLiteConnection(dbHelper.Platform, dbHelper.Path))
                    {
                        // Each version step has its own transaction, so a failure rolls back that
                        // step only; earlier steps stay committed and the version is not
                        // rewritten.
                        db.RunInTransaction(() =>
                        {
                            string sql;

                            sql = "ALTER TABLE Recipe ADD COLUMN Photo BLOB NULL; ";
                            db.Execute(sql);

                            sql = "ALTER TABLE Recipe ADD COLUMN PhotoUpdate TIMESTAMP NULL;";
                            db.Execute(sql);

                            sql = "ALTER TABLE Recipe ADD COLUMN CustomerRecipe Integer NOT NULL DEFAULT 0;";
                            db.Execute(sql);

                            sql = "ALTER TABLE Recipe ADD COLUMN CustomerPhoto Integer NOT NULL DEFAULT 0;";
                            db.Execute(sql);
                        });
                    }
                }

                // Version 1.11
                if (CompareVersions(dbHelper.Version, "1.11") < 0)
                {
                    using (var db = new SQLiteConnection(dbHelper.Platform, dbHelper.Path))
                    {
                        db.RunInTransaction(() =>
                        {
                            string sql;

                            sql = "CREATE TABLE DeleteLog " +
                                  "(     DeleteLogID INTEGER PRIMARY KEY AUTOINCREMENT,     TableID     INTEGER NOT NULL,     KeyValue    VARCHAR NOT NULL,     LastUpdate  TIME    NOT NULL );";
                            db.Execute(sql);

                            sql = "CREATE TABLE [Table] " +
                                        "(     TableID INTEGER PRIMARY KEY                     UNIQUE,     Name    VARCHAR UNIQUE                     NOT NULL );";
                            db.Execute(sql);

                            sql = "INSERT INTO [Table] (TableID, Name) " +
                                    "VALUES (1, 'Category'), (2, 'DeleteLog'), (3, 'MetaData'), (4, 'Recipe'), (5, 'RecipeCategory'), (6, 'Reference'), (7, 'ReferenceType'), (8, 'Table');";
                            db.Execute(sql);

                            sql = "ALTER TABLE RecipeCategory ADD COLUMN LastUpdate TIMESTAMP DEFAULT '2015-03-23';";
                            db.Execute(sql);
                        });
                    }
                }

                // Whatever ran, the first SCHEMA row is then set to 1.17 and saved, which also
                // stamps its LastUpdate.
                ObservableCollection<MetaData> mds = MetaData.SelectByName(dbHelper, "SCHEMA");
                mds[0].Value = "1.17";
                mds[0].Update();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void CheckIntegrity()
        {

        }

        public int Count<T>() where T : class, new()
        {
            using (var db = new SQLiteConnection(_Platform, _DBPath))
            {
                int rows = 0;

                // The count is captured from inside the transaction lambda into the local declared
                // above.
                db.RunInTransaction(() =>
                {
                    rows = db.Table<T>().Count();
                });

                return rows;
            }
        }

        /// <summary>
        /// Returns a negative, zero or positive difference taken from the first two dot-separated
        /// numbers only. For example, 1.11 against 1.8 gives 11 - 8 = 3, and 1.8.5 against 1.8
        /// gives 0. A value without a dot, or with a non-numeric part, throws from the indexing or
        /// from int.Parse.
        /// </summary>
        public int CompareVersions(string version1, string version2)
        {
            string[] versionComponents1 = version1.Split('.');
            string[] versionComponents2 = version2.Split('.');

            int componentOne;
            int componentTwo;

            componentOne = int.Parse(versionComponents1[0]) - int.Parse(versionComponents2[0]);
            if (componentOne == 0)
            {
                componentTwo = int.Parse(versionComponents1[1]) - int.Parse(versionComponents2[1]);
                return componentTwo;
            }
            else
            {
                return componentOne;
            }
        }

        /// <summary>
        /// Inserts a line feed after every carriage return that is not already followed by one, so
        /// "a\rb" becomes "a\r\nb" and existing "\r\n" pairs stay as they are. A carriage return as
        /// the last character gains nothing, since no later character triggers the check.
        /// </summary>
        public static string FixLineTerminators(string str)
        {
            char previousChar = ' ';
            StringBuilder fixedStr = new StringBuilder();

            foreach (char nextChar in str)
            {
                if ((nextChar != '\n') && (previousChar == '\r'))
                {
                    fixedStr.Append('\n');
                }

                fixedStr.Append(nextChar);
                previousChar = nextChar;
            }

            return fixedStr.ToString();
        }

        public string Path
        {
            get { return _DBPath; }
        }

        public ISQLitePlatform Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }

        public ObservableCollection<T> SelectObservableCollection<T>() where T : class, new()
        {
            using (var db = new SQLiteConnection(_Platform, _DBPath))
            {
                ObservableCollection<T> oc = new ObservableCollection<T>();

                // The rows are copied inside the using block because enumerating the table query
                // needs the connection, which is disposed on return.
                db.RunInTransaction(() =>
                {
                    foreach (var item in db.Table<T>())
                    {
                        oc.Add(item);
                    }
                });

                return oc;
            }
        }

        public ObservableCollection<T> SelectObservableCollectionOrderBy<T>(Func<T, string> func) where T : class, new()
        {
            using (var db = new SQLiteConnection(_Platform, _DBPath))
            {
                var oc = new ObservableCollection<T>();

                db.RunInTransaction(() =>
                {
                    // The ordering key is a delegate, so all rows are read and sorted in memory.
                    foreach (var item in db.Table<T>().OrderBy(func))
                    {
                        oc.Add(item);
                    }
                });

                return oc;
            }
        }

        public ObservableCollection<T> SelectObservableCollectionWhere<T>(Func<T, bool> func) where T : class, new()
        {
            using (var db = new SQLiteConnection(_Platform, _DBPath))
            {
                var oc = new ObservableCollection<T>();

                db.RunInTransaction(() =>
                {
                    foreach (var item in db.Table<T>().Where(func))
                    {
                        oc.Add(item);
                    }
                });

                return oc;
            }
        }

        /// <summary>
        /// Doubles each single quote and wraps the result in quotes, so it's becomes 'it''s'.
        /// </summary>
        public static string SqlQuote(string str)
        {
            return string.Format("'{0}'", str.Replace("'", "''"));
        }

        public string Version
        {
            // Reads the first SCHEMA row on every access; with no such row, indexing the empty
            // collection throws.
            get { return MetaData.SelectByName(this, "SCHEMA")[0].Value; }
        }
    }
}
