/*
 * Drives the app through scripted UI commands and checks the fahrwerk scene. Start, steer and stop
 * buttons move the K6L2Manager animator through named states on its layers while matching audio
 * clips play. Surface and ESP buttons swap road objects and layer weights, the eye menu toggles
 * objects, and the help overlay depends on the stored progress marker. Each test starts from
 * LoadDontDestroyObjects, buys a subscription and navigates, then alternates Run commands with
 * waits so transitions and sounds have time to happen before the asserts. The last test takes the
 * same start steps into the heizoel scene instead.
 */
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class ChassisTests : AppRun
    {
        /// <summary>
        /// Expression-bodied, so every access looks the manager up again and each assert reads the
        /// instance as it is at that moment.
        /// </summary>
        static K6L2Manager K6 => Find<K6L2Manager>();
        /// <summary>
        /// True when animator layer 1 is currently in the named state; states on other layers are
        /// queried directly in the tests.
        /// </summary>
        static bool Drive(string state) => K6.animator.GetCurrentAnimatorStateInfo(1).IsName(state);
        /// <summary>
        /// Names of the clips playing on the SoundManager's audio sources, filtered by the prefix
        /// shown; the array keeps component order, so Assert.Equal on it depends on that order,
        /// e.g. the gear clip before the full-braking clip while braking.
        /// </summary>
        static string[] Playing => Find<SoundManager>().GetComponents<AudioSource>().Where(a => a.isPlaying && a.clip.name.StartsWith("Porsche")).Select(a => a.clip.name).ToArray();

        /// <summary>
        /// Shared entry for the chassis tests; the half-second wait lets the scene load before its
        /// name is checked.
        /// </summary>
        void StartFahrwerk()
        {
            Start("LoadDontDestroyObjects");
            BuySubscription();
            Run("click AufklappenButton", "click Navigation", "click Chassis introduction", "wait 0.5");
            Assert.Equal("fahrwerk", Scene);
        }

        [Fact]
        public void StartSteerAndStopRunThroughTheAnimatorStatesWithTheirSounds()
        {
            StartFahrwerk();
            // The 0.1 s wait gives the animator time to enter the start state; after 2 s more it
            // has moved on to acceleration and after another second to driving straight.
            Run("click StartButton", "wait 0.1");
            Assert.True(Drive("00_Auto_Startet"));
            Assert.Equal(new[] { "Porsche_An" }, Playing);
            Run("wait 2");
            Assert.True(Drive("01_Auto_Beschleunigt"));
            Assert.Equal(new[] { "Porsche_Erster_Gang" }, Playing);
            Run("wait 1");
            Assert.True(Drive("02_Auto_faehrt_geradeaus1"));

            // Steering left passes through the turning state into the steady left state, and
            // posAuto is then -1.
            Run("click LinksButton", "wait 0.1");
            Assert.True(Drive("03_01_Auto_lenks_links"));
            Run("wait 1");
            Assert.True(Drive("03_02_Auto_faehrt_links_gruen"));
            Assert.Equal(-1, K6.posAuto);

            // Braking keeps the gear clip playing while the full-braking clip starts; two seconds
            // later the animator is idle with seitenstreifenSpeedY at 0, and three more seconds
            // let every matching clip end.
            Run("click StopButton", "wait 0.1");
            Assert.True(Drive("05_Bremsvorgang"));
            Assert.Equal(new[] { "Porsche_Erster_Gang", "Porsche_Vollbremsung" }, Playing);
            Run("wait 2");
            Assert.True(Drive("Idle"));
            Assert.Equal(0f, K6.seitenstreifenSpeedY);
            Run("wait 3");
            Assert.Empty(Playing);
        }

        [Fact]
        public void SteeringAtTopSpeedDriftsWithoutEspAndStaysOnTrackWithIt()
        {
            StartFahrwerk();
            // Two presses of the speed button, a second apart after the start, reach the third
            // straight-driving state, and a left turn from there starts a drift with its sound.
            Run("click StartButton", "wait 3", "click geschwingkeitsButton", "wait 1", "click geschwingkeitsButton", "wait 1");
            Assert.True(Drive("02_Auto_faehrt_geradeaus3"));
            Run("click LinksButton", "wait 0.1");
            Assert.True(Drive("03_05_Auto_beginnt_driften_li"));
            Assert.Contains("Porsche_Driften", Playing);

            // With ESP on, layer 1 weighs 0 and layer 2 weighs 1, so the next left turn plays on
            // layer 2 and no drift sound starts.
            Run("click RechtsButton", "wait 1.1", "click espButton", "wait 1");
            Assert.Equal((0f, 1f), (K6.animator.GetLayerWeight(1), K6.animator.GetLayerWeight(2)));
            Run("click LinksButton", "wait 0.1");
            Assert.True(K6.animator.GetCurrentAnimatorStateInfo(2).IsName("09_01_02_Asphalt_li_rot_mitESP 0"));
            Assert.DoesNotContain("Porsche_Driften", Playing);
        }

        [Fact]
        public void EachSurfaceChangesTheRoadAndItsLayerAndTheMenuKeepsAllChoices()
        {
            StartFahrwerk();
            // ESP is switched on first; the nurSeitenstreifen choice activates seitestreifenGo,
            // deactivates asphaltGo and closes untergrundUnterkategorieGo.
            Run("click espButton", "wait 1", "click untergrundMainButton", "click nurSeitenstreifenButton", "wait 1");
            Assert.True(K6.seitestreifenGo.activeSelf);
            Assert.False(K6.asphaltGo.activeSelf);
            Assert.False(K6.untergrundUnterkategorieGo.activeSelf);

            // Choosing eis swaps the objects and moves the weight from layer 2 to layer 3; in the
            // menu only the chosen button is hidden, so the previous choice is offered again.
            Run("click untergrundMainButton", "click eisButton", "wait 1");
            Assert.True(K6.eisGo.activeSelf);
            Assert.False(K6.seitestreifenGo.activeSelf);
            Assert.Equal((0f, 1f), (K6.animator.GetLayerWeight(2), K6.animator.GetLayerWeight(3)));
            Assert.True(K6.nurSeitenstreifenButton.gameObject.activeSelf);
            Assert.False(K6.eisButton.gameObject.activeSelf);

            // Uneven ground turns ESP on and can't go without it.
            Run("click untergrundMainButton", "click unebenButton", "wait 1", "click espButton");
            Assert.True(K6.unebenGo.activeSelf);
            // Layer 4 carries full weight for uneven ground, and the later espButton click shows
            // the warning popup.
            Assert.Equal(1f, K6.animator.GetLayerWeight(4));
            Assert.True(K6.espWarningPopup.activeSelf);
        }

        [Fact]
        public void AnAlignmentDemoShowsItsStateAndItsPlusBox()
        {
            StartFahrwerk();
            // Camber is entry 1 of radstellungenNav: the popup shows, its first object activates
            // and the entry is marked active.
            Run("click PlusButton", "click AugeButton", "click Wheel alignment", "click Camber");
            Assert.True(Host.Shown(View<VisualElement>("AugePopupRadstellungen")));
            Assert.True(K6.radstellungenNav[1].objekteDesButtons[0].activeSelf);
            Assert.True(K6.radstellungenNav[1].itemActiveDeactive.aktiv);
            // Camber states play on animator layer 7 and toe states on layer 6; each click waits
            // 0.1 s for the transition.
            Run("click positiverSturzButton", "wait 0.1");
            Assert.True(K6.animator.GetCurrentAnimatorStateInfo(7).IsName("Sturz_Positiv"));
            Run("click negativerSturzButton", "wait 0.1");
            Assert.True(K6.animator.GetCurrentAnimatorStateInfo(7).IsName("Sturz_Negativ"));
            // Clicking the plus box sets firstTime on the box component of that same object.
            Run("click SturzPlusbox");
            Assert.True(K6.radstellungenNav[1].objekteDesButtons[0].GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime);

            // The chassis menu's own button for the same entry toggles it too.
            Run("click SturzNav");
            Assert.False(K6.radstellungenNav[1].objekteDesButtons[0].activeSelf);

            // Toe-in after toe-out (and back) plays each again.
            Run("click vorspurButton", "click nachspurButton", "click vorspurButton", "wait 0.1");
            Assert.True(K6.animator.GetCurrentAnimatorStateInfo(6).IsName("Vorspur"));
            Run("click nachspurButton", "wait 0.1");
            Assert.True(K6.animator.GetCurrentAnimatorStateInfo(6).IsName("Nachspur"));
        }

        [Fact]
        public void TheEyeMenuHidesAndShowsTheBodyAndTheChassisInfo()
        {
            StartFahrwerk();
            // Body swaps the opaque body for the transparent one and Chassis shows the info
            // container; a second click on each restores the start.
            Run("click PlusButton", "click AugeButton", "click Body");
            Assert.False(K6.karosserieOpaq.activeSelf);
            Assert.True(K6.karosserieTrans.activeSelf);
            Run("click Chassis");
            Assert.True(K6.fahrwerkInfoPlusContainer.activeSelf);
            Run("click Body", "click Chassis");
            Assert.True(K6.karosserieOpaq.activeSelf);
            Assert.False(K6.fahrwerkInfoPlusContainer.activeSelf);
        }

        [Fact]
        public void TheHelpStartsOnlyForALearnerWhoHasNotReachedTheHandlingStation()
        {
            StartFahrwerk();
            // The overlay shows on this first visit; visiting Handling stores its marker as
            // maxPosUserMarker in the player record, and after returning the overlay stays hidden.
            Assert.True(Find("HilfeOverlay").activeSelf);

            Run("click Navigation", "click Handling", "wait 0.5");
            Assert.Equal("60020020", Main.ResultPlayerDB().maxPosUserMarker);
            Run("click Navigation", "click Chassis introduction", "wait 0.5");
            Assert.Equal("fahrwerk", Scene);
            Assert.False(Find("HilfeOverlay").activeSelf);
        }

        [Fact]
        public void TheHeatingOilPointsEachCountOnceAndAMinuteAfterAllTheBudgetShows()
        {
            // Same start steps as StartFahrwerk, but into the heizoel scene with its IH6L2Manager.
            Start("LoadDontDestroyObjects");
            BuySubscription();
            Run("click AufklappenButton", "click Navigation", "click Safety data sheet", "wait 0.5");
            Assert.Equal("heizoel", Scene);
            var manager = Find<IH6L2Manager>();
            // At start only points 0, 2 and 5 of the first six are active; the waits between
            // clicks let each newly shown point appear before it is clicked.
            Assert.Equal(new[] { true, false, true, false, false, true }, manager.pluspunkteGo.Take(6).Select(p => p.activeSelf));
            Run("click Pluspunkt0", "wait 0.6", "click Pluspunkt1", "click Pluspunkt2", "wait 1.3", "click Pluspunkt3", "click Pluspunkt4",
                "click Pluspunkt5", "wait 0.8", "click Pluspunkt6", "wait 2.1", "click Pluspunkt7", "wait 0.8", "click Pluspunkt8",
                "click Pluspunkt9", "click Pluspunkt10");
            Assert.True(manager.pluspunkteGo[0].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().firstTime);
            // Closing a branch and opening it again counts nothing more.
            Run("click Pluspunkt0", "wait 0.1");
            Assert.False(manager.pluspunkteGo[1].activeSelf);
            // Hidden after 59 s and shown within 1.5 s more, so the budget appears between 59 and
            // 60.5 s after the last point is clicked.
            Run("click Pluspunkt0", "wait 0.6", "click Pluspunkt11", "wait 59");
            Assert.False(manager.budgetGo.activeSelf);
            Run("wait 1.5");
            Assert.True(manager.budgetGo.activeSelf);
        }
    }
}
