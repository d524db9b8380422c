/*
 * Follows the lesson flow in schaltungen through the app's own state: the timeline position, the
 * player record from MainCanvasManager.ResultPlayerDB, the point totals and stored results, and
 * the texts Host reports for named objects. Several tests boot twice within one test. Both boots
 * share the instance's data folder, which AppRun deletes only in Dispose, so the second start sees
 * what the first one saved. Timeline checks accept a small window just after each pause marker
 * rather than an exact time.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The lesson flow in schaltungen, the saved lesson scene that the start opens: stations 10010000 at 1 s,
    // 10010010 at 3 s, each with its pause and save marker 0.1 s later.
    public class FlowTests : AppRun
    {
        /// <summary>
        /// Looked up again on every use, so after a second Start it returns the new scene's
        /// manager.
        /// </summary>
        static GameManagerModuleExtended Flow => Object.FindObjectOfType<GameManagerModuleExtended>();

        [Fact]
        public void PlayStopsAtTheStationsPauseMarkerStoresItAndWeiterPlaysOn()
        {
            // One second in, the timeline is held between 1.1 and 1.15 s, just past the first
            // station's pause marker, and not moving; another second leaves it there.
            Start("LoadDontDestroyObjects");
            Run("wait 1");
            Assert.Equal("schaltungen", Scene);
            Assert.InRange(Flow.timeline.time, 1.1, 1.15);
            Assert.False(Flow.timelineInBewegung);
            Run("wait 1");
            Assert.InRange(Flow.timeline.time, 1.1, 1.15);

            // WeiterButton plays on to the next pause near 3.1 s. The player record then has the
            // second marker as its place and both markers in markerVerlauf, each wrapped as ;id;.
            Run("click WeiterButton", "wait 3");
            Assert.InRange(Flow.timeline.time, 3.1, 3.15);
            var player = Main.ResultPlayerDB();
            Assert.Equal(("10010010", "schaltungen", ";10010000;;10010010;"), (player.standortMarker, player.standortSzene, player.markerVerlauf));
        }

        [Fact]
        public void ASecondStartResumesAtTheSavedMarker()
        {
            // The first boot saves the second marker. The second boot resumes at about 3.1 s with
            // that marker still stored.
            Start("LoadDontDestroyObjects");
            Run("wait 1", "click WeiterButton", "wait 3");
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Assert.Equal("schaltungen", Scene);
            Assert.InRange(Flow.timeline.time, 3.1, 3.15);
            Assert.Equal("10010010", Main.ResultPlayerDB().standortMarker);
        }

        [Fact]
        public void APlusBoxShowsItsTextCountsOnceAndShowsDoneTheNextTime()
        {
            Start("LoadDontDestroyObjects");
            // The first click opens the box and awards 10 of 200 points; the next two clicks leave
            // the total at 10.
            Run("wait 0.5", "click Plusbox");
            Assert.Contains("textGameObject: Circuits", Host.Texts("Plusbox"));
            Assert.Contains("PunkteText: 10 / 200 points", Host.Texts("PunkteText"));
            Run("click Plusbox", "click Plusbox");
            Assert.Equal(10, Main.ResultAnzahlPunkte());
            Assert.Contains("PunkteText: 10 / 200 points", Host.Texts("PunkteText"));

            // After a reboot the box shows its grauIcon sprite, and a click still adds nothing.
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Assert.Equal("grauIcon", Find("Plusbox").GetComponent<PlusTextBoxExtendedObenStandardHide>().imageIcon.sprite.name);
            Run("click Plusbox");
            Assert.Equal(10, Main.ResultAnzahlPunkte());
        }

        [Fact]
        public void TheHelpLayerStepsThroughItsPagesAndEnds()
        {
            Start("LoadDontDestroyObjects");
            // Page 1 shows first. Weiter moves to page 2 without the finish button, then to the
            // last page, where of the three buttons only HilfeFertig remains.
            Run("wait 0.5", "click HilfeButton");
            Assert.True(Find("HilfeSeite1").activeInHierarchy);
            Run("click HilfeWeiter");
            Assert.Equal((false, true), (Find("HilfeSeite1").activeSelf, Find("HilfeSeite2").activeInHierarchy));
            Assert.False(Find("HilfeFertig").activeSelf);
            Run("click HilfeWeiter");
            Assert.Equal((true, false, false), (Find("HilfeFertig").activeSelf, Find("HilfeWeiter").activeSelf, Find("HilfeSchliessen").activeSelf));
            // Finishing closes the overlay, and reopening starts again at page 1 with page 3
            // hidden.
            Run("click HilfeFertig");
            Assert.False(Find("HilfeOverlay").activeSelf);

            Run("click HilfeButton");
            Assert.True(Find("HilfeSeite1").activeInHierarchy);
            Assert.False(Find("HilfeSeite3").activeSelf);
        }

        [Fact]
        public void AStationClickInTheLessonJumpsToItsMarker()
        {
            Start("LoadDontDestroyObjects");
            // Choosing the station in the navigation jumps to its pause near 3.1 s, stores its
            // marker and shows the quiz button.
            Run("wait 1", "click AufklappenButton", "click Navigation", "click The circuit", "wait 1");
            Assert.InRange(Flow.timeline.time, 3.1, 3.15);
            Assert.Equal("10010010", Main.ResultPlayerDB().standortMarker);
            Assert.Contains("QuizStartenButton: Quiz starten", Host.Texts("QuizStartenButton"));
        }

        // The quiz station 10010010 (60 points at most): its quiz button, a stop while the quiz is open, then the badge
        // check. The quiz's answers are stored as the quiz stores them.
        [Fact]
        public void TheBadgeCheckShowsTheBadgeOnceTheMarkersPointsReachItsMaximumAndStoresItOnce()
        {
            // The command sequence from the quiz button to the badge check, split at | and run
            // once for each attempt.
            const string toBadge = "click QuizStartenButton|wait 1|click WeiterButton|wait 1";
            Start("LoadDontDestroyObjects");
            Run("wait 1", "click WeiterButton", "wait 2");
            Run(toBadge.Split('|'));
            // With no points at the marker, the check stops near 4.1 s showing ZuNiedrig and no
            // badge.
            Assert.InRange(Flow.timeline.time, 4.1, 4.15);
            Assert.Equal((true, false), (Find("ZuNiedrig").activeSelf, Find("Badge").activeSelf));

            // Two right answers of 30 points each, plus the plus box's 10, give 70, which is past
            // the 60 maximum. The jump back to the marker then repeats the check.
            Main.ResultSpeichern(30, true, 0, "frage-1", "Frage 1", marker: "10010010");
            Main.ResultSpeichern(30, true, 0, "frage-2", "Frage 2", marker: "10010010");
            Run("click Plusbox", "call GameManagerModuleExtended.V_SpringAnMarkerTimeline 10010010", "wait 0.5");
            Run(toBadge.Split('|'));
            Assert.Equal(70, Main.ResultAnzahlPunkteAnDiesenMarker("10010010"));
            Assert.Equal((false, true), (Find("ZuNiedrig").activeSelf, Find("Badge").activeSelf));
            Assert.Contains("titelText: Badge The circuit", Host.Texts("Badge"));
            // The badge is stored as a result whose individual_type_id is auszeichnung- followed
            // by the marker. The shown date text contains characters 6 to 9 of its created_at.
            var stored = Main.ResultSuchenByIndividualTypeId("auszeichnung-10010010");
            Assert.Equal(("Auszeichnungen", "Auszeichnung_10010010"), (stored.type_name, stored.individual_name));
            Assert.Contains(Host.Texts("Badge"), t => t.StartsWith("datumText: ") && t.Contains(stored.created_at.Substring(6, 4)));

            // A reboot and a third pass show the badge again, and the query still finds exactly
            // one stored row.
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Run(toBadge.Split('|'));
            Assert.True(Find("Badge").activeSelf);
            Assert.Single(Main.dbManager.Query<ResultsDB>("SELECT * FROM ResultsDB WHERE individual_type_id = ?", "auszeichnung-10010010"));
        }

        // The older info-box kinds at the circuit steps: those that count only through ChangePoints store nothing (the
        // label's extra button shows once the label is open); the plus that stays active stores its box once at the
        // player's place; the wind wheel's box counts every click.
        [Fact]
        public void TheOlderInfoBoxKindsStoreNothingStoreAtThePlaceOrCountEveryClick()
        {
            // The extra button stays hidden until its label is opened. The four older boxes and
            // that button add no points.
            Start("LoadDontDestroyObjects");
            Run("wait 1");
            Assert.False(Find("plusMinusButtonExtra").activeSelf);
            Run("click S1Oben", "click S2Unten", "click S2UntenExtra", "click S3Plustext", "click plusMinusButtonExtra");
            Assert.Equal((true, 0), (Find("plusMinusButtonExtra").activeSelf, Main.ResultAnzahlPunkte()));

            // Two clicks on S4Plus keep its plus icon, hide its points text, and store one result
            // at marker 10010000, for a total of 10.
            Run("click S4Plus", "click S4Plus");
            var plus = Find("S4Plus").GetComponent<PlusTextBoxExtendedNurPlusMitAnimationPlusAktiv>();
            Assert.Equal((true, false), (plus.iconPlusGO.activeSelf, plus.textPunkteMain.gameObject.activeSelf));
            Assert.Equal((10010000, 10), (Main.ResultSuchenByIndividualTypeId("S4Plus").marker, Main.ResultAnzahlPunkte()));
            // Each S5Plus click adds 10, taking the total from 10 to 30.
            Run("click S5Plus", "click S5Plus");
            Assert.Equal(30, Main.ResultAnzahlPunkte());
        }
    }
}
