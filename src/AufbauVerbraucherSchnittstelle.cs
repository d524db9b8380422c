/*
 * Serializable record for one consumer or resistor at an interface point. It holds the connection
 * and interface ids, the group id, resistance values for the single, parallel and series cases,
 * and voltage and current. Children can be recorded in two ways: hierachies keeps only id strings,
 * while aufbauVerbraucherSchnittstelles nests full records of the same type, so these objects can
 * form a tree.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

//Hier ist die Verbindung zu den Verbrauchern, Widerständen etc..
//Der Sinn ist es, die Verbrauchet o.ä anhängig vom Aufbau zu bestimmen
[System.Serializable]
public class AufbauVerbraucherSchnittstelle
{
    [Header("verbindungId")] 
    public string verbindungId;
    
    [Header("schnittstelleId")] 
    public string schnittstelleId;
    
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
     /// Both lists start empty rather than null, so ids or child records can be added without a
     /// null check.
     /// </summary>
     [Header("Aufbau Verbraucher Schnittstelle Hierarchie")]
     public List<string> hierachies = new List<string>();
 
     [Header("Aufbau Verbraucher Schnittstelle")]
     public List<AufbauVerbraucherSchnittstelle> aufbauVerbraucherSchnittstelles = new List<AufbauVerbraucherSchnittstelle>();

}
