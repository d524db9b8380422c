/*
 * Serializable record of one partial connection: its ID, its start and end IDs, the IDs it covers
 * held as one string, and the consumers and connections inside it. Flags mark whether it has been
 * used, whether it ends at the battery and whether it is a dead end, and testColor holds a color
 * labeled for testing.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Teilverbindung
{
    [Header("VerbindungId (random)")]
    public string verbindungId;

    [Header("Benutzt")]
    public bool benutzt;

    [Header("Test - Farbe")]
    public Color testColor;

    [Header("Ende Batterie")]
    public bool endeBatterie;
    [Header("Sackgasse, es geht nicht mehr weiter")]
    public bool sackgasse;

    [Header("startId")]
    public string startId;
    [Header("endId")]
    public string endId;
    [Header("Verbindungen ID's")]
    public string verbindungenIds;
    [Header("Verbraucher in der Teilverbindung")]
    public List<ElementMainSO> verbrauchers = new List<ElementMainSO>();
    [Header("Verbindungen in der Teilverbindung")]
    public List<Verbindungen> verbindungen = new List<Verbindungen>();
}
