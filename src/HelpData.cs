/*
 * Editor-created asset holding a serializable list of Help entries; each entry is a flat record of
 * strings plus two ints and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HelpData", menuName = "Velrenia/Help Data")]
public class HelpData : ScriptableObject
{
    [Header("Hilfe")]
    public List<Help> help;
}

/// <summary>
/// Serializable so that Unity can store the list inside the asset and show its entries in the
/// inspector.
/// </summary>
[System.Serializable]
public class Help
{
    public string help_id;
    public string zenterix_id;
    public string user_id;
    public string pos_marker;
    public string first_name;
    public string last_name;
    public string nachricht;
    public int geloest;
    public int priority;
    public string created;
}
