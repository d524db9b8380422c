/*
 * Models a fuse block whose connection queries are answered from a fixed table of ID strings, not
 * from the eingang and ausgang fields. Each fuse joins two IDs, and in the measuring table the IDs
 * 193, 174 and 173 form one group of three. AlleVerbindungen lists the three fields unless kaputt
 * is set; both query methods ignore kaputt and return an empty string for an ID outside the table.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Sicherung
{
    [Header("Eingang Speziell")]
    public string eingangSpeziel;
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

    /// <summary>
    /// A broken block contributes no IDs; otherwise the special input, the input and the output are
    /// joined.
    /// </summary>
    public string AlleVerbindungen()
    {
        if (kaputt)
        {
            return "";
        }else
        {
            return eingangSpeziel + "," + eingang + "," + ausgang;
        }
    }

    /// <summary>
    /// The pairs are fixed: "193" returns "193,174", while "174" or "173" returns "174,173", so
    /// asking 193 never reaches 173 in one step. The remaining pairs run from 176/175 up to
    /// 192/191, always with the even ID first, whichever of the two is asked.
    /// </summary>
    public string KontrolleVerbindung(string idSuchen)
    {
        if (idSuchen == "193")
        {
            return "193,174";
        }
        else if (idSuchen == "174" || idSuchen == "173")
        {
            return "174,173";
        }
        else if (idSuchen == "176" || idSuchen == "175")
        {
            return "176,175";
        }
        else if (idSuchen == "178" || idSuchen == "177")
        {
            return "178,177";
        }
        else if (idSuchen == "180" || idSuchen == "179")
        {
            return "180,179";
        }
        else if (idSuchen == "182" || idSuchen == "181")
        {
            return "182,181";
        }
        else if (idSuchen == "184" || idSuchen == "183")
        {
            return "184,183";
        }
        else if (idSuchen == "186" || idSuchen == "185")
        {
            return "186,185";
        }
        else if (idSuchen == "188" || idSuchen == "187")
        {
            return "188,187";
        }
        else if (idSuchen == "190" || idSuchen == "189")
        {
            return "190,189";
        }
        else if (idSuchen == "192" || idSuchen == "191")
        {
            return "192,191";
        }
        else
        {
            return "";
        }

    }

    /// <summary>
    /// Same pairs, but for the odd IDs the result starts with the asked ID: "176" returns "176,175"
    /// and "175" returns "175,176". Any of 193, 174 or 173 returns all three.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        if (idSuchen == "193" || idSuchen == "174" || idSuchen == "173")
        {
            return "193,174,173";
        }
        else if (idSuchen == "176")
        {
            return "176,175";
        }
        else if (idSuchen == "178")
        {
            return "178,177";
        }
        else if (idSuchen == "180")
        {
            return "180,179";
        }
        else if (idSuchen == "182")
        {
            return "182,181";
        }
        else if (idSuchen == "184")
        {
            return "184,183";
        }
        else if (idSuchen == "186")
        {
            return "186,185";
        }
        else if (idSuchen == "188")
        {
            return "188,187";
        }
        else if (idSuchen == "190")
        {
            return "190,189";
        }
        else if (idSuchen == "192")
        {
            return "192,191";
        }
        else if (idSuchen == "173")
        {
            return "173,174,193";
        }
        else if (idSuchen == "175")
        {
            return "175,176";
        }
        else if (idSuchen == "177")
        {
            return "177,178";
        }
        else if (idSuchen == "179")
        {
            return "179,180";
        }
        else if (idSuchen == "181")
        {
            return "181,182";
        }
        else if (idSuchen == "183")
        {
            return "183,184";
        }
        else if (idSuchen == "185")
        {
            return "185,186";
        }
        else if (idSuchen == "187")
        {
            return "187,188";
        }
        else if (idSuchen == "189")
        {
            return "189,190";
        }
        else if (idSuchen == "191")
        {
            return "191,192";
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Per-fuse records for this block, empty on construction.
    /// </summary>
    [Header("Sicherungen Einzeln")]
    public List<SicherungEinzel> sicherungEinzels = new List<SicherungEinzel>();

}
