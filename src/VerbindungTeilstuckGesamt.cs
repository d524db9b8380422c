/*
 * A serializable container pairing one connection id with a list of Teilverbindung entries and a
 * list of VerbindungTeilstuck segments, both initialised empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VerbindungTeilstuckGesamt
{
    [Header("VerbindungId (random)")]
    public string verbindungId;

    [Header("Teilverbindungen")]
    public List<Teilverbindung> teilverbindungen = new List<Teilverbindung>();

    [Header("Weitere Verbindungsstücke")]
    public List<VerbindungTeilstuck> verbindungTeilstucks = new List<VerbindungTeilstuck>();
}
