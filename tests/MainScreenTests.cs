/*
 * Drives the app's main screen through text commands (click, wait, call) sent with Run after Start
 * boots a scene, then reads scene names, UI texts and the stored player and result rows to check
 * them. The tests cover several behaviours: first-start seeding, moving between stations across
 * restarts, the course chosen through the intro, adding up points, subscription locks and logout.
 * Two helpers serve every test: Shown tells whether a named element is visible, and OpenNavigation
 * reaches the station list.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class MainScreenTests : AppRun
    {
        /// <summary>
        /// Looks the element up by name and asks the host whether it is visible. The first test
        /// uses this to follow the collapsible menu content.
        /// </summary>
        static bool Shown(string name) => Host.Shown(View<VisualElement>(name));

        /// <summary>
        /// Navigation sits inside the collapsible menu, which starts hidden, so the menu must be
        /// expanded before Navigation can be clicked.
        /// </summary>
        void OpenNavigation() => Run("click AufklappenButton", "click Navigation");

        [Fact]
        public void FirstStartSeedsThePlayerAndOpensSchaltungenWithItsHeadline()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Assert.Equal("schaltungen", Scene);
            var player = Main.ResultPlayerDB();
            // The marker history wraps each marker in semicolons. This lets a later Contains check
            // match a whole marker such as ";10020010;" rather than a fragment of a longer one.
            Assert.Equal(("schaltungen", "10010000", ";10010000;"), (player.standortSzene, player.standortMarker, player.markerVerlauf));
            Assert.Equal("Introduction", View<Label>("HeadlineText").text);
            // The points label reads as earned points over the course total and starts at zero on
            // a first start.
            Assert.Equal("0 / 200 points", View<Label>("PunkteText").text);

            // The menu content toggles: hidden at first, shown after one click on
            // AufklappenButton, hidden again after a second.
            Assert.False(Shown("MainMenuContent"));
            Run("click AufklappenButton");
            Assert.True(Shown("MainMenuContent"));
            Run("click AufklappenButton");
            Assert.False(Shown("MainMenuContent"));
        }

        [Fact]
        public void StationClickLoadsItsSceneAndANewStartReturnsToThePlaceStoredThere()
        {
            Start("LoadDontDestroyObjects");
            // Units after the first are locked without a subscription (see the locked-units test
            // below), so one is bought before a later station is clicked.
            BuySubscription();
            OpenNavigation();
            Assert.Contains("TextModul: Chassis", Host.Texts("ScrollViewMain"));
            Run("click Measuring voltage", "wait 0.5");
            Assert.Equal("beleuchtungswand", Scene);
            // Choosing a station closes the navigation, so no open view still holds
            // ScrollViewMain.
            Assert.False(Host.Views().Any(v => v.Q("ScrollViewMain") != null));
            var player = Main.ResultPlayerDB();
            Assert.Equal(("beleuchtungswand", "10020010"), (player.standortSzene, player.standortMarker));

            // A second Start with the same stored data must reopen the scene and station saved by
            // the click, not the first-start defaults.
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Assert.Equal("beleuchtungswand", Scene);
            Assert.Equal("Measuring voltage", View<Label>("HeadlineText").text);
            Assert.Contains(";10020010;", Main.ResultPlayerDB().markerVerlauf);
            Assert.True(Main.MarkerSchonBesucht("10020010"));
        }

        [Fact]
        public void AfterAStartThroughTheIntroTheDesktopCourseHasHeatingOilAndEveryHydrogenStation()
        {
            Start();
            Run("click English", "call Intro.LoadMainScene", "wait 0.5");
            Assert.Equal("windows", PlayerPrefs.GetString("OS"));
            BuySubscription();
            OpenNavigation();
            Assert.Contains("TextModul: Heating oil", Host.Texts("ScrollViewMain"));
            Run("click Refuelling", "wait 0.5");
            Assert.Equal("hydrogen", Scene);
            Assert.Equal("70020300", Main.ResultPlayerDB().standortMarker);
        }

        [Fact]
        public void PointsAddUpFromStoredResultsOncePerElement()
        {
            Start("LoadDontDestroyObjects");
            // Entries with the same element id count once. frage-1 is stored with 10 and then 30,
            // and the unit label shows 50, so only its 30 counts, plus 20 for frage-2. The other
            // 10 of the 60 total come from the plusbox entries, which are stored twice but counted
            // once.
            Main.ResultSpeichern(10, false, 0, "frage-1", "Frage 1", marker: "10010010");
            Main.ResultSpeichern(20, true, 0, "frage-2", "Frage 2", marker: "10010010");
            Main.ResultSpeichern(30, true, 0, "frage-1", "Frage 1", marker: "10010010");
            Main.ResultSpeichern(0, true, 1, "plusbox-1", "Plusbox");
            Main.ResultSpeichern(0, true, 1, "plusbox-1", "Plusbox");
            Assert.Equal(60, Main.ResultAnzahlPunkte());
            Assert.Equal("60 / 200 points", View<Label>("PunkteText").text);

            OpenNavigation();
            Assert.Contains("Label: 50 / 60 points", Host.Texts("ScrollViewMain"));
        }

        [Fact]
        public void WithoutSubscriptionTheUnitsAfterTheFirstAreLockedAndTheLockLeadsToTheShop()
        {
            Start("LoadDontDestroyObjects");
            OpenNavigation();
            Run("click Measuring voltage");
            Assert.Equal("schaltungen", Scene);
            // Without a subscription the click on a later station leaves the scene unchanged, and
            // four units show only the Gesperrt label.
            Assert.Equal(4, Host.Texts("ScrollViewMain").Count(t => t == "Gesperrt: Gesperrt"));

            // Clicking a lock opens the subscription shop popup and closes the navigation.
            Run("click Gesperrt");
            Assert.True(Main.shopAboPopupGo.activeSelf);
            Assert.False(Host.Views().Any(v => v.Q("ScrollViewMain") != null));

            // The first unit stays open without a subscription, so The circuit still moves the
            // stored marker.
            Run("click Navigation", "click The circuit", "wait 0.5");
            Assert.Equal("10010010", Main.ResultPlayerDB().standortMarker);
        }

        [Fact]
        public void LogoutClearsTheLocalDataAndReturnsToIntro()
        {
            Start("LoadDontDestroyObjects");
            BuySubscription();
            Run("click AufklappenButton", "click Navigation", "click The circuit", "call MainCanvasManager.Logout", "wait 0.1");
            Assert.Equal("Intro", Scene);
            Assert.False(PlayerPrefs.HasKey("playerAbo"));
            // Logout removes the subscription key and empties the shared jump marker. It also
            // destroys the main manager and the navigation manager, so none of them survive into
            // Intro.
            Assert.Equal("", Assets.Shared<PlayerData>().springeZuMarker);
            Assert.Null(Main);
            Assert.Null(Object.FindObjectOfType<NavigationAllManager>());
        }
    }
}
