/*
 * Models an on/off switch between one input and one output. The listing methods return both IDs
 * unless kaputt is set, and KontrolleVerbindung isolates the asked ID when the switch is broken or
 * off and joins both IDs when zustand is 1.
 */
using UnityEngine;


[System.Serializable]
public class Schalter
{
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Zustand 0= aus; 1=an")]
    public int zustand;

    [Header("Art des Schalters")]
    public string schalterArt;

    [Header("Kaputt")]
    public bool kaputt;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    public string AlleVerbindungen()
    {
        if (kaputt)
        {
            return "";
        }
        else
        {
            return eingang + "," + ausgang;
        }

    }

    public string AlleEingangeAusgaengeAusgeben()
    {
        if (kaputt)
        {
            return "";
        }
        else
        {
            return eingang + "," + ausgang;
        }

    }

    public string KontrolleVerbindung(string idSuchen)
    {
        // The kaputt check comes first, so a broken switch stays open even at zustand 1.
        if (kaputt)
        {
            return idSuchen;
        }
        if (zustand == 1)
        {
            return eingang + "," + ausgang;
        }
        else
        {
            return idSuchen;
        }

    }

    /// <summary>
    /// Measuring ignores kaputt, so a broken switch set to 1 still reports both IDs.
    /// </summary>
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
