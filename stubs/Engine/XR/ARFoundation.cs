// Engine stand-in for AR Foundation (a device): the AR session and its origin, screen raycasts, tracked objects
// and the AR camera. The session reports the state it is told (a test or the start may set it); checking
// availability finds AR ready. The device sees one horizontal plane, facing up at y = 0: a raycast from the
// screen follows the main camera's ray through that point and hits the plane when the ray goes down to it (so
// an AR camera stands above it and looks down). Reference objects are tracked only when a test or the start adds one.
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine
{
    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;

        public Pose(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
    }
}

namespace UnityEngine.XR.ARFoundation
{
    public enum ARSessionState { None, Unsupported, CheckingAvailability, NeedsInstall, Installing, Ready, SessionInitializing, SessionTracking }

    public class ARSession : MonoBehaviour
    {
        public static ARSessionState state { get; set; } = ARSessionState.None;

        public static IEnumerator CheckAvailability()
        {
            if (state == ARSessionState.None) state = ARSessionState.Ready;
            yield break;
        }

        public void Reset() { if (state > ARSessionState.Ready) state = ARSessionState.SessionInitializing; }
    }

    public class ARSessionOrigin : MonoBehaviour { }

    public struct ARRaycastHit
    {
        public Pose pose { get; }
        internal ARRaycastHit(Pose pose) { this.pose = pose; }
    }

    public class ARRaycastManager : MonoBehaviour
    {
        static readonly Plane floor = new Plane(Vector3.up, Vector3.zero);

        // Fills hitResults anew with the plane hit under the screen point, if the plane types are asked for.
        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypes = TrackableType.AllTypes)
        {
            hitResults.Clear();
            var camera = Camera.main;
            if (camera == null || (trackableTypes & TrackableType.Planes) == 0) return false;
            Ray ray = camera.ScreenPointToRay(screenPoint);
            if (!floor.Raycast(ray, out float distance)) return false;
            hitResults.Add(new ARRaycastHit(new Pose(ray.GetPoint(distance), Quaternion.identity)));
            return true;
        }
    }

    public class ARTrackedObject : MonoBehaviour
    {
        public XRReferenceObject referenceObject { get; internal set; }
    }

    public struct ARTrackedObjectsChangedEventArgs
    {
        public List<ARTrackedObject> added { get; }
        public List<ARTrackedObject> updated { get; }

        public ARTrackedObjectsChangedEventArgs(List<ARTrackedObject> added, List<ARTrackedObject> updated) { this.added = added; this.updated = updated; }
    }

    public class ARTrackedObjectManager : MonoBehaviour
    {
        public event Action<ARTrackedObjectsChangedEventArgs> trackedObjectsChanged;

        // For tests and the start: the device recognises the named reference object at the given pose.
        public ARTrackedObject AddTrackedObject(string referenceObjectName, Pose pose)
        {
            var go = new GameObject("Trackable " + referenceObjectName);
            go.transform.SetPositionAndRotation(pose.position, pose.rotation);
            var tracked = go.AddComponent<ARTrackedObject>();
            tracked.referenceObject = new XRReferenceObject(referenceObjectName);
            trackedObjectsChanged?.Invoke(new ARTrackedObjectsChangedEventArgs(new List<ARTrackedObject> { tracked }, new List<ARTrackedObject>()));
            return tracked;
        }
    }

    // This machine has no AR camera: there is no camera subsystem and no configuration to choose.
    public class ARCameraManager : MonoBehaviour
    {
        public XRCameraSubsystem subsystem => null;
        public XRCameraConfiguration? currentConfiguration { get; set; }
        public NativeArray<XRCameraConfiguration> GetConfigurations(Allocator allocator) => new NativeArray<XRCameraConfiguration>(0, allocator);
    }
}

namespace UnityEngine.XR.ARSubsystems
{
    public enum TrackableType { None = 0, PlaneWithinPolygon = 1, PlaneWithinBounds = 2, PlaneWithinInfinity = 4, PlaneEstimated = 8, Planes = 15, FeaturePoint = 16, Image = 32, Face = 64, AllTypes = -1 }

    public struct XRReferenceObject
    {
        public string name { get; }
        public XRReferenceObject(string name) { this.name = name; }
    }

    public struct XRCameraConfiguration
    {
        public int width { get; set; }
        public int height { get; set; }
        public int? framerate { get; set; }
    }

    public class XRCameraSubsystem
    {
        public bool running { get; internal set; }
    }
}
