/*
 * Checks a wiring board built from ScriptableObject parts (battery, ignition, strips, consumers)
 * against the plug-connection string held by the K1L2Manager found at Awake. VerbindungTesten runs
 * ordered prechecks that return numbered failure codes, then walks outward from every input and
 * output id of each consumer. The walk matches ids in the connection string, steps to the other
 * end of each matched pair, removes the consumed connection and continues through the strips. The
 * connection parts reached are collected per consumer name and logged. Recursion depth and the
 * connection string are shared through the fields steckerIdGesamt, verbraucherDic and
 * alleVerbindungenList, so each walk sees what earlier steps already removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class BeleuchtungswandManagerMitScriptableObject : MonoBehaviour
{

    [Header("Stecker Start Batterie")]
    public string startSteckerBatterie;
    [Header("Stecker Ende Batterie")]
    public string endeSteckerBatterie;

    [Header("Batterie")]
    public BatterieSO batterieSO;
    [Header("Sicherung1SO")]
    public Sicherung1SO sicherung1SO;
    [Header("Zündung")]
    public ZundungSO zundungSO;
    [Header("Alle Leisten")]
    public LeisteSO[] leistenSO;
    [Header("Alle Schalter")]
    public SchalterSO[] schalterSO;
    [Header("Alle Verbraucher")]
    public VerbraucherSO[] verbraucherSO;

    /// <summary>
    /// Source of the connection string; it is looked up once in Awake, so any test needs an
    /// instance in the scene when this component wakes.
    /// </summary>
    private K1L2Manager k1L2Manager;
    /// <summary>
    /// Set whenever a walk step lands on one of the battery's output ids; reset to false at the
    /// start of each full test.
    /// </summary>
    private bool istEineVerbindungMitBatterieVorhanden;


    //objektdaten
    List<string> alleVerbindungenList = new List<string>();
    Dictionary<string, VerbindungenData> verbindungenDic = new Dictionary<string, VerbindungenData>();
    /// <summary>
    /// Maps a consumer name to the ';'-terminated connection parts reached from that consumer's
    /// ids, rebuilt on every test.
    /// </summary>
    Dictionary<string, VerbindungenData> verbraucherDic = new Dictionary<string, VerbindungenData>();

    private string steckerIdGesamtOriginal;
    /// <summary>
    /// Working copy of the connection string that shrinks as connections are consumed during a
    /// walk; steckerIdGesamtOriginal keeps the unshortened value from the start of the test.
    /// </summary>
    private string steckerIdGesamt;

    void Awake()
    {
        k1L2Manager = Object.FindObjectOfType<K1L2Manager>();
        DefaultEinstellung();
    }

    /// <summary>
    /// Resets battery and ignition state to 0 and marks every consumer inactive, so a scene starts
    /// with nothing switched on.
    /// </summary>
    private void DefaultEinstellung()
    {
        batterieSO.zustand = 0;
        zundungSO.zustand = 0;
        foreach (var dsa in verbraucherSO)
        {
            dsa.istAktiv=false;
        }
    }

    public void VerbindungTestenErgebniss()
    {
        // Result 0, and any code without a message, logs an empty string.
        int test = VerbindungTesten();
        Debug.Log(ErgbnisseAusgabe(test));
    }


    /// <summary>
    /// Returns 1 for an empty connection string, 2 for battery off, 3 for ignition off and 4 for a
    /// missing battery connection, checked in that order. The first failing check wins, so an empty
    /// string with the battery off gives 1. Otherwise it returns 0 after the walk, whether or not
    /// the battery was reached.
    /// </summary>
    int VerbindungTesten()
    {
        int returnInt = 0;

        steckerIdGesamtOriginal = k1L2Manager.steckerIdsZumSpeichernGesamt;
        steckerIdGesamt = k1L2Manager.steckerIdsZumSpeichernGesamt;

        //ersten Prüfungen
        if (string.IsNullOrEmpty(steckerIdGesamt))
        {
            return 1;
        }

        if (!IstBatterieAn())
        {
            return 2;
        }
        if (!IstZundungAn())
        {
            return 3;

        }
        if (!IstBatterieRichtigVerbunden())
        {
            return 4;

        }

        char[] charSeparators = new char[] { ',' };

        istEineVerbindungMitBatterieVorhanden = false;

        // Both collections are cleared so each test reports only what this run found.
        alleVerbindungenList.Clear();
        verbraucherDic.Clear();

        //Rekursivefunktion aufrufen für die anderen Kreisläufe
        foreach (var verbSO in verbraucherSO)
        {

            // Restoring the full string before each side lets connections consumed while walking
            // one consumer's inputs be found again for its outputs and for the next consumer.
            steckerIdGesamt = k1L2Manager.steckerIdsZumSpeichernGesamt;
            // Ids on the same side share one shortened string: with eingang "E1,E2", connections
            // consumed while walking from E1 are no longer seen from E2.
            foreach (var eingang in verbSO.eingang.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
            {
                GehtDieVerbindungWeiterVerbraucher(eingang, verbSO.nameVerbraucher);
            }
            
            steckerIdGesamt = k1L2Manager.steckerIdsZumSpeichernGesamt;
            foreach (var ausgang in verbSO.ausgang.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
            {
                GehtDieVerbindungWeiterVerbraucher(ausgang, verbSO.nameVerbraucher);
            }
        }

        // verbraucherDic is cleared before the walk, so each run lists only its own pairs.
        foreach (var verbi in verbraucherDic)
        {
            Debug.Log(verbi.Key + " - Verbindung " + verbraucherDic[verbi.Key].verbindung);

        }

        return returnInt;
    }

    /// <summary>
    /// Same walk as GehtDieVerbindungWeiterVerbraucher, but records nothing per consumer and also
    /// follows matches that consumers return, passing that result whole instead of splitting it on
    /// commas.
    /// </summary>
    void GehtDieVerbindungWeiter(string idSuchen)
    {
        char[] charSeparatorsVerbindungen = new char[] { ';' };
        // Connection string layout: entries split on ';', parts on ':', ids on '-', for example
        // "A-B;C-D:E-F;".
        foreach (var verbindung in steckerIdGesamt.Split(charSeparatorsVerbindungen, System.StringSplitOptions.RemoveEmptyEntries))
        {
            char[] charSeparatorsDoppelpunkt = new char[] { ':' };
            foreach (var doppelPunkt in verbindung.Split(charSeparatorsDoppelpunkt, System.StringSplitOptions.RemoveEmptyEntries))
            {
                char[] charSeparators = new char[] { '-' };
                bool istImateiral = false;
                int zaehler = 0;
                string zeichenkette1 = "";
                string zeichenkette2 = "";
                int zahlIstImateiral = 0;

                foreach (var vor in doppelPunkt.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
                {

                    alleVerbindungenList.Add(vor);

                    if (zaehler == 0)
                    {
                        zeichenkette1 = vor;
                    }
                    else
                    {
                        zeichenkette2 = vor;
                    }

                    if (vor == idSuchen)
                    {
                        istImateiral = true;
                        zahlIstImateiral = zaehler;
                    }

                    zaehler++;
                }
                if (istImateiral)
                {
                    string neuesMaterial = "";
                    // Picks the opposite end of the matched part; for part "A-B" and idSuchen "A"
                    // the match is at position 0, so the walk continues with "B".
                    if (zahlIstImateiral == 0)
                    {
                        neuesMaterial = zeichenkette2;
                    }
                    else
                    {
                        neuesMaterial = zeichenkette1;
                    }

                    if (FindeVerbindungIdInZeichenkette(neuesMaterial, batterieSO.ausgang))
                    {
                        istEineVerbindungMitBatterieVorhanden = true;
                        Debug.Log("Batteriekreislauf geschlossen");
                    }

                    Debug.Log("weiter suchen " + neuesMaterial);
                    istImateiral = false;

                    //Verbindung löschen
                    steckerIdGesamt = (";" + steckerIdGesamt).Replace(";" + verbindung + ";", ";").Substring(1);
                    Debug.Log("Gesamt neu " + steckerIdGesamt);

                    //Leisten suchen nach Material
                    foreach (var leiSO in leistenSO)
                    {
                        // A strip returns the ids linked to neuesMaterial as a comma list, or ""
                        // when it has none; each id starts a new recursive search.
                        string neueVerbindeungen = leiSO.NachVerbindugSuchen(neuesMaterial);
                        if (neueVerbindeungen != "")
                        {
                            char[] charVerbindung = new char[] { ',' };
                            foreach (var inIdverbindung in neueVerbindeungen.Split(charVerbindung, System.StringSplitOptions.RemoveEmptyEntries))
                            {
                                GehtDieVerbindungWeiter(inIdverbindung);
                            }
                        }
                    }

                    //Verbraucher suchen nach Material
                    foreach (var verbSO in verbraucherSO)
                    {
                        string neueVerbindeungen = verbSO.NachVerbindugSuchen(neuesMaterial);
                        if (neueVerbindeungen != "")
                        {
                            GehtDieVerbindungWeiter(neueVerbindeungen);
                        }
                    }
                }


            }
        }
    }
    /// <summary>
    /// Recursive walk for one consumer: every part that contains idSuchen is appended to that
    /// consumer's entry in verbraucherDic, its entry is removed from steckerIdGesamt, and the
    /// search continues from the part's other end through every strip.
    /// </summary>
    void GehtDieVerbindungWeiterVerbraucher(string idSuchen, string verbraucherName)
    {
        char[] charSeparatorsVerbindungen = new char[] { ';' };
        foreach (var verbindung in steckerIdGesamt.Split(charSeparatorsVerbindungen, System.StringSplitOptions.RemoveEmptyEntries))
        {
            char[] charSeparatorsDoppelpunkt = new char[] { ':' };
            foreach (var doppelPunkt in verbindung.Split(charSeparatorsDoppelpunkt, System.StringSplitOptions.RemoveEmptyEntries))
            {
                char[] charSeparators = new char[] { '-' };
                bool istImateiral = false;
                int zaehler = 0;
                string zeichenkette1 = "";
                string zeichenkette2 = "";
                int zahlIstImateiral = 0;

                // ids are read left to right; zeichenkette1 keeps the first and zeichenkette2 the
                // last one after it.
                foreach (var vor in doppelPunkt.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
                {

                    // Every id of every scanned part is added, matched or not, so the list grows
                    // with each scan across all recursion levels.
                    alleVerbindungenList.Add(vor);

                    if (zaehler == 0)
                    {
                        zeichenkette1 = vor;
                    }
                    else
                    {
                        zeichenkette2 = vor;
                    }

                    if (vor == idSuchen)
                    {
                        istImateiral = true;
                        zahlIstImateiral = zaehler;
                    }

                    zaehler++;
                }
                if (istImateiral)
                {
                    string neuesMaterial = "";
                    // For part "A-B" and idSuchen "B" the match is at position 1, so neuesMaterial
                    // becomes "A".
                    if (zahlIstImateiral == 0)
                    {
                        neuesMaterial = zeichenkette2;
                    }
                    else
                    {
                        neuesMaterial = zeichenkette1;
                    }

                    //Verbindungen auf jedem Kreislauf speichern
                    if (FindeVerbindungIdInZeichenkette(neuesMaterial, batterieSO.ausgang))
                    {
                        istEineVerbindungMitBatterieVorhanden = true;
                        Debug.Log("Batteriekreislauf geschlossen");
                    }

                    // Parts are appended in walk order; reaching "A-B" and then "B-C" for consumer
                    // "Lampe" stores "A-B;B-C;".
                    if (verbraucherDic.ContainsKey(verbraucherName))
                    {
                        string vorhandeneingang = verbraucherDic[verbraucherName].verbindung;
                        string hinzugefuegt = vorhandeneingang + doppelPunkt + ";";
                        verbraucherDic[verbraucherName].verbindung = hinzugefuegt;
                    }
                    else
                    {
                        VerbindungenData verbindungenData = new VerbindungenData();
                        verbindungenData.verbindung = doppelPunkt + ";";
                        verbraucherDic.Add(verbraucherName, verbindungenData);
                    }

                    Debug.Log("weiter suchen " + neuesMaterial);
                    istImateiral = false;

                    //Verbindung löschen
                    steckerIdGesamt = (";" + steckerIdGesamt).Replace(";" + verbindung + ";", ";").Substring(1);
                    Debug.Log("Gesamt neu " + steckerIdGesamt);

                    //Leisten suchen nach Material
                    foreach (var leiSO in leistenSO)
                    {
                        string neueVerbindeungen = leiSO.NachVerbindugSuchen(neuesMaterial);
                        if (neueVerbindeungen != "")
                        {
                            char[] charVerbindung = new char[] { ',' };
                            foreach (var inIdverbindung in neueVerbindeungen.Split(charVerbindung, System.StringSplitOptions.RemoveEmptyEntries))
                            {
                                // The recursion keeps the same consumer name, and only strips are
                                // searched here, so parts reached through strips are still
                                // credited to the consumer that started the walk.
                                GehtDieVerbindungWeiterVerbraucher(inIdverbindung, verbraucherName);
                            }
                        }
                    }

                
                }


            }
        }
    }


    bool IstBatterieAn()
    {
        return batterieSO.IstAktiv();
    }

    /// <summary>
    /// True only when at least one battery input id and at least one battery output id each appear
    /// as a whole id somewhere in the connection string.
    /// </summary>
    bool IstBatterieRichtigVerbunden()
    {
        bool returnBool = false;

        string gesamtzeichenkette = k1L2Manager.steckerIdsZumSpeichernGesamt;

        //eingang
        bool eingangBoolean = FindeInDerZeichenketteMitKomma(batterieSO.eingang, gesamtzeichenkette);


        //ausgang
        returnBool = FindeInDerZeichenketteMitKomma(batterieSO.ausgang, gesamtzeichenkette);

        if (eingangBoolean)
        {
            if (returnBool)
            {
                return true;
            }
        }

        return false;
    }

    bool IstZundungAn()
    {
        return zundungSO.IstAktiv();
    }

    /// <summary>
    /// Compares against the separate ids of the wiring string, so an id is not found when it is
    /// only part of a longer id, such as "1" inside "12".
    /// </summary>
    bool FindeInDerZeichenketteMitKomma(string zeichenketteIds, string inZeichenketteFinden)
    {
        char[] charSeparators = new char[] { ',' };
        foreach (var eingangZusammen in zeichenketteIds.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
        {
            // With the connection string "12-3;" and id "1", the tokens are "12" and "3", so "1"
            // is not found.
            if (System.Array.IndexOf(inZeichenketteFinden.Split(new char[] { ';', ':', '-' }, System.StringSplitOptions.RemoveEmptyEntries), eingangZusammen) >= 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Exact comparison against each comma-separated id.
    /// </summary>
    bool FindeVerbindungIdInZeichenkette(string zeichenketteId, string gesamteZeichenkette)
    {
        char[] charSeparators = new char[] { ',' };
        // Here the comma list is gesamteZeichenkette and the single id is zeichenketteId; with
        // "B1,B2" and id "B2" the result is true.
        foreach (var zk in gesamteZeichenkette.Split(charSeparators, System.StringSplitOptions.RemoveEmptyEntries))
        {
            if (zk == zeichenketteId)
            {
                return true;
            }
        }

        return false;
    }


    string ErgbnisseAusgabe(int ergbnisseId)
    {
        string returnString = "";
        // Maps precheck codes 1 to 4 to messages; 0 and any other value fall through to the empty
        // string.
        switch (ergbnisseId)
        {
            case 1:
                returnString = "Keine Verbindungen";
                break;
            case 2:
                returnString = "Batterie nicht eingeschaltet";
                break;
            case 3:
                returnString = "Zündung nicht eingeschaltet";
                break;
            case 4:
                returnString = "Batterie nicht richtig verbunden";
                break;
            case 5:
                System.Console.WriteLine("Friday");
                break;
            case 6:
                System.Console.WriteLine("Saturday");
                break;
            case 7:
                System.Console.WriteLine("Sunday");
                break;
        }

        return returnString;
    }
}
