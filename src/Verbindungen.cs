/*
 * A serializable record for one connection. It holds an id, a usage flag, an intern flag for links
 * inside one part as its header describes, and start, end and combined plug strings.
 */
using UnityEngine;

[System.Serializable]
public class Verbindungen
{
    [Header("Eindeutige VerbindungID")]
    public string verbindungId;

    [Header("Benutzt")]
    public bool benutzt;

    [Header("Bedeutet, dass es z.B. innerhalb einer Leiste Verbindung da ist")]
    public bool intern;

    [Header("Verbindungen Stecker Start")]
    public string verbindungenSteckerStart;

    [Header("Verbindungen Stecker Ende")]
    public string verbindungenSteckerEnde;

    [Header("Verbindungen Stecker")]
    public string verbindungenStecker;

}
