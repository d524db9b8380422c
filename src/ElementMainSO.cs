/*
 * ScriptableObject asset describing one element of the lighting wall. It holds a name, a numeric
 * group id, an emission material with a colour and two emission values, and one array per
 * component type, such as ignition, battery, fuses, relays, strips, switches and consumers. The
 * class holds data only and has no methods.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "ElementMainSO", menuName = "Velrenia/Beleuchtungswand/ElementMainSO")]
public class ElementMainSO : ScriptableObject
{
    [Header("Name Element")]
    public string nameElement;
    
    /// <summary>
    /// groupId is an int here, while the connection and consumer records store groupId as a string,
    /// so matching the two needs a conversion.
    /// </summary>
    [Header("Group-ID")]
    public int groupId;

    [Header("Material, bei dem man die Emission aktivieren/deaktivieren kann")]
    public Material material;

    [Header("Emission Color")]
    public Color emissionColor;

    [Header("Emission Original")]
    public float emissionOriginal;

    [Header("Emission Gesetzt")]
    public float emissionGesetzt;
    
    [Header("Zündung")]
    public Zundung[] zundungs;
    [Header("Batterie")]
    public Batterie[] batteries;
    [Header("Schalter")]
    public Schalter[] schalters;
    [Header("Sicherung 1")]
    public Sicherung[] sicherungs;
    /// <summary>
    /// Sicherung and Sicherung2 are separate types, each kept in its own array.
    /// </summary>
    [Header("Sicherung 2")]
    public Sicherung2[] sicherung2s;
    [Header("Blinkslichtmodul")]
    public Blinklichtmodul[] blinklichtmoduls;
    [Header("Blinkslichtschalter")]
    public Blinklichtschalter[] blinklichtschalters;
    [Header("Blinkslichtschalte Einfach")]
    public BlinklichtschalterEinfach[] blinklichtschalterEinfaches;
    [Header("Verbraucher")]
    public Verbraucher[] verbrauchers;
    [Header("Relay")]
    public Relay[] relays;
    [Header("Schliesserrelay")]
    public Schliesserrelay[] schliesserrelays;    
    [Header("Blinkrelay")]
    public BlinkRelay[] blinkRelays;    
    [Header("Leiste")]
    public Leiste[] leistes;
    
    [Header("Leiste LWR")]
    public LeisteLWR[] leisteLWRs;
    
    [Header("Lichtschalter")]
    public Lichtschalter[] lichtschalters;
    [Header("Schalter für die Leuchtweitenregulierung")]
    public S8SchalterLWR[] s8SchalterLWRs;
    [Header("Motor für die Leuchtweitenregulierung")]
    public MotorLWR[] motorLWRs;
    [Header("MessenSpannung")]
    public MessenSpannung[] messenSpannungs;
}
