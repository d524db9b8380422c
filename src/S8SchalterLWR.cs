/*
 * Models a multi-position switch with one input and one output. Both query methods join the two
 * IDs only in position 1; positions 0, 2, 3, 4 and any other value return the asked ID alone, and
 * kaputt is not consulted.
 */
using UnityEngine;



[System.Serializable]
public class S8SchalterLWR
{
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Zustand 0=0; 1=1; 2=2; 3=3; 4=4")]
    public int zustand;

    [Header("Art des Schalters")]
    public string schalterArt;

    [Header("Kaputt")]
    public bool kaputt;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    /// <summary>
    /// Lists both IDs whatever the position.
    /// </summary>
    public string AlleVerbindungen()
    {
        return eingang + "," + ausgang;
    }

    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang + "," + ausgang;
    }

    public string KontrolleVerbindung(string idSuchen)
    {
        if (zustand == 1)
        {
            return eingang + "," + ausgang;
        }
        else
        {
            return idSuchen;
        }

    }

    public string KontrolleVerbindungMessen(string idSuchen)
    {
        if (zustand == 1)
        {
            return eingang + "," + ausgang;
        }
        else
        {
            return idSuchen;
        }

    }

}
