/*
 * Orbits the camera around one of two targets, each with its own base yaw and distance: target 0
 * uses cameraRotY, targetArObject and faktorFuerDistanz, and any other value uses the "2" set.
 * cameraRotYGemeinsam holds the active base yaw, which Start chooses and KameraInAusgangsposition
 * swaps along with target. Each physics step with a touch count other than 2 looks up both
 * joysticks again, rotates and places the camera, then pans the camera itself.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public class Camera3DBewegungBeleuchtungswandKopie : MonoBehaviour
{
    /// <summary>
    /// This is the base yaw of the active target and is added after smoothing.
    /// </summary>
    private float cameraRotYGemeinsam;

    public float rotationSensitivity = 2;

    [Header("Min 2 und Max 2")]
    public float rotationMin2;
    public float rotationMax2;

    [Header("Rotation der Kamera im Ausgangsstellung")]
    public float cameraRotY2 = 220;

    [Header("Zielobjekt 2 um was sich es sich drehen soll")]
    public Transform targetArObject2;

    [Header("Faktor 2 für die Diztant zwischen AR-Objekt und Kamera")]
    public float faktorFuerDistanz2 = 0.25f;
    [Header("Mit welcher Ansicht fängt man an: 0=Beleuchtungswand, 1 = Golf")]
    public int target;

    protected float Yaxis;
    protected float Xaxis;

    protected float YaxisEntlang;
    protected float XaxisEntlang;
    protected float speed = 5f;
    protected float sensitivity = 0.05f;

    [Header("Min und Max")]
    public float rotationMin;
    public float rotationMax;

    [Header("Rotation der Kamera im Ausgangsstellung")]
    public float cameraRotY = 180;


    [Header("Zielobjekt um was sich es sich drehen soll")]
    public Transform targetArObject;
    protected Vector3 targetRotation;
    protected Vector3 currentVel;

    protected float smoothTime = 0.12f;

    [Header("Faktor für die Diztant zwischen AR-Objekt und Kamera")]
    public float faktorFuerDistanz = 0.25f;

    protected RotationJoystick rotationJoystick;
    protected EntlangLinieJoystick entlangLinieJoystick;

    protected AR3DManager aR3DManager;

    protected LeanTwistRotateAxis verschiebenGO;
    protected GameObject arFirstChild;
    protected float arObjectScaleFaktor;


    // Start is called before the first frame update
    void Start()
    {
        if (target == 0)
        {
            cameraRotYGemeinsam = cameraRotY;
        }
        else
        {
            cameraRotYGemeinsam = cameraRotY2;
        }
        aR3DManager = GameObject.FindFirstObjectByType<AR3DManager>();
        verschiebenGO = GameObject.FindFirstObjectByType<LeanTwistRotateAxis>();

        GameObject arObjectPlaceHolder = GameObject.FindGameObjectWithTag("ARPlaceholder");

        if (arObjectPlaceHolder)
        {
            arFirstChild = arObjectPlaceHolder.transform.GetChild(0).gameObject;

            arObjectScaleFaktor = arFirstChild.transform.localScale.x;
        }

        if (aR3DManager)
        {
            if (aR3DManager.playerData.DreiDCameraPosSetzen == true)
            {
                Yaxis = aR3DManager.playerData.DreiDCameraRotation.y - cameraRotYGemeinsam;
                
                // The stored pitch is compared with rotationMax without a base pitch, so a stored
                // 350 above rotationMax becomes -10.
                if (aR3DManager.playerData.DreiDCameraRotation.x > rotationMax)
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x - 360;
                }
                else
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x;
                }
                aR3DManager.playerData.DreiDCameraPosSetzen = false;
            }
        }

        YaxisEntlang = 0f;
        XaxisEntlang = 0f;
    }

    void FixedUpdate()
    {
        // All movement pauses while exactly two touches are down.
        if (Input.touchCount != 2)
        {
            // The joystick is searched every step, and with none found, rotation and repositioning
            // are skipped and the camera stays where it was.
            rotationJoystick = FindFirstObjectByType<RotationJoystick>();
            if (rotationJoystick)
            {
                Yaxis += rotationJoystick.Horizontal * rotationSensitivity;
                Xaxis -= rotationJoystick.Vertical * rotationSensitivity;

                //Anpassung
                Xaxis = Mathf.Clamp(Xaxis, rotationMin, rotationMax);

                //Sanfte Kamerabewegung
                targetRotation = Vector3.SmoothDamp(targetRotation, new Vector3(Xaxis, Yaxis), ref currentVel, smoothTime);
                // Only the base yaw is added here, so pitch and roll come straight from the
                // smoothed offsets.
                transform.eulerAngles = targetRotation;
                Vector3 leftRot = transform.rotation.eulerAngles;
                leftRot = new Vector3(leftRot.x, leftRot.y + cameraRotYGemeinsam, leftRot.z);
                transform.rotation = Quaternion.Euler(leftRot);

                //Wird immer so ausgerichtet das die Kamera am Zielobjekt ausgerichtet ist
                if (target == 0)
                {
                    // The chosen target decides both the orbit point and the distance.
                    transform.position = targetArObject.position - transform.forward * faktorFuerDistanz;
                }
                else
                {
                    transform.position = targetArObject2.position - transform.forward * faktorFuerDistanz2;
                }
            }


            // The pan values accumulate and are added after the orbit position is set, so with a
            // rotation joystick present they act as a lasting offset: YaxisEntlang -0.5 at speed 5
            // and a 0.02 s step moves the camera 0.05 units down.
            entlangLinieJoystick = FindFirstObjectByType<EntlangLinieJoystick>();
            if (entlangLinieJoystick)
            {
                //vertikal und horizontal Bewegungen
                YaxisEntlang -= entlangLinieJoystick.Vertical * sensitivity;
                XaxisEntlang -= entlangLinieJoystick.Horizontal * sensitivity;
                transform.position += transform.up * YaxisEntlang * speed * Time.deltaTime;
                transform.position += transform.right * XaxisEntlang * speed * Time.deltaTime;
            }

        }
    }

    /// <summary>
    /// This swaps target and base yaw and resets rotation and offsets; the camera position is
    /// recomputed by the next step that finds a rotation joystick.
    /// </summary>
    public void KameraInAusgangsposition()
    {
        if (target == 0)
        {
            target = 1;
            cameraRotYGemeinsam = cameraRotY2;
        }
        else
        {
            target = 0;
            cameraRotYGemeinsam = cameraRotY;
        }

        Vector3 leftRot = new Vector3(0, cameraRotYGemeinsam, 0);
        transform.rotation = Quaternion.Euler(leftRot);
        YaxisEntlang = 0f;
        XaxisEntlang = 0f;
        Yaxis = 0f;
        Xaxis = 0f;

        if (arFirstChild)
        {
            // The first AR child returns to world origin with its stored original scale.
            arFirstChild.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
            arFirstChild.transform.localScale = new Vector3(aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal);
        }
        

    }
}
