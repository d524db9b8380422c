/*
 * Models a strip with a general input and left/right 15a and G inputs, and answers connection
 * queries with a comma-joined ID string. AlleVerbindungen and KontrolleVerbindung return the same
 * three IDs, or an empty string when kaputt is set, while KontrolleVerbindungMessen returns them
 * whether or not kaputt is set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LeisteLWR
{
    [Header("Eingang Allgemein")]
    public string eingagAllgemein;
    [Header("Eingang 15a Links")]
    public string eingag15aLinks;
    [Header("Eingang 15a Rechts")]
    public string eingag15aRechts;
    [Header("Eingang G Links")]
    public string eingagGlinks;
    [Header("Eingang G Rechts")]
    public string eingagGrechts;

    [Header("Art der Leiste")]
    public string leisteArt;
    [Header("Kaputt")]
    public bool kaputt;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    /// <summary>
    /// The result holds only the general input and the two 15a inputs; the G inputs are not part of
    /// it.
    /// </summary>
    public string AlleVerbindungen()
    {
        if (kaputt)
        {
            return "";
        }
        else
        {
            string s = eingagAllgemein + "," + eingag15aLinks + "," + eingag15aRechts;
            return s;
        }
    }

    /// <summary>
    /// The argument is not consulted: any ID yields the same three-ID string.
    /// </summary>
    public string KontrolleVerbindung(string verbindungId)
    {
        if (kaputt)
        {
            return "";
        }
        else
        {
            string s = eingagAllgemein + "," + eingag15aLinks + "," + eingag15aRechts;
            return s;
        }
    }

    public string KontrolleVerbindungMessen(string verbindungId)
    {
        string s = eingagAllgemein + "," + eingag15aLinks + "," + eingag15aRechts;
        return s;
    }
    /// <summary>
    /// The plus, minus and plug-pair lists start empty, so a newly constructed instance never holds
    /// null lists.
    /// </summary>
    [Header("Plus Liste")]
    public List<string> plusListe = new List<string>();
    [Header("Minus Liste")]
    public List<string> minusListe = new List<string>();
    [Header("Steckerverbindungen untereinander")]
    public List<SteckerVerbindung> steckerVerbindungsUntereinander = new List<SteckerVerbindung>();
}
