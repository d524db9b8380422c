/*
 * A serializable consumer element of the circuit. It has input and output ids, power, voltage,
 * current and several resistance values, active, broken and relay-group state, and lists of
 * verified paths. Its lookup methods step through the element: given one terminal id, they return
 * the other and mark the element active as a side effect.
 */
using System.Collections.Generic;
using UnityEngine;

    [System.Serializable]
    public class Verbraucher
    {
        [Header("Name")]
        public string nameVerbraucher;

        [Header("Eingang")]
        public string eingang;

        [Header("Ausgang")]
        public string ausgang;

        [Header("Art des Verbrauchers")]
        public string verbraucherArt;

        [Header("Leistung in Watt")]
        public float leistung;

        [Header("Spannung (V)")]
        public float spannung;

        [Header("Stromstärke (A)")]
        public float stromstaerke;

        [Header("Stromstärke an dem es anfängt zu leuchten (A)")]
        public float stromstaerke_leuchten_start;

        [Header("Widerstand (Ohm)")]
        public float widerstand;

        [Header("Widerstand im kalten Zustand (Ohm)")]
        public float widerstand_kalt;

        [Header("Widerstand im kalten Zustand beim Start (Ohm)")]
        public float widerstand_start;

        [Header("Widerstand maximal (Ohm)")]
        public float widerstand_max;

        [Header("Ist der Verbraucher aktiv")]
        public bool istAktiv;

        [Header("Kaputt")]
        public bool kaputt;

        [Header("Relais Verbraucher Group ID")]
        public int verbraucherGroupId;

        /// <summary>
        /// Joins the two terminal ids with a comma; for example, "12" and "13" give "12,13".
        /// </summary>
        public string AlleVerbindungen()
        {
            return eingang + "," + ausgang;
        }

        /// <summary>
        /// Returns the same string as AlleVerbindungen; the id argument is not read.
        /// </summary>
        public string AlleEingangeAusgaengeAusgeben(string id)
        {
            return eingang + "," + ausgang;
        }

        /// <summary>
        /// Any id other than eingang, including unrelated ones, yields eingang: with eingang "12"
        /// and ausgang "13", "12" gives "13", while "13" or "99" give "12". istAktiv becomes true
        /// on every call.
        /// </summary>
        public string NachVerbindugSuchen(string verbindungId)
        {
            if (verbindungId == eingang)
            {
                istAktiv = true;
                return ausgang;
            }
            istAktiv = true;
            return eingang;
        }
    

    /// <summary>
    /// Same result and same istAktiv side effect as NachVerbindugSuchen.
    /// </summary>
    public string NachVerbindugSuchenMessen(string verbindungId)
    {
        if (verbindungId == eingang)
        {
            istAktiv = true;
            return ausgang;
        }
        istAktiv = true;
        return eingang;
    }

    [Header("Gesamte Verbindungen bis Batterie gesamt korrekt")]
    public List<GesamteVerbindungBisBatterieKorrekt> gesamteVerbindungBisBatterieKorrekts = new List<GesamteVerbindungBisBatterieKorrekt>();

    [Header("Durchgehenede Verbindungen Korrekt")]
    public List<DurchgehendeVerbindungenKorrekt> durchegehendeVerbindungenKorrekts = new List<DurchgehendeVerbindungenKorrekt>();

    /// <summary>
    /// Created per instance, so each consumer starts with its own LampeWiderstandAusleuchtung
    /// object rather than null.
    /// </summary>
    public LampeWiderstandAusleuchtung lampeWiderstandAusleuchtung = new LampeWiderstandAusleuchtung();

}
