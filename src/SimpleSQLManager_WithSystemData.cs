/*
 * Subclass of SimpleSQLManager that creates a SQLiteConnection_WithSystemData as its connection
 * and adds a Query method that returns rows as a System.Data DataTable.
 */
using System.Data;
using SimpleSQL;
using UnityEngine;

public class SimpleSQLManager_WithSystemData : SimpleSQLManager
{
    protected override void CreateConnection(string documentsPath)
    {
        _db = new SQLiteConnection_WithSystemData(documentsPath);
    }

	/// <summary>
	/// Initialize runs first, and the cast works because CreateConnection set _db to the subclass
	/// type.
	/// </summary>
	public DataTable Query(string query, params object[] args)
	{
		Initialize(false);
		return ((SQLiteConnection_WithSystemData)_db).Query(query, args);
	}
}
