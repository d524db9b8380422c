/*
 * Serializable data for one task: string identifiers, a name and a layer, an expected float
 * result, and string fields naming its input, result, error label, marker and continue button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class AufgabeBeleuchtungswandKlasse
{
    public string aufgabeID;
    public string nameAufgabe;
    public string layerID;
    public float ergebnisInFloat;
    public string eingabefeldContainerName;
    public string ergebnisContainerName;
    public string fehlerLabelName;
    public string marker;
    public string weiterButtonName;
}
