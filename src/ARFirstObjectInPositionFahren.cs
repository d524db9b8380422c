/*
 * Moves and turns this object smoothly toward a target pose after ZurPositionFahren is called.
 * That method stores the target position and rotation and raises a flag. While the flag is set,
 * FixedUpdate covers a fraction of the remaining distance and angle with Lerp and Slerp, and it
 * clears the flag once the position equals the target.
 */
using UnityEngine;

public class ARFirstObjectInPositionFahren : MonoBehaviour
{

    /// <summary>
    /// This start value is never used for movement, because the flag starts false and
    /// ZurPositionFahren always replaces it first.
    /// </summary>
    private Vector3 targetPositionZurPosFahren = new Vector3(-0.98f, -1.24f, 1.5f);

    private float speedZurPosFahren = 10; // Geschwindigkeit der Bewegung
    private float rotationSpeedZurPosFahren = 10; // Geschwindigkeit der Rotation
    private bool zurPositionFahrenAktivieren = false;
    Quaternion targetRotationZurPosFahren;


    void Start()
    {
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so with speed 10 and a 0.02 s
    /// step each call covers 20% of the remaining gap and the gap shrinks geometrically.
    /// </summary>
    void FixedUpdate()
    {

        // Überprüfe, ob das Fahren aktiviert ist
        if (zurPositionFahrenAktivieren && targetPositionZurPosFahren != this.transform.position)
        {
            // Position interpolieren
            transform.position = Vector3.Lerp(transform.position, targetPositionZurPosFahren, speedZurPosFahren * Time.deltaTime);

            // Rotation interpolieren
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotationZurPosFahren, rotationSpeedZurPosFahren * Time.deltaTime);

            // Prüfe, ob die Position erreicht wurde
            if (targetPositionZurPosFahren == this.transform.position)
            {
                // Vector3 == in Unity allows a tiny difference, so the flag clears once the gap
                // becomes negligible; the rotation is not checked here.
                zurPositionFahrenAktivieren = false;
            }
        }
    }

    public void ZurPositionFahren(Vector3 pos, Quaternion rot)
    {
        targetPositionZurPosFahren = pos;
        targetRotationZurPosFahren = rot;
        zurPositionFahrenAktivieren = true;
    }
}
