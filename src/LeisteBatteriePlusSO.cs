using UnityEngine;
using System;
using Random = UnityEngine.Random;

//Der Batterie Plus folgt der Leitung! Batterie Plus ist hier nur als Tool
[CreateAssetMenu(fileName = "Leiste Baterie Plus", menuName = "Velrenia/Beleuchtungswand/Leiste Baterie Plus")]
public class LeisteBatteriePlusSO : ScriptableObject
{
    [Header("Eingang und Ausgang ist das gleiche")]
    public string eingangAusgang;
    
    [Header("Art der Leiste")]
    public string leisteArt;


    /// <summary>
    /// Always reports the connection as valid.
    /// </summary>
    public bool KontrolleVerbindung()
    {

        return true;
    }
}
