using UnityEngine;
using SimpleSQL;

/// <summary>
/// Row model for one stored result, keyed by result_id and tied to a player through user_id. Its
/// columns match the statement in CreateResultsTable, so a change to one needs the same change in
/// the other.
/// </summary>
public class ResultsDB
{

    [PrimaryKey, MaxLength(50), NotNull]
    public string result_id { get; set; }

    [MaxLength(50), NotNull]
    public string zenterix_id { get; set; }

    [MaxLength(50), NotNull]
    public string user_id { get; set; }

    [MaxLength(5), Default(0)]
    public int points { get; set; }

    /// <summary>
    /// Stored as an int defaulting to 0 rather than a bool.
    /// </summary>
    [MaxLength(1), Default(0)]
    public int is_correct { get; set; }

    [MaxLength(5), Default(0)]
    public int type { get; set; }

    [MaxLength(100), NotNull]
    public string type_name { get; set; }

    [MaxLength(50), NotNull]
    public string individual_type_id { get; set; }

    [MaxLength(255), NotNull]
    public string individual_name { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges1 { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges2 { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges3 { get; set; }

    [MaxLength(50), NotNull]
    public string scene { get; set; }

    [MaxLength(10), Default(0)]
    public int marker { get; set; }

    /// <summary>
    /// Both timing fields are integers defaulting to 0; the code here does not fix their unit.
    /// </summary>
    [MaxLength(5), Default(0)]
    public int time_gesamt { get; set; }

    [MaxLength(5), Default(0)]
    public int time_verbraucht { get; set; }
    
    /// <summary>
    /// Unlike the other text columns, created_at is not NotNull and defaults to null, so a row may
    /// be saved without a timestamp.
    /// </summary>
    [MaxLength(20), Default(null)]
    public string created_at { get; set; }

}
