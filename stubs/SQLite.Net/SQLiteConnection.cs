// Stand-in for SQLite.Net-PCL, written for this project: the members the records call, handing on to Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public class SQLiteConnection : IDisposable
    {
        /// <summary>
        /// Only these six property types map to columns here, so bool, enum, Guid or nullable
        /// properties are skipped without an error, while SQLite.Net maps them.
        /// </summary>
        static readonly Type[] Mappable = { typeof(int), typeof(long), typeof(double), typeof(string), typeof(byte[]), typeof(DateTime) };
        readonly SqliteConnection _conn;
        SqliteTransaction _tx;

        /// <summary>
        /// The platform argument is ignored in this stub; SQLite.Net opens the file through that
        /// platform's SQLite API.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform platform, string databasePath)
        {
            _conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Mode = SqliteOpenMode.ReadWriteCreate }.ToString());
            _conn.Open();
        }

        /// <summary>
        /// A nested call runs inside the outer transaction with no savepoint of its own, whereas
        /// SQLite.Net nests with savepoints that roll back the inner work alone.
        /// </summary>
        public void RunInTransaction(Action action)
        {
            if (_tx != null) { action(); return; }
            _tx = _conn.BeginTransaction();
            try { action(); _tx.Commit(); }
            catch { _tx.Rollback(); throw; }
            finally { _tx.Dispose(); _tx = null; }
        }

        public int Insert(object obj)
        {
            var type = obj.GetType();
            var key = Key(type);
            var auto = key != null && key.IsDefined(typeof(AutoIncrementAttribute), true);
            var cols = Columns(type).Where(p => !(auto && p == key)).ToList();
            var sql = $"INSERT INTO [{type.Name}] ({string.Join(", ", cols.Select(p => "[" + p.Name + "]"))}) VALUES ({string.Join(", ", cols.Select((p, i) => "@p" + i))})";
            using var cmd = Command(sql);
            for (var i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@p" + i, ToDb(cols[i].GetValue(obj)));
            var n = cmd.ExecuteNonQuery();
            if (auto)
            {
                using var id = Command("SELECT last_insert_rowid()");
                key.SetValue(obj, Convert.ChangeType(id.ExecuteScalar(), key.PropertyType, CultureInfo.InvariantCulture));
            }
            return n;
        }

        public int Update(object obj)
        {
            var type = obj.GetType();
            var key = RequireKey(type);
            var cols = Columns(type).Where(p => p != key).ToList();
            if (cols.Count == 0) return 0;
            using var cmd = Command($"UPDATE [{type.Name}] SET {string.Join(", ", cols.Select((p, i) => "[" + p.Name + "] = @p" + i))} WHERE [{key.Name}] = @key");
            for (var i = 0; i < cols.Count; i++) cmd.Parameters.AddWithValue("@p" + i, ToDb(cols[i].GetValue(obj)));
            cmd.Parameters.AddWithValue("@key", ToDb(key.GetValue(obj)));
            return cmd.ExecuteNonQuery();
        }

        public int Delete(object obj)
        {
            var type = obj.GetType();
            var key = RequireKey(type);
            using var cmd = Command($"DELETE FROM [{type.Name}] WHERE [{key.Name}] = @key");
            cmd.Parameters.AddWithValue("@key", ToDb(key.GetValue(obj)));
            return cmd.ExecuteNonQuery();
        }

        public int Execute(string sql)
        {
            using var cmd = Command(sql);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads every row into a list at once; SQLite.Net returns a TableQuery that runs only when
        /// enumerated and can be filtered in SQL.
        /// </summary>
        public IEnumerable<T> Table<T>() where T : new()
        {
            var props = Columns(typeof(T)).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            var list = new List<T>();
            using var cmd = Command($"SELECT * FROM [{typeof(T).Name}]");
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var item = new T();
                for (var i = 0; i < r.FieldCount; i++)
                {
                    if (!props.TryGetValue(r.GetName(i), out var p)) continue;
                    if (r.IsDBNull(i)) { if (p.PropertyType == typeof(byte[])) p.SetValue(item, null); continue; }
                    var v = r.GetValue(i);
                    if (p.PropertyType == typeof(DateTime))
                    {
                        if (DateTime.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d)) p.SetValue(item, d);
                    }
                    else if (p.PropertyType == typeof(byte[])) p.SetValue(item, v as byte[] ?? r.GetFieldValue<byte[]>(i));
                    else if (p.PropertyType == typeof(string)) p.SetValue(item, Convert.ToString(v, CultureInfo.InvariantCulture));
                    else p.SetValue(item, Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture));
                }
                list.Add(item);
            }
            return list;
        }

        public void Dispose()
        {
            _tx?.Dispose();
            _tx = null;
            _conn.Dispose();
        }

        SqliteCommand Command(string sql)
        {
            var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _tx;
            return cmd;
        }

        static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                    && !p.IsDefined(typeof(IgnoreAttribute), true) && Mappable.Contains(p.PropertyType));

        static PropertyInfo Key(Type type) => Columns(type).FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));

        static PropertyInfo RequireKey(Type type) => Key(type) ?? throw new InvalidOperationException($"{type.Name} has no [PrimaryKey] property.");

        static object ToDb(object v) => v switch
        {
            null => DBNull.Value,
            DateTime d => d.ToString("o", CultureInfo.InvariantCulture),
            _ => v
        };
    }
}
