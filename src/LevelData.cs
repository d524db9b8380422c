/*
 * Editor-created asset describing a course as a tree: a version string plus modules, each holding
 * learning modules, each holding markers. All the classes are plain serializable data with no
 * methods. Nothing here checks that an abhaengigkeit value names an existing learning module, or
 * that point totals agree across levels.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "Velrenia/Level Data")]
public class LevelData : ScriptableObject
{
    [Header("Level Version")]
    public string levelVersion;

    [Header("Module")]
    public LevelModule[] module;
}


/// <summary>
/// One learning module inside a LevelModule, tied to a scene by name; its markers are kept in array
/// order.
/// </summary>
[System.Serializable]
public class LevelLernmodule
{
    [Header("Einzelnes Lernmodul")]
    public string lernmoduleName;

    [Header("Name der Szene")]
    public string szeneName;

    [Header("Folgendes Lernmodul muss vorher angearbeitet werden")]
    public string abhaengigkeit;

    [Header("Marker ------------------------------------------------------------------------------------------------------------")]
    public LevelMarker[] marker;
}

[System.Serializable]
public class LevelMarker
{
    /// <summary>
    /// Both headers are shown above markerId in the inspector; because markerId is a string, a sort
    /// key such as 1.12 is kept as text.
    /// </summary>
    [Header("Sortierung (kann auch 1.12 verwendet werden)")]
    [Header("ID des Markers")]
    public string markerId;

    [Header("Identifikation des Markers")]
    public string markerIdent;

    [Header("Name des Markers bzw. Navigationspunktes")]
    public string markerName;

    [Header("Soll der Marker als Navigationspunkt auftauchen")]
    public int markerNavigation;

    [Header("Unternavigation (Spezielle Hervorhebung der Navigation in Hauptmenu der App)")]
    public int markerUnternavigation;

    [Header("maxPunkte")]
    public int maxPunkte;

    [Header("neu")]
    public bool neu;

    [Header("Quiz")]
    public bool quiz;

    [Header("Marker eingerückt")]
    public bool markerEingeruckt;
}

[System.Serializable]
public class LevelModule
{
    [Header("Einzelnes Modul")]
    public string moduleName;
    public string moduleId;
    /// <summary>
    /// Stored separately from the markers' maxPunkte; nothing here keeps it equal to their sum.
    /// </summary>
    public int maxPunkte;

    [Header("neu")]
    public bool neu;

    [Header("Lernmodule ------------------------------------------------------------------------------------------------------------")]
    public LevelLernmodule[] lernmodule;
}
