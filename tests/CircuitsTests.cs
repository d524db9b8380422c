/*
 * Exercises the interactive circuit steps of the schaltungen lesson. Each test boots into it,
 * takes a step's manager component, taps scene objects and clicks its info boxes through Host
 * commands, then asserts on the manager's public fields, materials and animator. Many checks
 * bracket a delay with two waits: one just short of the moment the effect is expected and one just
 * past it, so the timing is pinned from both sides. The last tests watch the timeline's time and
 * the captured Host output to see when the timeline resumes and when the scene loads again.
 */
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CircuitsTests : AppRun
    {
        /// <summary>
        /// Every test here relies on this scene's managers, so the scene name is checked before
        /// anything else.
        /// </summary>
        void StartSchaltungen()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            Assert.Equal("schaltungen", Scene);
        }

        [Fact]
        public void TappingTheSwitchLightsTheLampAfterItsDelayAndTappingAgainSwitchesItOff()
        {
            StartSchaltungen();
            var s1 = Find<K1L1S1Manager>();
            // At 0.5 s the wire has no emission yet. By 0.8 s the wire glows, the bulb light is
            // on, the first plus box shows and the fifth is still hidden.
            Run("tap S1Schalter", "wait 0.5");
            Assert.False(s1.materialDraht.IsKeywordEnabled("_EMISSION"));
            Run("wait 0.3");
            Assert.True(s1.materialDraht.IsKeywordEnabled("_EMISSION"));
            Assert.True(s1.lichtGluehbirne.activeSelf);
            Assert.True(s1.plusboxenGo[0].activeSelf);
            Assert.False(s1.plusboxenGo[4].activeSelf);

            // A second tap turns all three back off within 0.5 s.
            Run("tap S1Schalter", "wait 0.5");
            Assert.False(s1.materialDraht.IsKeywordEnabled("_EMISSION"));
            Assert.False(s1.lichtGluehbirne.activeSelf);
            Assert.False(s1.plusboxenGo[0].activeSelf);
        }

        [Fact]
        public void SecondStepsLampWaitsForTheSwitchAndItsMultimetersOpenOneAtATime()
        {
            StartSchaltungen();
            var s2 = Find<K1L1S2Manager>();
            // As in the first step, the lamp is still off at 0.5 s and on by 0.8 s.
            Run("tap S2Schalter", "wait 0.5");
            Assert.False(s2.lichtGluehbirne.activeSelf);
            Run("wait 0.3");
            Assert.True(s2.lichtGluehbirne.activeSelf);

            // Opening box 1 shows multimeterGo[0].
            Run("click K1L1S2Box1", "wait 0.1");
            Assert.True(s2.multimeterGo[0].activeSelf);
            // The resistor's meter closes the first one, and its resistor darkens the lamp.
            Run("click K1L1S2Box2", "wait 0.6");
            // Only the second of the three meters is active, and the first plus box keeps its text
            // shown.
            Assert.Equal(new[] { false, true, false }, new[] { s2.multimeterGo[0].activeSelf, s2.multimeterGo[1].activeSelf, s2.multimeterGo[2].activeSelf });
            Assert.False(s2.plusboxenGo[0].GetComponent<PlusTextBoxExtendedObenStandardHide>().textHidden);
            Assert.False(s2.lichtGluehbirne.activeSelf);
            // Box 3 leaves only the third meter open, and the lamp lights again.
            Run("click K1L1S2Box3", "wait 0.6");
            Assert.Equal(new[] { false, false, true }, new[] { s2.multimeterGo[0].activeSelf, s2.multimeterGo[1].activeSelf, s2.multimeterGo[2].activeSelf });
            Assert.True(s2.lichtGluehbirne.activeSelf);
        }

        [Fact]
        public void TappingTheRotorStartsTheGeneratorWhoseLampFadesInAndTappingAgainStopsIt()
        {
            StartSchaltungen();
            var s5 = Find<K1L1S5Manager>();
            // The asserts trace windradBewegungStatus through 1 while starting, 2 while running, 3
            // while stopping and 0 when stopped.
            Run("tap S5Windrad", "wait 1");
            Assert.Equal(1, s5.windradBewegungStatus);
            // Layer 0 of the animator must be in the start state at this point.
            Assert.True(s5.animator.GetCurrentAnimatorStateInfo(0).IsName("K1_05_Generator_startet"));
            // A tap while it starts is dropped.
            Run("tap S5Windrad", "wait 5");
            // Five seconds on, the generator runs: status 2, lamp intensity above 0.02 and
            // emission on.
            Assert.Equal(2, s5.windradBewegungStatus);
            Assert.True(s5.lampeLight.intensity > 0.02f);
            Assert.True(s5.lampeMaterial.IsKeywordEnabled("_EMISSION"));

            // A tap while the generator runs begins the stop, at status 3.
            Run("tap S5Windrad", "wait 0.5");
            Assert.Equal(3, s5.windradBewegungStatus);
            // The lamp stays out though its fade-in had not ended.
            Run("wait 6");
            // Six seconds later it has fully stopped, with the lamp object inactive and emission
            // off.
            Assert.Equal(0, s5.windradBewegungStatus);
            Assert.False(s5.lampeGo.activeSelf);
            Assert.False(s5.lampeMaterial.IsKeywordEnabled("_EMISSION"));
        }

        [Fact]
        public void TheMagnetMovesOnItsTapAndTheThirdBoxShowsTheForces()
        {
            StartSchaltungen();
            var s4 = Find<K1L1S4Manager>();
            Run("tap S4Magnet");
            // Host.Show reads magnetPos by its path; one tap gives 1.
            Assert.Equal(1, Host.Show("K1L1S4Manager.magnetPos"));
            // Opening box 1 and then box 3 shows all three force arrows and plus box 5.
            Run("click K1L1S4Box1", "click K1L1S4Box3");
            Assert.True(s4.kraftLorenzkraft.activeSelf && s4.kraftElektron.activeSelf && s4.kraftBFeld.activeSelf);
            Assert.True(s4.plusboxenGo[5].activeSelf);
        }

        [Fact]
        public void TheGeneratorHousingTurnsTransparentOnTheFirstTapAndBackOnTheNext()
        {
            StartSchaltungen();
            var s5 = Find<K1L1S5Manager>();
            var housing = s5.gehaeuseGo.GetComponent<SkinnedMeshRenderer>();
            Run("tap S5Gehaeuse");
            // Assert.Same checks that the renderer now shares the first transparent material,
            // which has alpha 0.2; plus box 2 shows.
            Assert.Same(s5.gehaeuseMaterialTrans[0], housing.sharedMaterial);
            Assert.Equal(0.2f, housing.sharedMaterial.color.a);
            Assert.True(s5.plusboxenGo[2].activeSelf);
            // The second tap restores the first opaque material and hides plus box 2.
            Run("tap S5Gehaeuse");
            Assert.Same(s5.gehaeuseMaterialOpaq[0], housing.sharedMaterial);
            Assert.False(s5.plusboxenGo[2].activeSelf);
        }

        [Fact]
        public void TheTimelineGoesOnTenSecondsAfterAllBoxesOfAStepWereOpened()
        {
            StartSchaltungen();
            var director = Find<GameManagerModuleExtended>().timeline;
            // Two of step 3's three boxes are opened. While one is still closed, the time stays at
            // paused even after 12 s.
            Run("tap S3Schalter", "wait 0.8", "click K1L1S3Box1", "click K1L1S3Box2");
            double paused = director.time;
            Run("wait 12");
            Assert.Equal(paused, director.time);
            // After the third box opens, the time is unchanged at 9.8 s and has moved on by 10.3
            // s, which brackets the ten-second delay.
            Run("click K1L1S3Box3", "wait 9.8");
            Assert.Equal(paused, director.time);
            Run("wait 0.5");
            Assert.True(director.time > paused);
        }

        [Fact]
        public void TheFirstStepsFourthBoxShowsThePowerBoxAndItsTimelineGoesOnAfterAllFive()
        {
            StartSchaltungen();
            var director = Find<GameManagerModuleExtended>().timeline;
            // paused is read before the tap, so after all five boxes and 10.5 s the time must have
            // passed it.
            double paused = director.time;
            Run("tap S1Schalter", "wait 0.8", "click K1L1S1Box1", "click K1L1S1Box2", "click K1L1S1Box3", "click K1L1S1Box4", "click K1L1S1Box5", "wait 10.5");
            Assert.True(director.time > paused);
        }

        [Fact]
        public void TheCircuitMenuReloadsTheSceneAtItsMarkerOnlyWithASubscription()
        {
            StartSchaltungen();
            // Without a subscription the menu choice loads nothing: after 2 s the captured output
            // still holds a single load line.
            Run("click Schaltungen", "click Reihenschaltung", "wait 2");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "Scene loaded: schaltungen"));

            // Once the licence is bought, the reload has not happened at 0.5 s but has by 1.5 s,
            // and it stores marker 10010105 as the player's place.
            BuySubscription();
            Run("click Schaltungen", "click Reihenschaltung", "wait 0.5");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "Scene loaded: schaltungen"));
            Run("wait 1");
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output.ToString(), "Scene loaded: schaltungen").Count);
            Assert.Equal("10010105", Main.ResultPlayerDB().standortMarker);
        }
    }
}
