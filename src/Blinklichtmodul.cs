/*
 * Serializable flasher module with inputs 15 and 30 and one output. The two Kontrolle methods map
 * a searched id to the ids it is joined with under the current zustand. Both methods produce
 * identical strings in every case.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class Blinklichtmodul
{
    [Header("Eingang 15")] public string eingang15;
    
    [Header("Eingang 30")] 
    public string eingang30;
    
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
        return eingang15 + ","+ eingang30 + ","+ausgang;
    }
    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang15 + ","+ eingang30 + ","+ausgang;
    }

    /// <summary>
    /// With zustand 1, a match on eingang15 or eingang30 gives that input plus ausgang. Any other
    /// id, including ausgang itself, gives all three ids. In every other state only eingang15 links
    /// through to ausgang, and other ids come back unchanged. For example, with zustand 0 and the
    /// id of eingang30, the result is that id alone.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        string verbindung = idSuchen;

        if (zustand == 1)
        {
            if (eingang15 == idSuchen)
            {
                verbindung = eingang15 + "," + ausgang;
            }else if (eingang30 == idSuchen)
            {
                verbindung = eingang30 + "," + ausgang;
            }
            else
            {
                verbindung = eingang15 + "," + eingang30 + "," + ausgang;
            }
        }
        else
        {
            if (eingang15 == idSuchen)
            {
                verbindung = eingang15 + "," + ausgang;
            }
        }

        return verbindung;
    }
    /// <summary>
    /// Same mapping as KontrolleVerbindung, written with early returns instead of a local variable.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        
        if (zustand == 1)
        {
            if (eingang15 == idSuchen)
            {
                return eingang15 + "," + ausgang;
            }
            else if (eingang30 == idSuchen)
            {
                return eingang30 + "," + ausgang;
            }
            else
            {
                return eingang15 + "," + eingang30 + "," + ausgang;
            }
        }
        else
        {
            if (eingang15 == idSuchen)
            {
                return eingang15 + "," + ausgang;
            }
        }

        return idSuchen;
    }
}
