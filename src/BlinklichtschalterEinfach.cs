/*
 * Serializable simple indicator switch with input 83 and outputs 83a and 83b. State 1 joins the
 * input with 83a and state 2 joins it with 83b. Unlike Blinklichtschalter, no state joins both
 * outputs.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/*
 * Links 0-1
 * Rechts 0-2
 */
[System.Serializable]
public class BlinklichtschalterEinfach
{
    [Header("Eingang 83")] public string eingang83;
    
    [Header("Ausgang 83a (links)")] 
    public string ausgang83a;
    [Header("Ausgang 83b (rechts)")] 
    public string ausgang83b;
    
    [Header("Zustand 0= aus; 1=links; 2=rechts")] 
    public int zustand;
    
    [Header("Art des Schalters")]
    public string schalterArt;

    [Header("Kaputt")] 
    public bool kaputt;

    [Header("Widerstand (Ohm)")] 
    public float widerstand;



    public string AlleVerbindungen()
    {
        return eingang83 + ","+ ausgang83a+","+ausgang83b;
    }
    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang83 + ","+ ausgang83a+","+ausgang83b;
    }

    /// <summary>
    /// The id must be the input or the output of the active side. Otherwise, and for state 0 or any
    /// other value, the id comes back unchanged. For example, with zustand 2 and the id of
    /// ausgang83a, the result is that id alone.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        string verbindung = idSuchen;
        
        if (zustand == 1)
        {
            if (eingang83 == idSuchen || ausgang83a == idSuchen)
            {
                verbindung = eingang83+ ","+ausgang83a;
            }
        }

        if (zustand == 2)
        {
            if (eingang83 == idSuchen || ausgang83b == idSuchen)
            {
                verbindung = eingang83+ ","+ausgang83b;
            }
        }
        return verbindung;
    }
    
    /// <summary>
    /// Same mapping as KontrolleVerbindung, written with early returns; both methods fall back to
    /// idSuchen.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        
        if (zustand == 1)
        {
            if (eingang83 == idSuchen || ausgang83a == idSuchen)
            {
                return eingang83+ ","+ausgang83a;
            }
        }

        if (zustand == 2)
        {
            if (eingang83 == idSuchen || ausgang83b == idSuchen)
            {
                return eingang83+ ","+ausgang83b;
            }
        }


        return idSuchen;
    }
}
