/*
 * ScriptableObject asset for a fuse, created via the Velrenia/Beleuchtungswand/Sicherung 1 menu,
 * that holds a group ID, its input IDs, its output and its resistance. KontrolleVerbindung always
 * returns true, and AusgangWeiterSuchen always returns an empty string.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Sicherung1", menuName = "Velrenia/Beleuchtungswand/Sicherung 1")]
public class Sicherung1SO : ScriptableObject
{

    [Header("Group-ID")]
    public int groupId;

    [Header("Eingang Speziell")]
    public string eingangSpeziel; 
    
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;


    [Header("Art der Sicherung")]
    public string sicherungArt;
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
