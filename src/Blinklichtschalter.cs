/*
 * Serializable turn-signal switch with input 49a and outputs L and R. The two Kontrolle methods
 * return the ids that are joined for a searched id under the current zustand, and fall back to the
 * searched id itself.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class Blinklichtschalter
{
    [Header("Eingang 49a")] public string eingang49a;
    
    [Header("Ausgang L")] 
    public string ausgangL;
    [Header("Ausgang R")] 
    public string ausgangR;
    
    /// <summary>
    /// Values outside 1 to 3, such as 0 or 4, join nothing, so both methods return the searched id
    /// unchanged.
    /// </summary>
    [Header("Zustand 0= aus; 1=links; 2=rechts; 3=beide")] 
    public int zustand;
    
    [Header("Art des Schalters")]
    public string schalterArt;

    [Header("Kaputt")] 
    public bool kaputt;

    [Header("Widerstand (Ohm)")] 
    public float widerstand;



    public string AlleVerbindungen()
    {
        return eingang49a + ","+ ausgangL+","+ausgangR;
    }
    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang49a + ","+ ausgangL+","+ausgangR;
    }

    /// <summary>
    /// State 1 joins 49a with L, state 2 joins it with R, and state 3 joins it with both. The id
    /// must lie on the active path. With zustand 1 and the id of ausgangR, no branch matches and
    /// the id is returned as is. With zustand 3 and the id of ausgangL, the result is all three ids
    /// in the order 49a, L, R.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        string verbindung = idSuchen;
        
        if (zustand == 1)
        {
            if (eingang49a == idSuchen || ausgangL == idSuchen)
            {
                verbindung = eingang49a+ ","+ausgangL;
            }
        }

        if (zustand == 2)
        {
            if (eingang49a == idSuchen || ausgangR == idSuchen)
            {
                verbindung = eingang49a+ ","+ausgangR;
            }
        }

        if (zustand == 3)
        {
            if (eingang49a == idSuchen || ausgangR == idSuchen || ausgangL == idSuchen)
            {
                verbindung = eingang49a + ","+ ausgangL+ ","+ausgangR;
            }
        }
        return verbindung;
    }
    
    /// <summary>
    /// Same mapping as KontrolleVerbindung, written with early returns.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        
        if (zustand == 1)
        {
            if (eingang49a == idSuchen || ausgangL == idSuchen)
            {
                return eingang49a+ ","+ausgangL;
            }
        }

        if (zustand == 2)
        {
            if (eingang49a == idSuchen || ausgangR == idSuchen)
            {
                return eingang49a+ ","+ausgangR;
            }
        }

        if (zustand == 3)
        {
            if (eingang49a == idSuchen || ausgangR == idSuchen || ausgangL == idSuchen)
            {
                return eingang49a + ","+ ausgangL+ ","+ausgangR;
            }
        }

        return idSuchen;
    }
}
