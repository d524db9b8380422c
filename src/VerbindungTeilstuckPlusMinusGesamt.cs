/*
 * A serializable root for a path of VerbindungTeilstuckPlusMinus segments, adding a connection id
 * and a richtung string, with the top-level list initialised empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VerbindungTeilstuckPlusMinusGesamt
{
    [Header("VerbindungId (random)")]
    public string verbindungId;

    [Header("Richtung")]
    public string richtung;

    [Header("Weitere Verbindungsstücke")]
    public List<VerbindungTeilstuckPlusMinus> verbindungTeilstucksPlusMinus = new List<VerbindungTeilstuckPlusMinus>();
}
