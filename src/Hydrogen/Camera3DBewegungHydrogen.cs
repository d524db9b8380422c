using UnityEngine;

namespace Hydrogen
{
    /// <summary>
    /// The 3D camera of the hydrogen lesson: Camera3DBewegung, and the drive to the camera position of a
    /// lesson sequence (its view angles, field of view and pivot).
    /// </summary>
    public class Camera3DBewegungHydrogen : Camera3DBewegung
    {
        public void ZurPositionFahren(KameraPositionNeu kameraPositionNeu)
        {
            KameraInAusgangsposition();

            // The view angles of the sequence become the base angles the camera turns about.
            cameraRotX = kameraPositionNeu.rotation.x;
            cameraRotY = kameraPositionNeu.rotation.y;
            cameraRotZ = kameraPositionNeu.rotation.z;
            cam.fieldOfView = kameraPositionNeu.cameraOfField;

            if (kameraPositionNeu.cameraDrehpunkt)
            {
                transform.position = kameraPositionNeu.cameraDrehpunkt.position;
            }
        }
    }
}
