/*
 * ScriptableObject asset, created via the Velrenia/Beleuchtungswand/Leiste menu, for a strip whose
 * input and output share one comma-separated ID list. Both search methods do the same thing: they
 * return the whole list if the asked ID is one of its entries, and an empty string otherwise.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Leiste", menuName = "Velrenia/Beleuchtungswand/Leiste")]
public class LeisteSO : ScriptableObject
{

    [Header("Eingang und Ausgang ist das gleiche")]
    public string eingangAusgang;

    [Header("Art der Leiste")]
    public string leisteArt;

    [Header("Widerstand (Ohm)")]
    public float widerstand;

    public string NachVerbindugSuchen(string verbindungId)
    {
        // RemoveEmptyEntries drops blanks, so "12,,13" yields 12 and 13, but entries are not
        // trimmed, so " 13" does not match "13". Example: with list "12,13", ID "13" returns
        // "12,13" and ID "14" returns "".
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
    /// Always returns true.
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
