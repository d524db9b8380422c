/*
 * Exercises the lighting wall trainer by tapping plugs to lay cables, tapping the main switch,
 * ignition and consumer switches, and reading which elements BeleuchtungswandManager lists in
 * verbraucherSOimStromkreiss. K1L2Manager keeps the laid cables as plug-pair entries in
 * steckerIdsZumSpeichernGesamt, and most tests assert on that string and on the
 * SteckerVerbindungIdent objects to follow cables added, deleted, undone, loaded from templates
 * and restored after a new start. Further tests cover burnt fuses and cables, faults, meter
 * readings in the footer text, the UI Toolkit exercise pages with their stored results and points,
 * and camera orbit, reset and zoom. Oeffnen only navigates when the app has not already returned
 * to the wall, so a second call acts as the reload.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class WallTests : AppRun
    {
        /// <summary>
        /// Looked up on every access, so after a reload the asserts read the new scene's instances.
        /// </summary>
        static BeleuchtungswandManager Wand => Object.FindObjectOfType<BeleuchtungswandManager>();
        static K1L2Manager Trainer => Object.FindObjectOfType<K1L2Manager>();
        /// <summary>
        /// True when any element in the current consumer list has exactly this nameElement; the
        /// tests treat that list as the set of lit consumers.
        /// </summary>
        static bool Leuchtet(string lampe) => Wand.verbraucherSOimStromkreiss.Any(e => e.nameElement == lampe);

        // The lighting wall from the main screen: with a subscription bought in the shop, the station "Lighting board
        // layout" in the navigation; on a later start the app returns there by itself.
        void Oeffnen(string station = "Lighting board layout")
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            // On a later start the app is already on the wall, so buying and navigating are
            // skipped; tests rely on this to call Oeffnen again and check what was saved.
            if (Scene != "beleuchtungswand")
            {
                BuySubscription();
                Run("click AufklappenButton", "click Navigation", "click " + station);
            }
            // The extra second lets the wall rebuild its saved cables before the asserts.
            Run("wait 1");
        }

        /// <summary>
        /// Each argument is a pair of plug ids joined by a dash; the first plug and then the second
        /// are tapped, so "75-176" taps 75 then 176 and lays one cable, stored in the order tapped.
        /// </summary>
        void Kabel(params string[] kabel)
        {
            foreach (var k in kabel)
                foreach (var id in k.Split('-')) Run("tap Stecker " + id);
        }

        // Battery plus → fuse F2 → brake switch → brake lamp left → ground strip → battery minus.
        static readonly string[] Bremslicht = { "75-176", "175-110", "111-324", "325-81", "83-96" };

        [Fact]
        public void ARightCircuitLightsItsLampAndBreakingItPutsItOut()
        {
            Oeffnen();
            // Five cables give five entries, each ending in :0, and one SteckerVerbindungIdent
            // object per cable.
            Kabel(Bremslicht);
            Assert.Equal("75-176:0;175-110:0;111-324:0;325-81:0;83-96:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Assert.Equal(5, Object.FindObjectsOfType<SteckerVerbindungIdent>().Length);
            // The main switch and ignition are tapped before the brake pedal; only the left lamp
            // is wired, so the right one stays dark.
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.True(Leuchtet("Bremslicht links"));
            Assert.False(Leuchtet("Bremslicht rechts"));

            // Delete mode: tap the cable to ground, confirm.
            Run("click PlusButton", "click LoeschenButton", "click Delete one connection");
            // The cable is picked by its full id through KabelTippen rather than by a plug tap.
            KabelTippen("325-81:0");
            Run("click KabelLoeschenJa");
            // Only the deleted entry leaves the string and the others keep their order.
            Assert.Equal("75-176:0;175-110:0;111-324:0;83-96:0;", Trainer.steckerIdsZumSpeichernGesamt);
            // Closing the message ends delete mode; with the ground cable gone the lamp stays
            // dark.
            Run("click MessageBeendenButton", "tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.False(Leuchtet("Bremslicht links"));

            // Saved: after a new start the circuit is laid again.
            Oeffnen();
            Assert.Equal("75-176:0;175-110:0;111-324:0;83-96:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Assert.Equal(4, Object.FindObjectsOfType<SteckerVerbindungIdent>().Length);
        }

        /// <summary>
        /// Finds the cable by its id including the :0 suffix and calls the click handler of the
        /// KlickAufKabel in its children directly, passing no event data; First throws when no
        /// cable has that id, failing the test.
        /// </summary>
        void KabelTippen(string id)
        {
            var kabel = Object.FindObjectsOfType<SteckerVerbindungIdent>().First(k => k.steckerVerbindungIdentId == id);
            kabel.GetComponentInChildren<KlickAufKabel>().OnPointerClick(null);
        }

        [Fact]
        public void EachSwitchChangesWhatLightsAsItsElementSays()
        {
            Oeffnen();
            // Light switch: 30 → 58L standing light; 56 → 56b low beam, or 56a main beam with the lever.
            Kabel("75-193", "173-120", "125-308", "309-81", "124-123", "130-300", "129-304", "301-82", "305-84", "83-96");
            // The first tap on LichtschalterRechts lists only the left standing light; the second
            // adds the low beam.
            Run("tap Hauptschalter", "tap Zuendschloss", "tap LichtschalterRechts");
            Assert.Equal(new[] { "Standlicht links" }, Wand.verbraucherSOimStromkreiss.Select(e => e.nameElement));
            Run("tap LichtschalterRechts");
            Assert.True(Leuchtet("Standlicht links") && Leuchtet("Abblendlicht links") && !Leuchtet("Fernlicht links"));
            // FernlichtVor switches to main beam, which replaces the low beam; the output search
            // for element 123 from input "123" returns "123,129".
            Run("tap FernlichtVor");
            Assert.True(Leuchtet("Fernlicht links") && !Leuchtet("Abblendlicht links"));
            Assert.Equal("123,129", Wand.ElemaintMainSoRichtigeAusgabeFinden(Wand.FindeElementMainAnhandDerId(123), "123"));
            // A flash ends after a second, but not a main beam switched on meanwhile.
            Run("tap FernlichtVor", "tap FernlichtHinten", "tap FernlichtVor", "tap FernlichtVor", "wait 1.2");
            Assert.True(Leuchtet("Fernlicht links"));
            // Two taps on LichtschalterLinks turn the switch back until no consumer is listed.
            Run("tap LichtschalterLinks", "tap LichtschalterLinks");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);

            // Indicator left, right; hazard lights both.
            Run("click PlusButton", "click LoeschenButton", "click Delete all connections", "click AlleLoeschenJa");
            Kabel("75-201", "194-90", "91-85", "92-131", "132-316", "133-318", "317-81", "319-82", "83-96");
            // Blinkerhebel lights left, a second tap right; the hazard switch lights both and its
            // second tap clears the list.
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Blinkerhebel");
            Assert.True(Leuchtet("Blinker vorne links") && !Leuchtet("Blinker vorne rechts"));
            Run("tap Blinkerhebel");
            Assert.True(!Leuchtet("Blinker vorne links") && Leuchtet("Blinker vorne rechts"));
            Run("tap Warnblinkschalter");
            Assert.True(Leuchtet("Blinker vorne links") && Leuchtet("Blinker vorne rechts"));
            Run("tap Warnblinkschalter");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);

            // Headlight range: the left motor wired to the LWR strip (15a and G) runs, so each step of S8 shows its light
            // cones and sets the range resistance of the step.
            Trainer.ResetSteckerVerbindungen();
            Kabel("75-201", "194-402", "403-407", "408-405", "409-81", "83-96");
            // After two taps on Hoehenverstellung only the left motor is active, only the left
            // first light cone shows, and the first consumer of verbraucherLWRSLinks1 has a
            // widerstand of 200.
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Hoehenverstellung", "tap Hoehenverstellung");
            Assert.True(Wand.motorLWRlinksAktiv && !Wand.motorLWRrechtsAktiv);
            Assert.True(Trainer.lichtkegelBeleuchtungswandGoLinks1.activeSelf && !Trainer.lichtkegelBeleuchtungswandGoRechts1.activeSelf);
            Assert.Equal(200f, Wand.verbraucherLWRSLinks1.verbrauchers[0].widerstand);
        }

        [Fact]
        public void CircuitsAreCreatedListedRenamedLoadedAndDeleted()
        {
            Oeffnen();
            Kabel("75-176");
            string erste = Trainer.aktuellerSchaltplanId;
            // Saving a new circuit under a name switches aktuellerSchaltplanId and starts it with
            // no cables.
            Run("click PlusButton", "click KontrolleButton", "click KontrolleButton", "click NeuButton", "type InputSpeichernNeu Meine Schaltung", "click SpeichernNeuButton", "wait 1");
            Assert.NotEqual(erste, Trainer.aktuellerSchaltplanId);
            Assert.Equal("", Trainer.steckerIdsZumSpeichernGesamt);

            // The Terminal designations view lists labels such as 31 as Masse.
            Run("click AugeButton", "click Terminal designations");
            Assert.Contains("Label: 31: Masse", Host.Texts("KlemmenbezeichnungenContainer"));
            // Wiring harness draws each Leitung as a line renderer; the low-beam line has two
            // points, the second at (1, 0.5, 2).
            Run("click SchliessenKlemmenButton", "click AugeButton", "click Wiring harness", "wait 0.1");
            var leitung = GameObject.Find("Leitung Abblendlicht").GetComponent<LineRenderer>();
            Assert.Equal((2, new Vector3(1, 0.5f, 2)), (leitung.positionCount, leitung.GetPosition(1)));
            // Tapping plug 75 in Nachverfolgung shows its cable 75-176 and turns on the background
            // object.
            Run("tap Nachverfolgung 75");
            Assert.Contains("verbindungIdTxt: 75-176", Host.Texts("Nachverfolgung"));
            Assert.True(GameObject.Find("Nachverfolgung").transform.Find("bgGo").gameObject.activeSelf);
            Run("click KontrolleButton");
            // The save list holds the start file and exactly one entry with the new name; renaming
            // replaces that label.
            var liste = Host.Texts("ScrollViewSpeichern");
            Assert.Contains("NameText: Start file (empty)", liste);
            Assert.Single(liste, "NameText: Meine Schaltung");
            Run("click BearbeitenButton", "type InputSpeichernBearbeiten Blinker", "click SpeichernBearbeitenButton");
            Assert.Contains("NameText: Blinker", Host.Texts("ScrollViewSpeichern"));

            // Loading the start file brings back the first circuit's id and its single cable, so
            // cables are kept per circuit.
            Run("click Start file (empty)", "click LadenButton", "wait 1");
            Assert.Equal(erste, Trainer.aktuellerSchaltplanId);
            Assert.Equal("75-176:0;", Trainer.steckerIdsZumSpeichernGesamt);

            // Deleting the renamed circuit removes it from the list while the start file remains.
            Run("click KontrolleButton", "click Blinker", "click Schaltung löschen", "click LoeschenLoeschenButton", "wait 1");
            liste = Host.Texts("ScrollViewSpeichern");
            Assert.DoesNotContain("NameText: Blinker", liste);
            Assert.Contains("NameText: Start file (empty)", liste);
        }

        [Fact]
        public void ATemplateLoadsItsCablesAndFuses()
        {
            Oeffnen();
            // The Brake light template replaces the cables with its eight entries, three ending in
            // :1, sets the headline and sets F2 to 5 in the fuse string, so both brake lamps
            // light.
            Run("click PlusButton", "click KontrolleButton", "click VorlageButton", "click Brake light", "click LadenLadenButton", "wait 1");
            Assert.Equal("75-201:0;194-176:0;175-110:0;111-324:0;111-326:0;325-81:1;327-82:1;83-96:1;", Trainer.steckerIdsZumSpeichernGesamt);
            Assert.Equal(8, Object.FindObjectsOfType<SteckerVerbindungIdent>().Length);
            Assert.Equal("Brake light", Trainer.headlineZeichnungText.text);
            Assert.Contains("F2:5;", Wand.SicherungenZeichenketteAuslesen());
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.True(Leuchtet("Bremslicht links") && Leuchtet("Bremslicht rechts"));
        }

        [Fact]
        public void UndoAndRedoStepThroughCableChanges()
        {
            Oeffnen();
            Kabel("75-176", "175-110");
            // Each undo removes the last cable and each redo restores one in order, objects
            // included.
            Run("click PlusButton", "click UndoButton");
            Assert.Equal("75-176:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Run("click UndoButton");
            Assert.Equal("", Trainer.steckerIdsZumSpeichernGesamt);
            Run("click RedoButton", "click RedoButton");
            Assert.Equal("75-176:0;175-110:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Assert.Equal(2, Object.FindObjectsOfType<SteckerVerbindungIdent>().Length);

            // A redo while a plug is half placed keeps the redone cable whole.
            Run("click UndoButton", "tap Stecker 12");
            Run("tap Stecker 111", "click RedoButton");
            Assert.Equal("75-176:0;175-110:0;", Trainer.steckerIdsZumSpeichernGesamt);
        }
        [Fact]
        public void TheSimulationFollowsTheCircuitsRules()
        {
            Oeffnen();
            // Open path: a lamp fed but not led back to minus, or led to plus again, stays dark.
            Kabel("75-176", "175-324", "325-101");
            Run("tap Hauptschalter", "tap Zuendschloss");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);
            Kabel("325-76");
            Run("tap Hauptschalter", "tap Zuendschloss");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);

            // A short circuit burns its fuse; without a fuse, the cable burns through.
            Trainer.ResetSteckerVerbindungen();
            Kabel("75-176", "175-81", "83-96");
            Run("tap Hauptschalter", "tap Zuendschloss");
            Assert.Equal(new[] { "176-175" }, Wand.verbindungenDurchgebrannt.Select(v => v.verbindungenStecker));
            Trainer.ResetSteckerVerbindungen();
            Kabel("75-81", "83-96");
            Run("tap Hauptschalter", "tap Zuendschloss");
            Assert.Single(Wand.verbindungenDurchgebrannt);
            Assert.Contains(Wand.verbindungenDurchgebrannt[0].verbindungenStecker, new[] { "75-81", "83-96" });

            // A relay rests on Oben2 and switches to Oben1 while its coil has current.
            Trainer.ResetSteckerVerbindungen();
            Kabel("75-201", "194-105", "106-112", "113-143", "144-81", "107-142", "140-300", "141-302", "301-82", "303-84", "83-96");
            Run("tap Hauptschalter", "tap Zuendschloss");
            // Without coil current only Abblendlicht rechts is lit; after SchalterBeiRelais the
            // coil itself counts as a consumer and the lit lamp changes sides. Sorting by name
            // length makes the check independent of list order.
            Assert.Equal(new[] { "Abblendlicht rechts" }, Wand.verbraucherSOimStromkreiss.Select(e => e.nameElement));
            Run("tap SchalterBeiRelais");
            Assert.Equal(new[] { "Relais Spule", "Abblendlicht links" }, Wand.verbraucherSOimStromkreiss.Select(e => e.nameElement).OrderBy(n => n.Length));

            // Deleting a cable removes that entry only, not one that ends alike.
            Trainer.ResetSteckerVerbindungen();
            Kabel("175-110", "75-110");
            Run("click PlusButton", "click LoeschenButton", "click Delete one connection");
            // Removing "75-110:0;" from "175-110:0;75-110:0;" as plain text would also cut into
            // the first entry, so the remaining "175-110:0;" shows the whole entry was matched.
            KabelTippen("75-110:0");
            Run("click KabelLoeschenJa");
            Assert.Equal("175-110:0;", Trainer.steckerIdsZumSpeichernGesamt);
        }
        /// <summary>
        /// Text of the single MessagesText label after the first ": ", as Host.Texts gives "name:
        /// text" strings; Single fails when not exactly one label matches.
        /// </summary>
        static string Fusszeile => Host.Texts("MessagesText").Single().Split(": ", 2)[1];

        [Fact]
        public void AWeakerFuseBurnsOnItsLoadAndStaysAfterAReload()
        {
            Oeffnen();
            Kabel(Bremslicht);
            // In fuse mode tapping F2 3A fits a 3 A fuse in F2, visible in the name of its first
            // material.
            Run("click PlusButton", "click SicherungButton", "tap Sicherung F2 3A", "click SicherungButton");
            Assert.StartsWith("Sicherung 3 A", Object.FindObjectsOfType<SicherungMaterialWechsel>().Single(s => s.sicherungsId == "F2").GetComponent<MeshRenderer>().materials[0].name);
            // One lamp lights on 3 A; wiring the right lamp as well (111-326, 327-82) burns the
            // link 176-175, empties the consumer list and sets the footer message.
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.True(Leuchtet("Bremslicht links"));
            Kabel("111-326", "327-82");
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);
            Assert.Equal("176-175", Wand.verbindungenDurchgebrannt.Single().verbindungenStecker);
            Assert.Equal("A fuse or a cable has burnt through.", Fusszeile);

            // After the reload the fuse string still holds F2 at 3, and F1 keeps 10.
            Oeffnen();
            Assert.Contains("F2:3;", Wand.SicherungenZeichenketteAuslesen());
            Assert.Contains("F1:10;", Wand.SicherungenZeichenketteAuslesen());
        }

        [Fact]
        public void AFaultBreaksItsCircuitAndIsShown()
        {
            Oeffnen();
            Kabel(Bremslicht);
            // Fault mode breaks one connection; its id with :0; appears among the stored cables,
            // so the fault sits on a laid cable.
            Run("click PlusButton", "click FehlerButton", "tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.Empty(Wand.verbraucherSOimStromkreiss);
            string fehler = Wand.kaputtesElementLineRenderer.fehlerhafteVerbindung;
            Assert.Contains(fehler + ":0;", Trainer.steckerIdsZumSpeichernGesamt);

            // Showing the fault enables a line renderer whose first point is at the collider of
            // the first plug in the faulty id.
            Run("click FehlerButton", "click FehlerAnzeigenButton");
            var linie = Wand.kaputtesElementLineRenderer.GetComponent<LineRenderer>();
            Assert.True(linie.enabled);
            Assert.Equal(Trainer.FindeSteckerColliderById(int.Parse(fehler.Split('-')[0])).transform.position, linie.GetPosition(0));

            // With the fault deactivated the same cables light the lamp again.
            Run("click FehlerButton", "click FehlerDeaktivierenButton", "tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Assert.True(Leuchtet("Bremslicht links"));
        }

        [Fact]
        public void TheMeterReadsVoltageCurrentAndResistanceFromTheCircuit()
        {
            Oeffnen();
            // The ground cable is left out; in current mode plugs 325 and 81 are tapped as the
            // meter's two ends, which reads 1.75 A while the lamp stays lit.
            Kabel("75-176", "175-110", "111-324", "83-96");
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Run("click PlusButton", "click MessenButton", "click Measure current");
            Kabel("325-81");
            Assert.Equal("1.75 A", Fusszeile);
            Assert.True(Leuchtet("Bremslicht links"));

            Run("click MessageBeendenButton");
            Kabel("325-81");
            Run("tap Hauptschalter", "tap Zuendschloss", "tap Bremspedal");
            Run("click MessenButton", "click Measure voltage");
            // Across the lamp, 324 to 325, the meter reads 12 V; after the reload button, 324 to
            // 111 reads 0 V because cable 111-324 joins those plugs directly.
            Kabel("324-325");
            Assert.Equal("12 V", Fusszeile);
            Run("click ReloadMessenButton");
            Kabel("324-111");
            Assert.Equal("0 V", Fusszeile);

            // The lamp reads 6.86 Ω, consistent with the earlier readings: 12 V / 1.75 A ≈ 6.86 Ω.
            Run("click MessenButton", "click Measure resistance");
            Kabel("324-325");
            Assert.Equal("6.86 Ω", Fusszeile);
        }

        // The exercises follow on the station "Build your own circuit": Weiter starts exercise 1.
        void Uebungen()
        {
            Oeffnen("Build your own circuit");
            // The 1.5 s wait lets exercise 1 load its circuit and first page.
            Run("click WeiterButton", "wait 1.5");
        }

        /// <summary>
        /// Searches every UI Toolkit view for an element of that name; false when no view has one
        /// or none of the matches is shown.
        /// </summary>
        static bool Gezeigt(string name) => Host.Views().Select(v => v.Q(name)).Any(e => e != null && Host.Shown(e));

        [Fact]
        public void ExerciseOneLoadsItsCircuitAndChecksTheCurrentsOnce()
        {
            Uebungen();
            // Exercise 1 loads a circuit beginning with the same two cables as the Brake light
            // template and sets its heading.
            Assert.StartsWith("75-201:0;194-176:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Assert.Equal("Brake light - Exercise 1", Trainer.musterloesungUeberschriftGo.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.True(Gezeigt("Aufgabe1_1"));
            Run("click ButtonAufgabe1_1Weiter", "click ButtonAufgabe1_2Weiter");
            Assert.True(Gezeigt("Aufgabe1_3"));
            // The next button of page 1_3 stays disabled until all three parts are answered
            // correctly.
            Assert.False(View<VisualElement>("ButtonAufgabe1_3Weiter").enabledSelf);

            // A wrong number shows the general error and letters a separate message; neither
            // stores a result row.
            Run("type Eingabe_1_3_a 2", "click Pruefen_1_3_a");
            Assert.Equal("Unfortunately the result is not correct. If you need help, click the buttons below.", Host.Texts("Fehler_1_3").Single().Split(": ", 2)[1]);
            Run("type Eingabe_1_3_a abc", "click Pruefen_1_3_a");
            Assert.Equal("Fehler_1_3: Please do not enter letters.", Host.Texts("Fehler_1_3").Single());
            Assert.Null(Main.ResultSuchenByIndividualTypeId("Beleuchtungswand_Aufgabe_1_3_a"));

            // A comma works as decimal separator: "1,75" passes, shows as 1.75 A in place of the
            // input and stores a result row.
            Run("type Eingabe_1_3_a 1,75", "click Pruefen_1_3_a");
            Assert.True(Gezeigt("Ergebnis_1_3_a") && !Gezeigt("Eingabefeld_1_3_a") && !Gezeigt("Fehler_1_3"));
            Assert.Equal("ErgebnisText_1_3_a: 1.75 A", Host.Texts("Ergebnis_1_3_a").Single());
            Assert.NotNull(Main.ResultSuchenByIndividualTypeId("Beleuchtungswand_Aufgabe_1_3_a"));
            // Parts b and c enable the next button, and the three correct parts count as three
            // plus-box points.
            Run("type Eingabe_1_3_b 1.75", "click Pruefen_1_3_b", "type Eingabe_1_3_c 3.5", "click Pruefen_1_3_c");
            Assert.True(View<VisualElement>("ButtonAufgabe1_3Weiter").enabledSelf);
            Assert.Equal(3, Main.ResultAnzahlPunkte() / AppSettings.punktePlusboxen);

            // Back on the page the answered tasks show their results; nothing is counted twice.
            Run("click ButtonAufgabe1_3Zuruck", "click ButtonAufgabe1_2Weiter");
            Assert.True(Gezeigt("Ergebnis_1_3_c") && !Gezeigt("Eingabefeld_1_3_c"));
            Assert.Equal(3, Main.ResultAnzahlPunkte() / AppSettings.punktePlusboxen);
        }

        [Fact]
        public void ExerciseTwoChecksVoltagesAndResistanceAndPagesOn()
        {
            Uebungen();
            Run("click ButtonAufgabe1_1Weiter", "click ButtonAufgabe1_2Weiter");
            // Exercise 1 is completed the same way to reach exercise 2, which loads a different
            // circuit.
            foreach (var (teil, wert) in new[] { ("a", "1.75"), ("b", "1.75"), ("c", "3.5") }) Run("type Eingabe_1_3_" + teil + " " + wert, "click Pruefen_1_3_" + teil);
            Run("click ButtonAufgabe1_3Weiter", "wait 2");
            Assert.False(Gezeigt("Aufgabe1_3"));
            Assert.True(Gezeigt("Aufgabe2_1"));
            Assert.StartsWith("75-193:0;173-120:0;", Trainer.steckerIdsZumSpeichernGesamt);
            Run("click ButtonAufgabe2_1Weiter");
            Run("type Eingabe_2_2_b 7", "click Pruefen_2_2_b");
            // The page 2_2 error includes the hint about the help buttons; the page 2_4 error
            // below does not.
            Assert.Equal("Fehler_2_2: Unfortunately the result is not correct. If you need help, click the buttons below.", Host.Texts("Fehler_2_2").Single());
            foreach (var (teil, wert) in new[] { ("a", "12"), ("b", "6"), ("c", "6"), ("d", "0") }) Run("type Eingabe_2_2_" + teil + " " + wert, "click Pruefen_2_2_" + teil);
            Run("click ButtonAufgabe2_2Weiter", "click ButtonAufgabe2_3Weiter");
            Run("type Eingabe_2_4_b 12", "click Pruefen_2_4_b");
            Assert.Equal("Fehler_2_4: Unfortunately the result is not correct.", Host.Texts("Fehler_2_4").Single());
            foreach (var (teil, wert) in new[] { ("a", "12"), ("b", "0"), ("c", "0"), ("d", "12") }) Run("type Eingabe_2_4_" + teil + " " + wert, "click Pruefen_2_4_" + teil);
            Run("click ButtonAufgabe2_4Weiter", "click ButtonAufgabe2_5Weiter", "type Eingabe_2_6_a 28.8", "click Pruefen_2_6_a", "click ButtonAufgabe2_6Weiter");
            Assert.True(Gezeigt("Aufgabe2_7"));
            // Twelve points in all: 3 from page 1_3, 4 from 2_2, 4 from 2_4 and 1 from 2_6.
            Assert.Equal(12, Main.ResultAnzahlPunkte() / AppSettings.punktePlusboxen);
        }

        /// <summary>
        /// Transform of the object carrying the wall's 3D camera mover, read for its angles and
        /// position.
        /// </summary>
        static Transform Kamera => Object.FindObjectOfType<Camera3DBewegungBeleuchtungswand>().transform;
        /// <summary>
        /// Root of the AR_Objects models, whose y rotation the reset button alternates.
        /// </summary>
        static Transform Modelle => GameObject.Find("AR_Objects").transform;

        [Fact]
        public void In3DTheJoystickOrbitsAndPinchZoomsTheWallAndTheResetReturnsTheStartPoseSwitchingWallAndCar()
        {
            Oeffnen();
            var start = Kamera.eulerAngles;
            Near(new Vector3(20, 180, 0), start);
            // Dragging the right joystick to (1, 0) for a second and releasing turns the camera
            // past 200° in y while it stays 3 units from targetArObject, checked to 3 decimals.
            Run("drag joystickGoRechts 1 0", "wait 1", "drag joystickGoRechts", "wait 0.5");
            Assert.True(Kamera.eulerAngles.y > 200);
            Assert.Equal(3f, Vector3.Distance(Kamera.position, GameObject.Find("targetArObject").transform.position), 3);

            // NewPosition restores the starting angles and turns the models to 180°; a second
            // click turns them to 0°.
            Run("click NewPosition", "wait 1");
            Near(start, Kamera.eulerAngles);
            Assert.Equal(180f, Modelle.eulerAngles.y, 2);
            Run("click NewPosition", "wait 1");
            Assert.Equal(0f, Modelle.eulerAngles.y, 2);

            // Pinch zooms within 1 and 100 degrees.
            var kamera = Kamera.GetComponent<Camera>();
            // Pinch amounts far past the range leave the field of view at its limits, 100 and 1
            // degrees.
            Run("pinch -5000");
            Assert.Equal(100f, kamera.fieldOfView);
            Run("pinch 5000");
            Assert.Equal(1f, kamera.fieldOfView);
        }
    }
}
