/*
 * Serializable connector strip whose single eingangAusgang string holds all its comma-separated
 * ids, because input and output are the same. The two search methods differ only in what they
 * return when no token matches: one returns the searched id, the other an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class Leiste
{
    [Header("Eingang und Ausgang ist das gleiche")]
    public string eingangAusgang;
    
    [Header("Art der Leiste")]
    public string leisteArt;

    [Header("Kaputt")] public bool kaputt;
    
    [Header("Widerstand (Ohm)")] 
    public float widerstand;

    
    [Header("Steckerverbindungen untereinander")]
    public List<SteckerVerbindung> steckerVerbindungsUntereinander = new List<SteckerVerbindung>();

    public string AlleVerbindungen()
    {
        return eingangAusgang;
    }
    
    /// <summary>
    /// An exact token match returns the whole string, so "b" in "a,b,c" returns "a,b,c". No match
    /// returns verbindungId unchanged.
    /// </summary>
    public string NachVerbindugSuchen(string verbindungId)
    {
        string[] verbindungen = eingangAusgang.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var verbindung2 in verbindungen)
        {
            if (verbindungId == verbindung2)
            {
                return eingangAusgang;
            }
        }

        return verbindungId;
    }

    /// <summary>
    /// Same token search, but no match returns "" instead of the id.
    /// </summary>
    public string NachVerbindugSuchenMessen(string verbindungId)
    {
        string[] verbindungen = eingangAusgang.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var verbindung2 in verbindungen)
        {
            if (verbindungId == verbindung2)
            {
                return eingangAusgang;
            }
        }

        return "";
    }
}
