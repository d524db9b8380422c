using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;

/// <summary>
/// Circuit simulation of the lighting wall. It reads the cable string of K1L2Manager
/// ("start-end:colour;"), joins the connectors that each element links in its present state,
/// and solves the network with the battery as source: every cable, fuse and consumer is a
/// resistance, so the voltage at each connector and the current in each branch are known. A lamp
/// lights when its current reaches its start current, a fuse or cable carrying more than it can
/// burns through, relays switch by the current in their coil, and the measuring cable reads
/// voltage, current or resistance from the same solution.
/// </summary>
public class BeleuchtungswandManager : MonoBehaviour
{
    [Header("Alle Elemente der Wand")]
    public ElementMainSO[] elementMainSOs;

    [Header("Batterie")]
    public ElementMainSO emBatterieSO;
    // Spannung der Batterie (V) und Innenwiderstand (Ohm)
    private const float batterieSpannung = 12f;
    private const float batterieInnenwiderstand = 0.001f;
    // Widerstand eines Kabels (Ohm) und Strom, bei dem es durchbrennt (A)
    private const float kabelWiderstand = 0.0001f;
    private const float kabelStromMaximal = 60f;

    [Header("Relais")]
    public ElementMainSO[] relaysSO;
    public ElementMainSO schliesserrelaySO;
    public ElementMainSO blinkRelaySO;

    [Header("Leuchtweitenregulierung")]
    public ElementMainSO leisteLWRSO;
    public ElementMainSO[] motorenLWRSO;
    public ElementMainSO verbraucherMotorLinks;
    public ElementMainSO verbraucherMotorRechts;
    public ElementMainSO verbraucherLWRSLinks1;
    public ElementMainSO verbraucherLWRSRechts1;
    public float[] verbraucherLWRWiederstaende = new float[5];
    public string motorLWRs0Eingang15;
    public string motorLWRs0EingangG;
    public string motorLWRs1Eingang15;
    public string motorLWRs1EingangG;
    public bool motorLWRlinksAktiv;
    public bool motorLWRrechtsAktiv;

    [Header("Minuspole (Stecker-IDs)")]
    public List<string> listeMinusPole = new List<string>();

    [Header("Sicherungen: Stromstärken und ihre Materialien")]
    public float[] sicherungenStromstaerken = new float[0];
    public Material[] sicherungenMaterialien = new Material[0];

    [Header("Durchgebrannt")]
    public List<ElementMainSO> verbraucherDurchgebrannt = new List<ElementMainSO>();
    public List<Verbindungen> verbindungenDurchgebrannt = new List<Verbindungen>();

    [Header("Verbraucher im Stromkreis (leuchten)")]
    public List<ElementMainSO> verbraucherSOimStromkreiss = new List<ElementMainSO>();

    /// <summary>
    /// Set only while a fault is switched on: its fehlerhafteVerbindung ("a-b") is the broken cable.
    /// </summary>
    [NonSerialized]
    public LineRendererBeleuchtungswand kaputtesElementLineRenderer;

    private K1L2Manager k1L2Manager;
    private BeleuchtungswandSpannungMessenManager spannungMessenManager;
    private LanguageManager languageManager;

    private void Awake()
    {
        k1L2Manager = FindObjectOfType<K1L2Manager>();
        spannungMessenManager = FindObjectOfType<BeleuchtungswandSpannungMessenManager>();
        languageManager = FindFirstObjectByType<LanguageManager>();
    }

    // ------------------------------------------ Elemente -------------------------------------

    public Batterie Batterie => emBatterieSO.batteries[0];
    public Zundung Zundung => ElementMit(e => e.zundungs).zundungs[0];
    public Lichtschalter Lichtschalter => ElementMit(e => e.lichtschalters).lichtschalters[0];
    public Schalter BremslichtSchalter => SchalterDerArt("Bremslicht");
    public Schalter SchalterBeiRelay => SchalterDerArt("Relais");
    public Schalter Schalter82aLinks => SchalterDerArt("82a links");
    public Schalter Schalter82aRechts => SchalterDerArt("82a rechts");
    public S8SchalterLWR S8SchalterLWR => ElementMit(e => e.s8SchalterLWRs).s8SchalterLWRs[0];
    public Blinklichtschalter Blinklichtschalter => ElementMit(e => e.blinklichtschalters).blinklichtschalters[0];
    public Blinklichtmodul Blinklichtmodul => ElementMit(e => e.blinklichtmoduls).blinklichtmoduls[0];
    public BlinklichtschalterEinfach BlinklichtschalterEinfach => ElementMit(e => e.blinklichtschalterEinfaches).blinklichtschalterEinfaches[0];

    private ElementMainSO ElementMit(Func<ElementMainSO, Array> teil)
    {
        return elementMainSOs.First(e => teil(e).Length > 0);
    }

    private Schalter SchalterDerArt(string art)
    {
        return elementMainSOs.SelectMany(e => e.schalters).First(s => s.schalterArt == art);
    }

    /// <summary>
    /// The element a connector belongs to, as its socket on the wall names it.
    /// </summary>
    public ElementMainSO FindeElementMainAnhandDerId(int id)
    {
        GameObject steckerCollider = k1L2Manager.FindeSteckerColliderById(id);
        return steckerCollider ? steckerCollider.GetComponent<K1L2CollisonStecker>().elementMainSO : null;
    }

    public ElementMainSO FindeElementMainAnhandDerGroupId(int groupId)
    {
        return elementMainSOs.FirstOrDefault(e => e.groupId == groupId);
    }

    /// <summary>
    /// The connectors that the element joins to id in its present state, as the measuring search
    /// follows them: through switches, fuses and strips as they stand, and through a consumer from
    /// one end to the other.
    /// </summary>
    public string ElemaintMainSoRichtigeAusgabeFinden(ElementMainSO e, string id)
    {
        if (e == null) return id;
        if (e.batteries.Length > 0) return e.batteries[0].NachVerbindugSuchenMessen(id);
        if (e.leistes.Length > 0) return e.leistes[0].kaputt ? id : e.leistes[0].NachVerbindugSuchenMessen(id);
        if (e.leisteLWRs.Length > 0) return e.leisteLWRs[0].KontrolleVerbindungMessen(id);
        if (e.zundungs.Length > 0) return e.zundungs[0].KontrolleVerbindungMessen(id);
        if (e.sicherungs.Length > 0) return SicherungDurchgebranntOderOffen(e.sicherungs[0].sicherungEinzels, id) ? id : e.sicherungs[0].KontrolleVerbindungMessen(id);
        if (e.sicherung2s.Length > 0) return SicherungDurchgebranntOderOffen(e.sicherung2s[0].sicherungEinzels, id) ? id : e.sicherung2s[0].KontrolleVerbindungMessen(id);
        if (e.schalters.Length > 0) return e.schalters[0].KontrolleVerbindungMessen(id);
        if (e.lichtschalters.Length > 0) return e.lichtschalters[0].KontrolleVerbindungMessen(id);
        if (e.blinklichtschalters.Length > 0) return e.blinklichtschalters[0].KontrolleVerbindungMessen(id);
        if (e.blinklichtschalterEinfaches.Length > 0) return e.blinklichtschalterEinfaches[0].KontrolleVerbindungMessen(id);
        if (e.blinklichtmoduls.Length > 0) return e.blinklichtmoduls[0].KontrolleVerbindungMessen(id);
        if (e.relays.Length > 0) return e.relays[0].KontrolleVerbindungMessen(id);
        if (e.schliesserrelays.Length > 0) return e.schliesserrelays[0].KontrolleVerbindungMessen(id);
        if (e.blinkRelays.Length > 0) return e.blinkRelays[0].KontrolleVerbindungMessen(id);
        if (e.s8SchalterLWRs.Length > 0) return e.s8SchalterLWRs[0].KontrolleVerbindungMessen(id);
        if (e.motorLWRs.Length > 0) return e.motorLWRs[0].KontrolleVerbindungMessen(id);
        if (e.verbrauchers.Length > 0) return verbraucherDurchgebrannt.Contains(e) ? id : e.verbrauchers[0].AlleEingangeAusgaengeAusgeben(id);
        return id;
    }

    private bool SicherungDurchgebranntOderOffen(List<SicherungEinzel> sicherungen, string id)
    {
        foreach (SicherungEinzel s in sicherungen)
        {
            if ((s.idEingang == id || s.idAusgang == id) && IstDurchgebrannt(s.idEingang, s.idAusgang))
            {
                return true;
            }
        }
        return false;
    }

    // ------------------------------------------ Zeichenketten --------------------------------

    public List<string> ZeichenketteKommaInListeUnwandeln(string zeichenkette)
    {
        return (zeichenkette ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>
    /// "75,78,12," becomes "12,78,75,".
    /// </summary>
    public string ZeichenketteKommaUmsortieren(string zeichenkette)
    {
        List<string> ids = ZeichenketteKommaInListeUnwandeln(zeichenkette);
        ids.Reverse();
        return string.Concat(ids.Select(id => id + ","));
    }

    /// <summary>
    /// "12-40:5" gives { "12", "40" }: the colour after ':' is dropped.
    /// </summary>
    public string[] ZerteilenDerSteckerVerbindung(string verbindung)
    {
        return verbindung.Split(':')[0].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
    }

    public bool FindeVerbindungIdInGesamtenZeichenkette(string id, string zeichenkette)
    {
        return KabelListe(zeichenkette).Any(k => k[0] == id || k[1] == id);
    }

    public string VerbindungAndereIdZuruckgeben(string id, Verbindungen verbindungen)
    {
        return verbindungen.verbindungenSteckerStart == id ? verbindungen.verbindungenSteckerEnde : verbindungen.verbindungenSteckerStart;
    }

    /// <summary>
    /// "{name}," when the path goes through the element from one of its connectors to another one,
    /// else empty.
    /// </summary>
    public string ElementNameInDerTeilverbindungGeben(ElementMainSO e, string idVorher, string id)
    {
        if (e != null && idVorher != id && FindeElementMainAnhandDerId(int.Parse(id)) == e)
        {
            return "{" + e.nameElement + "},";
        }
        return "";
    }

    /// <summary>
    /// The connector at the other end of the first cable plugged into id, or "".
    /// </summary>
    public string FindeSteckerIdZurIdInZeichenkette(string id, string zeichenkette)
    {
        foreach (string[] kabel in KabelListe(zeichenkette))
        {
            if (kabel[0] == id) return kabel[1];
            if (kabel[1] == id) return kabel[0];
        }
        return "";
    }

    /// <summary>
    /// The cables of a cable string as { start, end, entry without ';' }.
    /// </summary>
    private List<string[]> KabelListe(string zeichenkette)
    {
        List<string[]> kabel = new List<string[]>();
        foreach (string eintrag in (zeichenkette ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] ids = ZerteilenDerSteckerVerbindung(eintrag);
            if (ids.Length == 2)
            {
                kabel.Add(new string[] { ids[0], ids[1], eintrag });
            }
        }
        return kabel;
    }

    // ------------------------------------------ Sicherungen ----------------------------------

    private IEnumerable<SicherungEinzel> AlleSicherungen()
    {
        return elementMainSOs.SelectMany(e => e.sicherungs.SelectMany(s => s.sicherungEinzels).Concat(e.sicherung2s.SelectMany(s => s.sicherungEinzels)));
    }

    /// <summary>
    /// "sicherungId:stromstärke;" for every fuse, e.g. "F1:10;F2:15;".
    /// </summary>
    public string SicherungenZeichenketteAuslesen()
    {
        return string.Concat(AlleSicherungen().Select(s => s.sicherungId + ":" + s.stromstaerke.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"));
    }

    public void SicherungenZeichenketteSetzten(string zeichenkette)
    {
        foreach (string eintrag in (zeichenkette ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] teile = eintrag.Split(':');
            SicherungEinzel sicherung = AlleSicherungen().FirstOrDefault(s => s.sicherungId == teile[0]);
            if (sicherung != null && teile.Length > 1 && float.TryParse(teile[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float stromstaerke))
            {
                sicherung.stromstaerke = stromstaerke;
                SicherungMaterialSetzen(sicherung);
            }
        }
    }

    private void SicherungMaterialSetzen(SicherungEinzel sicherung)
    {
        int index = Array.IndexOf(sicherungenStromstaerken, sicherung.stromstaerke);
        if (sicherung.gameObject != null && index >= 0 && index < sicherungenMaterialien.Length)
        {
            SicherungMaterialWechsel wechsel = sicherung.gameObject.GetComponent<SicherungMaterialWechsel>();
            if (wechsel) wechsel.WechselMaterial(sicherungenMaterialien[index]);
        }
    }

    /// <summary>
    /// Puts a fuse of the given current (A) into the slot and saves it with the circuit.
    /// </summary>
    public void WechselnSicherung(string sicherungsId, string sicherung)
    {
        SicherungenZeichenketteSetzten(sicherungsId + ":" + sicherung + ";");
        verbindungenDurchgebrannt.RemoveAll(v => AlleSicherungen().Any(s => s.sicherungId == sicherungsId && v.verbindungenStecker == s.idEingang + "-" + s.idAusgang));
        k1L2Manager.sicherungenZeichenketteGesamt = SicherungenZeichenketteAuslesen();
        k1L2Manager.ServerDatenSpeichern();
    }

    // ------------------------------------------ Fehler ---------------------------------------

    /// <summary>
    /// Breaks one of the laid cables, chosen at random; the learner has to find it.
    /// </summary>
    public void FehlerAktivieren()
    {
        FehlerDeaktivieren();
        List<string[]> kabel = KabelListe(k1L2Manager.steckerIdsZumSpeichernGesamt);
        if (kabel.Count == 0) return;
        string[] fehler = kabel[UnityEngine.Random.Range(0, kabel.Count)];
        GameObject go = new GameObject("FehlerhafteVerbindung");
        go.transform.SetParent(transform);
        go.AddComponent<LineRenderer>().enabled = false;
        kaputtesElementLineRenderer = go.AddComponent<LineRendererBeleuchtungswand>();
        kaputtesElementLineRenderer.fehlerhafteVerbindung = fehler[0] + "-" + fehler[1];
    }

    public void FehlerDeaktivieren()
    {
        if (kaputtesElementLineRenderer != null)
        {
            Destroy(kaputtesElementLineRenderer.gameObject);
        }
        kaputtesElementLineRenderer = null;
    }

    public void AlleFehlerDeaktivieren()
    {
        FehlerDeaktivieren();
    }

    /// <summary>
    /// Draws the broken cable as a line between its two connectors.
    /// </summary>
    public void FehlerhafteVerbindungAnzeigen()
    {
        if (kaputtesElementLineRenderer == null) return;
        string[] ids = ZerteilenDerSteckerVerbindung(kaputtesElementLineRenderer.fehlerhafteVerbindung);
        LineRenderer linie = kaputtesElementLineRenderer.GetComponent<LineRenderer>();
        linie.positionCount = 2;
        linie.SetPosition(0, k1L2Manager.FindeSteckerColliderById(int.Parse(ids[0])).transform.position);
        linie.SetPosition(1, k1L2Manager.FindeSteckerColliderById(int.Parse(ids[1])).transform.position);
        linie.enabled = true;
    }

    // ------------------------------------------ Zurücksetzen ---------------------------------

    public void AlleVerbraucherLampenDeaktivieren()
    {
        verbraucherSOimStromkreiss.Clear();
        foreach (ElementMainSO e in elementMainSOs)
        {
            foreach (Verbraucher v in e.verbrauchers) v.istAktiv = false;
            if (e.verbrauchers.Length > 0 && e.material != null) e.material.DisableKeyword("_EMISSION");
        }
    }

    /// <summary>
    /// Empties the search results the elements hold and puts the relays back at rest.
    /// </summary>
    public void AlleScriptableObjectsLeeren()
    {
        foreach (ElementMainSO e in elementMainSOs)
        {
            foreach (Batterie b in e.batteries)
            {
                b.verbindungens.Clear();
                b.verbindungTeilstuckGesamts.Clear();
                b.gesamteVerbindungBisBatteries.Clear();
                b.gesamteVerbindungBisBatterieKorrekts.Clear();
                b.durchegehendeVerbindungens.Clear();
                b.durchegehendeVerbindungenKorrekts.Clear();
            }
            foreach (Verbraucher v in e.verbrauchers)
            {
                v.gesamteVerbindungBisBatterieKorrekts.Clear();
                v.durchegehendeVerbindungenKorrekts.Clear();
            }
            foreach (Relay r in e.relays) r.zustand = 0;
            foreach (Schliesserrelay r in e.schliesserrelays) r.zustand = 0;
        }
        motorLWRlinksAktiv = false;
        motorLWRrechtsAktiv = false;
    }

    // ------------------------------------------ Test -----------------------------------------

    public void VerbindungTestenMitErgebniss()
    {
        int durchgebranntVorher = verbindungenDurchgebrannt.Count + verbraucherDurchgebrannt.Count;
        int ergebnis = VerbindungTesten();
        string notiz = "";
        if (ergebnis == 1) notiz = "notiz_keine_verbindungen";
        else if (ergebnis == 2) notiz = "notiz_batterie_nicht_eingeschaltet";
        else if (verbindungenDurchgebrannt.Count + verbraucherDurchgebrannt.Count > durchgebranntVorher) notiz = "notiz_durchgebrannt";
        if (notiz != "" && k1L2Manager.messenArt == 0)
        {
            k1L2Manager.FooterPopupAnzeigen(LocalizationSettings.StringDatabase.GetLocalizedString(languageManager.tableNameInterface, "txt_notiz"),
                LocalizationSettings.StringDatabase.GetLocalizedString(languageManager.tableNameInterface, notiz));
        }
    }

    /// <summary>
    /// Tests the circuit silently. 0: tested; 1: no cables; 2: battery off; 3: ignition off. Only a
    /// test with battery and ignition on lights anything.
    /// </summary>
    public int VerbindungTesten()
    {
        AlleVerbraucherLampenDeaktivieren();
        motorLWRlinksAktiv = false;
        motorLWRrechtsAktiv = false;
        string zeichenkette = k1L2Manager.steckerIdsZumSpeichernGesamt;
        int ergebnis = 0;
        if (KabelListe(zeichenkette).Count == 0) ergebnis = 1;
        else if (!Batterie.IstAktiv()) ergebnis = 2;
        else if (!Zundung.IstAktiv()) ergebnis = 3;

        Netz netz = null;
        if (ergebnis == 0)
        {
            netz = Berechnen(zeichenkette);
            foreach (ElementMainSO e in elementMainSOs)
            {
                foreach (Verbraucher v in e.verbrauchers)
                {
                    v.istAktiv = HatStrom(netz, v);
                    if (v.istAktiv && !verbraucherSOimStromkreiss.Contains(e)) verbraucherSOimStromkreiss.Add(e);
                }
                if (e.verbrauchers.Length > 0 && e.material != null)
                {
                    if (verbraucherSOimStromkreiss.Contains(e)) e.material.EnableKeyword("_EMISSION");
                    else e.material.DisableKeyword("_EMISSION");
                }
            }
            motorLWRlinksAktiv = MotorLWRAktiv(verbraucherMotorLinks, motorLWRs0Eingang15, motorLWRs0EingangG, zeichenkette);
            motorLWRrechtsAktiv = MotorLWRAktiv(verbraucherMotorRechts, motorLWRs1Eingang15, motorLWRs1EingangG, zeichenkette);
        }
        MessungAnzeigen(netz);
        return ergebnis;
    }

    /// <summary>
    /// A headlight-range motor runs when it has current and its 15 and G inputs are plugged into a
    /// matching pair of the LWR strip.
    /// </summary>
    private bool MotorLWRAktiv(ElementMainSO motor, string eingang15, string eingangG, string zeichenkette)
    {
        if (motor == null || !verbraucherSOimStromkreiss.Contains(motor)) return false;
        LeisteLWR leiste = leisteLWRSO.leisteLWRs[0];
        string id15a = FindeSteckerIdZurIdInZeichenkette(eingang15, zeichenkette);
        string idG = FindeSteckerIdZurIdInZeichenkette(eingangG, zeichenkette);
        return ((id15a == leiste.eingag15aLinks || id15a == leiste.eingagAllgemein) && idG == leiste.eingagGlinks)
            || ((id15a == leiste.eingag15aRechts || id15a == leiste.eingagAllgemein) && idG == leiste.eingagGrechts);
    }

    /// <summary>
    /// Writes the reading of the measuring cable into the footer: the voltage between its two ends
    /// (when the measuring search finds a closed path through it), the current through it, or the
    /// resistance between its ends with the battery left out.
    /// </summary>
    private void MessungAnzeigen(Netz netz)
    {
        if (k1L2Manager.messenArt == 0 || k1L2Manager.messenVerbindungsId.Length <= 4) return;
        string messung = k1L2Manager.messenVerbindungsId.Replace(";", "");
        string[] ids = ZerteilenDerSteckerVerbindung(messung);
        double wert = 0;
        string einheit = "";
        if (k1L2Manager.messenArt == 1)
        {
            einheit = " V";
            spannungMessenManager.VerbindungTesten(k1L2Manager.steckerIdsZumSpeichernGesamt, verbraucherSOimStromkreiss);
            if (netz != null && spannungMessenManager.emMessenSpannungSO.messenSpannungs[0].gesamteVerbindungBisBatterieKorrekts.Count > 0)
            {
                wert = Math.Abs(netz.Spannung(ids[0]) - netz.Spannung(ids[1]));
            }
        }
        else if (k1L2Manager.messenArt == 2)
        {
            einheit = " A";
            if (netz != null) wert = Math.Abs(netz.Strom(messung));
        }
        else if (k1L2Manager.messenArt == 3)
        {
            einheit = " Ω";
            // With the battery left out, 1 A is driven from the first end to the second, so their
            // voltage is the resistance between them.
            Netz ohneBatterie = NetzAufbauen(k1L2Manager.steckerIdsZumSpeichernGesamt, false);
            ohneBatterie.Quelle(ids[1], ids[0], 1, 0);
            ohneBatterie.Loesen();
            wert = ohneBatterie.Spannung(ids[0]) - ohneBatterie.Spannung(ids[1]);
            if (wert > 1e6) einheit = "∞ Ω";
        }
        string text = einheit.StartsWith("∞") ? einheit : Math.Round(wert, 2).ToString() + einheit;
        k1L2Manager.footerMainText.text = VelreniaHelpers.NummerRichtigAnzeigen(text);
    }

    /// <summary>
    /// Builds and solves the network with the battery. Burning fuses, cables and consumers are
    /// taken out one after another and the network is solved again; relays switch until they rest.
    /// </summary>
    private Netz Berechnen(string zeichenkette)
    {
        Netz netz = null;
        for (int durchlauf = 0; durchlauf < 50; durchlauf++)
        {
            netz = NetzAufbauen(zeichenkette, true);
            netz.Loesen();
            if (!RelaisSchalten(netz) && !Durchbrennen(netz)) break;
        }
        return netz;
    }

    private bool RelaisSchalten(Netz netz)
    {
        bool geaendert = false;
        foreach (ElementMainSO e in elementMainSOs)
        {
            foreach (Relay r in e.relays)
            {
                int zustand = SpuleHatStrom(netz, r.relaisVerbraucherGroupId) ? 1 : 0;
                geaendert |= zustand != r.zustand;
                r.zustand = zustand;
            }
            foreach (Schliesserrelay r in e.schliesserrelays)
            {
                int zustand = SpuleHatStrom(netz, r.relaisVerbraucherGroupId) ? 1 : 0;
                geaendert |= zustand != r.zustand;
                r.zustand = zustand;
            }
        }
        return geaendert;
    }

    private bool SpuleHatStrom(Netz netz, int groupId)
    {
        ElementMainSO spule = FindeElementMainAnhandDerGroupId(groupId);
        if (spule == null || spule.verbrauchers.Length == 0) return false;
        return HatStrom(netz, spule.verbrauchers[0]);
    }

    /// <summary>
    /// A consumer (a lamp, a relay coil) is on when its current reaches its start current.
    /// </summary>
    private bool HatStrom(Netz netz, Verbraucher v)
    {
        return Math.Abs(netz.Strom(v.eingang + "-" + v.ausgang)) >= Math.Max(v.stromstaerke_leuchten_start, 0.001f);
    }

    /// <summary>
    /// Burns the one part most over its limit: a fuse above its current, a cable above
    /// kabelStromMaximal, a consumer above one and a half times its rated current.
    /// </summary>
    private bool Durchbrennen(Netz netz)
    {
        double groessteUeberlast = 1;
        Action brennen = null;
        foreach (SicherungEinzel s in AlleSicherungen())
        {
            string id = s.idEingang + "-" + s.idAusgang;
            double last = Math.Abs(netz.Strom(id)) / s.stromstaerke;
            if (last > groessteUeberlast)
            {
                groessteUeberlast = last;
                brennen = () => verbindungenDurchgebrannt.Add(NeueVerbindung(s.idEingang, s.idAusgang));
            }
        }
        foreach (string[] kabel in KabelListe(k1L2Manager.steckerIdsZumSpeichernGesamt))
        {
            double last = Math.Abs(netz.Strom(kabel[2])) / kabelStromMaximal;
            if (last > groessteUeberlast)
            {
                groessteUeberlast = last;
                brennen = () => verbindungenDurchgebrannt.Add(NeueVerbindung(kabel[0], kabel[1]));
            }
        }
        foreach (ElementMainSO e in elementMainSOs)
        {
            foreach (Verbraucher v in e.verbrauchers)
            {
                double last = v.stromstaerke > 0 ? Math.Abs(netz.Strom(v.eingang + "-" + v.ausgang)) / (1.5 * v.stromstaerke) : 0;
                if (last > groessteUeberlast)
                {
                    groessteUeberlast = last;
                    brennen = () => verbraucherDurchgebrannt.Add(e);
                }
            }
        }
        brennen?.Invoke();
        return brennen != null;
    }

    private Verbindungen NeueVerbindung(string start, string ende)
    {
        Verbindungen verbindungen = new Verbindungen();
        verbindungen.verbindungId = VelreniaHelpers.CreateRandomString(6);
        verbindungen.verbindungenSteckerStart = start;
        verbindungen.verbindungenSteckerEnde = ende;
        verbindungen.verbindungenStecker = start + "-" + ende;
        return verbindungen;
    }

    private bool IstDurchgebrannt(string start, string ende)
    {
        return verbindungenDurchgebrannt.Any(v => (v.verbindungenSteckerStart == start && v.verbindungenSteckerEnde == ende)
            || (v.verbindungenSteckerStart == ende && v.verbindungenSteckerEnde == start));
    }

    /// <summary>
    /// The cables as resistances (less the burnt one and the faulty one), each element's joins as
    /// they stand, fuses and consumers as resistances, and the battery as source.
    /// </summary>
    private Netz NetzAufbauen(string zeichenkette, bool mitBatterie)
    {
        Netz netz = new Netz();
        string fehler = kaputtesElementLineRenderer != null ? kaputtesElementLineRenderer.fehlerhafteVerbindung : "";
        foreach (string[] kabel in KabelListe(zeichenkette))
        {
            if (IstDurchgebrannt(kabel[0], kabel[1])) continue;
            if (fehler == kabel[0] + "-" + kabel[1] || fehler == kabel[1] + "-" + kabel[0]) continue;
            netz.Widerstand(kabel[2], kabel[0], kabel[1], kabelWiderstand);
        }
        foreach (ElementMainSO e in elementMainSOs)
        {
            foreach (Batterie b in e.batteries)
            {
                List<string> plus = ZeichenketteKommaInListeUnwandeln(b.eingang);
                List<string> minus = ZeichenketteKommaInListeUnwandeln(b.ausgang);
                netz.Verbinden(plus);
                netz.Verbinden(minus);
                netz.Masse(minus[0]);
                if (mitBatterie && b.IstAktiv()) netz.Quelle(minus[0], plus[0], batterieSpannung / batterieInnenwiderstand, 1 / batterieInnenwiderstand);
            }
            foreach (Leiste l in e.leistes) if (!l.kaputt) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(l.eingangAusgang));
            foreach (LeisteLWR l in e.leisteLWRs) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(l.KontrolleVerbindung(l.eingagAllgemein)));
            foreach (Zundung z in e.zundungs) if (!z.kaputt) ElementVerbinden(netz, z.AlleVerbindungen() + ",200,197", z.KontrolleVerbindung);
            foreach (Sicherung s in e.sicherungs) SicherungenAufbauen(netz, s.sicherungEinzels, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (Sicherung2 s in e.sicherung2s) SicherungenAufbauen(netz, s.sicherungEinzels, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (Schalter s in e.schalters) if (!s.kaputt) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(s.KontrolleVerbindung(s.eingang)));
            foreach (S8SchalterLWR s in e.s8SchalterLWRs) if (!s.kaputt) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(s.KontrolleVerbindung(s.eingang)));
            foreach (Lichtschalter s in e.lichtschalters) if (!s.kaputt) ElementVerbinden(netz, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (Blinklichtschalter s in e.blinklichtschalters) if (!s.kaputt) ElementVerbinden(netz, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (BlinklichtschalterEinfach s in e.blinklichtschalterEinfaches) if (!s.kaputt) ElementVerbinden(netz, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (Blinklichtmodul s in e.blinklichtmoduls) if (!s.kaputt) ElementVerbinden(netz, s.AlleVerbindungen(), s.KontrolleVerbindung);
            foreach (Relay r in e.relays) if (!r.kaputt) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(r.KontrolleVerbindungMessen(r.eingangSchalterUnten)));
            foreach (Schliesserrelay r in e.schliesserrelays) if (!r.kaputt) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(r.KontrolleVerbindungMessen(r.eingangSchalterUnten)));
            foreach (BlinkRelay r in e.blinkRelays)
            {
                if (r.kaputt) continue;
                // The flasher passes its input on to the lamps and draws its own small current to minus.
                netz.Verbinden(new List<string> { r.eingang, r.ausgangAufElement, r.ausgangAufAnzeige });
                netz.Widerstand(r.eingang + "-" + r.ausgang, r.eingang, r.ausgang, r.widerstand);
            }
            foreach (Verbraucher v in e.verbrauchers)
            {
                if (!v.kaputt && !verbraucherDurchgebrannt.Contains(e)) netz.Widerstand(v.eingang + "-" + v.ausgang, v.eingang, v.ausgang, v.widerstand);
            }
        }
        return netz;
    }

    /// <summary>
    /// Joins each of the element's connectors to what the element links it to as it stands.
    /// </summary>
    private void ElementVerbinden(Netz netz, string alle, Func<string, string> kontrolle)
    {
        foreach (string id in ZeichenketteKommaInListeUnwandeln(alle)) netz.Verbinden(ZeichenketteKommaInListeUnwandeln(kontrolle(id)));
    }

    /// <summary>
    /// A join that is one fuse becomes its resistance (left out when burnt); any other join of the
    /// fuse box, such as its feed, joins directly.
    /// </summary>
    private void SicherungenAufbauen(Netz netz, List<SicherungEinzel> sicherungen, string alle, Func<string, string> kontrolle)
    {
        foreach (string id in ZeichenketteKommaInListeUnwandeln(alle))
        {
            List<string> ids = ZeichenketteKommaInListeUnwandeln(kontrolle(id));
            SicherungEinzel s = sicherungen.FirstOrDefault(x => ids.Count == 2 && ids.Contains(x.idEingang) && ids.Contains(x.idAusgang));
            if (s == null) netz.Verbinden(ids);
            else if (!IstDurchgebrannt(s.idEingang, s.idAusgang)) netz.Widerstand(s.idEingang + "-" + s.idAusgang, s.idEingang, s.idAusgang, 0.001f);
        }
    }

    /// <summary>
    /// A resistance network solved by nodal analysis: connectors joined directly share one node,
    /// every branch is a conductance, the battery a current source with its inner conductance
    /// (Norton form). Nodes without a way to ground keep 0 V through a tiny leak.
    /// </summary>
    private class Netz
    {
        private readonly Dictionary<string, string> eltern = new Dictionary<string, string>();
        private readonly List<(string name, string a, string b, double leitwert)> zweige = new List<(string, string, string, double)>();
        private readonly List<(string von, string nach, double strom, double leitwert)> quellen = new List<(string, string, double, double)>();
        private readonly Dictionary<string, double> spannungen = new Dictionary<string, double>();
        private string masse;

        private string Knoten(string id)
        {
            if (!eltern.ContainsKey(id)) eltern[id] = id;
            while (eltern[id] != id) id = eltern[id] = eltern[eltern[id]];
            return id;
        }

        public void Verbinden(List<string> ids)
        {
            for (int i = 1; i < ids.Count; i++) eltern[Knoten(ids[i])] = Knoten(ids[0]);
        }

        public void Widerstand(string name, string a, string b, double ohm)
        {
            zweige.Add((name, a, b, 1 / Math.Max(ohm, 1e-6)));
        }

        public void Masse(string id) { masse = id; }

        // Drives strom from von to nach through the source, in parallel with its inner conductance.
        public void Quelle(string von, string nach, double strom, double leitwert)
        {
            quellen.Add((von, nach, strom, leitwert));
        }

        public void Loesen()
        {
            List<string> knoten = eltern.Keys.Concat(zweige.SelectMany(z => new[] { z.a, z.b })).Concat(quellen.SelectMany(q => new[] { q.von, q.nach }))
                .Select(Knoten).Distinct().ToList();
            string erde = masse != null ? Knoten(masse) : null;
            knoten.Remove(erde);
            Dictionary<string, int> index = new Dictionary<string, int>();
            for (int i = 0; i < knoten.Count; i++) index[knoten[i]] = i;
            int n = knoten.Count;
            double[,] g = new double[n, n + 1];
            for (int i = 0; i < n; i++) g[i, i] += 1e-9;
            void Leitwert(string a, string b, double leitwert)
            {
                a = Knoten(a); b = Knoten(b);
                if (a == b) return;
                if (index.TryGetValue(a, out int ia)) g[ia, ia] += leitwert;
                if (index.TryGetValue(b, out int ib)) g[ib, ib] += leitwert;
                if (index.ContainsKey(a) && index.ContainsKey(b)) { g[ia, ib] -= leitwert; g[ib, ia] -= leitwert; }
            }
            foreach (var z in zweige) Leitwert(z.a, z.b, z.leitwert);
            foreach (var q in quellen)
            {
                Leitwert(q.von, q.nach, q.leitwert);
                if (index.TryGetValue(Knoten(q.nach), out int nach)) g[nach, n] += q.strom;
                if (index.TryGetValue(Knoten(q.von), out int von)) g[von, n] -= q.strom;
            }
            for (int spalte = 0; spalte < n; spalte++)
            {
                int pivot = spalte;
                for (int zeile = spalte + 1; zeile < n; zeile++) if (Math.Abs(g[zeile, spalte]) > Math.Abs(g[pivot, spalte])) pivot = zeile;
                for (int k = 0; k <= n; k++) { double t = g[spalte, k]; g[spalte, k] = g[pivot, k]; g[pivot, k] = t; }
                for (int zeile = 0; zeile < n; zeile++)
                {
                    if (zeile == spalte || g[zeile, spalte] == 0) continue;
                    double faktor = g[zeile, spalte] / g[spalte, spalte];
                    for (int k = spalte; k <= n; k++) g[zeile, k] -= faktor * g[spalte, k];
                }
            }
            spannungen.Clear();
            for (int i = 0; i < n; i++) spannungen[knoten[i]] = g[i, n] / g[i, i];
        }

        public double Spannung(string id)
        {
            return spannungen.TryGetValue(Knoten(id), out double u) ? u : 0;
        }

        // The current through the named branch, from its first connector to its second.
        public double Strom(string name)
        {
            double strom = 0;
            foreach (var z in zweige) if (z.name == name) strom += (Spannung(z.a) - Spannung(z.b)) * z.leitwert;
            return strom;
        }
    }
}
