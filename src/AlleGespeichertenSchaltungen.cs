using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Unity's built-in serializer skips Dictionary fields, so saving this map needs another
/// serializer.
/// </summary>
[Serializable]
public class AlleGespeichertenSchaltungen
{

    public string verbindungId; //verbindungsId des verbundenen AR-Tis
    public bool verbunden; // Ob Ti verbunden war

    public Dictionary<string, GespeicherteSchaltung> gespeicherteSchaltung = new Dictionary<string, GespeicherteSchaltung>(); //Alle Schaltungen mit Schaltung namen als Key

}
