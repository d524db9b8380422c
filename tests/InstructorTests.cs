/*
 * Checks the instructor side of the app after a login from the login scene. The covered features
 * are the dashboard, creating, editing and deleting runs, searching and editing participants,
 * solving help requests, help videos, the password change, opening a station and logging out. The
 * tests share server state: help requests are posted through a test endpoint, and fresh trainees
 * come from NewTrainee. The password change restores the original password so later logins keep
 * working. Dates are built from today's date, so end-date checks follow the day the tests run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    public class InstructorTests : AppRun
    {
        /// <summary>
        /// Joins all texts of an object with newlines, so Contains can look for one entry among
        /// many.
        /// </summary>
        static string Text(string name) => string.Join("\n", Host.Texts(name));
        /// <summary>
        /// Formats today plus the given days as dd.MM.yyyy. Tomorrow(60) gives the date sixty days
        /// ahead in the same form the date fields expect.
        /// </summary>
        static string Tomorrow(int days = 1) => DateTime.Today.AddDays(days).ToString("dd.MM.yyyy");

        // The instructor's login from a new start of the login scene.
        void LogIn()
        {
            Start("Login");
            LogIn("ausbilder", "Ausbilder1");
        }

        // Creates a run of the first course from the given dates and returns the code it shows.
        string CreateRun(string from, string to)
        {
            // Opens the runs list, starts a new run, types both dates and saves. The course stays
            // at the dropdown's default, the first course.
            Run("call DozentenManager.SwitchNavigation kurse", "wait 1", "call ZenterixManager.ZenterixNeuErstellen",
                "type inputZenterixErstellenDatumVon " + from, "type inputZenterixErstellenDatumBis " + to, "call ZenterixManager.ZenterixSpeichern", "wait 1");
            // The code label wraps the code in <b> tags, which are stripped so the bare code can
            // be typed or clicked later.
            return Find<ZenterixManager>().textZenterixErstelltCode.text.Replace("<b>", "").Replace("</b>", "");
        }

        [Fact]
        public void DashboardShowsTheCurrentRunWithParticipantsHelpAndWrongAnswersAndTheOpenHelpCount()
        {
            LogIn();
            Assert.Equal("DozentDashboard", Scene);
            string dashboard = Text("dashboarLayerGO");
            Assert.Contains("textNameZenterix: Kfz-Mechatronik Frühjahr", dashboard);
            Assert.Contains("textCodeZenterix: <b>Code: KFZ2025</b>", dashboard);
            Assert.Contains("textNameBenutzer: Jonas Berger", dashboard);
            Assert.Contains("textNachricht: Die Lampe leuchtet nicht.", dashboard);
            Assert.Contains("prefabFrage(Clone): Was gehört zu einem einfachen Stromkreis?", dashboard);
            Assert.Contains("prefabAntwort(Clone): (1x) <indent=4%>Auspuff", dashboard);
            // Counts the open requests (geloest 0) in the manager's loaded data and expects the
            // red dot to show that number. This keeps the check valid whatever other tests left
            // open.
            int open = Find<DozentenManager>().helpData.help.Count(h => h.geloest == 0);
            Assert.True(open >= 1);
            Assert.Equal("helpRoterPunktText: " + open, Text("helpRoterPunktGo"));
        }

        [Fact]
        public void RunsAreListedAndANewRunShowsItsCodeThatATraineeJoinsWith()
        {
            LogIn();
            Run("call DozentenManager.SwitchNavigation kurse", "wait 1");
            Assert.Contains("textNameZenterix: Beleuchtung Herbst", Text("zenterixContainerGO"));
            string code = CreateRun(Tomorrow(), Tomorrow(60));
            // A new run's code is exactly six uppercase letters or digits.
            Assert.Matches("^[A-Z0-9]{6}$", code);
            Assert.Equal("<b>" + Tomorrow(60) + "</b>", Find<ZenterixManager>().textZenterixErstelltDatumBis.text);

            // A fresh trainee joins with the code, after which the instructor logs back in and
            // finds the trainee on the run's detail page.
            var trainee = NewTrainee();
            Run("call DozentenManager.Logout", "wait 1");
            Start("Login");
            LogIn(trainee.name, "Passwort1");
            Run("type inputCode " + code, "call Login.SetCourse", "wait 1");
            Assert.Equal("schaltungen", Scene);
            Run("call MainCanvasManager.Logout", "wait 1");
            LogIn();
            Run("call DozentenManager.SwitchNavigation kurse", "wait 1", "click Code: " + code, "wait 1");
            Assert.Contains("textNameBenutzer: " + trainee.first + " Probe", Text("zenterixDetailseiteContainerGO"));
        }

        [Fact]
        public void ARunIsCreatedForTheSecondCourseOfTheFormsList()
        {
            LogIn();
            Run("call DozentenManager.SwitchNavigation kurse", "wait 1", "call ZenterixManager.ZenterixNeuErstellen", "call ZenterixManager.DropdownChangePos 1",
                "type inputZenterixErstellenDatumVon " + Tomorrow(), "type inputZenterixErstellenDatumBis " + Tomorrow(30), "call ZenterixManager.ZenterixSpeichern", "wait 1");
            Assert.Equal("<b>Chassis</b>", Find<ZenterixManager>().textZenterixErstelltKurs.text);
        }

        [Fact]
        public void ARunIsEditedAndDeletedBeforeItsEndOnly()
        {
            LogIn();
            string code = CreateRun(Tomorrow(), Tomorrow(30));
            // Leaving the creation view opens the run's detail view, where the edit and delete
            // buttons show for a run that has not ended.
            Run("call ZenterixManager.ZenterixErstellenAbbrechenFertigButton", "wait 1");
            var zenterix = Find<ZenterixManager>();
            Assert.True(zenterix.buttonDetailansichtContainer.activeSelf);
            Run("call ZenterixManager.ZenterixBearbeitenVonDetailuebersicht", "type inputZenterixErstellenDatumBis " + Tomorrow(40),
                "call ZenterixManager.ZenterixSpeichern", "wait 1");
            // Editing keeps the code and changes only the end date, moved to forty days ahead.
            Assert.Equal("<b>" + code + "</b>", zenterix.textZenterixErstelltCode.text);
            Assert.Equal("<b>" + Tomorrow(40) + "</b>", zenterix.textZenterixErstelltDatumBis.text);
            Run("call ZenterixManager.ZenterixErstellenAbbrechenFertigButton", "wait 1", "call ZenterixManager.ZenterixLoeschen", "wait 1");
            Assert.Equal("text: Die ÜBA wurde gelöscht.", Text("messagePopupSuccess"));
            Assert.DoesNotContain(code, Text("zenterixContainerGO"));

            // A run that has ended shows neither button, and the server keeps it as it is.
            Run("click Code: LICHT24", "wait 1");
            // Even with the buttons hidden, save and delete are called directly, and the server
            // answers each with its error popup.
            Assert.False(zenterix.buttonDetailansichtContainer.activeSelf);
            Run("call ZenterixManager.ZenterixBearbeitenVonDetailuebersicht", "call ZenterixManager.ZenterixSpeichern", "wait 1");
            Assert.Equal("text: Die ÜBA ist beendet und kann nicht mehr geändert werden.", Text("messagePopupError"));
            Run("call ZenterixManager.ZenterixLoeschen", "wait 1");
            Assert.Equal("text: Die ÜBA ist beendet und kann nicht mehr gelöscht werden.", Text("messagePopupError"));
        }

        [Fact]
        public void ANewRunAfterEditingARunOfAnotherCourseTakesTheCourseItShows()
        {
            LogIn();
            CreateRun(Tomorrow(), Tomorrow(30));
            Run("call ZenterixManager.ZenterixErstellenAbbrechenFertigButton", "wait 1", "call ZenterixManager.ZenterixBearbeitenVonDetailuebersicht");
            // The course is changed on the dropdown component itself, not through
            // DropdownChangePos.
            var dropdown = Find<ZenterixManager>().zenterixErstellenLayer.GetComponentInChildren<TMP_Dropdown>();
            dropdown.value = 1;
            Run("call ZenterixManager.ZenterixSpeichern", "wait 1");
            Assert.Equal("<b>Chassis</b>", Find<ZenterixManager>().textZenterixErstelltKurs.text);
            Run("call ZenterixManager.ZenterixNeuErstellen", "type inputZenterixErstellenDatumVon " + Tomorrow(),
                "type inputZenterixErstellenDatumBis " + Tomorrow(30), "call ZenterixManager.ZenterixSpeichern", "wait 1");
            // ZenterixNeuErstellen resets the dropdown to 0, so the new run takes the first course
            // the form shows, not the one left from the edit.
            Assert.Equal(0, dropdown.value);
            Assert.Equal("<b>Electrical basics</b>", Find<ZenterixManager>().textZenterixErstelltKurs.text);
        }

        [Fact]
        public void AParticipantIsFoundShownEditedAndDeleted()
        {
            // Created before the login so the search can find this trainee.
            var trainee = NewTrainee();
            LogIn();
            // A partial name is searched, and the result line shows the run with its date range.
            Run("call DozentenManager.SwitchNavigation benutzer", "type inputSucheTeilnehmer Ber", "call UserManager.SucheTeilnehmer", "wait 1");
            Assert.Contains("textZenterix: Kfz-Mechatronik Frühjahr (03.03.2025 - 25.07.2028)<br>", Text("userContainerGO"));
            Run("click Jonas Berger", "wait 1", "click Kfz-Mechatronik Frühjahr", "wait 1");
            Assert.Contains("textBenutzername: schueler", Text("userUbasContainerGO"));
            // The delete button stays hidden for this existing participant but shows for the fresh
            // trainee below.
            Assert.False(Find<UserManager>().zenterixDetailansichtLoeschenButton.activeSelf);
            Assert.Contains("textPunkteAuswertung: 40 / 200", Text("userDetailansichtParent"));
            Assert.Contains("prefabAntwort(Clone): (1x) <indent=4%>Nein", Text("userDetailansichtParent"));

            // Closes the detail popup, searches for the trainee, loads the edit form, sets the
            // company town and saves.
            Run("call UserManager.UserDetailansichtPopupSchliessen", "call DozentenManager.SwitchNavigation benutzer",
                "type inputSucheTeilnehmer " + trainee.first, "call UserManager.SucheTeilnehmer", "wait 1", "click " + trainee.first + " Probe", "wait 1",
                "call UserManager.UserBearbeitenLaden", "type inputUserBearbeitenUnternehmenOrt Husum", "call UserManager.UserBearbeitenSpeichern", "wait 1");
            Assert.Contains("textAdresseUnternehmen: <br><br> Husum", Text("userUbasContainerGO"));
            Assert.True(Find<UserManager>().zenterixDetailansichtLoeschenButton.activeSelf);
            // After deleting, the same search shows the no-participants entry as the list's only
            // content.
            Run("call UserManager.UserLoeschen", "wait 1");
            Assert.Equal("text: Teilnehmer wurde erfolgreich gelöscht.", Text("messagePopupSuccess"));
            Run("type inputSucheTeilnehmer " + trainee.first, "call UserManager.SucheTeilnehmer", "wait 1");
            Assert.Equal("userPrefabKeineTeilnehmerGefunden(Clone): Keine Teilnehmer gefunden.", Text("userContainerGO"));
        }

        [Fact]
        public void AHelpRequestOpensAndErledigtMarksItSolved()
        {
            // Uses the first six hex digits of a new Guid, so the test can find its own request
            // among others.
            string message = "Hilfe " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Creates an open help request for run 1 and user 2 at a station marker through the
            // test endpoint.
            Post("/api/test/help", new Dictionary<string, string> { ["zenterix_id"] = "1", ["user_id"] = "2", ["pos_marker"] = "10010015", ["nachricht"] = message });
            LogIn();
            Run("call DozentenManager.SwitchNavigation nachrichten", "click " + message);
            // Between two stations the request names the one before, with its module once.
            Assert.Equal("Circuits - <b><cspace=-1.5px>The circuit</cspace></b>", Find<PopupHilfe>().textMarkerPosition.text);
            // Six seconds after Erledigt, the request must be gone from both the shown list and
            // the manager's data.
            Run("click Erledigt", "wait 6");
            Assert.DoesNotContain(message, Text("nachrichtenLayerGO"));
            Assert.DoesNotContain(Find<DozentenManager>().helpData.help, h => h.nachricht == message);
        }

        [Fact]
        public void AHelpRequestArrivingAfterTheEmptyTabWasOpenedShowsInItsList()
        {
            LogIn();
            // Every open request is marked solved first, so the tab starts empty. ToList fixes the
            // set before the calls run.
            foreach (var h in Find<DozentenManager>().helpData.help.Where(h => h.geloest == 0).ToList()) Run("call HelpManager.HilfeErledigt " + h.help_id);
            // Switching to the dashboard and back redraws the messages tab in its empty state.
            Run("wait 6", "call DozentenManager.SwitchNavigation dashboard", "call DozentenManager.SwitchNavigation nachrichten");
            Assert.Contains("Keine offenen Hilfe-Anfragen.", Text("nachrichtenLayerGO"));
            string message = "Hilfe " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Post("/api/test/help", new Dictionary<string, string> { ["zenterix_id"] = "1", ["user_id"] = "2", ["pos_marker"] = "10010015", ["nachricht"] = message });
            // The tab is not reopened. The new request has to appear in the list already shown
            // after six seconds.
            Run("wait 6");
            Assert.Contains("textHelpNachricht: " + message, Text("nachrichtenLayerGO"));
        }

        [Fact]
        public void HelpVideosListCategoriesAndVideosAndOpenOne()
        {
            LogIn();
            Run("call DozentenManager.SwitchNavigation hilfe", "wait 1");
            Assert.Contains("text: Erste Schritte", Text("videoPrefabParent"));
            Run("click Eine ÜBA anlegen", "wait 1");
            var player = Find<VideoPlayer>();
            Assert.True(player.isPlaying);
            // The player plays the clip by URL, here the file of the chosen video.
            Assert.Equal("uba-anlegen.mp4", player.url);
            Run("call HilfeVideoManager.SchliesseHilfeVideo", "click Leitfaden für Ausbilder");
            Assert.Equal("videoUeberschrift: <b>Leitfaden für Ausbilder</b>", Text("videoUeberschrift"));
            // The guide entry opens its own canvas instead of a video.
            Assert.NotNull(Find<CanvasDozentenLeitfaden>());
        }

        [Fact]
        public void PasswordChangeChecksItsRulesThenTheOldPasswordOnTheServer()
        {
            LogIn();
            // Types the new password into both new fields, so only the password rules or the old
            // password can make a change fail.
            void Change(string old, string neu) => Run("call DozentenManager.SwitchNavigation account", "type inputUserAltesPasswort " + old,
                "type inputUserNeuesPasswort " + neu, "type inputUserNeuesPasswortWiederhollen " + neu, "call AccountManager.PasswortAendernSpeichern", "wait 1");
            // The checks run in order: a password without capital or digit is refused with the
            // rule message, and a wrong old password gets the server's message. The last two
            // changes go to Ausbilder2 and back, so the instructor's password ends as it began.
            Change("Ausbilder1", "ohneziffer");
            Assert.Equal("text: Beim neuen Passwort min. einen Großbuchstaben und eine Ziffer verwenden.", Text("messagePopupError"));
            Change("Falsch1", "Ausbilder2");
            Assert.Equal("text: Das alte Passwort ist nicht richtig.", Text("messagePopupError"));
            Change("Ausbilder1", "Ausbilder2");
            Assert.Equal("text: Passwort wurde erfolgreich geändert.", Text("messagePopupSuccess"));
            Change("Ausbilder2", "Ausbilder1");
            Assert.Equal("text: Passwort wurde erfolgreich geändert.", Text("messagePopupSuccess"));
        }

        [Fact]
        public void AStationOpensInDozentLoadSzeneAndBackLeadsToTheDashboardAndLogoutToLogin()
        {
            LogIn();
            // Opens the parallel circuit station from the course navigation, which loads the
            // circuit lesson.
            Run("call DozentNavigationManager.SwitchKurseNavigationAngaben", "click Parallel circuit", "wait 1");
            Assert.Equal("schaltungen", Scene);
            var lesson = Find<GameManagerModuleExtended>();
            // The timeline time lies within one second after the station's marker time, so
            // playback started at that station.
            Assert.InRange(lesson.timeline.time - lesson.activeTimlineMarkerList["10010205"], 0, 1);
            Assert.NotNull(Find<MainCanvasDozentManager>());
            // The lesson finds the view's sound and language managers: the intro plays, the hand button gets its label.
            Assert.Contains(Find<SoundManager>().sounds, s => s.name == "Intro" && s.audioSource.isPlaying);
            Assert.NotEqual("", Find<K1L1S4Manager>().handButton.GetComponentInChildren<TextMeshProUGUI>().text);
            Run("call MainCanvasDozentManager.ZuruckZumDozentenDashboard", "wait 1");
            Assert.Equal("DozentDashboard", Scene);
            // Going back to the dashboard removes the lesson's instructor canvas manager.
            Assert.Null(Find<MainCanvasDozentManager>());
            Run("call DozentenManager.Logout", "wait 1");
            Assert.Equal("Login", Scene);
            // Logging out loads Login, and the instructor's navigation manager no longer exists
            // there.
            Assert.Null(Find<DozentNavigationManager>());
        }

        [Fact]
        public void WithoutAnInstructorsTokenTheDashboardLogsOut()
        {
            // The dashboard is started directly, with no instructor logged in.
            Start("DozentDashboard");
            Run("wait 1");
            Assert.Equal("Login", Scene);
        }
    }
}
