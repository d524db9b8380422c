/*
 * A plain data node for one connection segment. It holds an id and parent id, usage and
 * battery-end flags, string fields for connection and branch data, volts, amperes and ohms,
 * element counts, and a list of child segments of the same type. Together these nodes form a tree
 * of any depth. The class has no methods, so callers fill and read every field.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerbindungTeilstuck
{
    /// <summary>
    /// The class carries no [System.Serializable], so Unity's inspector and serializer do not show
    /// or save fields of this type, and these Header attributes have no effect there.
    /// </summary>
    [Header("VerbindungId (random)")]
    public string verbindungId;

    [Header("ParentID")]
    public string parentId;

    [Header("Wurde schon benutzt")]
    public bool benutzt;

    [Header("Ende Batterie")]
    public bool endeBatterie;

    [Header("Verbindungen Elemente Global - Verbindung Test")]
    public string verbindungenElementeGlobalVerbindungTest;

    [Header("Verbindungen Elemente Global")]
    public string verbindungenElementeGlobal;

    [Header("Verbindungen Stecker")]
    public string verbindungenStecker;
           
    [Header("Schnittstelle Verbindung Start Elemente Global")]
    public string schnittstelleStartVerbindungElementeGlobal;

    [Header("Schnittstelle Verbindung Ende Elemente Global")]
    public string schnittstelleEndeVerbindungElementeGlobal;

    [Header("Verbindungen Stecker Gesamt")]
    public string verbindungenSteckerGesamt;

    [Header("Verbindungen Elemente Global Gesamt")]
    public string verbindungenElementeGlobalGesamt;

    [Header("Verzweigung Stecker")]
    public string verzweigungStecker;

    [Header("Verzweigung Elemente Global")]
    public string verzweigungElementeGlobal;

    [Header("Verzweigung Stecker Gesamt")]
    public string verzweigungSteckerGesamt;

    [Header("Verzweigungen Elemente Global Gesamt")]
    public string verzweigungElementeGlobalGesamt;

    [Header("Nach dieser Stecker ID weiter suchen")]
    public string nachDieserSteckerIdWeiterSuchen;

    [Header("Nach dieser Stecker ID weiter suchen Gesamt")]
    public string nachDieserSteckerIdWeiterSuchenGesamt;

    /// <summary>
    /// The three electrical values are stored independently; nothing here keeps them consistent
    /// with each other.
    /// </summary>
    [Header("Spannung (V)")]
    public float spannung;

    [Header("Stromstärke (A)")]
    public float stromstaerke;

    [Header("Widerstand (Ohm)")]
    public float widerstand;

    [Header("Anzahl Leisten")]
    public int anzahlLeisten;

    [Header("Anzahl Verbraucher")]
    public int anzahlVerbraucher;

    [Header("Anzahl sonstige Elemente")]
    public int anzahlSonstigeElemente;

    /// <summary>
    /// Starts as an empty list rather than null, so callers can add children right after
    /// construction.
    /// </summary>
    [Header("Weitere Verbindungsstücke")]
    public List<VerbindungTeilstuck> verbindungTeilstucks = new List<VerbindungTeilstuck>();

}
