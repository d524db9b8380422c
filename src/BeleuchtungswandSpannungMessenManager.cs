/*
 * Works out which circuit a voltage measurement closes, from a start contact through the meter's
 * two plugs to an end plug, and keeps the result in a ScriptableObject. VerbindungTesten runs four
 * steps in a fixed order. First it parses the plug string into connection records. Then it walks
 * those records from contacts 75, 76 and 77 into fork-free segments. Next it chains the segments
 * into full paths, copying a path at each fork. Last it filters the paths by relay state, blink
 * relay, minus poles, burnt wires and a broken element. Every step reads and writes the lists in
 * emMessenSpannungSO.messenSpannungs[0], and two queue fields carry the pending work of the walks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// A run leaves its results in the lists of emMessenSpannungSO and in the public bool fields.
/// VerbindungTesten is the only public method.
/// </summary>
public class BeleuchtungswandSpannungMessenManager : MonoBehaviour
{

    /// <summary>
    /// Only element 0 of messenSpannungs is ever read or written, so this asset needs at least one
    /// entry there.
    /// </summary>
    [Header("MessenSpannung SO")]
    public ElementMainSO emMessenSpannungSO;

    /// <summary>
    /// Built anew on each run from the imported plug string plus the meter connection and a closing
    /// ';'. The LWR motor check also searches it for plug partners.
    /// </summary>
    private string steckerIdGesamt = "";               //Steckerkombination des Messgeräts für die abhängigkeit Spannung messen
    /// <summary>
    /// The meter connection from K1L2Manager with every ';' removed, so "12-34;" becomes "12-34".
    /// The cleanup step splits it into the two meter plugs mess1 and mess2.
    /// </summary>
    private string messenVerbindungsIdOhneSemikolon = ""; // MessenVerbindungsId

    /// <summary>
    /// These are references to arrays held by BeleuchtungswandManager and are copied in Awake. The
    /// relay, closer, blink relay and LWR filters at the end of a run read them.
    /// </summary>
    private ElementMainSO[] relaysSO;
    private ElementMainSO schliesserrelaySO;
    private ElementMainSO blinkRelaySO;
    private ElementMainSO leisteLWRSO;
    private ElementMainSO[] motorenLWRSO;

    private K1L2Manager k1L2Manager;

    /// <summary>
    /// Snapshot of steckerIdGesamt taken at parse time. SpeichernDerVerbindungDurchDasElement
    /// checks against it that a target plug is wired at all before it stores an internal link.
    /// </summary>
    private string steckerIdGesamtMitNachverfolgung = "";


    /// <summary>
    /// Both managers are looked up once, before any VerbindungTesten call uses them. If no
    /// BeleuchtungswandManager is in the scene, the reads below throw a NullReferenceException.
    /// Only the array references are copied, so if the manager later assigns a new array, this
    /// component keeps the old one.
    /// </summary>
    private void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();

        beleuchtungswandManager = FindAnyObjectByType<BeleuchtungswandManager>();

        relaysSO = beleuchtungswandManager.relaysSO;
        schliesserrelaySO = beleuchtungswandManager.schliesserrelaySO;
        blinkRelaySO = beleuchtungswandManager.blinkRelaySO;
        leisteLWRSO = beleuchtungswandManager.leisteLWRSO;
        motorenLWRSO = beleuchtungswandManager.motorenLWRSO;

    }


    //Beginn Aufzählung aller automatischen Verbindungen ===============================================
    List<ElementMainSO> verbraucherSOimStromkreiss = new List<ElementMainSO>();

    Dictionary<string, string> durchgehendeVerbindungenDic = new Dictionary<string, string>();

    Dictionary<string, string> durchgehendeVerbindungenGlobalDic = new Dictionary<string, string>();


    BeleuchtungswandManager beleuchtungswandManager;

    public FehlerhafteVerbindung fehlerhafteVerbindung;

    /// <summary>
    /// Set to true by the LWR check at the end of a run when the motor's 15 and G plugs are wired
    /// to a matching pair on the LWR strip. Nothing in this class sets them back to false, so a
    /// true from an earlier run stays.
    /// </summary>
    public bool motorLWRlinksAktiv = false;
    public bool motorLWRrechtsAktiv = false;
    /// <summary>
    /// Set to true at the start of every VerbindungTesten call. This class never sets it back to
    /// false.
    /// </summary>
    public bool berechnungAktiv = false;

    /// <summary>
    /// Recomputed in every cleanup pass: true when some remaining path holds both the blink relay's
    /// input and its output.
    /// </summary>
    private bool blinkrelaisImStromkreis;

    /// <summary>
    /// Runs the whole evaluation synchronously. Precondition: steckerIdGesamtImport is empty or
    /// ends with ';', because the meter entry is appended directly. For example "5-6;" plus "12-34"
    /// gives "5-6;12-34;", while "5-6" would give "5-612-34;". Callers read the outcome from
    /// gesamteVerbindungBisBatterieKorrekts and the motor flags.
    /// </summary>
    public int VerbindungTesten(string steckerIdGesamtImport, List<ElementMainSO> verbraucherSOimStromkreissImport)
    {
        berechnungAktiv = true;
        int durchgehendeVerbindung = 0;
        verbraucherSOimStromkreiss = verbraucherSOimStromkreissImport;

        // This must run first. VerbindungenBisZurBatterieSuchen adds the new segment container,
        // and every later step reads it as verbindungTeilstuckGesamts[0], which holds only if that
        // list was empty before.
        AlleScriptableObjectsLeeren();

        messenVerbindungsIdOhneSemikolon = k1L2Manager.messenVerbindungsId;
        // Example: a messenVerbindungsId of "12-34;" becomes "12-34". The line below then adds it
        // back as a single entry with exactly one ';'.
        messenVerbindungsIdOhneSemikolon = messenVerbindungsIdOhneSemikolon.Replace(";", "");

        steckerIdGesamt = steckerIdGesamtImport + messenVerbindungsIdOhneSemikolon + ";";


        // Order matters: connections must exist before the segment walk, segments before the
        // chaining, and full paths before the cleanup compares and removes them.
        ZerlegungZeichenketteInVerbindungen();

        // emMessenSpannungSO is passed as elementMain, so the segment container lands in the same
        // asset that the chaining and cleanup steps read.
        VerbindungenVonBatterieBisBatterieSuchen(emMessenSpannungSO);

        TeilverbindungenVerbinden();

        GesamteVerbindungBisBatterieSaeubern();

        return durchgehendeVerbindung;
    }

    /// <summary>
    /// Empties every working list of messenSpannungs[0]. Afterwards every connection, segment and
    /// path in them is created during the current run, and the new segment container ends up at
    /// index 0.
    /// </summary>
    private void AlleScriptableObjectsLeeren()
    {
        emMessenSpannungSO.messenSpannungs[0].verbindungens.Clear();
        emMessenSpannungSO.messenSpannungs[0].durchegehendeVerbindungens.Clear();
        emMessenSpannungSO.messenSpannungs[0].durchegehendeVerbindungenKorrekts.Clear();

        emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckGesamts.Clear();
        emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckPlusMinusGesamts.Clear();
        emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Clear();
        emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Clear();
    }

    private void ZerlegungZeichenketteInVerbindungen()
    {
        // verbindungens is cleared again here, so the list ends up holding only what
        // ZerlegungZeichenkette adds.
        emMessenSpannungSO.messenSpannungs[0].verbindungens.Clear();
        ZerlegungZeichenkette();
    }

    /// <summary>
    /// Turns the plug string into connection records. Each ';' entry holds one plug pair. Only the
    /// text before the first ':' counts, and it is split on '-' into start and end, so
    /// "12-34:x;56-78;" gives 12-34 and 56-78. External pairs and their internal links through
    /// plain elements are stored first. Last come the fixed internal links of every strip element
    /// that was touched, each strip only once.
    /// </summary>
    private void ZerlegungZeichenkette()
    {
        // Taken before parsing so that SpeichernDerVerbindungDurchDasElement searches the same
        // text that is being parsed.
        steckerIdGesamtMitNachverfolgung = steckerIdGesamt;

        //Split
        char[] charSeperators = new char[] { ';' };

        //Leistes
        List<ElementMainSO> leistesInListe = new List<ElementMainSO>();

        //Leiste LWR
        List<ElementMainSO> leisteLWRsInListe = new List<ElementMainSO>();

        // RemoveEmptyEntries drops empty entries, such as the one after the final ';'.
        foreach (string steckerUndMotorZeichenketteSO in steckerIdGesamtMitNachverfolgung.Split(charSeperators, System.StringSplitOptions.RemoveEmptyEntries))
        {
            //in elementmain Einträgen suchen ob Batterie enthalten ist
            char[] charSeperatorsBindestrich = new char[] { ':' };

            //variablen
            string steckerIdStart = "";
            string steckerIdEnde = "";

            //Split unterscheidung nach Verbindungen Batterieverbindung oder interne Verbindung (Motor niedrigspannungsreihe)
            foreach (string steckerUndMotorZeichenketteSO_Batterie in steckerUndMotorZeichenketteSO.Split(charSeperatorsBindestrich, System.StringSplitOptions.RemoveEmptyEntries))
            {

                char[] charSeperatorsBindestrichverbindung = new char[] { '-' };

                // The first '-' part becomes the start and every later part overwrites the end, so
                // "1-2-3" gives start 1 and end 3. An entry without '-' leaves steckerIdEnde
                // empty, and int.Parse below then throws.
                int jj = 0;
                foreach (string verbindung in steckerUndMotorZeichenketteSO_Batterie.Split(charSeperatorsBindestrichverbindung, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    if (jj == 0)
                    {
                        steckerIdStart = verbindung;
                    }
                    else
                    {
                        steckerIdEnde = verbindung;
                    }
                    jj++;
                }
                // Only the first ':' segment is read; anything after the colon is ignored.
                break;
            }

            //Die Verbindungen werden Global gespeichert um diese später zu nutzen
            VerbindungSpeichern(steckerIdStart, steckerIdEnde);

            //SO des Strangs für die Auswertung holen
            ElementMainSO elementMainSOStecker1 = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(steckerIdStart));
            // Both plug ids must be numeric. Otherwise int.Parse here or on the line above throws
            // a FormatException, and nothing in VerbindungTesten catches it.
            ElementMainSO elementMainSOStecker2 = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(steckerIdEnde));

            //Verbindung Speichern
            SpeichernDerVerbindungDurchDasElement(elementMainSOStecker1, steckerIdStart);
            // Called for both ends so that internal links through either element are added. The
            // callee blocks duplicates by checking both directions.
            SpeichernDerVerbindungDurchDasElement(elementMainSOStecker2, steckerIdEnde);

            //Verbindung wird für die LWR in einer EXTRA Liste gesichert.
            if (elementMainSOStecker1.leistes != null && elementMainSOStecker1.leistes.Length > 0)
            {
                // Contains keeps each strip element in the list once, however many plug pairs
                // touch it, so its internal links are stored only once.
                if (!leistesInListe.Contains(elementMainSOStecker1))
                {
                    leistesInListe.Add(elementMainSOStecker1);
                }
            }

            if (elementMainSOStecker2.leistes != null && elementMainSOStecker2.leistes.Length > 0)
            {
                if (!leistesInListe.Contains(elementMainSOStecker2))
                {
                    leistesInListe.Add(elementMainSOStecker2);
                }
            }

            // LWR strip elements are collected the same way but in a separate list, so an element
            // that has both kinds of strip is handled in both loops.
            if (elementMainSOStecker1.leisteLWRs != null && elementMainSOStecker1.leisteLWRs.Length > 0)
            {
                if (!leisteLWRsInListe.Contains(elementMainSOStecker1))
                {
                    leisteLWRsInListe.Add(elementMainSOStecker1);
                }
            }

            if (elementMainSOStecker2.leisteLWRs != null && elementMainSOStecker2.leisteLWRs.Length > 0)
            {
                if (!leisteLWRsInListe.Contains(elementMainSOStecker2))
                {
                    leisteLWRsInListe.Add(elementMainSOStecker2);
                }
            }


        }

        //Verbindung bei Leiste Merken
        foreach (ElementMainSO leistesElemenet in leistesInListe)
        {
            // Only the first strip entry of the element is read. Its internal links are stored
            // with intern = true and without checking for existing connections.
            foreach (SteckerVerbindung steckerVerbindungsUntereinander in leistesElemenet.leistes[0].steckerVerbindungsUntereinander)
            {
                VerbindungSpeichern(steckerVerbindungsUntereinander.stecker1, steckerVerbindungsUntereinander.stecker2, true);
            }
        }

        //Verbindung bei Leiste Merken
        foreach (ElementMainSO leisteLWRsElement in leisteLWRsInListe)
        {
            // Same for LWR strips: every internal link of the first LWR strip entry is added as an
            // internal connection.
            foreach (SteckerVerbindung steckerVerbindungsUntereinander in leisteLWRsElement.leisteLWRs[0].steckerVerbindungsUntereinander)
            {
                VerbindungSpeichern(steckerVerbindungsUntereinander.stecker1, steckerVerbindungsUntereinander.stecker2, true);
            }
        }

    }

    /// <summary>
    /// Adds internal links that run through an element from one plug to the element's other
    /// outputs. It acts only when batteries, leistes and leisteLWRs are all non-null and empty. A
    /// null array in any of them skips the element. For example, plug 78 with outputs "75,77" adds
    /// 78-75 and 78-77, provided both targets occur in the plug string and neither link is stored
    /// yet.
    /// </summary>
    private void SpeichernDerVerbindungDurchDasElement(ElementMainSO elementMainSOStecker, string steckerId)
    {
        if (elementMainSOStecker.batteries != null && elementMainSOStecker.batteries.Length == 0
            && elementMainSOStecker.leistes != null && elementMainSOStecker.leistes.Length == 0
            && elementMainSOStecker.leisteLWRs != null && elementMainSOStecker.leisteLWRs.Length == 0)
        {
            // The outputs reachable from this plug come back as a comma list, and each entry is
            // one candidate link.
            string verbindungen = beleuchtungswandManager.ElemaintMainSoRichtigeAusgabeFinden(elementMainSOStecker, steckerId);

            foreach (string verbindung in beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(verbindungen))
            {
                // An element never links a plug to itself.
                if (verbindung != steckerId)
                {
                    //erstmal nachschauen ob die Id noch existiert
                    bool verbindungsIdExestiert = beleuchtungswandManager.FindeVerbindungIdInGesamtenZeichenkette(verbindung, steckerIdGesamtMitNachverfolgung);

                    //Überprüfen ob die Verbindung nicht existiert
                    string verbindung1 = steckerId + "-" + verbindung;
                    // Both spellings are checked because a link may already be stored as a-b or as
                    // b-a.
                    string verbindung2 = verbindung + "-" + steckerId;

                    bool speicherung = false;
                    foreach (Verbindungen verbindungens in emMessenSpannungSO.messenSpannungs[0].verbindungens)
                    {
                        if (verbindungens.verbindungenStecker == verbindung1
                            || verbindungens.verbindungenStecker == verbindung2)
                        {
                            speicherung = true;
                            break;
                        }
                    }

                    // A link is stored only when the target plug is wired and no link between the
                    // two plugs exists yet.
                    if (verbindungsIdExestiert == true && speicherung == false)
                    {

                        VerbindungSpeichern(steckerId, verbindung, true);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Appends one connection to messenSpannungs[0].verbindungens with a new random 6-character id.
    /// It does not check for duplicates, so a plug pair given twice is stored twice.
    /// </summary>
    private void VerbindungSpeichern(string verbindungenSteckerStart, string verbindungenSteckerEnde, bool intern = false)
    {
        //Verbindungen in ScriptableObj Speichern

        Verbindungen verbindungen = new Verbindungen();

        verbindungen.verbindungId = VelreniaHelpers.CreateRandomString(6);
        // The "start-end" text keeps the given order. The later burnt-wire check compares this
        // text exactly, in this order.
        verbindungen.verbindungenStecker = verbindungenSteckerStart + "-" + verbindungenSteckerEnde;
        verbindungen.verbindungenSteckerStart = verbindungenSteckerStart;
        verbindungen.verbindungenSteckerEnde = verbindungenSteckerEnde;
        verbindungen.intern = intern;

        emMessenSpannungSO.messenSpannungs[0].verbindungens.Add(verbindungen);
    }

    //globale Parameter für die Verbindungssuche in Hierachien
    VerbindungTeilstuckGesamt verbindungTeilstuckGesamtGlobal = new VerbindungTeilstuckGesamt();
    /// <summary>
    /// verbindungTeilstuckGesamtGlobal above is replaced at the start of each walk and receives
    /// every segment that NeueTeilverbindungStarten creates.
    /// </summary>
    List<VerbindungTeilstuck> verbindungTeilstuckHierachienList = new List<VerbindungTeilstuck>();


    /// <summary>
    /// Resets the two lookup dictionaries and starts the segment walk over the given element's
    /// connections.
    /// </summary>
    private void VerbindungenVonBatterieBisBatterieSuchen(ElementMainSO elementMain)
    {
        durchgehendeVerbindungenDic.Clear();
        durchgehendeVerbindungenGlobalDic.Clear();
        VerbindungenBisZurBatterieSuchen(elementMain);
    }

    /// <summary>
    /// Work queue of the segment walk. Each item holds the plug to continue from, the branch point
    /// as startId (empty for seeds) and the connection that leads there.
    /// SucheInVerbindungTeilverbindungen appends items, and ListeAbarbeitenTeilverbindungenStarten
    /// removes and runs them.
    /// </summary>
    List<AbarbeitenTeilverbindungen> listeAbarbeitenTeilverbindungen = new List<AbarbeitenTeilverbindungen>();

    /// <summary>
    /// Seeds the queue with one item for each connection that touches 75, 76 or 77. A connection
    /// touching several of them counts for the first in that order. Two connections at the same
    /// contact give two seed items for it.
    /// </summary>
    private void VerbindungenBisZurBatterieSuchen(ElementMainSO elementMain)
    {
        // A new container for each walk. The previous run's container was dropped when the list
        // was cleared.
        verbindungTeilstuckGesamtGlobal = new VerbindungTeilstuckGesamt();
        verbindungTeilstuckGesamtGlobal.verbindungId = VelreniaHelpers.CreateRandomString(6);
        verbindungTeilstuckHierachienList.Clear();
        // Added to the list that AlleScriptableObjectsLeeren emptied, so it becomes element 0,
        // which both the walk and the chaining step read.
        elementMain.messenSpannungs[0].verbindungTeilstuckGesamts.Add(verbindungTeilstuckGesamtGlobal);

        //Zuerst werden die Startpunkte gesucht: Hier 75 Blinkrelaiskontakt, 76 Schalter1Relais, 77 Schalter2Relais
        listeAbarbeitenTeilverbindungen.Clear();
        foreach (var verbindungen in elementMain.messenSpannungs[0].verbindungens)
        {
            string startPointId = "";
            if (verbindungen.verbindungenSteckerStart == "75" || verbindungen.verbindungenSteckerEnde == "75")
            {
                //Group 0 Blinkrelais
                startPointId = "75";
            }
            else if (verbindungen.verbindungenSteckerStart == "76" || verbindungen.verbindungenSteckerEnde == "76")
            {
                //Group 1 Schalter 1
                startPointId = "76";
            }
            else if (verbindungen.verbindungenSteckerStart == "77" || verbindungen.verbindungenSteckerEnde == "77")
            {
                //Group 2 Schalter 2
                startPointId = "77";
            }


            if (startPointId != "")
            {
                AbarbeitenTeilverbindungen abarbeitenTeilverbindungen = new AbarbeitenTeilverbindungen();
                abarbeitenTeilverbindungen.id = startPointId;
                abarbeitenTeilverbindungen.startId = ""; //Leer weil hier noch keine Verbindung enstanden ist
                listeAbarbeitenTeilverbindungen.Add(abarbeitenTeilverbindungen);

            }
        }

        // Liste abarbeiten
        ListeAbarbeitenTeilverbindungenStarten(listeAbarbeitenTeilverbindungen);
    }

    /// <summary>
    /// Drains the queue in rounds. It snapshots the current items, removes and runs each one, then
    /// calls itself on the field list to handle the items those runs added. The snapshot is needed
    /// because the runs add to listeAbarbeitenTeilverbindungen during the loop, and enumerating the
    /// field directly would throw. Recursion depth grows by one per round, and the method returns
    /// when a round starts empty.
    /// </summary>
    private void ListeAbarbeitenTeilverbindungenStarten(List<AbarbeitenTeilverbindungen> abarbeitenTeilverbindungenTemp)
    {
        // On the first call the argument is the field list itself. On later calls it is whatever
        // the previous round left in that list.
        if (abarbeitenTeilverbindungenTemp.Count == 0)
        {
            //Liste abarbeitung zuende
            return;
        }

        //Rückwärts ausführung nötig
        List<AbarbeitenTeilverbindungen> abarbeitenTeilverbindungen = new List<AbarbeitenTeilverbindungen>();
        foreach (AbarbeitenTeilverbindungen temp in abarbeitenTeilverbindungenTemp)
        {
            abarbeitenTeilverbindungen.Add(temp);
        }

        //alle abarbeiten
        try
        {
            // An exception in any round, such as a failed int.Parse, ends this round and all later
            // ones. The catch below swallows it, so the segments found so far stay, unprocessed
            // items stay queued, and the run goes on to chaining.
            foreach (AbarbeitenTeilverbindungen abarbeitenTeilverbindungenSO in abarbeitenTeilverbindungen)
            {
                //String StartPoint löschen
                listeAbarbeitenTeilverbindungen.Remove(abarbeitenTeilverbindungenSO);
                NeueTeilverbindungStarten(abarbeitenTeilverbindungenSO.id, abarbeitenTeilverbindungenSO.startId, abarbeitenTeilverbindungenSO.verbindungen);
            }


            //Aufruf diese Funktion nochmal um die restlichen Einträge in der Liste abzuarbeiten
            ListeAbarbeitenTeilverbindungenStarten(listeAbarbeitenTeilverbindungen);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Opens one fork-free segment. For a seed item the segment starts at the contact itself. For a
    /// queued branch, the segment's startId and the first entry of verbindungenIds are the branch
    /// point, and the walk starts at the plug beyond it. For example, a branch from 5 towards 12
    /// starts with startId "5" and verbindungenIds "5," and walks from 12.
    /// </summary>
    private void NeueTeilverbindungStarten(string startId, string alternativeStartIdKennzeichnung, Verbindungen verbindungen)
    {
        // The random colour is only stored on the segment as testColor; nothing in this class
        // reads it.
        Color random = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));

        Teilverbindung teilverbindung = new Teilverbindung();
        teilverbindung.verbindungId = VelreniaHelpers.CreateRandomString(6);

        if (verbindungen != null)
        {
            // A queued branch already carries the connection that leads to its first plug. Seeds
            // have none.
            teilverbindung.verbindungen.Add(verbindungen);
        }

        teilverbindung.testColor = random;

        if (alternativeStartIdKennzeichnung != "")
        {
            teilverbindung.startId = alternativeStartIdKennzeichnung;
            teilverbindung.verbindungenIds = alternativeStartIdKennzeichnung + ",";
        }
        else
        {
            teilverbindung.startId = startId;
        }


        // The segment joins the container before the walk, because the walk may remove it again if
        // it proves empty.
        verbindungTeilstuckGesamtGlobal.teilverbindungen.Add(teilverbindung);

        //rekrusiver Aufruf ********************************************************************
        //erster Programmschritt
        SucheInVerbindungTeilverbindungen(teilverbindung, startId, "");

    }

    /// <summary>
    /// Extends a segment plug by plug. At each plug it collects the unused connections that lead to
    /// an output of the owning element. With exactly one it follows it, with several it ends the
    /// segment and queues every branch, and with none it ends the segment as a dead end.
    /// vorherigeStartId is the plug visited just before and is used to name the element passed
    /// through.
    /// </summary>
    private void SucheInVerbindungTeilverbindungen(Teilverbindung teilverbindung, string startId, string vorherigeStartId)
    {
        // int.Parse means every plug id reaching this method must be numeric. An exception here is
        // caught only by the queue loop.
        ElementMainSO elementMainSOAktuell = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(startId));
        string zeichenkette = beleuchtungswandManager.ElemaintMainSoRichtigeAusgabeFinden(elementMainSOAktuell, startId); //Belegung der ID 78:75,77

        //Zeichenkette Aufteilen
        List<string> zeichenketteList = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(zeichenkette);

        //Wenn groupId = 1000 dann stoppen, weil dann ist das Ende erreicht
        if (elementMainSOAktuell.groupId == 1000 && startId != "75" && startId != "76" && startId != "77")
        {
            // The chaining step joins segments only by startId and endId and does not read this
            // flag.
            teilverbindung.endeBatterie = true;
            teilverbindung.endId = startId;
            // The end plug is added once: "5,12," ending at 12 stays "5,12,", while ending at 40
            // it becomes "5,12,40,".
            if (!beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(teilverbindung.verbindungenIds).Contains(startId))
            {
                teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + startId + ",";
            }


            return;
        }

        //Vorkommende Verbindungen aussammeln !benutzt
        List<string> verbindungsIdLokal = new List<string>();


        List<Verbindungen> verbindungenLokals = new List<Verbindungen>();
        // A connection counts only if one of its ends is an output of the current element for this
        // plug, so the element's internal wiring decides which way a path can go on.
        foreach (var verbindungen in FindeSteckerVerbindungenZurIdInBatterieliste(startId))
        {
            if (verbindungen != null)
            {
                if (!verbindungen.benutzt)
                {
                    if (zeichenketteList.Contains(verbindungen.verbindungenSteckerStart) || zeichenketteList.Contains(verbindungen.verbindungenSteckerEnde))
                    {
                        //check ob die nichtid im string steht
                        string verbindungsIdlokaleVariable = beleuchtungswandManager.VerbindungAndereIdZuruckgeben(startId, verbindungen);

                        // Stores the far plug of the connection, the end that is not startId.
                        verbindungsIdLokal.Add(verbindungsIdlokaleVariable);
                        verbindungenLokals.Add(verbindungen);
                    }

                }

            }
        }


        //Bei 1 weiter suche
        if (verbindungsIdLokal.Count == 1)
        {
            // Single way on: the connection is recorded and the current plug appended. The segment
            // then either continues or ends at a junction.
            string nextverbindungsId = verbindungsIdLokal[0];

            // Contains stops the branch connection from being added twice, since a queued branch
            // already starts with it.
            if (!teilverbindung.verbindungen.Contains(verbindungenLokals[0]))
            {
                teilverbindung.verbindungen.Add(verbindungenLokals[0]);
            }

            //erstmal nachschauen ob der letzte Wert bereits eerhalten ist wenn nicht drann hängen
            if (teilverbindung.verbindungenIds != null && teilverbindung.verbindungenIds.Length > 0)
            {
                // If the last recorded plug is another output of the current element, the
                // element's name from ElementNameInDerTeilverbindungGeben goes between the two
                // plugs. A consumer element with a non-empty name is also added to verbrauchers,
                // which later ranks whole paths.
                List<string> letzteIdInList = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(teilverbindung.verbindungenIds);
                if (letzteIdInList.Count > 0)
                {
                    string letzteId = letzteIdInList[letzteIdInList.Count - 1];
                    if (zeichenketteList.Contains(letzteId))
                    {
                        ElementMainSO elementMainSOAktuelle = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(letzteId));
                        string elementName = beleuchtungswandManager.ElementNameInDerTeilverbindungGeben(elementMainSOAktuelle, letzteId, startId);
                        teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + elementName;
                        //Hier wird auch nochmal geprüft ob es ein Verbraucher ist andernfalls drangehangen
                        if (elementMainSOAktuelle.verbrauchers.Length > 0)
                        {
                            if (elementName != "")
                            {
                                teilverbindung.verbrauchers.Add(elementMainSOAktuelle);
                            }
                        }
                    }
                }
            }




            // The current plug becomes the provisional end and moves on with every step.
            teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + startId + ",";
            teilverbindung.endId = startId;


            //ab hier abhängik ob der gleiche Verbrauchen mehrfach vorhanden ist wie bei linksEin und linksAus dann Stop machen bzw zur Liste hinzufügen
            verbindungenLokals[0].benutzt = true;

            // Counts every other connection at this plug, used or not. More than one means the
            // plug is a junction: the segment ends here and the way on is queued as a new branch
            // from this plug, so segments never contain forks. For example, three wires at plug 12
            // give 2 > 1, so the segment ends at 12.
            if (FindeSteckerVerbindungenZurIdInBatterielisteOhneBenutzt(startId, verbindungenLokals[0]).Count > 1)
            {
                AbarbeitenTeilverbindungen abarbeitenTeilverbindungen = new AbarbeitenTeilverbindungen();
                abarbeitenTeilverbindungen.id = nextverbindungsId;
                abarbeitenTeilverbindungen.startId = startId; //Auch hier muss der weiter gegeben werden
                abarbeitenTeilverbindungen.verbindungen = verbindungenLokals[0];
                listeAbarbeitenTeilverbindungen.Add(abarbeitenTeilverbindungen);
            }
            else
            {
                // Aufruf
                SucheInVerbindungTeilverbindungen(teilverbindung, nextverbindungsId, startId);
            }



        }
        else if (verbindungsIdLokal.Count > 1)
        {
            // A segment that meets a fork at its own first plug holds no steps, so it is taken out
            // of the container. Its branches are still queued below.
            if (teilverbindung.startId == startId)
            {
                //Falls der Startpunkt der gleiche ist dann dort aufhören
                this.emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckGesamts[0].teilverbindungen.Remove(teilverbindung);
            }
            else
            {
                //Die vorherige ID soll vormerkt werden, vorher muss das denn geprüft werden ob der erste Schlüssel der Zeichenkette diese enthält
                if (vorherigeStartId != "")
                {
                    if (zeichenketteList.Contains(vorherigeStartId))
                    {
                        ElementMainSO elementMainSOAktuelle = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(vorherigeStartId));
                        string elementName = beleuchtungswandManager.ElementNameInDerTeilverbindungGeben(elementMainSOAktuelle, vorherigeStartId, startId);
                        teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + elementName;
                        //Hier wird auch nochmal geprüft ob es ein Verbraucher ist andernfalls drangehangen
                        if (elementMainSOAktuelle.verbrauchers.Length > 0)
                        {
                            if (elementName != "")
                            {
                                teilverbindung.verbrauchers.Add(elementMainSOAktuelle);
                            }
                        }
                    }
                }
                else
                {
                    //LastReihenfolge Korrigieren Falls diese fehlerhaft gereiht wurde || Es wird lieber nachher mit der Dic gearbeitet
                    List<string> verbindungenIds = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(teilverbindung.verbindungenIds);

                    if (verbindungenIds.Count > 0)
                    {
                        string letzterSchlussel = verbindungenIds[verbindungenIds.Count - 1];

                        if (zeichenketteList.Contains(letzterSchlussel))
                        {
                            ElementMainSO elementMainSOAktuelle = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(letzterSchlussel));
                            string elementName = beleuchtungswandManager.ElementNameInDerTeilverbindungGeben(elementMainSOAktuelle, letzterSchlussel, startId);
                            teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + elementName;
                            //Hier wird auch nochmal geprüft ob es ein Verbraucher ist andernfalls drangehangen
                            if (elementMainSOAktuelle.verbrauchers.Length > 0)
                            {
                                if (elementName != "")
                                {
                                    teilverbindung.verbrauchers.Add(elementMainSOAktuelle);
                                }

                            }
                        }
                    }
                }
                // The fork plug closes the segment; each branch leaving it starts a new segment
                // there.
                teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + startId + ",";
                teilverbindung.endId = startId;
            }


            //Alle weiteren Verbindungen werden als benutzt markiert und zur Abarbeitung angehangen

            int index = 0;
            // Every candidate is marked used and queued as a branch from this plug. The index
            // keeps each far plug paired with its connection, since both lists were filled
            // together.
            foreach (var verbindungId in verbindungsIdLokal)
            {
                //noch als benutzt markieren
                verbindungenLokals[index].benutzt = true;

                //Andere Hierachieordern völlige neue Liste erstellen mit neuer Start ID und nach diesem neuen wert kann dann der Verbindungen HTML string erstellt werden
                AbarbeitenTeilverbindungen abarbeitenTeilverbindungen = new AbarbeitenTeilverbindungen();
                abarbeitenTeilverbindungen.id = verbindungId;
                abarbeitenTeilverbindungen.startId = startId;

                abarbeitenTeilverbindungen.verbindungen = verbindungenLokals[index];
                listeAbarbeitenTeilverbindungen.Add(abarbeitenTeilverbindungen);

                index++;
            }
        }
        else if (verbindungsIdLokal.Count == 0)
        {
            //Wenn kein Eintrag gefunden wird dann aufhöhren

            if (teilverbindung.startId == startId)
            {
                //Falls der Startpunkt der gleiche ist dann dort aufhören
                this.emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckGesamts[0].teilverbindungen.Remove(teilverbindung);
            }
            else
            {
                //sackgasse
                teilverbindung.sackgasse = true;

                //Last element der Zeichenkette Überprüfen ist es enthalten?
                if (teilverbindung.verbindungenIds != null && teilverbindung.verbindungenIds.Length > 0)
                {
                    // Dead end: an empty segment is discarded above. Otherwise sackgasse is set,
                    // the element name is appended as in the single-way case, and this plug closes
                    // the segment.
                    List<string> letzteIdInList = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(teilverbindung.verbindungenIds);
                    if (letzteIdInList.Count > 0)
                    {
                        string letzteId = letzteIdInList[letzteIdInList.Count - 1];
                        if (zeichenketteList.Contains(letzteId))
                        {
                            ElementMainSO elementMainSOAktuelle = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(letzteId));
                            string elementName = beleuchtungswandManager.ElementNameInDerTeilverbindungGeben(elementMainSOAktuelle, letzteId, startId);
                            teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + elementName;
                            //Hier wird auch nochmal geprüft ob es ein Verbraucher ist andernfalls drangehangen
                            if (elementMainSOAktuelle.verbrauchers.Length > 0)
                            {
                                if (elementName != "")
                                {
                                    teilverbindung.verbrauchers.Add(elementMainSOAktuelle);
                                }
                            }
                        }
                    }
                }


                // The dead-end plug is stored as endId so the chaining step can still join the
                // segment there, and a path reaching it simply ends.
                teilverbindung.endId = startId;
                teilverbindung.verbindungenIds = teilverbindung.verbindungenIds + startId + ",";
            }
        }
    }

    /// <summary>
    /// Returns the unused connections that have the plug at either end, in list order. That order
    /// decides the order in which branches are queued.
    /// </summary>
    private List<Verbindungen> FindeSteckerVerbindungenZurIdInBatterieliste(string id)
    {
        List<Verbindungen> verbindungenId = new List<Verbindungen>();
        foreach (var verbindungens in emMessenSpannungSO.messenSpannungs[0].verbindungens)
        {
            if (!verbindungens.benutzt)
            {
                // Start and end are both checked because a connection may point either way.
                if (verbindungens.verbindungenSteckerStart == id
                    || verbindungens.verbindungenSteckerEnde == id)
                {
                    verbindungenId.Add(verbindungens);
                }
            }
        }
        return verbindungenId;
    }

    /// <summary>
    /// Unlike the method above, this one ignores benutzt and leaves out only the given connection,
    /// so it counts all other wires at the plug. The junction test relies on this count.
    /// </summary>
    private List<Verbindungen> FindeSteckerVerbindungenZurIdInBatterielisteOhneBenutzt(string id, Verbindungen eigeneVerbindung)
    {
        List<Verbindungen> verbindungenId = new List<Verbindungen>();
        foreach (var verbindungens in emMessenSpannungSO.messenSpannungs[0].verbindungens)
        {
            if (eigeneVerbindung != verbindungens)
            {
                if (verbindungens.verbindungenSteckerStart == id
                    || verbindungens.verbindungenSteckerEnde == id)
                {
                    verbindungenId.Add(verbindungens);
                }
            }

        }
        return verbindungenId;
    }


    /// <summary>
    /// Chains the segments into full paths, which replace the contents of
    /// gesamteVerbindungBisBatteries.
    /// </summary>
    private void TeilverbindungenVerbinden()
    {
        TeilverbindungenBisZurBatterieSuchen();
    }

    /// <summary>
    /// Work queue of the chaining step. Each item pairs a path under construction with the next
    /// segment to add and the plug where that segment joins.
    /// </summary>
    List<AbarbeitenGesamtverbindungen> listeAbarbeitenGesamtverbindungen = new List<AbarbeitenGesamtverbindungen>();

    /// <summary>
    /// Starts one path per segment that touches 75, 76 or 77 at either end. The path is added to
    /// the list empty right away and filled when its item runs.
    /// </summary>
    private void TeilverbindungenBisZurBatterieSuchen()
    {

        emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Clear();

        //Liste abarbeiten
        listeAbarbeitenGesamtverbindungen.Clear();

        //Zuerst werden die Startpunkte gesucht: Hier 75 Blinkrelaiskontakt, 76 Schalter1Relais, 77 Schalter2Relais
        foreach (var verbindungenTeilstuck in this.emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckGesamts[0].teilverbindungen)
        {
            string startPointId = "";
            // Same priority as the segment seeding: 75, then 76, then 77. A segment with a contact
            // at both ends still yields one path.
            if (verbindungenTeilstuck.startId == "75" || verbindungenTeilstuck.endId == "75")
            {
                //Group 0 Blinkrelais
                startPointId = "75";
            }
            else if (verbindungenTeilstuck.startId == "76" || verbindungenTeilstuck.endId == "76")
            {
                //Group 1 Schalter 1
                startPointId = "76";
            }
            else if (verbindungenTeilstuck.startId == "77" || verbindungenTeilstuck.endId == "77")
            {
                //Group 2Schalter 2
                startPointId = "77";
            }


            if (startPointId != "")
            {
                GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie = new GesamteVerbindungBisBatterie();
                gesamteVerbindungBisBatterie.verbindungId = VelreniaHelpers.CreateRandomString(6);
                this.emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Add(gesamteVerbindungBisBatterie);


                AbarbeitenGesamtverbindungen abarbeitenGesamtverbindungen = new AbarbeitenGesamtverbindungen();
                abarbeitenGesamtverbindungen.gesamteVerbindungBisBatterie = gesamteVerbindungBisBatterie;
                abarbeitenGesamtverbindungen.teilverbindungAktuell = verbindungenTeilstuck;
                abarbeitenGesamtverbindungen.startId = startPointId;
                listeAbarbeitenGesamtverbindungen.Add(abarbeitenGesamtverbindungen);

            }
        }

        // Liste abarbeiten
        ListeAbarbeitenGesamtverbindungenStarten(listeAbarbeitenGesamtverbindungen);
    }

    /// <summary>
    /// Drains the queue in rounds, like ListeAbarbeitenTeilverbindungenStarten, with a snapshot for
    /// the same reason. An exception also ends all further rounds without an error. Paths created
    /// before it stay in the list.
    /// </summary>
    private void ListeAbarbeitenGesamtverbindungenStarten(List<AbarbeitenGesamtverbindungen> abarbeitenGesamtverbindungenTemp)
    {
        if (abarbeitenGesamtverbindungenTemp.Count == 0)
        {
            //Liste abarbeitung zuende
            return;
        }

        //Rückwärts ausführung nötig
        List<AbarbeitenGesamtverbindungen> abarbeitenGesamtverbindungen = new List<AbarbeitenGesamtverbindungen>();
        foreach (AbarbeitenGesamtverbindungen temp in abarbeitenGesamtverbindungenTemp)
        {
            abarbeitenGesamtverbindungen.Add(temp);
        }

        //alle abarbeiten
        try
        {
            foreach (AbarbeitenGesamtverbindungen abarbeitenGesamtverbindungenSO in abarbeitenGesamtverbindungen)
            {
                //String StartPoint löschen
                listeAbarbeitenGesamtverbindungen.Remove(abarbeitenGesamtverbindungenSO);
                NeueGesamtverbindungStarten(abarbeitenGesamtverbindungenSO.gesamteVerbindungBisBatterie, abarbeitenGesamtverbindungenSO.teilverbindungAktuell, abarbeitenGesamtverbindungenSO.startId);
            }

            //Aufruf diese Funktion nochmal um die restlichen Einträge in der Liste abzuarbeiten
            ListeAbarbeitenGesamtverbindungenStarten(listeAbarbeitenGesamtverbindungen);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Adds one segment to a path and forks the path at the segment's far end. The path is then
    /// dropped as a short circuit, closed at 96, 97 or 235, or replaced by one copy per segment
    /// that continues from the far end. In a run without exceptions, every other processed path is
    /// removed, so only paths closed at those three plugs survive.
    /// </summary>
    private void NeueGesamtverbindungStarten(GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie, Teilverbindung teilverbindungAktuell, string startId)
    {
        if (teilverbindungAktuell != null)
        {
            bool verbindungsIdTauschen = false;
            string NeueStartId = "";


            // If the segment starts at the joining plug, its ids are used as stored and its endId
            // is the far end. If it ends there, the ids go through ZeichenketteKommaUmsortieren
            // and its startId is the far end. If neither matches, NeueStartId stays empty.
            if (teilverbindungAktuell.startId == startId)
            {
                verbindungsIdTauschen = true;
                //Hier muss geprüft werden ob wir uns am anfang befinden && Hier wird danach die neue StartId vergeben
                NeueStartId = teilverbindungAktuell.endId;
            }
            else if (teilverbindungAktuell.endId == startId)
            {
                verbindungsIdTauschen = false;
                NeueStartId = teilverbindungAktuell.startId;
            }


            //Falls die Ids gleich sind diese tauschen
            string verbindungenIds;
            if (verbindungsIdTauschen == false)
            {
                verbindungenIds = beleuchtungswandManager.ZeichenketteKommaUmsortieren(teilverbindungAktuell.verbindungenIds);
            }
            else
            {
                verbindungenIds = teilverbindungAktuell.verbindungenIds;
            }

            // The segment's benutzt flag is set, but FindeInTeilverbindungEinIdStartEnde does not
            // read it. Reuse within one path is blocked by teilverbindungVerbindungIDs instead, so
            // one segment can belong to several paths.
            teilverbindungAktuell.benutzt = true;
            // Each segment is wrapped as S:first,…,E:last, and segments are appended one after
            // another, for example "S:76,12,E:40,S:40,E:96,". Plug tests elsewhere therefore look
            // for "S:x,", "E:x," and ",x," to find an id in any position.
            gesamteVerbindungBisBatterie.verbindungenIds = gesamteVerbindungBisBatterie.verbindungenIds + SetzeStartUndEndeInVerbindungenIds(verbindungenIds);



            //Loggen der Verbindungen wegen und für DIN EN 50549 S.38 Durchgehender Messung
            if (!gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Contains(teilverbindungAktuell.verbindungId))
            {
                gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Add(teilverbindungAktuell.verbindungId);
            }


            //Hinzufpgen der Verbraucher
            foreach (ElementMainSO elementMainSOVerbrauch in teilverbindungAktuell.verbrauchers)
            {
                // Consumers and connections are appended without duplicate checks, so the consumer
                // count rises with every segment. That count later ranks competing paths.
                gesamteVerbindungBisBatterie.verbrauchers.Add(elementMainSOVerbrauch);
            }

            //Loggen der Verbindungen
            foreach (Verbindungen verbindungen in teilverbindungAktuell.verbindungen)
            {
                gesamteVerbindungBisBatterie.verbindungen.Add(verbindungen);
            }

            //Loggen fest wie der Verbraucher heist
            if (gesamteVerbindungBisBatterie.verbrauchers.Count > 0)
            {

                //Jetzt sollen die Verbindungen herausgesucht werden die den gleichen Verbraucher haben dieser wird jedoch auch in unterschiedlichen Schaltungen dargestellt, nur soll berücksichtig,  dass die Länge gleich ist, der Verbraucher ist jedoch eine Stelle früher und kleiner
                foreach (ElementMainSO elementMainSOVerbrauch_aktuelle in gesamteVerbindungBisBatterie.verbrauchers)
                {
                    // Short-circuit test: if a closed path shares a consumer with this one and
                    // this one has more consumers, this path is removed and not continued. This
                    // path never matches itself, as its count is not greater than its own. For
                    // example, a closed path with [A] and this path with [A, B] gives 2 > 1, so
                    // this path goes.
                    foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieListe in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
                    {


                        foreach (ElementMainSO elementMainSOVerbrauch_lokal in gesamteVerbindungBisBatterieListe.verbrauchers)
                        {
                            if (gesamteVerbindungBisBatterieListe.endeBatterie == true
                                && elementMainSOVerbrauch_aktuelle == elementMainSOVerbrauch_lokal
                                && gesamteVerbindungBisBatterie.verbrauchers.Count > gesamteVerbindungBisBatterieListe.verbrauchers.Count) //Hier Fehlermeldung bei 78 Klemme 30 eingang kurzschlus
                            {
                                //Kurzschluss
                                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterie);
                                return;
                            }
                        }
                    }
                }
            }


            //Abfangen für Blinkrelais ... das die eingänge 96, 97, und 235 auch angezeigt werden muss dieses unterdrückt werden.
            //in die einzelnen Verbindungen wird intern die folgende Zeile in die if schleife im Blinkrelais eingebaut break;
            if (NeueStartId == "96" || NeueStartId == "97" || NeueStartId == "235")
            {
                //Falls diese Verbindung in der Liste schon einmal ensthalten ist dann die aktuelle löschen
                int temp = 0;
                // Reaching 96, 97 or 235 closes the path. The count includes this path, so temp >
                // 1 means another path with an identical ids string already exists and this one is
                // dropped.
                foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieListe in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
                {
                    // Exact string equality, so two paths over the same plugs in a different
                    // segment order both count as distinct.
                    if (gesamteVerbindungBisBatterieListe.verbindungenIds == gesamteVerbindungBisBatterie.verbindungenIds)
                    {
                        temp++;
                    }
                }

                if (temp > 1)
                {
                    emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterie);
                    return;
                }
                else
                {
                    //Ende markieren
                    if (!gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Contains(teilverbindungAktuell.verbindungId))
                    {
                        gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Add(teilverbindungAktuell.verbindungId);
                    }
                    // Only here is a path marked endeBatterie, which is what the short-circuit
                    // test above looks for.
                    gesamteVerbindungBisBatterie.endeBatterie = true;
                    return;
                }
            }


            //Es müssen Teilverbindungen gesucht werden welche die NeueStartId enthalten
            //*************************************************************************************************
            List<Teilverbindung> verbindungTeilstuck = FindeInTeilverbindungEinIdStartEnde(gesamteVerbindungBisBatterie, teilverbindungAktuell, NeueStartId);

            // Each segment that continues from the far end gets its own copy of the path, with new
            // lists so the copies grow independently. If the ids already started a segment at that
            // plug ("S:"+NeueStartId+","), the path would go round a loop and is dropped instead.
            // For example, two segments at plug 12 give two copies, each queued with startId 12.
            foreach (Teilverbindung verbindungTeilstuckSO in verbindungTeilstuck)
            {
                //Kontrolllieren ob diese nicht doch schon in der Liste vorhande sind. Wenn ja dann nicht mehr hinzufügen
                if (gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Contains(verbindungTeilstuckSO.verbindungId) || gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + NeueStartId + ","))
                {
                    // Remove may run several times for the same path inside this loop; List.Remove
                    // just returns false once the path is gone.
                    emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterie);
                }
                else
                {
                    //Neu machen alles neu aufnehmen nur als momentan keine neue Verbindungsid wegen Parallelabfrage
                    GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieRedundant = new GesamteVerbindungBisBatterie();
                    gesamteVerbindungBisBatterieRedundant.verbindungId = VelreniaHelpers.CreateRandomString(6);
                    gesamteVerbindungBisBatterieRedundant.verbindungenIds = gesamteVerbindungBisBatterie.verbindungenIds;
                    List<string> verbindungTeilstuckVerbindungIDs = new List<string>();
                    foreach (string teilstuckVerbindungIDs in gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs)
                    {
                        verbindungTeilstuckVerbindungIDs.Add(teilstuckVerbindungIDs);
                    }
                    // New lists are needed here because assigning the source lists would let later
                    // appends to one copy change the others.
                    gesamteVerbindungBisBatterieRedundant.teilverbindungVerbindungIDs = verbindungTeilstuckVerbindungIDs;

                    //Verbraucher
                    List<ElementMainSO> verbrauchersgesamteVerbindungBisBatterieRedundants = new List<ElementMainSO>();
                    foreach (var verbraucher in gesamteVerbindungBisBatterie.verbrauchers)
                    {
                        verbrauchersgesamteVerbindungBisBatterieRedundants.Add(verbraucher);
                    }

                    gesamteVerbindungBisBatterieRedundant.verbrauchers = verbrauchersgesamteVerbindungBisBatterieRedundants;

                    //Verbindungen
                    List<Verbindungen> verbindungeneVerbindungBisBatterieRedundants = new List<Verbindungen>();
                    foreach (var verbundungen in gesamteVerbindungBisBatterie.verbindungen)
                    {
                        verbindungeneVerbindungBisBatterieRedundants.Add(verbundungen);
                    }
                    gesamteVerbindungBisBatterieRedundant.verbindungen = verbindungeneVerbindungBisBatterieRedundants;

                    emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Add(gesamteVerbindungBisBatterieRedundant);

                    AbarbeitenGesamtverbindungen abarbeitenGesamtverbindungen = new AbarbeitenGesamtverbindungen();
                    abarbeitenGesamtverbindungen.gesamteVerbindungBisBatterie = gesamteVerbindungBisBatterieRedundant;
                    abarbeitenGesamtverbindungen.teilverbindungAktuell = verbindungTeilstuckSO;
                    abarbeitenGesamtverbindungen.startId = NeueStartId;
                    // The copy is queued with the far end as its joining plug and is extended in
                    // the next round.
                    listeAbarbeitenGesamtverbindungen.Add(abarbeitenGesamtverbindungen);
                }
            }

            //Redundante Verbindungen werden häufig angelegt diese löschen wenn keine neue Verbindung vorhanden ist
            if (verbindungTeilstuck.Count == 0)
            {
                // With no continuation the path ends here without reaching a closing plug and is
                // removed. With continuations its copies replace it, so both branches remove the
                // original.
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterie);
            }
            else
            {
                //Original löschen da ja im Zweifel diverse weiteren Teilstecker gefunden wurden und diese dann wild gemischt wurden
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterie);
            }
        }
    }


    /// <summary>
    /// Returns the segments other than the current one that start or end at the plug and are not
    /// yet part of this path. Their order in the container decides the order of the copies.
    /// </summary>
    private List<Teilverbindung> FindeInTeilverbindungEinIdStartEnde(GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie, Teilverbindung teilverbindungAktuell, string id)
    {
        List<Teilverbindung> verbindungTeilstucks = new List<Teilverbindung>();
        foreach (var verbindungTeilstuck in emMessenSpannungSO.messenSpannungs[0].verbindungTeilstuckGesamts[0].teilverbindungen)
        {
            if (teilverbindungAktuell != verbindungTeilstuck)
            {
                if (verbindungTeilstuck.startId == id
                    || verbindungTeilstuck.endId == id)
                {
                    if (!gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs.Contains(verbindungTeilstuck.verbindungId))
                    {
                        verbindungTeilstucks.Add(verbindungTeilstuck);
                    }
                }
            }
        }
        return verbindungTeilstucks;
    }


    /// <summary>
    /// Marks the first and last entries, so "76,12,40," becomes "S:76,12,E:40,". A single entry
    /// gets both markers: "76," becomes "E:S:76,". If the list is empty, index 0 throws, and the
    /// chaining loop's catch absorbs that.
    /// </summary>
    private string SetzeStartUndEndeInVerbindungenIds(string verbindungenIds)
    {
        string returnString = "";
        List<string> verbindungIds = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(verbindungenIds);
        verbindungIds[0] = "S:" + verbindungIds[0];
        verbindungIds[verbindungIds.Count - 1] = "E:" + verbindungIds[verbindungIds.Count - 1];
        foreach (string verbindungId in verbindungIds)
        {
            returnString = returnString + verbindungId + ",";
        }
        return returnString;
    }



    /// <summary>
    /// Filters the closed paths in a fixed sequence and picks the one reported as correct. It finds
    /// which relays and the closer are energised, removes paths over the contact pair that applies,
    /// reduces blink relay paths, sets the LWR motor flags and drops paths that run into another
    /// element's minus pole. It then copies the best path through both meter plugs into the correct
    /// list. Burnt wires, the broken element and relay contacts are checked against that result
    /// again, and any hit empties the correct list.
    /// </summary>
    private void GesamteVerbindungBisBatterieSaeubern()
    {
        //Spezifischen Verbindungen rauswerfen
        string[] zerteilt = beleuchtungswandManager.ZerteilenDerSteckerVerbindung(messenVerbindungsIdOhneSemikolon);
        // The two meter plugs. A path counts as running over the meter only if it holds both of
        // them.
        string mess1 = zerteilt[0];
        string mess2 = zerteilt[1];

        //Alle Relais sammeln, deren Verbraucher im Stromkreis liegt, der nicht über den Spannungsmesser läuft
        List<ElementMainSO> relays = new List<ElementMainSO>();

        // A relay counts as energised when some path holds both ends of its coil, found through
        // relaisVerbraucherGroupId, without holding both meter plugs. The break stops at the first
        // such path, so each relay is added once.
        foreach (var relaySO in relaysSO)
        {

            foreach (var gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                // The coil element's first consumer entry supplies the coil's input and output
                // plugs.
                ElementMainSO relaisSO11 = beleuchtungswandManager.FindeElementMainAnhandDerGroupId(relaySO.relays[0].relaisVerbraucherGroupId);
                string eingang = relaisSO11.verbrauchers[0].eingang;
                string ausgang = relaisSO11.verbrauchers[0].ausgang;

                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + eingang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + eingang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + eingang + ","))
                {
                    if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + ausgang + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + ausgang + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + ausgang + ","))
                    {
                        //über Spannungmesser
                        if (!(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess1 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess1 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess1 + ","))
                        || !(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess2 + ",")))
                        {

                            relays.Add(relaySO);
                            break;
                        }

                    }

                }
            }
        }


        // herausfiltern der nicht genutzten Relais
        ElementMainSO schliesserrelaisImStromkreis = null;

        // The same energised test for the single closer relay. The result is either null or
        // schliesserrelaySO.
        foreach (var gesamteVerbindungBisBatterieLokal in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            ElementMainSO schliesserrelaySO666 = beleuchtungswandManager.FindeElementMainAnhandDerGroupId(schliesserrelaySO.schliesserrelays[0].relaisVerbraucherGroupId);

            string eingang = schliesserrelaySO666.verbrauchers[0].eingang;
            string ausgang = schliesserrelaySO666.verbrauchers[0].ausgang;


            if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingang + ",")
                || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingang + ",")
                || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingang + ","))
            {
                if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + ausgang + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + ausgang + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + ausgang + ","))
                {
                    //über Spannungmesser
                    if (!(gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + mess1 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + mess1 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + mess1 + ","))
                    || !(gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + mess2 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + mess2 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + mess2 + ",")))
                    {

                        schliesserrelaisImStromkreis = schliesserrelaySO;
                        break;
                    }


                }
            }


        }


        //Stromkreise über die Schalter der Relais aussortieren
        List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatterieRelaisLoeschen = new List<GesamteVerbindungBisBatterie>();

        // Each path is checked against the relays in order and marked at the first match. For a
        // relay not in relays the pair is Oben1 with Unten; for one in relays it is Oben2 with
        // Unten. Paths are only collected here, because removing them while enumerating the list
        // would throw.
        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLokal in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            bool relaisZugeordnet = false;

            foreach (ElementMainSO relaySO in relaysSO)
            {
                // The relay state found above decides which upper contact is tested.
                if (!relays.Contains(relaySO))
                {
                    //Relais nicht geschaltet: Schalter oben 1 und unten müssen enthalten sein
                    string eingangSchalterOben1 = relaySO.relays[0].eingangSchalterOben1;
                    string eingangSchalterUnten = relaySO.relays[0].eingangSchalterUnten;

                    if ((gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterOben1 + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterOben1 + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterOben1 + ","))
                        && (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterUnten + ",")))
                    {
                        if (!gesamteVerbindungBisBatterieRelaisLoeschen.Contains(gesamteVerbindungBisBatterieLokal))
                        {
                            gesamteVerbindungBisBatterieRelaisLoeschen.Add(gesamteVerbindungBisBatterieLokal);
                        }
                        relaisZugeordnet = true;
                        break;
                    }
                }
                else
                {
                    //Relais geschaltet: Schalter oben 2 und unten müssen enthalten sein
                    string eingangSchalterOben2 = relaySO.relays[0].eingangSchalterOben2;
                    string eingangSchalterUnten = relaySO.relays[0].eingangSchalterUnten;

                    if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterOben2 + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterOben2 + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterOben2 + ","))
                    {
                        if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterUnten + ",")
                            || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterUnten + ",")
                            || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterUnten + ","))
                        {
                            if (!gesamteVerbindungBisBatterieRelaisLoeschen.Contains(gesamteVerbindungBisBatterieLokal))
                            {
                                gesamteVerbindungBisBatterieRelaisLoeschen.Add(gesamteVerbindungBisBatterieLokal);
                            }
                            relaisZugeordnet = true;
                            break;
                        }
                    }
                }
            }

            //Ist der Stromkreis keinem der Relais zugeordnet, dann schauen ob der Stromkreis zum Schließer gehört
            if (!relaisZugeordnet && schliesserrelaisImStromkreis == null)
            {
                // Only when no relay matched and the closer is not energised: paths holding either
                // upper closer contact together with its lower contact are marked as well.
                string eingangSchalterOben1 = schliesserrelaySO.schliesserrelays[0].eingangSchalterOben1;
                string eingangSchalterOben2 = schliesserrelaySO.schliesserrelays[0].eingangSchalterOben2;
                string eingangSchalterUnten = schliesserrelaySO.schliesserrelays[0].eingangSchalterUnten;

                if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterOben2 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterOben2 + ",")
                    || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterOben2 + ","))
                {
                    if (gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("S:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("E:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieLokal.verbindungenIds.Contains("," + eingangSchalterUnten + ","))
                    {
                        if (!gesamteVerbindungBisBatterieRelaisLoeschen.Contains(gesamteVerbindungBisBatterieLokal))
                        {
                            gesamteVerbindungBisBatterieRelaisLoeschen.Add(gesamteVerbindungBisBatterieLokal);
                        }
                    }
                }
            }
        }

        // Removal happens after the scan, because the scan enumerates this same list.
        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLoeschen in gesamteVerbindungBisBatterieRelaisLoeschen)
        {
            emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterieLoeschen);
        }

        //Blinkrelais herausfiltern
        string idAnfang = blinkRelaySO.blinkRelays[0].eingang;
        string idEnde = blinkRelaySO.blinkRelays[0].ausgang;
        string idBlinkrelaiskontakt = blinkRelaySO.blinkRelays[0].ausgangAufElement;

        // The blink relay is in the circuit when any remaining path holds both its input and its
        // output.
        blinkrelaisImStromkreis = false;


        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idAnfang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idAnfang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idAnfang + ","))
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idEnde + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idEnde + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idEnde + ","))
                {
                    blinkrelaisImStromkreis = true;
                }
            }
        }

        // Not in the circuit: every path that touches any of the three blink relay plugs is
        // removed.
        if (blinkrelaisImStromkreis == false)
        {
            //Falls die Blinkrelais nicht im Stromkreiss sind dann Blinkrelais und Blinkrelaiskontakt aus der Zeichenketten herauslöschen
            List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatterieLoecheln = new List<GesamteVerbindungBisBatterie>();
            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idAnfang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idAnfang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idAnfang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idEnde + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idEnde + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idEnde + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idBlinkrelaiskontakt + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idBlinkrelaiskontakt + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idBlinkrelaiskontakt + ","))
                {
                    gesamteVerbindungBisBatterieLoecheln.Add(gesamteVerbindungBisBatterie);
                }


            }

            if (gesamteVerbindungBisBatterieLoecheln.Count > 0)
            {
                foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLoeschen in gesamteVerbindungBisBatterieLoecheln)
                {
                    emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterieLoeschen);
                }
            }
        }
        else
        {
            //Falls die Blinkrelais im Stromkreiss sind müssen alle Stromkreiswiederhohlungen aussortiert werden
            GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieAmenge = null;
            // In the circuit: among paths holding both input and output, one is kept. Fewest
            // consumers wins; on equal consumers, the path with no more entries wins, and the <=
            // lets a later path replace the kept one on a full tie. For example, A with 3, B with
            // 2 and C with 2 and as many entries as B keeps C. Paths not holding both stay
            // untouched.
            List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatterieLoecheln = new List<GesamteVerbindungBisBatterie>();
            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idAnfang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idAnfang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idAnfang + ","))
                {
                    if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + idEnde + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + idEnde + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + idEnde + ","))
                    {

                        //Jetzt muss aussortiert werden die größte Anzahl an Verbrauchern in den Verbindungen
                        gesamteVerbindungBisBatterieLoecheln.Add(gesamteVerbindungBisBatterie);

                        // The first qualifying path becomes the candidate, and later paths are
                        // compared with it.
                        if (gesamteVerbindungBisBatterieAmenge != null)
                        {
                            int gesamteVerbindungBisBatterieAmengeVerbrauchersCount = gesamteVerbindungBisBatterieAmenge.verbrauchers.Count;
                            int gesamteVerbindungBisBatterieVerbrauchersCount = gesamteVerbindungBisBatterie.verbrauchers.Count;
                            if (gesamteVerbindungBisBatterieVerbrauchersCount < gesamteVerbindungBisBatterieAmengeVerbrauchersCount)
                            {
                                gesamteVerbindungBisBatterieAmenge = gesamteVerbindungBisBatterie;
                            }
                            else if (gesamteVerbindungBisBatterieVerbrauchersCount == gesamteVerbindungBisBatterieAmengeVerbrauchersCount)
                            {
                                List<string> ids = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(gesamteVerbindungBisBatterieAmenge.verbindungenIds);
                                if (beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(gesamteVerbindungBisBatterie.verbindungenIds).Count <= ids.Count)
                                {
                                    gesamteVerbindungBisBatterieAmenge = gesamteVerbindungBisBatterie;
                                }
                            }
                        }
                        else
                        {
                            gesamteVerbindungBisBatterieAmenge = gesamteVerbindungBisBatterie;
                        }
                    }
                }
            }

            if (gesamteVerbindungBisBatterieLoecheln.Count > 0)
            {
                foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLoeschen in gesamteVerbindungBisBatterieLoecheln)
                {
                    if (gesamteVerbindungBisBatterieLoeschen != gesamteVerbindungBisBatterieAmenge)
                    {
                        emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterieLoeschen);
                    }

                }
            }
        }


        //Motoren der LWR links und rechts auswerten
        bool motorLWRlinksAuswertung = false;
        bool motorLWRrechtsAuswertung = false;

        // For each LWR motor this records whether any path holds it, and keeps the path with the
        // fewest consumers in motorLWRlinks or motorLWRrechts. The strict < keeps the first path
        // on equal counts.
        GesamteVerbindungBisBatterie motorLWRlinks = null;
        GesamteVerbindungBisBatterie motorLWRrechts = null;
        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            if (gesamteVerbindungBisBatterie.verbrauchers.Contains(beleuchtungswandManager.verbraucherMotorLinks))
            {
                motorLWRlinksAuswertung = true;

                if (motorLWRlinks != null)
                {
                    int motorLWRlinksVerbrauchersCount = motorLWRlinks.verbrauchers.Count;

                    if (gesamteVerbindungBisBatterie.verbrauchers.Count < motorLWRlinksVerbrauchersCount)
                    {
                        motorLWRlinks = gesamteVerbindungBisBatterie;
                    }
                }
                else if (motorLWRlinks == null)
                {
                    motorLWRlinks = gesamteVerbindungBisBatterie;
                }
            }

            if (gesamteVerbindungBisBatterie.verbrauchers.Contains(beleuchtungswandManager.verbraucherMotorRechts))
            {
                motorLWRrechtsAuswertung = true;

                if (motorLWRrechts != null)
                {
                    int motorLWRrechtsVerbrauchersCount = motorLWRrechts.verbrauchers.Count;
                    if (gesamteVerbindungBisBatterie.verbrauchers.Count < motorLWRrechtsVerbrauchersCount)
                    {
                        motorLWRrechts = gesamteVerbindungBisBatterie;
                    }
                }
                else if (motorLWRrechts == null)
                {
                    motorLWRrechts = gesamteVerbindungBisBatterie;
                }
            }

        }


        if (motorLWRlinksAuswertung == true)
        {
            // The plug partners of the motor's 15 and G inputs are looked up in the plug string of
            // this run.
            string id15a = beleuchtungswandManager.FindeSteckerIdZurIdInZeichenkette(beleuchtungswandManager.motorLWRs0Eingang15, steckerIdGesamt);
            string idG = beleuchtungswandManager.FindeSteckerIdZurIdInZeichenkette(beleuchtungswandManager.motorLWRs0EingangG, steckerIdGesamt);

            // The left motor counts as active when 15a goes to the left or general strip input and
            // G to the left one, or when 15a goes to the right or general input and G to the right
            // one.
            if ((id15a == leisteLWRSO.leisteLWRs[0].eingag15aLinks || id15a == leisteLWRSO.leisteLWRs[0].eingagAllgemein)
                && idG == leisteLWRSO.leisteLWRs[0].eingagGlinks)
            {
                motorLWRlinksAktiv = true;
            }
            else if (id15a == leisteLWRSO.leisteLWRs[0].eingag15aRechts || id15a == leisteLWRSO.leisteLWRs[0].eingagAllgemein)
            {
                if (idG == leisteLWRSO.leisteLWRs[0].eingagGrechts)
                {
                    motorLWRlinksAktiv = true;
                }
            }
        }


        if (motorLWRrechtsAuswertung == true)
        {
            // The same test for the right motor, using the motorLWRs1 inputs against the same
            // strip pairs.
            string id15a = beleuchtungswandManager.FindeSteckerIdZurIdInZeichenkette(beleuchtungswandManager.motorLWRs1Eingang15, steckerIdGesamt);
            string idG = beleuchtungswandManager.FindeSteckerIdZurIdInZeichenkette(beleuchtungswandManager.motorLWRs1EingangG, steckerIdGesamt);

            if ((id15a == leisteLWRSO.leisteLWRs[0].eingag15aLinks || id15a == leisteLWRSO.leisteLWRs[0].eingagAllgemein)
                && idG == leisteLWRSO.leisteLWRs[0].eingagGlinks)
            {
                motorLWRrechtsAktiv = true;
            }
            else if (id15a == leisteLWRSO.leisteLWRs[0].eingag15aRechts || id15a == leisteLWRSO.leisteLWRs[0].eingagAllgemein)
            {
                if (idG == leisteLWRSO.leisteLWRs[0].eingagGrechts)
                {
                    motorLWRrechtsAktiv = true;
                }
            }
        }


        //Stromkreise aussortieren die von einem Element aus auf einen Minuspol eines anderen Elements gehen
        List<string> listeMinusPole = beleuchtungswandManager.listeMinusPole;
        // Walks each path in order, skipping entries that contain '{' (element names) and
        // stripping S: and E:. A path is dropped when a step moves from one element onto another
        // element's minus pole from a plug that is not a minus pole, unless the plug reached is a
        // meter plug. For example, "S:76,12,E:40," with 40 in listeMinusPole and 12 not, owned by
        // different elements, is removed.
        if (listeMinusPole.Count > 0 && emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Count > 0)
        {
            List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatterieMinusPolLoeschen = new List<GesamteVerbindungBisBatterie>();
            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                List<string> verbindungIds = beleuchtungswandManager.ZeichenketteKommaInListeUnwandeln(gesamteVerbindungBisBatterie.verbindungenIds);
                ElementMainSO elementMainSOVorher = null;
                string idVorher = "";
                foreach (string verbindungId in verbindungIds)
                {
                    //Elementnamen überspringen
                    if (!verbindungId.Contains("{"))
                    {
                        // Both markers are removed, which also turns "E:S:76" into "76".
                        string id = verbindungId.Replace("S:", "");
                        id = id.Replace("E:", "");
                        ElementMainSO elementMainSOId = beleuchtungswandManager.FindeElementMainAnhandDerId(int.Parse(id));

                        if (elementMainSOVorher != null
                            && elementMainSOVorher != elementMainSOId
                            && mess1 != id
                            && mess2 != id
                            && listeMinusPole.Contains(id)
                            && !listeMinusPole.Contains(idVorher))
                        {
                            gesamteVerbindungBisBatterieMinusPolLoeschen.Add(gesamteVerbindungBisBatterie);
                            break;
                        }

                        // Names are skipped without updating the previous plug, so each comparison
                        // spans from one plug to the next, across any element name in between.
                        elementMainSOVorher = elementMainSOId;
                        idVorher = id;
                    }
                }
            }

            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLoeschen in gesamteVerbindungBisBatterieMinusPolLoeschen)
            {
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterieLoeschen);
            }
        }


        //Beste Verbindung über den Spannungsmesser suchen: wenigste Verbraucher, danach kürzeste Zeichenkette
        GesamteVerbindungBisBatterie besteVerbindung = null;
        // Best path over the meter: it must hold both meter plugs. Fewer consumers wins; on equal
        // consumers the shorter ids string wins, with a strict < so the first of equal paths
        // stays. For example, 2 consumers and 40 characters beats 3 consumers, and between two
        // paths with 2 consumers, 38 characters beats 40.
        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess1 + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess1 + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess1 + ","))
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess2 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess2 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess2 + ","))
                {
                    if (besteVerbindung == null)
                    {
                        besteVerbindung = gesamteVerbindungBisBatterie;
                    }
                    else
                    {
                        int besteVerbindungVerbrauchersCount = besteVerbindung.verbrauchers.Count;
                        int gesamteVerbindungBisBatterieVerbrauchersCount = gesamteVerbindungBisBatterie.verbrauchers.Count;
                        if (gesamteVerbindungBisBatterieVerbrauchersCount < besteVerbindungVerbrauchersCount)
                        {
                            besteVerbindung = gesamteVerbindungBisBatterie;
                        }
                        else if (gesamteVerbindungBisBatterieVerbrauchersCount == besteVerbindungVerbrauchersCount
                            && gesamteVerbindungBisBatterie.verbindungenIds.Length < besteVerbindung.verbindungenIds.Length)
                        {
                            besteVerbindung = gesamteVerbindungBisBatterie;
                        }
                    }
                }
            }
        }

        // With no path over the meter nothing is stored, and the correct list stays empty from the
        // reset at the start of the run.
        if (besteVerbindung != null)
        {
            BesteVerbindungInGesamteVerbindungenBisBatterieKorrektSpeichern(besteVerbindung);
        }


        //Durchgebrannte Verbindungen: ist eine davon in der korrekten Verbindung, dann diese verwerfen
        List<Verbindungen> verbindungenDurchgebrannt = beleuchtungswandManager.verbindungenDurchgebrannt;
        // A correct path that uses any burnt connection is discarded. The stored "a-b" texts are
        // compared exactly, so a match needs both records to list the plugs in the same order.
        if (verbindungenDurchgebrannt.Count > 0)
        {
            bool durchgebranntEnthalten = false;
            foreach (GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrekt in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts)
            {
                foreach (Verbindungen verbindungDurchgebrannt in verbindungenDurchgebrannt)
                {
                    // Once a hit is found, the remaining loops skip their inner scan.
                    if (!durchgebranntEnthalten)
                    {
                        foreach (Verbindungen verbindungen in gesamteVerbindungBisBatterieKorrekt.verbindungen)
                        {
                            if (verbindungen.verbindungenStecker == verbindungDurchgebrannt.verbindungenStecker)
                            {
                                durchgebranntEnthalten = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (durchgebranntEnthalten)
            {
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Clear();
            }
        }


        //Kaputtes Element: Verbindungen über die fehlerhafte Verbindung verwerfen
        LineRendererBeleuchtungswand kaputtesElementLineRenderer = beleuchtungswandManager.kaputtesElementLineRenderer;
        // The broken element's faulty link is given as "a-b". A correct path holding both plugs
        // and a connection between them in either order empties the correct list, and every such
        // path also leaves the full list. Splitting with StringSplitOptions.None needs a '-' in
        // the text, otherwise steckerIds[1] throws.
        if (kaputtesElementLineRenderer != null)
        {
            string[] steckerIds = kaputtesElementLineRenderer.fehlerhafteVerbindung.Split(new char[] { '-' }, StringSplitOptions.None);
            string stecker1 = steckerIds[0];
            string stecker2 = steckerIds[1];

            bool fehlerhafteVerbindungEnthalten = false;
            foreach (GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrekt in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts)
            {
                if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + stecker1 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + stecker1 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + stecker1 + ","))
                {
                    if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + stecker2 + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + stecker2 + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + stecker2 + ","))
                    {
                        foreach (Verbindungen verbindungen in gesamteVerbindungBisBatterieKorrekt.verbindungen)
                        {
                            if ((verbindungen.verbindungenSteckerStart == stecker1 && verbindungen.verbindungenSteckerEnde == stecker2)
                                || (verbindungen.verbindungenSteckerStart == stecker2 && verbindungen.verbindungenSteckerEnde == stecker1))
                            {
                                fehlerhafteVerbindungEnthalten = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (fehlerhafteVerbindungEnthalten)
            {
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Clear();
            }

            List<GesamteVerbindungBisBatterie> gesamteVerbindungBisBatterieDefektLoeschen = new List<GesamteVerbindungBisBatterie>();
            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + stecker1 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + stecker1 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + stecker1 + ","))
                {
                    if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + stecker2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + stecker2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + stecker2 + ","))
                    {
                        foreach (Verbindungen verbindungen in gesamteVerbindungBisBatterie.verbindungen)
                        {
                            if ((verbindungen.verbindungenSteckerStart == stecker1 && verbindungen.verbindungenSteckerEnde == stecker2)
                                || (verbindungen.verbindungenSteckerStart == stecker2 && verbindungen.verbindungenSteckerEnde == stecker1))
                            {
                                // A path holding several matching connections is added more than
                                // once; the extra Remove calls then find nothing.
                                gesamteVerbindungBisBatterieDefektLoeschen.Add(gesamteVerbindungBisBatterie);
                            }
                        }
                    }
                }
            }

            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterieLoeschen in gesamteVerbindungBisBatterieDefektLoeschen)
            {
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries.Remove(gesamteVerbindungBisBatterieLoeschen);
            }
        }


        //Relais nach der Bereinigung erneut ermitteln
        List<ElementMainSO> relaysNachBereinigung = new List<ElementMainSO>();
        // Energised relays are recomputed on the filtered list, because the removals above may
        // have taken out the only path through a coil.
        foreach (ElementMainSO relaySO in relaysSO)
        {
            foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
            {
                ElementMainSO relaisVerbraucherSO = beleuchtungswandManager.FindeElementMainAnhandDerGroupId(relaySO.relays[0].relaisVerbraucherGroupId);
                string eingang = relaisVerbraucherSO.verbrauchers[0].eingang;
                string ausgang = relaisVerbraucherSO.verbrauchers[0].ausgang;

                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + eingang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + eingang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + eingang + ","))
                {
                    if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + ausgang + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + ausgang + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + ausgang + ","))
                    {
                        //über Spannungmesser
                        if (!(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess1 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess1 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess1 + ","))
                        || !(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess2 + ",")
                        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess2 + ",")))
                        {
                            relaysNachBereinigung.Add(relaySO);
                            break;
                        }
                    }
                }
            }
        }

        //Läuft die korrekte Verbindung über den Ruhekontakt eines nicht geschalteten Relais, dann verwerfen
        bool relaisSchalterInKorrekterVerbindung = false;
        // If the correct path runs over Oben1 and Unten of a relay that is not energised after
        // cleanup, the correct list is emptied.
        foreach (ElementMainSO relaySO in relaysSO)
        {
            if (!relaysNachBereinigung.Contains(relaySO))
            {
                foreach (GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrekt in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts)
                {
                    string eingangSchalterOben1 = relaySO.relays[0].eingangSchalterOben1;
                    string eingangSchalterUnten = relaySO.relays[0].eingangSchalterUnten;

                    if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + eingangSchalterOben1 + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + eingangSchalterOben1 + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + eingangSchalterOben1 + ","))
                    {
                        if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + eingangSchalterUnten + ",")
                            || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + eingangSchalterUnten + ",")
                            || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + eingangSchalterUnten + ","))
                        {
                            relaisSchalterInKorrekterVerbindung = true;
                        }
                    }
                }
            }
        }

        if (relaisSchalterInKorrekterVerbindung)
        {
            emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Clear();
        }

        //Schließerrelais nach der Bereinigung erneut ermitteln
        ElementMainSO schliesserrelaisNachBereinigung = null;
        // The closer state is recomputed the same way on the filtered list.
        foreach (GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatteries)
        {
            ElementMainSO schliesserrelaisVerbraucherSO = beleuchtungswandManager.FindeElementMainAnhandDerGroupId(schliesserrelaySO.schliesserrelays[0].relaisVerbraucherGroupId);
            string eingang = schliesserrelaisVerbraucherSO.verbrauchers[0].eingang;
            string ausgang = schliesserrelaisVerbraucherSO.verbrauchers[0].ausgang;

            if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + eingang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + eingang + ",")
                || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + eingang + ","))
            {
                if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + ausgang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + ausgang + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + ausgang + ","))
                {
                    //über Spannungmesser
                    if (!(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess1 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess1 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess1 + ","))
                    || !(gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess2 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess2 + ",")
                    || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess2 + ",")))
                    {
                        schliesserrelaisNachBereinigung = schliesserrelaySO;
                        break;
                    }
                }
            }
        }

        //Läuft die korrekte Verbindung über den Schalter des nicht geschalteten Schließers, dann verwerfen
        bool schliesserSchalterInKorrekterVerbindung = false;
        // With the closer not energised, a correct path over either upper contact plus the lower
        // contact empties the correct list.
        foreach (GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrekt in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts)
        {
            if (schliesserrelaisNachBereinigung == null)
            {
                string eingangSchalterOben1 = schliesserrelaySO.schliesserrelays[0].eingangSchalterOben1;
                string eingangSchalterOben2 = schliesserrelaySO.schliesserrelays[0].eingangSchalterOben2;
                string eingangSchalterUnten = schliesserrelaySO.schliesserrelays[0].eingangSchalterUnten;

                if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + eingangSchalterOben1 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + eingangSchalterOben2 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + eingangSchalterOben2 + ",")
                    || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + eingangSchalterOben2 + ","))
                {
                    if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("S:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("E:" + eingangSchalterUnten + ",")
                        || gesamteVerbindungBisBatterieKorrekt.verbindungenIds.Contains("," + eingangSchalterUnten + ","))
                    {
                        schliesserSchalterInKorrekterVerbindung = true;
                    }
                }
            }
        }

        if (schliesserSchalterInKorrekterVerbindung)
        {
            emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Clear();
        }
    }

    /// <summary>
    /// Copies the chosen path into gesamteVerbindungBisBatterieKorrekts unless an entry with the
    /// same ids string already exists. It checks the meter plugs again, so only paths over the
    /// meter are stored. The list fields are assigned rather than copied, so the correct entry and
    /// the source path share their ids, consumer and connection lists, and a change through one
    /// shows in the other.
    /// </summary>
    private void BesteVerbindungInGesamteVerbindungenBisBatterieKorrektSpeichern(GesamteVerbindungBisBatterie gesamteVerbindungBisBatterie)
    {
        //es muss die Verbindung die in ScriptableObject Messverbindungsid zu finden sein.
        string[] zerteilt = beleuchtungswandManager.ZerteilenDerSteckerVerbindung(messenVerbindungsIdOhneSemikolon);
        string mess1 = zerteilt[0];
        string mess2 = zerteilt[1];

        //Es wird geprüft ob diese Verbindung enthalten ist
        if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess1 + ",")
        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess1 + ",")
        || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess1 + ","))
        {
            if (gesamteVerbindungBisBatterie.verbindungenIds.Contains("S:" + mess2 + ",")
            || gesamteVerbindungBisBatterie.verbindungenIds.Contains("E:" + mess2 + ",")
            || gesamteVerbindungBisBatterie.verbindungenIds.Contains("," + mess2 + ","))
            {
                //Es muss geprüft werden ob die Verbindung bereits enthalten ist
                foreach (GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrekt in emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts)
                {
                    // Duplicates are detected by exact ids string equality.
                    if (gesamteVerbindungBisBatterieKorrekt.verbindungenIds == gesamteVerbindungBisBatterie.verbindungenIds)
                    {
                        return;
                    }
                }


                GesamteVerbindungBisBatterieKorrekt gesamteVerbindungBisBatterieKorrektTemp = new GesamteVerbindungBisBatterieKorrekt();
                gesamteVerbindungBisBatterieKorrektTemp.verbindungId = gesamteVerbindungBisBatterie.verbindungId;
                gesamteVerbindungBisBatterieKorrektTemp.endeBatterie = gesamteVerbindungBisBatterie.endeBatterie;
                gesamteVerbindungBisBatterieKorrektTemp.verbindungenIds = gesamteVerbindungBisBatterie.verbindungenIds;

                gesamteVerbindungBisBatterieKorrektTemp.teilverbindungVerbindungIDs = gesamteVerbindungBisBatterie.teilverbindungVerbindungIDs;

                gesamteVerbindungBisBatterieKorrektTemp.verbrauchers = gesamteVerbindungBisBatterie.verbrauchers;
                gesamteVerbindungBisBatterieKorrektTemp.verbindungen = gesamteVerbindungBisBatterie.verbindungen;

                //SO fördern
                emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Add(gesamteVerbindungBisBatterieKorrektTemp);
            }
        }
    }

}
