/*
 * Serializable strip paired with its consumers, using one comma-separated ID list for both input
 * and output. AlleVerbindungen returns that list unchanged, and both search methods return the
 * whole list when the asked ID is one of its entries, or an empty string otherwise.
 */
using UnityEngine;

[System.Serializable]
public class LeisteUndVerbraucher
{

    [Header("Eingang und Ausgang ist das gleiche")]
    public string eingangAusgang;

    [Header("Art der Leiste")]
    public string leisteArt;

    [Header("Verbraucher")]
    public Verbraucher[] verbrauchers;

    public string AlleVerbindungen()
    {
        return eingangAusgang;
    }

    public string NachVerbindugSuchen(string verbindungId)
    {
        // Matching is exact and case-sensitive after splitting on commas; a null eingangAusgang
        // makes Split throw, so the field must be set before searching.
        string[] verbindugArray = eingangAusgang.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in verbindugArray)
        {
            if (verbindungId == id)
            {
                return eingangAusgang;
            }
        }
        return "";
    }

    /// <summary>
    /// Always true, whatever the consumers are.
    /// </summary>
    public bool KontrolleVerbindung()
    {
        return true;
    }

    public string NachVerbindugSuchenMessen(string verbindungId)
    {
        string[] verbindugArray = eingangAusgang.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in verbindugArray)
        {
            if (verbindungId == id)
            {
                return eingangAusgang;
            }
        }
        return "";
    }

}
