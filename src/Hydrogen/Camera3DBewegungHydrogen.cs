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

            // The camera turns about the sequence's pivot at the sequence's distance.
            if (kameraPositionNeu.cameraDrehpunkt)
            {
                targetArObject = kameraPositionNeu.cameraDrehpunkt;
                faktorFuerDistanz = kameraPositionNeu.cameraDistanz;
                transform.position = targetArObject.position - transform.forward * faktorFuerDistanz;
            }
        }
    }
}
