using UnityEngine;
using SimpleSQL;

/// <summary>
/// Row model holding another user's first name, last name and points, keyed by an integer id
/// separate from user_id.
/// </summary>
public class ResultsOtherUsersDB
{
    [PrimaryKey]
    public int id { get; set; }

    [MaxLength(50), NotNull]
    public string user_id { get; set; }

    [MaxLength(150), NotNull]
    public string first_name { get; set; }

    [MaxLength(150), NotNull]
    public string last_name { get; set; }

    [MaxLength(5), Default(0)]
    public int points { get; set; }

}
