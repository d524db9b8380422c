/*
 * ScriptableObject asset version of a battery, created from the editor menu. It stores input and
 * output ids, an on/off state, and the ids that each side is linked to. Its search reads only
 * eingang; eingangVerbundenMit and ausgangVerbundenMit are not read by any method here.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "Batterie", menuName = "Velrenia/Beleuchtungswand/Batterie")]
public class BatterieSO : ScriptableObject
{
    [Header("Eingang")] 
    public string eingang;
    
    [Header("Ausgang")] 
    public string ausgang;
    
    [Header("Zustand 0= aus; 1=an")] 
    public int zustand;

    [Header("Eingang verbunden mit")] 
    public string eingangVerbundenMit;
    [Header("Ausgang verbunden mit")] 
    public string ausgangVerbundenMit;



    public bool IstAktiv()
    {
        if (zustand > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Returns the whole eingang string when any comma-separated token equals the id, logging the
    /// hit; otherwise it returns "".
    /// </summary>
    public string NachVerbindugSuchen(string verbindungId)
    {
        string[] verbindungen = eingang.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var verbindung2 in verbindungen)
        {
            if (verbindungId == verbindung2)
            {
                Debug.Log("wurde gefunden "+verbindung2);

                return eingang;
            }
        }

        return "";
    }

    /// <summary>
    /// Always true; nothing is checked.
    /// </summary>
    public bool KontrolleVerbindung()
    {
        return true;
    }
    
    
}
