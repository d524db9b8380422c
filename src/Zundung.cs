/*
 * A serializable model of a switch with one input and three outputs, where zustand picks which
 * fixed ids count as joined. KontrolleVerbindung maps a searched id to the comma-separated group
 * it currently reaches. KontrolleVerbindungMessen returns symmetric groups, so every id in a group
 * gets the whole group back. Neither method reads the eingang or ausgang fields; the ids they
 * compare are fixed in the code, so editing those fields changes only AlleVerbindungen.
 */
using UnityEngine;

    [System.Serializable]
    public class Zundung
    {
        [Header("Eingang")]
        public string eingang;

        [Header("Ausgang Aus")]
        public string ausgangAus;

        [Header("Ausgang Kontakt")]
        public string ausgangKontakt;

        [Header("Ausgang An")]
        public string ausgangAn;

        /// <summary>
        /// Expected to be 0, 1 or 2; any other value makes IstAktiv depend only on the sign and
        /// sends both lookup methods to their fallback returns.
        /// </summary>
        [Header("Zustand 0= aus; 1=kontakt; 2=an")]
        public int zustand;

        [Header("Kaputt")]
        public bool kaputt;

        [Header("Widerstand (Ohm)")]
        public float widerstand;

        /// <summary>
        /// Joins all four terminal fields with commas, keeping empty ones; for example, an empty
        /// ausgangKontakt gives "a,,c,d".
        /// </summary>
        public string AlleVerbindungen()
        {
            return eingang + "," + ausgangAus + "," + ausgangKontakt + "," + ausgangAn;
        }

        /// <summary>
        /// True for any zustand above 0, so both 1 and 2 count as active; 0 and negative values do
        /// not.
        /// </summary>
        public bool IstAktiv()
        {
            if (zustand > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// In state 0, every listed id maps to itself, the same as the fallback. In state 1, "201"
        /// and "194" each return "201,194". In state 2, "201" returns "201,194,195", "194" returns
        /// "201,194" and "195" returns "201,195", so this mapping is not symmetric. Unlisted ids,
        /// and zustand outside 0 to 2, return idSuchen unchanged.
        /// </summary>
        public string KontrolleVerbindung(string idSuchen)
        {
            if (zustand == 0)
            {
                if (idSuchen == "200")
                {
                    return "200";
                }
                if (idSuchen == "201")
                {
                    return "201";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "194";
                }
                if (idSuchen == "195")
                {
                    return "195";
                }
                if (idSuchen == "197")
                {
                    return "197";
                }
            }
            else if (zustand == 1)
            {
                if (idSuchen == "200")
                {
                    return "200";
                }
                if (idSuchen == "201")
                {
                    return "201,194";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "201,194";
                }
                if (idSuchen == "195")
                {
                    return "195";
                }
                if (idSuchen == "197")
                {
                    return "197";
                }
            }
            else if (zustand == 2)
            {
                if (idSuchen == "200")
                {
                    return "200";
                }
                if (idSuchen == "201")
                {
                    return "201,194,195";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "201,194";
                }
                if (idSuchen == "195")
                {
                    return "201,195";
                }
                if (idSuchen == "197")
                {
                    return "197";
                }
            }

            return idSuchen;
        }

        /// <summary>
        /// Every id returns its whole group, so the result is the same from either end. State 0
        /// groups "200,201" and "195,197"; state 1 adds "194" to the first group; state 2 joins
        /// "200,201,194,195,197". "196" stays alone in every state. Unlisted ids or an out-of-range
        /// zustand give an empty string, unlike KontrolleVerbindung, which echoes its input.
        /// </summary>
        public string KontrolleVerbindungMessen(string idSuchen)
        {
            if (zustand == 0)
            {
                if (idSuchen == "200" || idSuchen == "201")
                {
                    return "200,201";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "194";
                }
                if (idSuchen == "195" || idSuchen == "197")
                {
                    return "195,197";
                }
            }
            else if (zustand == 1)
            {
                if (idSuchen == "200" || idSuchen == "201")
                {
                    return "200,201,194";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "200,201,194";
                }
                if (idSuchen == "195" || idSuchen == "197")
                {
                    return "195,197";
                }
            }
            else if (zustand == 2)
            {
                if (idSuchen == "200" || idSuchen == "201")
                {
                    return "200,201,194,195,197";
                }
                if (idSuchen == "196")
                {
                    return "196";
                }
                if (idSuchen == "194")
                {
                    return "200,201,194,195,197";
                }
                if (idSuchen == "195" || idSuchen == "197")
                {
                    return "200,201,194,195,197";
                }
            }

            return "";
        }
    }
