/*
 * A serializable data-only subset of a consumer: name, input and output ids, type, voltage,
 * current, resistance and an active flag, with no lookup logic.
 */
using UnityEngine;

[System.Serializable]
public class VerbraucherData
{
    [Header("Name")]
    public string nameVerbraucher;

    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Art des Verbrauchers")]
    public string verbraucherArt;

    [Header("Spannung (V)")]
    public float spannung;

    [Header("Stromstärke (A)")]
    public float stromstaerke;

    [Header("Widerstand (Ohm)")]
    public float widerstand;

    [Header("Ist der Verbraucher aktiv")]
    public bool istAktiv;
}
