using UnityEngine;

//Verbindung wird anhand der Gesamtverbndung abgearbeitet
[System.Serializable]
public class AbarbeitenGesamtverbindungen
{
     public GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie;
     /// <summary>
     /// The partial connection currently being processed within gesamteVerbindungBisBatterie.
     /// </summary>
     public Teilverbindung teilverbindungAktuell;
     public string startId;

}
