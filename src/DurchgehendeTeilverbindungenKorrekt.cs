using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Correct partial connection at a branch point. Nested entries form a tree of further branches.
/// </summary>
[System.Serializable]
public class DurchgehendeTeilverbindungenKorrekt
{
    [Header("VerzweigungID")]
    public string verzweigungId;
    [Header("groupId")] 
    public string groupId;
    ///<summary>
    ///aus der Datenbank.
    ///<br />
    ///Eingang und Ausgang, da es eine Gruppe ist und somit sind zwei möglich
    ///<br />
    ///Oder sonstige Elemente:
    ///<br />
    ///Eingang und Ausgang, da es eine Gruppe ist und somit sind zwei möglich
    ///<br />
    ///Zündung:
    ///<br />
    ///15_1, 50
    ///<br />
    ///Schalter:
    ///<br />
    ///15_1/15_2, 50a
    ///<br />
    ///Sicherung 1:
    ///<br />
    ///31, 30
    ///<br />
    ///Sicherung 2:
    ///<br />
    ///31, 30
    ///<br />
    ///Blinklichtmodul:
    ///<br />
    ///Eingang 15, Eingang 30, Ausgang
    ///<br />
    ///Blinklichtschalter:
    ///<br />
    ///Eingang 49a, Ausgang L, Ausgang R
    ///<br />
    ///Blinklichtschalter:
    ///<br />
    ///Eingang 83, Ausgang 83a, Ausgang 83b
    ///<br />
    ///Verbraucher:
    ///<br />
    ///Eingang, Ausgang
    ///<br />
    ///Relay:
    ///<br />
    ///86, 85, 30, 87
    ///<br />
    ///Schliesserrelay:
    ///<br />
    ///86, 85, 30, 87
    ///<br />
    ///Blinkrelay:
    ///<br />
    ///Eingang, Ausgang, Element, Anzeige
    ///<br />
    ///Freie Steckerleiste:
    ///<br />
    ///30, 30, 30, 30
    ///<br />
    ///Steckerleiste mit Teillaternenpaar:
    ///<br />
    ///30, 30, 30, 30
    ///<br />
    ///Steckerleiste mit Nebelscheinwerferpaar:
    ///<br />
    ///30, 30, 30, 30
    ///<br />
    ///Steckerleiste mit Bremsleuchtenpaar:
    ///<br />
    ///30, 30, 30, 30
    ///<br />
    ///Baterie-Plus-Leiste:
    ///<br />
    ///Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus
    ///<br />
    ///Baterie-Minus-Leiste:
    ///<br />
    ///Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus
    ///<br />
    ///Entstörkondensator
    ///<br />
    ///Eingang, Ausgang
    ///<br />
    ///Modularer Übergabestecker:
    ///<br />
    ///Eingang, Ausgang
    ///<br />
    ///Lamp:
    ///<br />
    ///Eingang/Ausgang, Ausgang/Eingang
    /// </summary>
    [Header("Verbindungen Elemente Global")]
    public string verbindungenElementeGlobal;
    
    
    /// <summary>
    /// Child branches continuing from this branch point.
    /// </summary>
    [Header("Durchgehenede Teilverbindungen Korrekt")]
    public List<DurchgehendeTeilverbindungenKorrekt> durchgehendeTeilverbindungenKorrekts = new List<DurchgehendeTeilverbindungenKorrekt>();
    
    
}
