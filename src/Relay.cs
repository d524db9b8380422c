/*
 * Models a changeover relay with two upper contacts and a common lower contact.
 * KontrolleVerbindung ignores zustand and reports every connection a contact can have, while
 * KontrolleVerbindungMessen reports only the path closed by the current zustand.
 */
using UnityEngine;


[System.Serializable]
public class Relay
{
    [Header("Relais Verbraucher Group ID")]
    public int relaisVerbraucherGroupId;
    [Header("Eingang Schalter Oben 1")]
    public string eingangSchalterOben1;
    [Header("Eingang Schalter Oben 2 (Ausgangsstellung)")]
    public string eingangSchalterOben2;
    [Header("Eingang Schalter Unten")]
    public string eingangSchalterUnten;
    [Header("Zustand 0= Schalter Oben 2; 1=Schalter Oben 1")]
    public int zustand;
    [Header("Art des Relays")]
    public string relayArt;
    [Header("Kaputt")]
    public bool kaputt;
    [Header("Spannung (V)")]
    public float spannung;
    [Header("Stromstärke (A)")]
    public float stromstaerke;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    public string AlleVerbindungen()
    {
        return eingangSchalterOben1 + "," + eingangSchalterOben2 + "," + eingangSchalterUnten;
    }

    public string AlleEingangeAusgaengeAusgeben()
    {
        return eingangSchalterOben1 + "," + eingangSchalterOben2 + "," + eingangSchalterUnten;
    }

    /// <summary>
    /// Each upper contact pairs with the lower one, and the lower contact reaches both, so asking
    /// eingangSchalterUnten returns all three IDs. Unknown IDs come back unchanged.
    /// </summary>
    public string KontrolleVerbindung(string id)
    {
        if (id == eingangSchalterOben1)
        {
            return eingangSchalterOben1 + "," + eingangSchalterUnten;
        }
        else if (id == eingangSchalterOben2)
        {
            return eingangSchalterOben2 + "," + eingangSchalterUnten;
        }
        else if (id == eingangSchalterUnten)
        {
            return eingangSchalterOben1 + "," + eingangSchalterOben2 + "," + eingangSchalterUnten;
        }
        return id;
    }

    /// <summary>
    /// The asked ID is not checked: for any ID, zustand 1 gives Oben1 with Unten, and every other
    /// value gives the rest position, Oben2 with Unten.
    /// </summary>
    public string KontrolleVerbindungMessen(string id)
    {
        if (zustand == 1)
        {
            return eingangSchalterOben1 + "," + eingangSchalterUnten;
        }
        else
        {
            return eingangSchalterOben2 + "," + eingangSchalterUnten;
        }
    }
}
