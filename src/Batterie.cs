/*
 * Serializable battery element with one input id string, one output id string, an on/off state,
 * and lists for the connection, path and consumer records collected for it. The two search methods
 * split eingang on commas and compare each token with the requested id; the only difference
 * between them is that one logs a match. The output helpers join the input and output with a
 * comma.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class Batterie
{
    [Header("Name Element")]
    public string nameElement;
    
    [Header("Eingang")] 
    public string eingang;
    
    [Header("Ausgang")] 
    public string ausgang;
    
    /// <summary>
    /// IstAktiv treats any value above 0 as on, so 2 also counts as on; 0 and negative values count
    /// as off.
    /// </summary>
    [Header("Zustand 0= aus; 1=an")] 
    public int zustand;

    
    [Header("Verbindungen")]
    public List<Verbindungen> verbindungens = new List<Verbindungen>();

    [Header("Verbindungen Teilstück gesamt Plus Minus")]
    public List<VerbindungTeilstuckPlusMinusGesamt> verbindungTeilstuckPlusMinusGesamts = new List<VerbindungTeilstuckPlusMinusGesamt>();
    
    [Header("Verbindungen Teilstück gesamt")]
    public List<VerbindungTeilstuckGesamt> verbindungTeilstuckGesamts = new List<VerbindungTeilstuckGesamt>();

    [Header("Gesamte Verbindungen bis Batterie gesamt")]
    public List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatteries = new List<GesamteVerbindungBisBatterie>();
    
    [Header("Gesamte Verbindungen bis Batterie gesamt korrekt")]
    public List<GesamteVerbindungBisBatterieKorrekt> gesamteVerbindungBisBatterieKorrekts = new List<GesamteVerbindungBisBatterieKorrekt>();
    
    [Header("Durchgehenede Verbindungen")]
    public List<DurchgehendeVerbindungen> durchegehendeVerbindungens = new List<DurchgehendeVerbindungen>();
    
    [Header("Durchgehenede Verbindungen Korrekt")]
    public List<DurchgehendeVerbindungenKorrekt> durchegehendeVerbindungenKorrekts = new List<DurchgehendeVerbindungenKorrekt>();

    [Header("Durchgehenede Teilverbindungen Korrekt")]
    public List<DurchgehendeTeilverbindungenKorrekt> durchgehendeTeilverbindungenKorrekts = new List<DurchgehendeTeilverbindungenKorrekt>();

    
    [Header("Aufbau Verbraucher")]
    public List<AufbauVerbraucher> aufbauVerbrauchers = new List<AufbauVerbraucher>();
    
    [Header("Aufbau Verbraucher Schnittstelle")]
    public List<AufbauVerbraucherSchnittstelle> aufbauVerbraucherSchnittstelles = new List<AufbauVerbraucherSchnittstelle>();



    /// <summary>
    /// Returns only the input ids, without the output.
    /// </summary>
    public string EingangVerbindungen()
    {
        return eingang;
    }
    /// <summary>
    /// If ausgang is empty the result ends in a comma, for example "a,"; a null field is
    /// concatenated as an empty string.
    /// </summary>
    public string AlleVerbindungen()
    {
        return eingang + ","+ ausgang ;
    }
    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang + ","+ ausgang;
    }

    public bool IstAktiv()
    {
        if (zustand > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Empty tokens are dropped, and the comparison is exact and case-sensitive. A match returns
    /// the whole eingang string, not just the token, so with eingang "p1,p2" and id "p2" the result
    /// is "p1,p2". No match returns "". Only eingang is searched, so an output id never matches,
    /// and a null eingang throws on Split.
    /// </summary>
    public string NachVerbindugSuchen(string verbindungId)
    {
        string[] verbindungen = eingang.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var verbindung2 in verbindungen)
        {
            if (verbindungId == verbindung2)
            {
                Debug.Log("wurde gefunden "+verbindung2);

                return eingang;
            }
        }

        return "";
    }

    /// <summary>
    /// No check is made here; the result is always true.
    /// </summary>
    public bool KontrolleVerbindung()
    {
        return true;
    }
    
    /// <summary>
    /// Same search and results as NachVerbindugSuchen, without the log entry.
    /// </summary>
    public string NachVerbindugSuchenMessen(string verbindungId)
    {
        string[] verbindungen = eingang.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var verbindung2 in verbindungen)
        {
            if (verbindungId == verbindung2)
            {
                return eingang;
            }
        }

        return "";
    }
    
}
