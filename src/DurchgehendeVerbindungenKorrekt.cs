using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Variant of DurchgehendeVerbindungen that holds only connections confirmed as correct. It carries
/// the same description strings.
/// </summary>
[System.Serializable]
public class DurchgehendeVerbindungenKorrekt
{
    /// <summary>
    /// Marks this connection as unambiguously correct.
    /// </summary>
    [Header("Eindeutige korrekt")]
    public bool eindeutigKorrekt;
    
    [Header("Eindeutige VerbindungID")]
    public string verbindungId;
    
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
    [Header("Verbindungen Elemente Global - Verbindung Test")]
    public string verbindungenElementeGlobalVerbindungTest;
    
    /// <summary>
    /// aus der Datenbank.
    /// Eingang und Ausgang, da es eine Gruppe ist und somit sind zwei möglich
    /// Oder sonstige Elemente:
    /// Eingang und Ausgang, da es eine Gruppe ist und somit sind zwei möglich
    /// Zündung:
    /// 15_1, 50
    /// Schalter:
    /// 15_1/15_2, 50a
    /// Sicherung 1:
    /// 31, 30
    /// Sicherung 2:
    /// 31, 30
    /// Blinklichtmodul:
    /// Eingang 15, Eingang 30, Ausgang
    /// Blinklichtschalter:
    /// Eingang 49a, Ausgang L, Ausgang R
    /// Blinklichtschalter:
    /// Eingang 83, Ausgang 83a, Ausgang 83b
    /// Verbraucher:
    /// Eingang, Ausgang
    /// Relay:
    /// 86, 85, 30, 87
    /// Schliesserrelay:
    /// 86, 85, 30, 87
    /// Blinkrelay:
    /// Eingang, Ausgang, Element, Anzeige
    /// Freie Steckerleiste:
    /// 30, 30, 30, 30
    /// Steckerleiste mit Teillaternenpaar:
    /// 30, 30, 30, 30
    /// Steckerleiste mit Nebelscheinwerferpaar:
    /// 30, 30, 30, 30
    /// Steckerleiste mit Bremsleuchtenpaar:
    /// 30, 30, 30, 30
    /// Baterie-Plus-Leiste:
    /// Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus, Plus
    /// Baterie-Minus-Leiste:
    /// Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus, Minus
    /// Entstörkondensator
    /// Eingang, Ausgang
    /// Modularer Übergabestecker:
    /// Eingang, Ausgang
    /// Lamp:
    /// Eingang/Ausgang, Ausgang/Eingang
    /// </summary>
    [Header("Verbindungen Elemente Global")]
    public string verbindungenElementeGlobal;
    
    /// <summary>
    ///(ElementID): aus den aktuellen Information ausrechnen
    ///Stecker1/stecker2, Stecker1/stecker2
    ///Zündung:
    ///15_1/stecker2, 50/stecker2
    ///Schalter:
    ///15_1/15_2/stecker1/stecker2, 50a
    ///Sicherung1:
    ///31/stecker1/steker2, 30/stecker1/stecker2
    ///Sicherung2:
    ///31/stecker1/steker2, 30/stecker1/stecker2
    ///Blinklichtmodul:
    ///Eingang15/stecker1/steker2, Eingang30/stecker1/stecker2, Ausgang/stecker1/stecker2
    ///Blinklichtschalter:
    ///49a/stecker1/steker2, Ausgang L/stecker1/stecker2, Ausgang R/stecker1/stecker2
    ///Blinklichtschalter:
    ///83/stecker1/steker2, 83a/stecker1/steker2, 83b/stecker1/steker2
    ///Verbraucher:
    ///Eingang/stecker1/steker2, Ausgang/stecker1/steker2
    ///Relay:
    ///86/stecker1/stecker2, 85/stecker1/stecker2, 30/stecker1/stecker2, 87/stecker1/stecker2
    ///Schliesserrelay:
    ///86/stecker1/stecker2, 85/stecker1/stecker2, 30/stecker1/stecker2, 87/stecker1/stecker2
    ///Blinkrelay:
    ///Eingang/stecker1/steker2, Ausgang/stecker1/steker2, Element/stecker1/steker2, Anzeige/stecker1/stecker2
    ///Freie Steckerleiste:
    ///30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2
    ///Steckerleiste mit Teillaternenpaar:
    ///30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2
    ///Steckerleiste mit Nebelscheinwerferpaar:
    ///30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2
    ///Steckerleiste mit Bremsleuchtenpaar:
    ///30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2, 30/stecker1/stecker2
    ///Baterie-Plus-Leiste:
    ///Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2, Plus/stecker1/stecker2
    ///Baterie-Minus-Leiste:
    ///Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2, Minus/stecker1/stecker2
    ///Entstörkondensator
    ///Eingang/stecker1/steker2, Ausgang/stecker1/stecker2
    ///Modularer Übergabestecker:
    ///Eingang/stecker1/steker2, Ausgang/stecker1/stecker2
    ///Lamp:
    ///Eingang/stecker1/steker2/Ausgang/stecker1/stecker2, Ausgang/stecker1/steker2/Eingang/stecker1/stecker2
    ///Lichtschalter:
    ///15/stecker1/stecker2, 56/stecker1/stecker2, 58/stecker1/stecker2
    ///S8-Schalter
    ///Eingang/stecker1/steker2, Ausgang/stecker1/stecker2
    ///Motoren für LWR
    ///Eingang/stecker1/steker2, Ausgang/stecker1/stecker2
    /// </summary>
    [Header("Verbindungen Stecker")]
    public string verbindungenStecker;
    
    /// <summary>
    ///+stecker1/stecker2+, +stecker1/stecker2+
    ///Stecker 1,2 Verbunden, Stecker 2 auf Stecker 3 und somit ist alles verbunden, was über Stecker 1 verbunden sein muss!
    ///Wichtig hier ist immer von Stecker zu Stecker gehen.
    ///Der Verkehrsweg verläuft in den Elementen etwas anders. z.b. bei der Lampe 1.Eingang-Ausgang, 2.Ausgang-Eingang
    ///Hier schreibe ich es aber als 1. Stecker-2.Stecker, 2.Stecker1. Stecker
    /// </summary>
    [Header("Verzweigung Stecker Gesamt")]
    public string verzweigungSteckerGesamt;
    
    /// <summary>
    /// Zündung:
    /// +15_1/stecker2+, +50/stecker2+
    /// Schalter:
    /// +15_1/15_2/stecker1/stecker2+, +50a/stecker1/stecker2+
    /// Sicherung1:
    /// +31/stecker1/steker2+, +30/stecker1/stecker2+
    /// Sicherung2:
    /// +31/stecker1/steker2+, +30/stecker1/stecker2+
    /// Blinklichtmodul:
    /// +Eingang15/stecker1/steker2+, +Eingang30/stecker1/stecker2+, +Ausgang/stecker1/stecker2+
    /// Blinklichtschalter:
    /// +49a/stecker1/steker2+, +Ausgang L/stecker1/stecker2+, +Ausgang R/stecker1/stecker2+
    /// Blinklichtschalter:
    /// +83/stecker1/steker2+, +83a/stecker1/steker2+, +83b/stecker1/steker2+
    /// Verbraucher:
    /// +Eingang/stecker1/steker2+, +Ausgang/stecker1/steker2+
    /// Relay:
    /// +86/stecker1/stecker2+, +85/stecker1/stecker2+, +30/stecker1/stecker2+, +87/stecker1/stecker2+
    /// Schliesserrelay:
    /// +86/stecker1/stecker2+, +85/stecker1/stecker2+, +30/stecker1/stecker2+, +87/stecker1/stecker2+
    /// Blinkrelay:
    /// +Eingang/stecker1/steker2, +Ausgang/stecker1/steker2, +Element/stecker1/steker2, +Anzeige/stecker1/stecker2+
    /// Freie Steckerleiste:
    /// +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+
    /// Steckerleiste mit Teillaternenpaar:
    /// +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+
    /// Steckerleiste mit Nebelscheinwerferpaar:
    /// +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+
    /// Steckerleiste mit Bremsleuchtenpaar:
    /// +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+, +30/stecker1/stecker2+
    /// Baterie-Plus-Leiste:
    /// +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+, +Plus/stecker1/stecker2+
    /// Baterie-Minus-Leiste:
    /// +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+, +Minus/stecker1/stecker2+
    /// Entstörkondensator
    /// +Eingang/stecker1/steker2, Ausgang/stecker1/stecker2+
    /// Modularer Übergabestecker:
    /// +Eingang/stecker1/steker2, Ausgang/stecker1/stecker2+
    /// Lamp:
    /// +Eingang/stecker1/steker2/Ausgang/stecker1/stecker2, Ausgang/stecker1/steker2/Eingang/stecker1/stecker2+
    /// Lichtschalter:
    /// +15/stecker1/stecker2, 56/stecker1/stecker2, 58/stecker1/stecker2+
    /// S8-Schalter:
    /// +Eingang/stecker1/steker2, Ausgang/stecker1/steker2+
    /// Motoren für LWR:
    /// +Eingang/stecker1/steker2, Ausgang/stecker1/steker2+
    /// </summary>
    [Header("Verzweigungen Elemente Global Gesamt")]
    public string verzweigungElementeGlobalGesamt;
    
    /// <summary>
    /// gefüllt mit einem Wert, wird später aber noch angewendet.
    /// Die Stecker, die in der Verbindung verwendet werden
    /// True oder False = verbunden mit den die geht oder nicht
    /// Eingang muss immer True sein, ansonsten stimmt die Verbindung nicht
    /// stecker1: True/stecker2: True, stecker: True/stecker2: False
    /// oder
    /// Zündung:
    /// +15_0: False/stecker2: False+, +30: True/stecker2: True+
    /// Schalter:
    /// +15_0: False/15_1: False/15_2: True/stecker1: True/stecker2: True+, +30: True/50a: False/stecker1: True/stecker2: True+
    /// Sicherung1:
    /// +31: True/stecker1: True/steker2: True+, +30: False/stecker1: True/stecker2: True+
    /// Sicherung2:
    /// +15_0: False/stecker1: True/steker2: True+, +30: False/stecker1: True/stecker2: True+
    /// Blinklichtmodul:
    /// +Eingang15: True/stecker1: True/steker2: True+, +Eingang30: False/stecker1: True/stecker2: True+, +Ausgang: False/stecker1: True/stecker2: True+
    /// Blinklichtschalter:
    /// +49a: True/stecker1: True/steker2: True+, +30: False/stecker1: True/stecker2: True+, +Ausgang R: False/stecker1: True/stecker2: True+
    /// Blinklichtschalter:
    /// +15: True/stecker1: True/steker2: True+, +83: False/stecker1: True/stecker2: True+, +83b: False/stecker1: True/stecker2: True+
    /// Verbraucher:
    /// +Eingang: True/stecker1: True/steker2: True+, +Ausgang: False/stecker1: True/stecker2: True+
    /// Relay:
    /// +86: True/stecker1: True/stecker2: True+, +85: False/stecker1: True/stecker2: True+, +30: False/stecker1: True/stecker2: True+, +87: False/stecker1: True/stecker2: True+
    /// Schliesserrelay:
    /// +86: True/stecker1: True/stecker2: True+, +85: False/stecker1: True/stecker2: True+, +30: False/stecker1: True/stecker2: True+, +87: False/stecker1: True/stecker2: True+
    /// Blinkrelay:
    /// +Eingang: True/stecker1: True/steker2: True+, +Ausgang: False/stecker1: True/stecker2: True+, +Element: False/stecker1: True/stecker2: True+, +Anzeige: False/stecker2: True/stecker2: True+
    /// Freie Steckerleiste:
    /// +Anschluss1: True/stecker1: True/stecker2: True+, Anschluss2: False/stecker1: True/stecker2: True+, Anschluss3: False/stecker1: True/stecker2: True+, Anschluss4: False/stecker1: True/stecker2: True+
    /// Steckerleiste mit Teillaternenpaar:
    /// +rotesKabel: True/stecker1: True/steker2: True+, gesamtwiderstand: False/stecker1: True/stecker2: True+, schwarzesKabelKabel: False/stecker1: True/stecker2: True+, schalter: False/stecker1: True/stecker2: True+
    /// Steckerleiste mit Nebelscheinwerferpaar:
    /// +rotesKabel: True/stecker1: True/steker2: True+, gesamtwiderstand: False/stecker1: True/stecker2: True+, schwarzesKabelKabel: False/stecker1: True/stecker2: True, schalter: False/stecker1: True/stecker2: True+
    /// Steckerleiste mit Bremsleuchtenpaar:
    /// +rotesKabel: True/stecker1: True/steker2: True+, gesamtwiderstand: False/stecker1: True/stecker2: True+, schwarzesKabelKabel: False/stecker2: True/stecker2: True+, schalter: False/stecker1: True/stecker2: True+
    /// Baterie-Plus-Leiste:
    /// +Eingang/Ausgang 1: True/stecker1: True/stecker2: True+, Eingang/Ausgang 2: False/stecker1: True/stecker2: True+, Eingang/Ausgang 3: False/stecker1: True/stecker2: True+, Eingang/Ausgang 4: False/stecker1: True/stecker2: True+, Eingang/Ausgang 5: False/stecker1: True/stecker2: True+, Eingang/Ausgang 6: False/stecker1: True/stecker2: True+, Eingang/Ausgang 7: False/stecker1: True/stecker2: True+, Eingang/Ausgang 8: False/stecker1: True/stecker2: True+, Eingang/Ausgang 9: False/stecker1: True/stecker2: True+, Eingang/Ausgang 10: False/stecker1: True/stecker2: True+
    /// Baterie-Minus-Leiste:
    /// +Eingang/Ausgang 1: True/stecker1: True/stecker2: True+, Eingang/Ausgang 2: False/stecker1: True/stecker2: True+, Eingang/Ausgang 3: False/stecker1: True/stecker2: True+, Eingang/Ausgang 4: False/stecker1: True/stecker2: True+, Eingang/Ausgang 5: False/stecker1: True/stecker2: True+, Eingang/Ausgang 6: False/stecker1: True/stecker2: True+, Eingang/Ausgang 7: False/stecker1: True/stecker2: True+, Eingang/Ausgang 8: False/stecker1: True/stecker2: True+, Eingang/Ausgang 9: False/stecker1: True/stecker2: True+, Eingang/Ausgang 10: False/stecker1: True/stecker2: True+
    /// Entstörkondensator:
    /// +Eingang: True/stecker1: True/steker2: True+, Ausgang: False/stecker1: True/stecker2: True+
    /// Modularer Übergabestecker:
    /// +Eingang: True/stecker1: True/steker2: True+, Ausgang: False/stecker1: True/stecker2: True+
    /// Lamp:
    /// +Eingang/Ausgang: True/stecker1: True/steker2: True+, Ausgang/Eingang: False/stecker1: True/stecker2: True+
    /// Lichtschalter:
    /// +15: True/stecker1: True/stecker2: True+, 56: False/stecker1: True/stecker2: True+, 56a: False/stecker1: True/stecker2: True+
    /// S8-Schalter:
    /// +Eingang: True/stecker1: True/steker2: True+, Ausgang: False/stecker1: True/stecker2: True+
    /// Motoren für LWR:
    /// +Eingang: True/stecker1: True/steker2: True+, Ausgang: False/stecker1: True/stecker2: True+
    /// </summary>
    [Header("Nach dieser Stecker ID weiter suchen Gesamt")]
    public string nachDieserSteckerIdWeiterSuchenGesamt;
    
    /// <summary>
    /// Electrical values for the correct connection.
    /// </summary>
    [Header("Spannung (V)")]
    public float spannung;
    
    [Header("Stromstärke (A)")]
    public float stromstaerke;
    
    [Header("Widerstand (Ohm)")]
    public float widerstand;
    
    [Header("Anzahl Leisten")]
    public int anzahlLeisten;
    [Header("Anzahl Verbraucher")]
    public int anzahlVerbraucher;
    [Header("Anzahl sonstige Elemente")]
    public int anzahlSonstigeElemente;
    
    [Header("Alle Verbraucher, die mit diesem Element in Reihe geschaltet ist")]
    public string verbraucherInReihe;
    
    [Header("Alle Verbraucher, die mit diesem Element parallel geschaltet sind")]
    public string verbraucherParallel;
}
