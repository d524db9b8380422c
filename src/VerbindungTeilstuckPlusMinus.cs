/*
 * A serializable segment node with the same connection, branch and search-id string fields as
 * VerbindungTeilstuck, but without parent id, electrical values or counts. It nests children of
 * its own type, so a path forms a tree that the Unity inspector can display. It holds data only
 * and has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VerbindungTeilstuckPlusMinus
{
    [Header("VerbindungId (random)")]
    public string verbindungId;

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

    [Header("Weitere Verbindungsstücke Plus Minus")]
    public List<VerbindungTeilstuckPlusMinus> verbindungTeilstucksPlusMinus = new List<VerbindungTeilstuckPlusMinus>();

}
