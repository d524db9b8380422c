/*
 * Serializable path record with the same fields as GesamteVerbindungBisBatterie except the
 * dead-end flag. Here the consumer list is declared before the connection list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

//------------------------------------ Verzweigungen --------------

[System.Serializable]
public class GesamteVerbindungBisBatterieKorrekt
{
    
    [Header("VerbindungId (random)")]
    public string verbindungId;
    
    [Header("Ende Batterie")]
    public bool endeBatterie;
    
    [Header("Verbindungen ID's")]
    public string verbindungenIds;
    
    /// <summary>
    /// Starts empty, like the other lists, so ids can be appended without a null check.
    /// </summary>
    [Header("Verbindungen ID's die in dieser Gesamtverbindung vorhanden sind")]
    public List<string> teilverbindungVerbindungIDs = new List<string>();
    
    [Header("Verbraucher in der gesamten Verbindung")]
    public List<ElementMainSO> verbrauchers = new List<ElementMainSO>();
    
    [Header("Verbindungen in der Teilverbindung")]
    public List<Verbindungen> verbindungen = new List<Verbindungen>();
   
}
