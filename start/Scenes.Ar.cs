// AR and 3D in every lesson scene: AR3DManager picks the mode, the model stands under the ARPlaceholder, the
// 3D camera orbits it (joysticks on the main screen, mouse wheel and pinch), and AR mode instantiates the AR
// session and the XR origin (AR camera, plane raycasts, placing on a tap) from the prefabs, which stay
// across scene loads. A prefab is an object under the inactive "Prefabs" holder: not in play, cloned active.
using Lean.Touch;
using Unity.XR.CoreUtils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.XR.ARFoundation;

namespace Start
{
    public static partial class Scenes
    {
        // Called from Lesson(), whose "Main Camera" becomes the 3D orbit camera.
        static void ArUnd3D()
        {
            bool hydrogen = SceneManager.loadingScene.Value.name == "hydrogen", wand = SceneManager.loadingScene.Value.name == "beleuchtungswand";
            Add<EventSystem>("EventSystem");
            Add<TargetIndicator>("TargetIndicator");
            var placeholder = Add<LoadObjectsIntoARObject>("ARPlaceholder").gameObject;
            placeholder.tag = "ARPlaceholder";
            var arObjects = new GameObject("AR_Objects");
            var modell = Tree(arObjects, "Modell");
            var target = Tree(arObjects, "targetArObject");

            placeholder.AddComponent<SzeneVorbereiten>().arObjects = arObjects;
            modell.AddComponent<RotateGolf>();
            modell.AddComponent<ARFirstObjectInPositionFahren>();
            var bezeichnungen = Add<ParentOfObject>("Bezeichnungen");
            bezeichnungen.parentObject = arObjects;
            bezeichnungen.gameObject.AddComponent<MoveTo>();
            var boden = Add<MeshFilter>("Boden");
            boden.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward }, triangles = new[] { 0, 1, 2 } };
            boden.gameObject.AddComponent<MeshCollider>();
            boden.gameObject.AddComponent<NeuesMeshErstellen>();
            boden.transform.SetParent(arObjects.transform);
            Add<Light>("Directional Light").gameObject.AddComponent<SchattenLichtAnpassen>();

            // The lighting wall has its own orbit camera, which also switches between the wall's and the car's view.
            var camera = GameObject.Find("Main Camera");
            var cam = camera.GetComponent<Camera>();
            // The pitch (base 20°, a hydrogen sequence's up to 35°, plus at most 55°) stays short of looking straight down.
            var orbit = camera.AddComponent(wand ? typeof(Camera3DBewegungBeleuchtungswand) : hydrogen ? typeof(Hydrogen.Camera3DBewegungHydrogen) : typeof(Camera3DBewegung));
            foreach (var (feld, wert) in new (string, object)[] { ("arObjectsGameObject", arObjects), ("targetArObject", target.transform), ("rotationMin", -10f), ("rotationMax", 55f), ("cameraRotX", 20f), ("faktorFuerDistanz", 3f) })
                Set(orbit, feld, wert);
            if (orbit is Camera3DBewegung bewegung) bewegung.cam = cam;
            camera.AddComponent<PinchAndZoom>().cam = cam;
            var uiCamera = Add<Camera>("UI Camera");
            uiCamera.transform.SetParent(camera.transform, false);
            uiCamera.gameObject.AddComponent<KameraFieldOfViewAbgleichen>().ParentCamera = cam;
            // The pivot marker shows while the camera turns; it keeps its size and faces the camera.
            var drehpunkt = Add<Drehpunkt>("Drehpunkt");
            drehpunkt.transform.SetParent(arObjects.transform);
            drehpunkt.camera = cam;
            drehpunkt.drehpunktGameObject = Child(drehpunkt.transform, "DrehpunktMarker");
            drehpunkt.drehpunktGameObject.AddComponent<ConstantSize>();
            drehpunkt.drehpunktGameObject.AddComponent<ObjectToCamera>();
            drehpunkt.drehpunktGameObject.AddComponent<PulsierenGroesse>();

            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var session = Add<ARSession>("AR Session");
            session.gameObject.AddComponent<DontDestroyOnLoad>();
            session.transform.SetParent(prefabs.transform);
            var origin = Add<XROrigin>("XR Origin");
            origin.transform.SetParent(prefabs.transform);
            origin.gameObject.AddComponent<DontDestroyOnLoad>();
            origin.gameObject.AddComponent<ARRaycastManager>();
            origin.gameObject.AddComponent<ARTrackedObjectManager>();
            // The AR camera: the device held 1.5 m above the floor, looking down at it.
            origin.Camera = Add<Camera>("AR Camera");
            origin.Camera.tag = "MainCamera";
            origin.Camera.transform.SetParent(origin.transform);
            origin.Camera.transform.SetPositionAndRotation(new Vector3(0.5f, 1.5f, -1f), Quaternion.Euler(45, 0, 0));
            origin.Camera.gameObject.AddComponent<ARCameraManager>();
            origin.Camera.gameObject.AddComponent<ARCameraOptimaleAufloesung>();
            origin.Camera.gameObject.AddComponent<ARCameraEbene>();
            var indicator = Child(origin.transform, "PlacementIndicator");
            Child(indicator.transform, "Visual");
            indicator.AddComponent<PlacementIndicator>();
            var dummy = Add<VisualARObjectDummy>("VisualARObjectDummy");
            Tree(dummy.gameObject, "Visual");
            dummy.transform.SetParent(prefabs.transform);
            Set(origin.gameObject.AddComponent<PlaceObjectOnPlane>(), "visualPlaceObject", dummy.gameObject).canvasPlatzieren =
                Tree(origin.gameObject, "CanvasPlatzieren").AddComponent<CanvasPlatzieren>();

            var manager = (AR3DManager)new GameObject("AR3DManager").AddComponent(hydrogen ? typeof(Hydrogen.AR3DManagerHydrogen) : typeof(AR3DManager));
            manager.mainCameraObject = camera;
            manager.arPlanePrefabs = new[] { session.gameObject, origin.gameObject };
            var sessions = manager.gameObject.AddComponent<LoadARSession>();
            (sessions.arSession, sessions.arSessionOriginGround) = (session.gameObject, origin.gameObject);
            manager.gameObject.AddComponent<DistanceBetweenCameraAndArObject>().objectData = new[] { new DistanceBetweenCameraAndArObjectData { gameObject = bezeichnungen.gameObject } };
        }

        // Called from MainScreen(): the main canvas's joysticks, uGUI objects that the manager places by their RectTransforms.
        static void Joysticks(Transform canvas)
        {
            foreach (var (name, type) in new[] { ("joystickGoLinks", typeof(EntlangLinieJoystick)), ("joystickGoRechts", typeof(RotationJoystick)), ("joystickGoZoom", typeof(ZoomJoystick)) })
                Stick(Child(canvas, name), type);
        }

        // Called from DozentLoadSzene(): the instructor's canvas shows both joysticks in one object.
        static void DozentJoysticks(MainCanvasDozentManager canvas)
        {
            canvas.joystickGo = Child(canvas.transform, "joystickGo");
            foreach (var (name, type) in new[] { ("joystickGoLinks", typeof(EntlangLinieJoystick)), ("joystickGoRechts", typeof(RotationJoystick)) })
                Stick(Child(canvas.joystickGo.transform, name), type);
        }

        // A joystick on the object, with its background and handle (120 px).
        static void Stick(GameObject go, System.Type type)
        {
            var background = Child(go.transform, "Background");
            ((RectTransform)background.transform).sizeDelta = new Vector2(120, 120);
            var handle = Child(background.transform, "Handle");
            var stick = (Joystick)go.AddComponent(type);
            Set(stick, "background", background.transform);
            Set(stick, "handle", handle.transform);
        }
    }
}
