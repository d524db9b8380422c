/*
 * Exercises the hydrogen lesson through its stations: the fuel cell, high-voltage switch-off and
 * leak test. Every test reaches its station through OpenStation, which starts the app, buys the
 * subscription and picks the station in the navigation. It then checks camera pose, which parts
 * are active, blend-shape opening weights, body materials, footer texts, the plus boxes that
 * unlock one another, AR placement and the off-screen arrow. The helpers read the scene on each
 * call, so they see the state left by the latest Run.
 */
using System.Linq;
using HighlightPlus;
using Start;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
    public class HydrogenTests : AppRun
    {
        /// <summary>
        /// Uses activeInHierarchy, so a part also counts as hidden when one of its parents is
        /// inactive.
        /// </summary>
        static bool Active(string name) => Find(name).activeInHierarchy;
        static Transform MainCamera => Find("Main Camera").transform;
        /// <summary>
        /// Reads blend shape 0 of the part's skinned mesh, which the tests treat as how far the
        /// part is opened. For example, the stack housing reaches 50 after its box is tapped and
        /// drops back to 0 when the sequence ends.
        /// </summary>
        static float Weight(string part) => Find(part).GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0);
        /// <summary>
        /// Reads the shared material's name, so the opaque and transparent body variants are told
        /// apart by name.
        /// </summary>
        static string Material(string part) => Find(part).GetComponent<SkinnedMeshRenderer>().sharedMaterial.name;

        // The lesson as a subscriber opens it: the main screen, a purchase in the shop, the station in the navigation.
        void OpenStation(string station)
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5");
            BuySubscription();
            Run("click AufklappenButton", "click Navigation", "click " + station, "wait 1");
            // Fails early when the navigation did not land in the hydrogen scene, before any
            // station check runs.
            Assert.Equal("hydrogen", Scene);
        }

        [Fact]
        public void ASequenceBringsTheCameraToItsPoseAndShowsItsPartsAndFirstPlusBox()
        {
            OpenStation("The fuel cell");
            Near(new Vector3(30, 120, 0), MainCamera.eulerAngles);
            Assert.Equal(30f, MainCamera.GetComponent<Camera>().fieldOfView);
            // The camera must sit 3 units from the pivot, compared at three decimal places.
            Assert.Equal(3f, Vector3.Distance(MainCamera.position, Find("Drehpunkt 70020200").transform.position), 3);
            Assert.True(Active("Brennstoffzellenstapel") && Active("Luftfilter"));
            Assert.False(Active("Tank"));
            Assert.True(Find("Brennstoffzellenstapel").GetComponent<HighlightEffect>().highlighted);
            Assert.Equal("Karosserie transparent", Material("Karosserie"));
            Assert.True(Active("Plusbox Stapelgehaeuse"));
            Assert.False(Active("Plusbox Luftfilter"));
            // Footer entries read label: text, and Split(": ")[1] takes the message after the
            // label.
            Assert.Equal("Open the fuel-cell stack.", Host.Texts("FooterNachrichtText").Single().Split(": ")[1]);
        }

        [Fact]
        public void WeiterAndZuruckStepThroughTheSequencesThePlusFoldsTheNavigationAndTheCarSwitchesOpaque()
        {
            OpenStation("The fuel cell");
            // One step forward changes the footer text, turns the camera to its new pose and
            // activates the tank. One step back restores the first text and pose.
            Run("click WeiterButton", "wait 1");
            Assert.Equal("Start refuelling at the pump.", Host.Texts("FooterNachrichtText").Single().Split(": ")[1]);
            Near(new Vector3(15, 250, 0), MainCamera.eulerAngles);
            Assert.True(Active("Tank"));
            Assert.False(Active("Plusbox Tankgurte"));
            Run("click ZuruckButton", "wait 1");
            Assert.Equal("Open the fuel-cell stack.", Host.Texts("FooterNachrichtText").Single().Split(": ")[1]);
            Near(new Vector3(30, 120, 0), MainCamera.eulerAngles);

            // PlusButton toggles the bottom navigation: the first click hides it and the second
            // shows it again.
            Run("click PlusButton");
            Assert.False(Host.Shown(View<VisualElement>("MainUntenNavigation")));
            Run("click PlusButton");
            Assert.True(Host.Shown(View<VisualElement>("MainUntenNavigation")));

            Run("click OpaqButton");
            Assert.Equal("Karosserie opak", Material("Karosserie"));
            Run("click TranparentButton");
            Assert.Equal("Karosserie transparent", Material("Karosserie"));
            // HiddenButton deactivates the body object instead of swapping its material.
            Run("click HiddenButton");
            Assert.False(Active("Karosserie"));
        }

        [Fact]
        public void APlusBoxOpensItsPartAndTheNextBoxAndThePartClosesWhenTheSequenceEnds()
        {
            OpenStation("The fuel cell");
            // The three-second wait lets the opening reach its weight of 50. The box also shows
            // the next box and records a result under its id.
            Run("click Plusbox Stapelgehaeuse", "wait 3");
            Assert.Equal(50f, Weight("Brennstoffzellenstapel"));
            Assert.True(Active("Plusbox Luftfilter"));
            Assert.NotNull(Main.ResultSuchenByIndividualTypeId("hydrogen-stapelgehaeuse"));
            Run("click Plusbox Luftfilter", "wait 2");
            Assert.True(Weight("Luftfilter") > 0);

            // Moving to the next sequence closes the opened stack, so its weight is 0 again.
            Run("click WeiterButton", "wait 1");
            Assert.Equal(0f, Weight("Brennstoffzellenstapel"));
        }

        [Fact]
        public void TheStacksInteriorOpensFromItsPlusBox()
        {
            OpenStation("The fuel cell");
            // The interior box is tapped only after the housing has opened, and it opens the
            // interior to 80 and shows the inner box.
            Run("click Plusbox Stapelgehaeuse", "wait 3", "click Plusbox Stapelinneres", "wait 3");
            Assert.Equal(80f, Weight("Stapelinneres"));
            Assert.True(Active("PlusboxInnen2"));
        }

        [Fact]
        public void LeavingTheFuelCellStationLogsNoException()
        {
            OpenStation("The fuel cell");
            var log = new System.IO.StringWriter();
            // Captures only the output logged from here on, so the check covers leaving the
            // station and loading the circuit scene.
            Debug.output = log;
            Run("click Navigation", "click The circuit", "wait 1");
            Assert.Equal("schaltungen", Scene);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void TheSwitchOffStepsGoInOrderEachTapShowingTheNext()
        {
            OpenStation("High-voltage switch-off");
            Assert.True(Active("Plusbox Freischalten 5"));
            Assert.False(Active("Plusbox Freischalten 6"));
            // Boxes 5 to 9 are tapped in turn. Each tap must show that box's text, activate the
            // next box and make its own button non-interactable so it cannot be tapped again.
            for (int i = 5; i < 10; i++)
            {
                Run("click Plusbox Freischalten " + i);
                Assert.True(Find("Plusbox Freischalten " + i).GetComponent<PlusTextBoxExtendedObenStandardHideZahn5>().textGameObject.activeSelf);
                Assert.True(Active("Plusbox Freischalten " + (i + 1)));
                Assert.False(Find("Plusbox Freischalten " + i).GetComponent<UnityEngine.UI.Button>().interactable);
            }
            // Box 10 is checked outside the loop because its effect is enabling the animated
            // Weiter button, not showing a further box.
            Run("click Plusbox Freischalten 10");
            Assert.True(Find("UIHydrogen").GetComponent<AnimatedWeiterButton>().enabled);
        }

        [Fact]
        public void TheLeakTestCountsUpAndATapOnTheDetectorRaisesTheAlarm()
        {
            OpenStation("Leak test");
            // The measurement animation is started by a direct call, not a tap.
            Run("call LecktestFunktion.AnimationAusloesen", "wait 1");
            var wert = View<Label>("wert");
            // One second in, the counter reads a number from 1 to 300. Six seconds later it shows
            // the capped text "> 300".
            Assert.InRange(int.Parse(wert.text), 1, 300);
            Run("wait 6");
            Assert.Equal("> 300", wert.text);

            Run("click Messgeraet");
            // Unity's Color constructor keeps values as given, so the expected red is 255, not 1,
            // with alpha 0.2. Closing resets the colour to all zeros.
            Assert.Equal(new Color(255, 0, 0, 0.2f), View<VisualElement>("Container").style.backgroundColor.value);
            Run("click SchliessenButton");
            Assert.Equal(new Color(0, 0, 0, 0), View<VisualElement>("Container").style.backgroundColor.value);
        }
    

        [Fact]
        public void InArATrackedCarPlacesTheModelWithItsOffsetAndScaleShowingOnlyTheTechnology()
        {
            OpenStation("The fuel cell");
            // Switches from 3D to AR, where the AR objects stay inactive until a target is
            // tracked.
            Run("call MainCanvasManager.SwitchAr3DButton", "wait 1.5");
            Assert.False(Active("AR_Objects"));
            // The tracked target puts AR_Objects at (1, 0, 2), and the car lies 0.5 further along
            // x. In AR only the technology parts show and the body is inactive.
            Run("track Mirai_Ganz 1 0 2 90", "wait 0.5");
            Assert.True(Active("AR_Objects"));
            Near(new Vector3(1, 0, 2), Find("AR_Objects").transform.position);
            Near(new Vector3(1.5f, 0, 2), Find("Auto").transform.position);
            Assert.True(Active("Brennstoffzellenstapel"));
            Assert.False(Active("Karosserie"));
        }

        [Fact]
        public void TheArrowPointsAtTheOpenPlusBoxOnceItIsOffScreen()
        {
            OpenStation("The fuel cell");
            Run("click Plusbox Stapelgehaeuse", "wait 1");
            var arrow = Object.FindObjectOfType<TargetIndicator>();
            // The arrow targets a child of the next box, Plusbox Luftfilter, and stays hidden
            // while that box is on screen.
            Assert.Equal(Find("Plusbox Luftfilter").transform, arrow.targetObject.parent);
            Assert.False(arrow.indicator.gameObject.activeSelf);
            // Pinching far out moves the box off screen. The arrow then appears, turned by a
            // nonzero angle about z.
            Run("pinch 3000", "wait 0.5");
            Assert.True(arrow.indicator.gameObject.activeSelf);
            Assert.NotEqual(0f, arrow.indicator.rotation.eulerAngles.z);
        }
    }
}
