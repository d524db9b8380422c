/*
 * Serializable flash relay with four connection ids: the plus input, the minus output, the element
 * output and the indicator output. It also has a broken flag and electrical values. Every method
 * returns the same string: the four ids joined by commas in that fixed order. Neither the passed
 * id nor the kaputt flag changes the result.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class BlinkRelay
{
    [Header("Eingang vom Plus")] public string eingang;
    
    [Header("Ausgang auf Minus")] 
    public string ausgang;
    
    [Header("Ausgang auf Element")] 
    public string ausgangAufElement;
    
    [Header("Ausgang auf Anzeige")] 
    public string ausgangAufAnzeige;
    
    [Header("Art des Relays")]
    public string relayArt;

    [Header("Kaputt")] 
    public bool kaputt;
    
    [Header("Spannung (V)")] 
    public float spannung;
    [Header("Stromstärke (A)")] 
    public float stromstaerke;
    [Header("Widerstand (Ohm)")] 
    public float widerstand;


    
    public string AlleVerbindungen()
    {
        return eingang + ","+ ausgang + ","+ausgangAufElement+","+ausgangAufAnzeige;
    }
    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingang + ","+ ausgang + ","+ausgangAufElement+","+ausgangAufAnzeige;
    }

    /// <summary>
    /// The id argument is ignored, so for ids a, b, c, d the result is always "a,b,c,d", even if
    /// one field is empty.
    /// </summary>
    public string KontrolleVerbindung(string id)
    {
        return eingang + ","+ ausgang + ","+ausgangAufElement+","+ausgangAufAnzeige;
    }
    public string KontrolleVerbindungMessen(string id)
    {
        return eingang + ","+ ausgang + ","+ausgangAufElement+","+ausgangAufAnzeige;
    }
}
