/*
 * A ScriptableObject asset holding a switch's four terminal ids and its zustand, creatable through
 * the attribute's menu path.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Zuendung", menuName = "Velrenia/Beleuchtungswand/Zuendung")]
public class ZundungSO : ScriptableObject
{
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang Aus")]
    public string ausgangAus;

    [Header("Ausgang Kontakt")]
    public string ausgangKontakt;

    [Header("Ausgang An")]
    public string ausgangAn;

    [Header("Zustand 0= aus; 1=kontakt; 2=an")]
    public int zustand;

    /// <summary>
    /// True when zustand is above 0, so states 1 and 2 count as active.
    /// </summary>
    public bool IstAktiv()
    {
        if(zustand > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always returns true whatever the fields hold, and AusgangWeiterSuchen below always returns
    /// an empty string.
    /// </summary>
    public bool KontrolleVerbindung()
    {
        return true;
    }

    public string AusgangWeiterSuchen()
    {
        return "";
    }
}
