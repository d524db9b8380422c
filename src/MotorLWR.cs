/*
 * Models a motor with inputs 15 and G and an output to minus. All three query methods return the
 * same comma-joined trio of IDs for any argument, so the motor always links its terminals; kaputt,
 * voltage, current and resistance are not read here.
 */
using UnityEngine;


[System.Serializable]
public class MotorLWR
{
    [Header("Eingang")]
    public string eingang15;
    [Header("Eingang")]
    public string eingangG;

    [Header("Ausgang")]
    public string ausgangZuMinus;

    [Header("Art des Elements")]
    public string elementArt;

    [Header("Spannung (V)")]
    public float spannung;
    [Header("Stromstärke (A)")]
    public float stromstaerke;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    [Header("Kaputt")]
    public bool kaputt;

    public string AlleVerbindungen()
    {
        return eingang15 + "," + eingangG + "," + ausgangZuMinus;
    }

    public string KontrolleVerbindung(string verbindungId)
    {
        return eingang15 + "," + eingangG + "," + ausgangZuMinus;
    }

    public string KontrolleVerbindungMessen(string verbindungId)
    {
        return eingang15 + "," + eingangG + "," + ausgangZuMinus;
    }
}
