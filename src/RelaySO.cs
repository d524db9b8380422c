/*
 * ScriptableObject asset for a relay, created via the Velrenia/Beleuchtungswand/Relay menu, that
 * stores its input, output and electrical values. KontrolleVerbindung always returns true, and
 * AusgangWeiterSuchen always returns an empty string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Relay", menuName = "Velrenia/Beleuchtungswand/Relay")]
public class RelaySO : ScriptableObject
{

    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Art des Relays")]
    public string relayArt;

    [Header("Spannung (V)")]
    public float spannung;
    [Header("Stromstärke (A)")]
    public float stromstaerke;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    public bool KontrolleVerbindung()
    {
        return true;
    }

    public string AusgangWeiterSuchen()
    {
        return "";
    }

}
