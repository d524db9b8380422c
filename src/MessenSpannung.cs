/*
 * Serializable record of measurement data for one named element. It groups the connection lists
 * gathered for that element: raw connections, partial segments in total and split by plus and
 * minus, continuous connections with their correct variants, consumer layouts, and complete paths
 * to the battery with their correct variants. It holds no logic, and each list starts empty so
 * that a newly constructed instance can be filled with Add without a null check.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class MessenSpannung
{
    /// <summary>
    /// Label of the element these lists belong to.
    /// </summary>
    [Header("Name Element")]
    public string nameElement;
    [Header("Verbindungen")]
    public List<Verbindungen> verbindungens = new List<Verbindungen>();
    [Header("Verbindungen Teilstück gesamt Plus Minus")]
    public List<VerbindungTeilstuckPlusMinusGesamt> verbindungTeilstuckPlusMinusGesamts = new List<VerbindungTeilstuckPlusMinusGesamt>();
    [Header("Verbindungen Teilstück gesamt")]
    public List<VerbindungTeilstuckGesamt> verbindungTeilstuckGesamts = new List<VerbindungTeilstuckGesamt>();
    [Header("Durchgehenede Verbindungen")]
    public List<DurchgehendeVerbindungen> durchegehendeVerbindungens = new List<DurchgehendeVerbindungen>();
    [Header("Durchgehenede Verbindungen Korrekt")]
    public List<DurchgehendeVerbindungenKorrekt> durchegehendeVerbindungenKorrekts = new List<DurchgehendeVerbindungenKorrekt>();
    [Header("Durchgehenede Teilverbindungen Korrekt")]
    public List<DurchgehendeTeilverbindungenKorrekt> durchgehendeTeilverbindungenKorrekts = new List<DurchgehendeTeilverbindungenKorrekt>();
    [Header("Aufbau Verbraucher")]
    public List<AufbauVerbraucher> aufbauVerbrauchers = new List<AufbauVerbraucher>();
    [Header("Gesamte Verbindungen bis Batterie gesamt")]
    public List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatteries = new List<GesamteVerbindungBisBatterie>();
    [Header("Gesamte Verbindungen bis Batterie gesamt korrekt")]
    public List<GesamteVerbindungBisBatterieKorrekt> gesamteVerbindungBisBatterieKorrekts = new List<GesamteVerbindungBisBatterieKorrekt>();
}
