// Stand-in for SimpleSQL's SQLiteConnection_WithSystemData (asset-store package): a query whose rows come
// back as a System.Data.DataTable, one column per result column.
using System.Data;
using SQLitePCL;
using SQLite3 = SQLite.SQLite3;

namespace SimpleSQL
{
    public class SQLiteConnection_WithSystemData : SQLiteConnection
    {
        public SQLiteConnection_WithSystemData(string databasePath) : base(databasePath) { }

        public DataTable Query(string query, params object[] args)
        {
            var stmt = SQLite3.Prepare2(Handle, query);
            try
            {
                for (int i = 0; i < args.Length; i++) Bind(stmt, i + 1, args[i]);
                var table = new DataTable();
                int columns = SQLite3.ColumnCount(stmt);
                for (int c = 0; c < columns; c++) table.Columns.Add(SQLite3.ColumnName16(stmt, c), typeof(object));
                while (SQLite3.Step(stmt) == SQLite3.Result.Row)
                {
                    var row = table.NewRow();
                    for (int c = 0; c < columns; c++)
                        switch (SQLite3.ColumnType(stmt, c))
                        {
                            case SQLite3.ColType.Integer: row[c] = SQLite3.ColumnInt64(stmt, c); break;
                            case SQLite3.ColType.Float: row[c] = SQLite3.ColumnDouble(stmt, c); break;
                            case SQLite3.ColType.Text: row[c] = SQLite3.ColumnString(stmt, c); break;
                            case SQLite3.ColType.Blob: row[c] = SQLite3.ColumnByteArray(stmt, c); break;
                            default: row[c] = System.DBNull.Value; break;
                        }
                    table.Rows.Add(row);
                }
                return table;
            }
            finally { SQLite3.Finalize(stmt); }
        }

        static void Bind(sqlite3_stmt stmt, int index, object value)
        {
            switch (value)
            {
                case null: SQLite3.BindNull(stmt, index); break;
                case bool b: SQLite3.BindInt(stmt, index, b ? 1 : 0); break;
                case int or long or short or byte: SQLite3.BindInt64(stmt, index, System.Convert.ToInt64(value)); break;
                case float or double or decimal: SQLite3.BindDouble(stmt, index, System.Convert.ToDouble(value)); break;
                default: SQLite3.BindText(stmt, index, value.ToString(), -1, new System.IntPtr(-1)); break;
            }
        }
    }
}
