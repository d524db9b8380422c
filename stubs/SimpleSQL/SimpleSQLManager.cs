// Stand-in for SimpleSQL's SimpleSQLManager (asset-store package): a component that opens the app's SQLite
// database in Application.persistentDataPath and hands Execute and Query on to sqlite-net.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        public const string DatabaseFile = "database.db";
        protected SQLiteConnection _db;

        // Opens the database file once (again when forced).
        public void Initialize(bool forceReinitialize)
        {
            if (_db != null && !forceReinitialize) return;
            _db?.Close();
            CreateConnection(Path.Combine(Application.persistentDataPath, DatabaseFile));
        }

        protected virtual void CreateConnection(string documentsPath)
        {
            _db = new SQLiteConnection(documentsPath);
        }

        public int Execute(string query, params object[] args)
        {
            Initialize(false);
            return _db.Execute(query, args);
        }

        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            Initialize(false);
            return _db.Query<T>(query, args);
        }

        void OnDestroy()
        {
            _db?.Close();
            _db = null;
        }
    }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath) : base(databasePath) { }
    }
}
