/*
 * Boots the app and checks three things: which language's data loads, when the intro's skip button
 * appears, and that lessons stay locked under a direct start argument. Start with no argument runs
 * the intro, while a scene name starts that scene directly.
 */
using System.Linq;
using UnityEngine;
using Start;
using Xunit;

namespace Tests
{
    public class StartTests : AppRun
    {
        [Fact]
        public void FirstStartLoadsTheDataInEnglishAndLaterStartsInTheStoredLanguage()
        {
            // The intro's LoadMainScene leads to the LoadDontDestroyObjects scene, and a first
            // start loads English data.
            Start();
            Run("call Intro.LoadMainScene");
            Assert.Equal("LoadDontDestroyObjects", Scene);
            Assert.Equal("en", PlayerPrefs.GetString("lang"));
            Assert.Equal("Electrical basics", Assets.Shared<LevelData>().module[0].moduleName);
            Assert.Equal("Does current only flow in a closed circuit?", Assets.Shared<QuizData>().fragen[0].frageText);

            // A stored language overrides the default on the next start and also selects the
            // matching locale.
            PlayerPrefs.SetString("lang", "de");
            Start("LoadDontDestroyObjects");
            Assert.Equal("Elektrik Grundlagen", Assets.Shared<LevelData>().module[0].moduleName);
            Assert.Equal("de", UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.Identifier.Code);
        }

        [Fact]
        public void SkipButtonShowsFromTheThirdViewForSixSecondsAndLoadsTheNextScene()
        {
            // Host.Texts("") returns every text on screen. The first two starts show no skip
            // button even after 4 s.
            for (int view = 1; view <= 2; view++)
            {
                Start();
                Run("wait 4");
                Assert.DoesNotContain("UberspringenButton", string.Join("\n", Host.Texts("")));
            }
            // From the third start the button is missing at 2 s, present by 3.1 s and gone again 6
            // s later.
            Start();
            Run("wait 2");
            Assert.DoesNotContain(Host.Texts(""), t => t.StartsWith("UberspringenButton"));
            Run("wait 1.1");
            Assert.Contains("UberspringenButton: Überspringen", Host.Texts(""));
            Run("wait 6");
            Assert.DoesNotContain("UberspringenButton: Überspringen", Host.Texts(""));

            Start();
            // Pressing the button as soon as it shows loads the next scene, and the load is also
            // logged.
            Run("wait 3.1", "click UberspringenButton");
            Assert.Equal("LoadDontDestroyObjects", Scene);
            Assert.Contains("Scene loaded: LoadDontDestroyObjects", output.ToString());
        }

        [Fact]
        public void TheStartArgumentOpensNoLockedLessonWithoutASubscription()
        {
            // Started directly without a subscription, each of these lessons creates no
            // GameManagerModuleExtended and logs why the scene stays empty.
            foreach (var lesson in new[] { "beleuchtungswand", "fahrwerk", "heizoel", "hydrogen" })
            {
                Start(lesson);
                Assert.Null(Find<GameManagerModuleExtended>());
                Assert.Contains(lesson + " is locked without a subscription (playerAbo): the scene stays empty", output.ToString());
            }
        }
    }
}
