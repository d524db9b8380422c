/*
 * A ScriptableObject asset for a consumer, creatable from the menu path in the attribute. It
 * stores terminal ids, ratings, an active flag and the ids each terminal is connected to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Verbraucher", menuName = "Velrenia/Beleuchtungswand/Verbraucher")]
public class VerbraucherSO : ScriptableObject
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

    [Header("Eingang verbunden mit")]
    public string eingangVerbundenMit;

    [Header("Ausgang verbunden mit")]
    public string ausgangVerbundenMit;

    /// <summary>
    /// Returns ausgang for eingang and eingang for any other id, logs the type only in the eingang
    /// branch, and sets istAktiv on every call; on an asset, that change persists in the editor
    /// after play mode.
    /// </summary>
    public string NachVerbindugSuchen(string verbindungId)
    {
        if (verbindungId == eingang)
        {
            Debug.Log(verbraucherArt);
            istAktiv = true;
            return ausgang;
        }
        istAktiv = true;
        return eingang;
    }
}
