/*
 * Checks the AR and 3D views of the lesson. Each test boots through AppRun into
 * LoadDontDestroyObjects, drives the app with Host commands, and asserts on scene objects and on
 * the shared PlayerData. The AR tests switch modes with MainCanvasManager.SwitchAr3DButton and
 * place the model with a screen touch. The 3D tests move the orbit camera with the joysticks, the
 * wheel and a pinch. The waits let loads and camera motion finish before poses are read.
 */
using System.Linq;
using Start;
using Unity.XR.CoreUtils;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ArTests : AppRun
    {
        /// <summary>
        /// A fresh lookup on every access, so asserts made after a scene change see the current
        /// object. Find also returns inactive objects, which the activeInHierarchy checks need.
        /// </summary>
        static Transform Model => Find("AR_Objects").transform;
        static Transform MainCamera => Find("Main Camera").transform;
        static PlayerData Player => Assets.Shared<PlayerData>();

        void StartIn3D() { Start("LoadDontDestroyObjects"); Run("wait 0.5"); }

        [Fact]
        public void ATapOnThePlanePlacesTheModelWhichKeepsItsPoseAtTheNextStationUntilPlacedAgain()
        {
            StartIn3D();
            // The wait lets the AR camera become Camera.main before the model is checked as not
            // yet placed.
            Run("call MainCanvasManager.SwitchAr3DButton", "wait 1.5");
            Assert.False(Model.gameObject.activeInHierarchy);
            Assert.Equal("AR Camera", Camera.main.name);

            // A touch at screen point (900, 300) must place the model at (0.5, 0, 0.5) and set
            // arObjektGesetzt.
            Run("touch 900 300");
            Assert.True(Model.gameObject.activeInHierarchy);
            Near(new Vector3(0.5f, 0, 0.5f), Model.position);
            Assert.True(Player.arObjektGesetzt);

            // Jumping to another station keeps the placed pose: arObjectPosSetzen stays false, and
            // both the stored position and the model stay at (0.5, 0, 0.5).
            Run("click AufklappenButton", "click Navigation", "click The circuit", "wait 0.5");
            Assert.False(Player.arObjectPosSetzen);
            Near(new Vector3(0.5f, 0, 0.5f), Player.arObjectPosition);
            Assert.True(Model.gameObject.activeInHierarchy);
            Near(new Vector3(0.5f, 0, 0.5f), Model.position);

            // NewPosition hides the model and clears arObjektGesetzt; after a wait, the same touch
            // places it again.
            Run("click NewPosition");
            Assert.False(Model.gameObject.activeInHierarchy);
            Assert.False(Player.arObjektGesetzt);
            Run("wait 1.5", "touch 900 300");
            Assert.True(Model.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheSwitchReloadsTheLessonInArAndBackIn3DWithTheOrbitCamera()
        {
            StartIn3D();
            Assert.True(MainCamera.gameObject.activeInHierarchy);
            Assert.True(Find("joystickGoRechts").activeInHierarchy);
            // In AR the orbit camera and the joystick are inactive, and an XROrigin exists.
            Run("call MainCanvasManager.SwitchAr3DButton", "wait 0.5");
            Assert.False(MainCamera.gameObject.activeInHierarchy);
            Assert.False(Find("joystickGoRechts").activeInHierarchy);
            Assert.NotNull(Object.FindObjectOfType<XROrigin>());

            // Switching back must leave schaltungen loaded with no XROrigin, the orbit camera as
            // Camera.main, and the model and joystick shown again.
            Run("call MainCanvasManager.SwitchAr3DButton", "wait 0.5");
            Assert.Equal("schaltungen", Scene);
            Assert.Null(Object.FindObjectOfType<XROrigin>());
            Assert.Equal(MainCamera.GetComponent<Camera>(), Camera.main);
            Assert.True(Model.gameObject.activeInHierarchy);
            Assert.True(Find("joystickGoRechts").activeInHierarchy);
        }

        [Fact]
        public void JoysticksOrbitAndPanWithinThePitchLimitsAndTheResetReturnsTheStartPose()
        {
            StartIn3D();
            // The start pose (pitch 20, yaw 180) is kept so the reset near the end can be compared
            // against it.
            var start = (MainCamera.position, MainCamera.eulerAngles);
            Near(new Vector3(20, 180, 0), start.eulerAngles);

            // A drag to the right followed by a drag with no offset, which releases it, turns the
            // yaw past 200. The camera stays 3 units from targetArObject, checked to 3 decimals.
            Run("drag joystickGoRechts 1 0", "wait 1", "drag joystickGoRechts", "wait 0.5");
            Assert.True(MainCamera.eulerAngles.y > 200);
            Assert.Equal(3f, Vector3.Distance(MainCamera.position, Find("targetArObject").transform.position), 3);

            // Two seconds of upward drag bring the pitch to its lower limit of 10 degrees.
            Run("drag joystickGoRechts 0 1", "wait 2", "drag joystickGoRechts", "wait 0.5");
            Assert.Equal(10f, MainCamera.eulerAngles.x, 1);

            // The left joystick pans the model away from the origin.
            Run("drag joystickGoLinks 1 0", "wait 0.5", "drag joystickGoLinks");
            Assert.NotEqual(Vector3.zero, Model.position);

            // NewPosition resets both the camera angles and the model position.
            Run("click AufklappenButton", "click NewPosition", "wait 1");
            Near(start.eulerAngles, MainCamera.eulerAngles);
            Near(Vector3.zero, Model.position);

            // The pitch stops short of straight down and is kept at the next station.
            Run("drag joystickGoRechts 0 -1", "wait 3", "drag joystickGoRechts", "wait 0.5");
            // Compared after rounding to whole degrees.
            Assert.Equal(75f, MainCamera.eulerAngles.x, 0);
            Run("click Navigation", "click The circuit", "wait 0.5");
            Assert.Equal(75f, MainCamera.eulerAngles.x, 0);
        }

        [Fact]
        public void WheelPinchAndZoomJoystickKeepTheFieldOfViewWithin1And100()
        {
            // Set before StartIn3D, so the value is already stored when the scene starts.
            PlayerPrefs.SetString("OS", "windows");
            StartIn3D();
            var camera = MainCamera.GetComponent<Camera>();
            Assert.Equal(40f, camera.fieldOfView);
            // One wheel step narrows the field of view from 40 to between 30 and 39. A large
            // scroll holds it at 1, and a wide pinch out holds it at 100.
            Run("scroll 1", "wait 0.5");
            Assert.InRange(camera.fieldOfView, 30f, 39f);
            Run("scroll 100", "wait 3");
            Assert.Equal(1f, camera.fieldOfView);
            Run("pinch -5000");
            Assert.Equal(100f, camera.fieldOfView);
            // From 100, the zoom joystick pushed up lowers it again, staying within 1 to 99.
            Run("drag joystickGoZoom 0 1", "wait 1", "drag joystickGoZoom");
            Assert.InRange(camera.fieldOfView, 1f, 99f);
        }
    }
}
