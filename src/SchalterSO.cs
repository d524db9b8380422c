/*
 * ScriptableObject asset for a switch, created via the Velrenia/Beleuchtungswand/Schalter menu,
 * that also records what each of its ends is wired to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Schalter", menuName = "Velrenia/Beleuchtungswand/Schalter")]
public class SchalterSO : ScriptableObject
{
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Zustand 0= aus; 1=an")]
    public int zustand;

    [Header("Art des Schalters")]
    public string schalterArt;

    [Header("Eingang verbunden mit")]
    public string eingangVerbundenMit;

    [Header("Ausgang verbunden mit")]
    public string ausgangVerbundenMit;

    [Header("Widerstand (Ohm)")]
    public float widerstand;

    /// <summary>
    /// When on, returns the opposite end: asking eingang gives ausgang, and any other ID, not just
    /// ausgang, gives eingang. When off, returns an empty string instead of the asked ID.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        if (zustand == 1)
        {
            if (idSuchen == eingang)
            {
                return ausgang;
            }
            else
            {
                return eingang;
            }
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public string AusgangWeiterSuchen()
    {
        return "";
    }

}
