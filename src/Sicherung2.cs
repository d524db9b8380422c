/*
 * Models a second fuse block with six fixed ID pairs. AlleVerbindungen uses the eingang and
 * ausgang fields and returns an empty string when kaputt is set, while both query methods ignore
 * the fields and kaputt and look up the asked ID in a hard-coded pair table.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Sicherung2
{
    [Header("Eingang")]
    public string eingang;

    [Header("Ausgang")]
    public string ausgang;

    [Header("Art der Sicherung")]
    public string sicherungArt;
    [Header("Kaputt")]
    public bool kaputt;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    public string AlleVerbindungen()
    {
        if (kaputt)
        {
            return "";
        }
        else
        {
            return eingang + "," + ausgang;
        }
    }

    /// <summary>
    /// Either member of a pair returns the whole pair in a fixed order: "34" returns "33,34" and
    /// "30023" returns "30,30023". An ID outside the table returns an empty string, not itself.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        if(idSuchen == "33" || idSuchen =="34")
        {
            return "33,34";
        }
        else if (idSuchen == "32" || idSuchen == "30021")
        {
            return "32,30021";
        }
        else if (idSuchen == "31" || idSuchen == "30022")
        {
            return "31,30022";
        }
        else if (idSuchen == "30" || idSuchen == "30023")
        {
            return "30,30023";
        }
        else if (idSuchen == "29" || idSuchen == "30024")
        {
            return "29,30024";
        }
        else if (idSuchen == "28" || idSuchen == "30025")
        {
            return "28,30025";
        }
        else
        {
            return "";
        }
    }


    /// <summary>
    /// Same table and the same results as KontrolleVerbindung.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        if (idSuchen == "33" || idSuchen == "34")
        {
            return "33,34";
        }
        else if (idSuchen == "32" || idSuchen == "30021")
        {
            return "32,30021";
        }
        else if (idSuchen == "31" || idSuchen == "30022")
        {
            return "31,30022";
        }
        else if (idSuchen == "30" || idSuchen == "30023")
        {
            return "30,30023";
        }
        else if (idSuchen == "29" || idSuchen == "30024")
        {
            return "29,30024";
        }
        else if (idSuchen == "28" || idSuchen == "30025")
        {
            return "28,30025";
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Per-fuse records, empty on construction.
    /// </summary>
    [Header("Sicherungen Einzeln")]
    public List<SicherungEinzel> sicherungEinzels = new List<SicherungEinzel>();
}
