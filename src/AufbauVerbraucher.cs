using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

//Hier ist die Verbindung zu den Verbrauchern, Widerständen etc..
//Der Sinn ist es, die Verbrauchet o.ä anhängig vom Aufbau zu bestimmen
[System.Serializable]
public class AufbauVerbraucher
{
    [Header("groupId")] 
    public string groupId;
    [Header("Widerstand")] 
    public float widerstand;
    [Header("Widerstand Parallelschaltungen Kennzeichnung")] 
    public string widerstandParallelschaltungKennzeichnung;
    [Header("Widerstand Ausgerechnet für Parallelschaltungen")] 
    public float widerstandParallelschaltung;
    [Header("Widerstand Ausgerechnet für Reihenschaltung im Strang")] 
    public float widerstandReihenschaltungImStrnag;
    
    [Header("Spannung")]
    public float spannung;
    [Header("Stromstärke")]
    public float stromstaerke;

    /// <summary>
    /// Hierarchy entries are stored as nested objects, unlike the string ids in
    /// AufbauVerbraucherSchnittstelle.
    /// </summary>
    [Header("Hierachie Liste")]
    public List<AufbauVerbraucher> hierachieListeAufbauVerbrauchers = new List<AufbauVerbraucher>();

    [Header("Aufbau Verbraucher")]
    public List<AufbauVerbraucher> aufbauVerbrauchers = new List<AufbauVerbraucher>();
}
