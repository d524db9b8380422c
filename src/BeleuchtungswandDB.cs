/*
 * Row model for the BeleuchtungswandDB table, mapped through SimpleSQL attributes, with
 * individual_type_id as primary key and columns matching the CREATE statement in
 * CreateCustomTables.
 */
using UnityEngine;
using SimpleSQL;

public class BeleuchtungswandDB
{

    [PrimaryKey, MaxLength(50), NotNull]
    public string individual_type_id { get; set; }

    [MaxLength(100), NotNull]
    public string individual_name { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges1 { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges2 { get; set; }

    [MaxLength(5000), NotNull]
    public string individual_sonstiges3 { get; set; }

    [MaxLength(50), NotNull]
    public string scene { get; set; }

    /// <summary>
    /// Default(0) gives marker zero when a row sets no value.
    /// </summary>
    [MaxLength(10), Default(0)]
    public int marker { get; set; }

    [MaxLength(50), NotNull]
    public string vorlage_id { get; set; }

    [MaxLength(10), NotNull]
    public string created_at { get; set; }

}
