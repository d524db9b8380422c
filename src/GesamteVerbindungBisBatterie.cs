/*
 * Serializable record of one full path traced towards the battery. It has an id, a flag for
 * reaching the battery and a flag for a dead end. It stores the ids of the path both as one string
 * and as a list, along with the connection records and the consumer assets found along it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

//------------------------------------ Verzweigungen --------------

[System.Serializable]
public class GesamteVerbindungBisBatterie
{
    
    [Header("VerbindungId (random)")]
    public string verbindungId;
    
    [Header("Ende Batterie")]
    public bool endeBatterie;
    [Header("Sackgasse, es geht nicht mehr weiter")]
    public bool sackgasse;
    
    [Header("Verbindungen ID's")]
    public string verbindungenIds;
    
    /// <summary>
    /// The list fields start empty rather than null, so entries can be added straight away.
    /// </summary>
    [Header("Verbindungen ID's die in dieser Gesamtverbindung vorhanden sind")]
    public List<string> teilverbindungVerbindungIDs = new List<string>();
    
    [Header("Verbindungen in der Teilverbindung")]
    public List<Verbindungen> verbindungen = new List<Verbindungen>();
    
    [Header("Verbraucher in der gesamten Verbindung")]
    public List<ElementMainSO> verbrauchers = new List<ElementMainSO>();
   
}
