using UnityEngine;
using SimpleSQL;

/// <summary>
/// Row model for the PlayerDB table, one row per user_id, holding score, current location and
/// marker history; its columns match CreatePlayerTable.
/// </summary>
public class PlayerDB
{

    [PrimaryKey, MaxLength(50), NotNull]
    public string user_id { get; set; }

    /// <summary>
    /// Default(0) means a new player starts at zero points.
    /// </summary>
    [MaxLength(10), Default(0)]
    public int punkte { get; set; }

    [MaxLength(50), NotNull]
    public string standortModulId { get; set; }

    [MaxLength(10), Default(0)]
    public int standortMaxPunkte { get; set; }

    [MaxLength(20), NotNull]
    public string standortSzene { get; set; }

    [MaxLength(20), NotNull]
    public string standortMarker { get; set; }

    [MaxLength(20), NotNull]
    public string maxPosUserMarker { get; set; }

    [MaxLength(2000), NotNull]
    public string markerVerlauf { get; set; }

}
