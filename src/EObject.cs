/*
 * Serializable record of one electrical element: text labels, electrical quantities and an active
 * flag, shown under inspector headers.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class EObject
{
    [Header("Verbindung")]
    public string verbindung;

    [Header("Name")]
    public string name;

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

    /// <summary>
    /// Child elements; the list starts empty rather than null, so callers can add to it directly.
    /// </summary>
    public List<EObject> eObjects = new List<EObject>();


}
