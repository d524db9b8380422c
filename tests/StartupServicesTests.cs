/*
 * Tests that drive the app with scripted commands (wait, click, type, call) after Start, then
 * check what the shown views contain or what the server recorded. The update and news tests rely
 * on PlayerPrefs keys and server state outliving one Start, so a second Start in the same test
 * checks that a dismissal was remembered. The error tests add a component that throws and look for
 * its message in the server's error list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class StartupServicesTests : AppRun
    {
        /// <summary>
        /// Changes the version the server reports for an OS through a test endpoint.
        /// </summary>
        static void ServerVersion(string os, string version) =>
            Post("/api/test/app_version", new Dictionary<string, string> { ["os"] = os, ["version"] = version });

        /// <summary>
        /// True if any view has an element with this name that Host counts as shown.
        /// </summary>
        static bool Shows(string name) => Host.Views().Any(v => v.Q(name) is VisualElement e && Host.Shown(e));

        [Fact]
        public void UpdateLayerShowsForANewerServerVersionUntilItIsNoLongerWanted()
        {
            ServerVersion("windows", "1.1.6");
            // The finally resets the server to 1.1.5, so later tests see that version even if an
            // assertion fails.
            try
            {
                Start();
                // The popup is still hidden at 1.9 s but has appeared by 3.0 s in total (1.9 +
                // 1.1).
                Run("wait 1.9");
                Assert.False(Shows("UpdatePopup"));
                Run("wait 1.1");
                Assert.Contains("VerfuegbareVersionText: Available version: 1.1.6", Host.Texts("UpdatePopup"));
                Run("click UpdateNichtMehrZeigenButton");
                Assert.False(Shows("UpdatePopup"));

                // The dismissal has to persist, so a new Start waiting the full 3 s still shows no
                // popup.
                Start();
                Run("wait 3");
                Assert.False(Shows("UpdatePopup"));
            }
            finally { ServerVersion("windows", "1.1.5"); }

            // With the dismissal key deleted and the server back at 1.1.5, the popup stays hidden,
            // so nothing else is keeping it away.
            PlayerPrefs.DeleteKey("updateVersionNichtZeigen");
            Start();
            Run("wait 3");
            Assert.False(Shows("UpdatePopup"));
        }

        [Fact]
        public void NewsPagesOfTheStoredLanguageShowUntilNotWantedAnyMore()
        {
            // The stored language picks the German news pages.
            PlayerPrefs.SetString("lang", "de");
            Start();
            Run("wait 3");
            var page = Host.Texts("NewsPopup");
            Assert.Contains("Ueberschrift: <line-height=50px>Neues Lernmodul Beleuchtung", page);
            // Fertig is missing on the first page and present on the second, which marks the
            // second as the last page.
            Assert.DoesNotContain("FertigButton: Fertig", page);
            // The image element must have a loaded texture, not just a style entry.
            Assert.NotNull(View<VisualElement>("bild").style.backgroundImage.value.texture);

            Run("click WeiterButton");
            page = Host.Texts("NewsPopup");
            Assert.Contains("Ueberschrift: <line-height=50px>Neue Quizfragen", page);
            Assert.Contains("FertigButton: Fertig", page);
            Run("click NichtMehrAnzeigenButton");
            Assert.False(Shows("NewsPopup"));

            Start();
            Run("wait 3");
            Assert.False(Shows("NewsPopup"));
        }

        class Failing : MonoBehaviour
        {
            public string message;
            /// <summary>
            /// Turning itself off before throwing makes each instance throw in one frame only.
            /// </summary>
            void Update() { enabled = false; throw new InvalidOperationException(message); }
        }

        [Fact]
        public void AnExceptionInAComponentReachesTheServersReports()
        {
            // The GUID makes the message unique, so reports left by earlier runs cannot match.
            string message = "Testfehler " + Guid.NewGuid().ToString("N");
            Start("LoadDontDestroyObjects");
            new GameObject("Fehler").AddComponent<Failing>().message = message;
            Run("wait 0.1");
            string reports = http.GetStringAsync(ApiHost + "/api/errors/list").Result;
            Assert.Contains("\"condition_exception\":\"InvalidOperationException: " + message + "\"", reports);
        }

        [Fact]
        public void AfterALanguageChangeAnExceptionIsReportedByTheNewManagerOnly()
        {
            var log = new System.IO.StringWriter();
            Debug.output = log;
            Start("LoadDontDestroyObjects");
            // Switches the language to German and reloads the main scene, so the later exception
            // goes through the manager created after the change.
            Run("click AufklappenButton", "click Analytics", "type DropdownSprachen German (de)", "click SpracheAendernButton", "call Intro.LoadMainScene", "wait 0.5");
            string message = "Testfehler " + Guid.NewGuid().ToString("N");
            new GameObject("Fehler").AddComponent<Failing>().message = message;
            Run("wait 0.1");
            Assert.DoesNotContain("Coroutine couldn't be started", log.ToString());
            Assert.Contains(message, http.GetStringAsync(ApiHost + "/api/errors/list").Result);
        }

        [Fact]
        public void WithoutALoginTheServersRefusalLeavesTheQuoteEmptyWithoutAnException()
        {
            var log = new System.IO.StringWriter();
            Debug.output = log;
            Start("LoadDontDestroyObjects");
            Run("wait 1");
            // The server's refusal must not show up as an exception in the log, and the quote text
            // stays empty.
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.Contains("textMotivationText: ", Host.Texts("MotivationCanvas"));
        }

        [Fact]
        public void TheMainScreenShowsAQuoteFromTheServersStore()
        {
            Start("Login");
            LogIn("schueler", "Schueler1");
            // seed.json is read from the test output folder, and some seeded quote must be shown
            // with both its text and its author.
            var seed = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "seed.json")));
            var quotes = seed.RootElement.GetProperty("quotes").EnumerateArray()
                .Select(q => ("textMotivationText: " + q.GetProperty("text").GetString(), "textMotivationAuthor: " + q.GetProperty("author").GetString()));
            var shown = Host.Texts("MotivationCanvas");
            Assert.Contains(quotes, q => shown.Contains(q.Item1) && shown.Contains(q.Item2));
        }
    }
}
