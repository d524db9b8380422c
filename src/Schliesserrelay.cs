/*
 * Models a relay with the same contacts, listing methods and KontrolleVerbindung rules as the
 * changeover relay. Its measuring variant differs: in rest state 0 each contact is isolated, and
 * in any other state all three contacts form one group.
 */
using UnityEngine;


[System.Serializable]
public class Schliesserrelay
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
    /// Ignores zustand: each upper contact pairs with the lower one, the lower one reaches both,
    /// and an unknown ID is returned as it is.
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
    /// Only the relay's own IDs are switched. Example: with zustand 1, asking eingangSchalterOben2
    /// returns all three IDs; with zustand 0 it returns eingangSchalterOben2 alone; an ID from
    /// elsewhere always comes back unchanged.
    /// </summary>
    public string KontrolleVerbindungMessen(string id)
    {
       
        if (id == eingangSchalterOben1 || id == eingangSchalterOben2 || id == eingangSchalterUnten)
        {
            if(zustand == 0)
            {
                return id;
            }
            else
            {
                return eingangSchalterOben1 + "," + eingangSchalterOben2 + "," + eingangSchalterUnten;
            }
        }
        return id;
    }
}
