/*
 * Creates the ResultsDB, PlayerDB and BeleuchtungswandDB tables by sending raw SQL to the scene's
 * SimpleSQLManager. Each method looks up the manager itself, so they can be called in any order.
 * Because every statement uses IF NOT EXISTS, repeated calls leave existing tables and their data
 * as they are, and an existing table keeps its old columns even if the statement changes.
 */
using UnityEngine;

public class CreateCustomTables : MonoBehaviour
{
    /// <summary>
    /// Reassigned on every call, so it holds whichever manager FindObjectOfType returned last; if
    /// no manager is in the scene it is null and Execute throws.
    /// </summary>
    private SimpleSQL.SimpleSQLManager dbManager;

    public void CreateResultsTable()
    {
        dbManager = FindObjectOfType<SimpleSQL.SimpleSQLManager>();
        // Column names follow the properties of the ResultsDB row class, so the two must be
        // changed together.
        string query = "CREATE TABLE IF NOT EXISTS ResultsDB (result_id VARCHAR(50), zenterix_id VARCHAR(50), user_id VARCHAR(50), points INT(10), is_correct INT(1), type INT(5), type_name VARCHAR(100), individual_type_id VARCHAR(50), individual_name VARCHAR(255), individual_sonstiges1 VARCHAR(5000), individual_sonstiges2 VARCHAR(5000), individual_sonstiges3 VARCHAR(5000), scene VARCHAR(50), marker INT(10), time_gesamt INT(5), time_verbraucht INT(5),created_at VARCHAR(30) )";
        dbManager.Execute(query);
    }

    public void CreatePlayerTable()
    {
        dbManager = FindObjectOfType<SimpleSQL.SimpleSQLManager>();
        string query = "CREATE TABLE IF NOT EXISTS PlayerDB (user_id VARCHAR(50), punkte INT(10), standortModulId VARCHAR(50), standortMaxPunkte INT(10), standortSzene VARCHAR(20), standortMarker VARCHAR(20), maxPosUserMarker VARCHAR(20), markerVerlauf VARCHAR(2000) )";
        dbManager.Execute(query);
    }

    public void CreateBeleuchtungswandTable()
    {
        dbManager = FindObjectOfType<SimpleSQL.SimpleSQLManager>();
        string query = "CREATE TABLE IF NOT EXISTS BeleuchtungswandDB (individual_type_id VARCHAR(50), individual_name VARCHAR(100), individual_sonstiges1 VARCHAR(5000), individual_sonstiges2 VARCHAR(5000), individual_sonstiges3 VARCHAR(5000), scene VARCHAR(50), vorlage_id VARCHAR(50), created_at VARCHAR(30), marker INT(10) )";
        dbManager.Execute(query);
    }
}
