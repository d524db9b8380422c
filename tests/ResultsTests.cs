/*
 * Covers the Analytics screen, which is opened through the menu once results are stored. The tests
 * check the points total, the badge list and the questions grouped by station. They also check
 * restarting a station's quiz, changing the language, deleting all data, storing a profile picture
 * and the feedback link. Results are written straight through Main.ResultSpeichern before the
 * screen opens, so it shows them on its first build.
 */
using System.IO;
using System.Linq;
using NativeGalleryNamespace;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class ResultsTests : AppRun
    {

        /// <summary>
        /// Analytics is reached through the collapsible menu, like Navigation on the main screen.
        /// </summary>
        void OpenResults() => Run("click AufklappenButton", "click Analytics");

        [Fact]
        public void TheScreenShowsPointsOfTheTotalTheBadgesAndTheAnsweredQuestionsByStation()
        {
            Start("LoadDontDestroyObjects");
            // The third argument sorts the entries: 0 is a question listed under its marker's
            // station, and 2 is a badge listed in ScrollViewAuszeichnungen.
            Main.ResultSpeichern(20, true, 0, "f001", "Frage 1", marker: "10010010");
            Main.ResultSpeichern(0, false, 0, "frage-2", "Frage 2", marker: "10010010");
            Main.ResultSpeichern(20, true, 0, "frage-3", "Frage 3", marker: "10010020");
            Main.ResultSpeichern(0, true, 2, "badge-1", "Erste Auszeichnung");
            Main.ResultSpeichern(0, true, 2, "badge-2", "Zweite Auszeichnung");
            OpenResults();

            // 40 is 20 for f001 plus 20 for frage-3. The wrong answer and the zero-point badges
            // add nothing.
            Assert.Equal("My points: 40 / 200", View<Label>("PunktestandLabel").text);
            var badges = Host.Texts("ScrollViewAuszeichnungen").Where(t => t.StartsWith("Text: ")).ToList();
            Assert.Equal(2, badges.Count);
            Assert.Contains(badges, b => b.Contains("Erste Auszeichnung"));
            Assert.Contains(badges, b => b.Contains("Zweite Auszeichnung"));
            // Questions are listed under their station's heading in marker order. f001 matches a
            // quiz question and shows that question's text, while frage-2 and frage-3 have no
            // match and fall back to the title they were stored with.
            Assert.Equal(new[] { "Text: The circuit", "Text: Does current only flow in a closed circuit?", "Text: Frage 2", "Text: Closing the circuit", "Text: Frage 3" },
                Host.Texts("ScrollViewFragen").Where(t => t.StartsWith("Text: ")));
        }

        [Fact]
        public void AStationsRestartStartsThatStationsQuiz()
        {
            Start("LoadDontDestroyObjects");
            Main.ResultSpeichern(0, false, 0, "f001", "Frage 1", marker: "10010010");
            OpenResults();
            Run("click QuizStartenButton");
            // Restarting from a station sets the current marker to that station before the quiz
            // canvas opens.
            Assert.Equal(10010010, Main.aktuellerMarkerIndent);
            Assert.Equal(true, Host.Show("QuizManager.quizCanvas.activeSelf"));
        }

        [Fact]
        public void ChoosingAnotherLanguageStoresItAndRestartsAtIntroWithThatLanguagesData()
        {
            Start("LoadDontDestroyObjects");
            OpenResults();
            // The dropdown value is typed before the confirm button is pressed. Confirming stores
            // the language and unloads the main manager on the way back to Intro.
            Run("type DropdownSprachen German (de)", "click SpracheAendernButton");
            Assert.Equal("Intro", Scene);
            Assert.Equal("de", PlayerPrefs.GetString("lang"));
            Assert.Null(Main);

            // Reloading from Intro has to pick up the German data, both in the module names and in
            // the points label.
            Run("call Intro.LoadMainScene", "wait 0.5");
            Assert.Equal("schaltungen", Scene);
            Assert.Equal("Elektrik Grundlagen", Assets.Shared<LevelData>().module[0].moduleName);
            Assert.EndsWith(" Punkte", View<Label>("PunkteText").text);
        }

        [Fact]
        public void TheFirstScreensLanguageChoiceHoldsOnALaterStart()
        {
            Start("LoadDontDestroyObjects");
            // A first boot stores "en", and the Deutsch choice on the intro screen overrides it.
            Assert.Equal("en", PlayerPrefs.GetString("lang"));
            Start("Intro");
            Run("click Deutsch", "call Intro.LoadMainScene", "wait 0.5");
            Assert.Equal("Elektrik Grundlagen", Assets.Shared<LevelData>().module[0].moduleName);
        }

        [Fact]
        public void DeleteAllEmptiesTheTablesAndReturnsToTheStartOfTheCourse()
        {
            Start("LoadDontDestroyObjects");
            // The trainee is moved to The circuit first, so the reset to the starting place can be
            // seen.
            Run("wait 0.5", "click AufklappenButton", "click Navigation", "click The circuit", "wait 0.5");
            Main.ResultSpeichern(20, true, 0, "frage-1", "Frage 1", marker: "10010010");
            Assert.Equal("10010010", Main.ResultPlayerDB().standortMarker);
            Run("click Analytics", "click AllesLoeschen", "click JaLoeschen", "wait 0.5");

            Assert.Equal(0, Main.ResultAnzahlPunkte());
            // The table is queried directly, so no cached total can hide rows left behind.
            Assert.Empty(Main.dbManager.Query<ResultsDB>("SELECT * FROM ResultsDB"));
            var player = Main.ResultPlayerDB();
            // After deletion the stored place matches a first start: scene schaltungen and its
            // first marker.
            Assert.Equal(("schaltungen", "10010000"), (player.standortSzene, player.standortMarker));
            Assert.DoesNotContain(Host.Views(), v => v.Q("ContentUserResult") != null);
        }

        [Fact]
        public void AChosenPictureIsStoredAsProfilbildAndShownOnTheNextOpening()
        {
            // The picture is written next to the data directory with that directory's name in its
            // file name. Each run therefore uses its own file, which is deleted once copied.
            string picture = Path.Combine(dataDir, "..", "picture-" + Path.GetFileName(dataDir) + ".png");
            File.WriteAllBytes(picture, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            Start("LoadDontDestroyObjects");
            OpenResults();
            // Sets the path that the gallery picker returns for the next pick, which the
            // BildLadenButton click triggers.
            NativeGallery.PickNextImageForTests(picture);
            Run("click BildLadenButton");
            // The stored profile picture must be a byte-for-byte copy of the picked file.
            Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(Path.Combine(dataDir, "profilbild.png")));
            File.Delete(picture);

            // On a new start the saved picture is shown. The delete controls replace the upload
            // controls.
            Start("LoadDontDestroyObjects");
            OpenResults();
            var shown = View<VisualElement>("ProfilImage").style.backgroundImage.value.texture;
            Assert.Equal(File.ReadAllBytes(Path.Combine(dataDir, "profilbild.png")), ImageConversion.EncodeToPNG(shown));
            Assert.True(Host.Shown(View<VisualElement>("LoeschenButtonContainer")));
            Assert.False(Host.Shown(View<VisualElement>("UploadButtonContainer")));
        }

        [Fact]
        public void TheFeedbackButtonOpensAMailtoAddress()
        {
            // Debug output is captured because the OpenURL call is checked only through the log.
            var log = new StringWriter();
            Debug.output = log;
            Start("LoadDontDestroyObjects");
            OpenResults();
            Run("click FeedbackButton");
            // Only a prefix is checked, so whatever follows the encoded space in the subject is
            // free.
            Assert.Contains("OpenURL mailto:feedback@velrenia.de?subject=Feedback%20", log.ToString());
        }
    }
}
