/*
 * Models a light switch whose position decides which of its terminal IDs are joined into one
 * conducting group. A query passes one ID and gets back a comma-joined string of the IDs connected
 * to it under the current zustand, zustandNebelscheinwerfer and fernlichtAktiv settings.
 * KontrolleVerbindung and KontrolleVerbindungMessen follow the same switching table but differ at
 * the edges: the first falls back to the asked ID, while the measuring variant returns an empty
 * string for an unlisted zustand and joins the whole 56 pair whichever of its IDs is asked.
 */
using UnityEngine;

[System.Serializable]
public class Lichtschalter
{
    [Header("Eingang 30")]
    public string eingang30;
    [Header("Eingang P30 (Parken)")]
    public string eingangP30;
    [Header("Eingang 82 (Fernlicht)")]
    public string eingang82;
    [Header("Eingang 56 (Abblendlicht zustand=2)")]
    public string eingang56;

    [Header("Ausgang 56 (Abblendlicht zustand=2)")]
    public string ausgang56;
    [Header("Ausgang 58L (Parken/Standlicht zustand=1 und zustand=-2)")]
    public string ausgang58L;
    [Header("Ausgang 58R (Parken/Standlicht zustand=1 und zustand=-1)")]
    public string ausgang58R;
    [Header("Ausgang 82a (Fernlicht - Blinker nach vorne)")]
    public string ausgang82a;
    [Header("Ausgang 82b (Fernlicht - Blinker nach hinten)")]
    public string ausgang82b;
    [Header("Ausgang 56a (Fernlicht)")]
    public string ausgang56a;
    [Header("Ausgang 56b (Abblendlicht)")]
    public string ausgang56b;
    /// <summary>
    /// Positive values are driving-light states; negative values light one side only, with -2
    /// joining P30 to 58L and -1 joining P30 to 58R.
    /// </summary>
    [Header("Zustand 0= aus; 1=standlicht; 2=abblendlicht; -1=Parklicht rechts; -2=Parklicht links")]
    public int zustand;
    /// <summary>
    /// Controls the 82 group: 1 joins 82 with 82a while 82b stays alone, 2 joins all three, and 0
    /// leaves each ID alone.
    /// </summary>
    [Header("Zustand 0= aus; 1=hinten; 2=vorne;")]
    public int zustandNebelscheinwerfer;

    [Header("Fernlicht aktiv")]
    public bool fernlichtAktiv;

    [Header("Kaputt")]
    public bool kaputt;
    [Header("Widerstand (Ohm)")]
    public float widerstand;

    /// <summary>
    /// Lists all eleven terminal IDs in field order; the trailing empty string adds nothing.
    /// </summary>
    public string AlleVerbindungen()
    {
        string s = eingang30 + "," + eingangP30 + "," + eingang82 + "," + eingang56 + "," + ausgang56 + "," + ausgang58L + "," + ausgang58R + "," + ausgang82a + "," + ausgang82b + "," + ausgang56a + "," + ausgang56b + "";
        return s;
    }

    /// <summary>
    /// Only states 1 and 2 count as active; 0 and the parking states -1 and -2 return false.
    /// </summary>
    public bool IstAktiv()
    {
        if (zustand > 0)
        {
            return true;
        }
        return false;
    }

    public string KontrolleVerbindung(string idSuchen)
    {
        // Starts as the asked ID, so any case below that finds no connection returns it unchanged.
        string idGefunden = idSuchen;

        if (idSuchen == eingang82 || idSuchen == ausgang82a || idSuchen == ausgang82b)
        {
            if (zustandNebelscheinwerfer == 1)
            {
                if (idSuchen == eingang82 || idSuchen == ausgang82a)
                {
                    idGefunden = eingang82 + "," + ausgang82a;
                }
                else
                {
                    idGefunden = idSuchen;
                }

            }
            else if (zustandNebelscheinwerfer == 2)
            {
                idGefunden = eingang82 + "," + ausgang82a + "," + ausgang82b;
            }
        }
        // This check runs after the 82 block, not instead of it. A match here skips the zustand
        // chain below, which otherwise runs for every ID.
        if (idSuchen == eingang56 || idSuchen == ausgang56a || idSuchen == ausgang56b)
        {
            // Without fernlichtAktiv, 56 feeds 56b and 56a stands alone; with it, 56 feeds 56a and
            // 56b stands alone.
            if (!fernlichtAktiv)
            {
                if (eingang56 == idSuchen || ausgang56b == idSuchen)
                {
                    idGefunden = eingang56 + "," + ausgang56b;
                }
                else
                {
                    idGefunden = ausgang56a;
                }
            }
            else
            {
                if (eingang56 == idSuchen || ausgang56a == idSuchen)
                {
                    idGefunden = eingang56 + "," + ausgang56a;
                }
                else
                {
                    idGefunden = ausgang56b;
                }
            }

        }
        else if (zustand == 1)
        {
            // State 1 joins 30 with both 58 outputs; asking ausgang58L returns eingang30,
            // ausgang58L and ausgang58R joined by commas.
            if (idSuchen == eingang30 || idSuchen == ausgang58L || idSuchen == ausgang58R)
            {
                idGefunden = eingang30 + "," + ausgang58L + "," + ausgang58R;
            }
        }
        else if (zustand == 2)
        {
            // State 2 adds ausgang56 to the state-1 group.
            if (idSuchen == eingang30 || idSuchen == ausgang56 || idSuchen == ausgang58L || idSuchen == ausgang58R)
            {
                idGefunden = eingang30 + "," + ausgang56 + "," + ausgang58L + "," + ausgang58R;
            }
        }
        else if (zustand == -2)
        {
            // State -2 feeds only 58L, and from the P30 input instead of 30.
            if (idSuchen == eingangP30 || idSuchen == ausgang58L)
            {
                idGefunden = eingangP30 + "," + ausgang58L;
            }
        }
        else if (zustand == -1)
        {
            if (idSuchen == eingangP30 || idSuchen == ausgang58R)
            {
                idGefunden = eingangP30 + "," + ausgang58R;
            }
        }

        // Any other zustand value, and any ID that is not in the chosen group, ends here as the
        // unchanged ID.
        return idGefunden;
    }

    /// <summary>
    /// Each branch returns at once instead of building one result, so the first matching group wins
    /// and the zustand chain is never reached for an 82 or 56 ID.
    /// </summary>
    public string KontrolleVerbindungMessen(string idSuchen)
    {
        if (idSuchen == eingang82 || idSuchen == ausgang82a || idSuchen == ausgang82b)
        {
            if (zustandNebelscheinwerfer == 1)
            {
                if (idSuchen == eingang82 || idSuchen == ausgang82a)
                {
                    return eingang82 + "," + ausgang82a;
                }
                else
                {
                    return idSuchen;
                }

            }
            else if (zustandNebelscheinwerfer == 2)
            {
                return eingang82 + "," + ausgang82a + "," + ausgang82b;
            }
            // Fog state 0, or any value other than 1 and 2, leaves the ID unconnected.
            return idSuchen;

        }
        // Whichever of 56, 56a or 56b is asked, the pair for the current fernlichtAktiv comes
        // back; with fernlichtAktiv false, asking ausgang56a yields eingang56 and ausgang56b, not
        // ausgang56a alone.
        if (idSuchen == eingang56 || idSuchen == ausgang56a || idSuchen == ausgang56b)
        {
            if (!fernlichtAktiv)
            {
                return eingang56 + "," + ausgang56b;
            }
            else
            {
                return eingang56 + "," + ausgang56a;
            }

        }
        else if (zustand == 0)
        {
            // With the switch off, every remaining ID stands alone.
            return idSuchen;
        }
        else
        {
            if (zustand == 1)
            {
                if (idSuchen == eingang30 || idSuchen == ausgang58L || idSuchen == ausgang58R)
                {
                    return eingang30 + "," + ausgang58L + "," + ausgang58R;
                }
                return idSuchen;
            }
            else if (zustand == 2)
            {
                if (idSuchen == eingang30 || idSuchen == ausgang56 || idSuchen == ausgang58L || idSuchen == ausgang58R)
                {
                    return eingang30 + "," + ausgang56 + "," + ausgang58L + "," + ausgang58R;
                }
                return idSuchen;
            }
            else if (zustand == -2)
            {
                if (idSuchen == eingangP30 || idSuchen == ausgang58L)
                {
                    return eingangP30 + "," + ausgang58L;
                }
                return idSuchen;
            }
            else if (zustand == -1)
            {
                if (idSuchen == eingangP30 || idSuchen == ausgang58R)
                {
                    return eingangP30 + "," + ausgang58R;
                }
                return idSuchen;
            }
        }
        

        // Reached only for a zustand outside 0, 1, 2, -1 and -2, where this variant returns an
        // empty string.
        return "";
    }
}
