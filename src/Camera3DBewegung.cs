/*
 * Orbits the camera around targetArObject. Each physics step adds yaw (Yaxis) and pitch (Xaxis)
 * from three sources: a right-mouse drag on windows or mac, a two-finger twist on touch, and the
 * rotation joystick. The angles are smoothed with SmoothDamp, the base angles cameraRotX/Y/Z are
 * added, and the camera is placed faktorFuerDistanz units back from the target along its forward
 * axis. A second joystick shifts arObjectsGameObject in the camera's up/right plane. Start
 * restores a rotation saved in AR3DManager's playerData, and KameraInAusgangsposition resets the
 * view.
 */
using Lean.Touch;
using System.Collections.Generic;
using UnityEngine;

public class Camera3DBewegung : MonoBehaviour
{
    [Header("ArObjects GameObject")]
    // SideMenu GameObjects und Side Action Setting
    public GameObject arObjectsGameObject;

    /// <summary>
    /// Accumulated pitch (Xaxis) and yaw (Yaxis) in degrees, relative to the base angles; only the
    /// pitch is clamped.
    /// </summary>
    protected float Yaxis;
    protected float Xaxis;
    /// <summary>
    /// Per-step joystick offsets: they are recomputed, not accumulated, on each step the joystick
    /// is held.
    /// </summary>
    protected float YaxisEntlang;
    protected float XaxisEntlang;

    [Header("Min und Max")]
    public float rotationMin;
    /// <summary>
    /// Bounds for Xaxis on every input path; Start also uses rotationMax to detect wrapped Euler
    /// pitch.
    /// </summary>
    public float rotationMax;


    [Header("Rotation der Kamera im Ausgangsstellung")]
    public float cameraRotX;
    public float cameraRotZ;

    public float rotationSensitivity = 2;
    /// <summary>
    /// Replaces rotationSensitivity for the joystick when the "OS" pref is windows or mac.
    /// </summary>
    private float rotationSensitivityPCMac = 0.4f;
    public float rotationSensitivityFinger = 1f;
    /// <summary>
    /// Turns twist degrees into yaw, e.g. a 10° twist adds 4° of yaw.
    /// </summary>
    private float rotationSensitivityFinger3D = 0.4f;

    /// <summary>
    /// Right-drag multipliers: windows uses 1.5, and mac uses 3.
    /// </summary>
    private float rotationSensitivityMausRechtsMac = 3f;
    private float rotationSensitivityMausRechtsWin = 1.5f;


    [Header("Zielobjekt um was sich es sich drehen soll")]
    public Transform targetArObject;

    protected float speed = 1.0f;
    protected float sensitivity = 0.05f;
    protected float sensitivityPCMac = 0.015f;

    /// <summary>
    /// Added after smoothing; Start subtracts it from the saved yaw so the restored view matches.
    /// </summary>
    public float cameraRotY = 180f;

    [Header("Kamera Field of View im Ausgangsstellung")]
    public float cameraFieldOfView = 40f;

    /// <summary>
    /// targetRotation trails (Xaxis, Yaxis); currentVel is SmoothDamp's velocity state and must
    /// persist between steps.
    /// </summary>
    protected Vector3 targetRotation;
    protected Vector3 currentVel;

    protected float smoothTime = 0.12f;

    [Header("Faktor für die Diztant zwischen AR-Objekt und Kamera")]
    public float faktorFuerDistanz = 0.25f;

    public RotationJoystick rotationJoystick;
    public EntlangLinieJoystick entlangLinieJoystick;

    protected AR3DManager aR3DManager;

    protected LeanTwistRotateAxis verschiebenGO;

    protected GameObject arFirstChild;
    protected float arObjectScaleFaktor;

    public LeanFingerFilter Use = new LeanFingerFilter(true);
    private float gradFingerOld = 0;
    private Vector2 movementEntlang;
    private int speedEntlang = 2;

    public Rigidbody rigidbodyARObject;
    private Vector2 mousePos;

    public Camera cam;

    private void Start()
    {
        // FixedUpdate reads the two joysticks and aR3DManager on every step, so they are expected
        // to exist in the scene.
        aR3DManager = FindObjectOfType<AR3DManager>();
        rotationJoystick = FindObjectOfType<RotationJoystick>();
        entlangLinieJoystick = FindObjectOfType<EntlangLinieJoystick>();
        verschiebenGO = FindObjectOfType<LeanTwistRotateAxis>();

        GameObject tmpAR3DLernmodul = GameObject.FindGameObjectWithTag("ARPlaceholder");
        if (tmpAR3DLernmodul)
        {
            // Set only if a tagged placeholder exists; KameraInAusgangsposition resets this child.
            arFirstChild = tmpAR3DLernmodul.transform.GetChild(0).gameObject;
            arObjectScaleFaktor = arFirstChild.transform.localScale.x;
        }

        // Bei aktivem Hilfs-Layer wird die Ausgangsstellung voriegen Farmes nicht ausgeführt werden (nur bei Aufruf der Funktion)
        // Die Ausgangsstellung muss angezeigt, trotzdem die Hilfe-Layer aktiv ist
        if (aR3DManager)
        {
            if (aR3DManager.playerData.DreiDCameraPosSetzen)
            {
                // With cameraRotY 180, a saved yaw of 200 gives Yaxis 20.
                Yaxis = aR3DManager.playerData.DreiDCameraRotation.y - cameraRotY;
                // Euler x is in the range 0 to 360. Less the base pitch, a value above rotationMax
                // stands for a negative pitch, so 350 turns into -10 - cameraRotX.
                if (aR3DManager.playerData.DreiDCameraRotation.x - cameraRotX > rotationMax)
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x - 360f - cameraRotX;
                }
                else
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x - cameraRotX;
                }
                // Clearing the flag limits the restore to once per request.
                aR3DManager.playerData.DreiDCameraPosSetzen = false;
            }
        }

        YaxisEntlang = 0;
        XaxisEntlang = 0;
    }

    private void FixedUpdate()
    {
        // The right mouse button counts only when the "OS" pref is windows or mac.
        bool rechteMaustaste = false;

        // In Windows-Umgebung ist es möglich die Kamera mit die rechteMaustaste zu verchieben (Pan)
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            if (Input.GetKey(KeyCode.Mouse1))
            {
                rechteMaustaste = true;
            }
        }

        // Schwenk-Geste mit rechter Maustaste (Pan)
        if (rechteMaustaste)
        {
            float tmpRotationSensitivityMausRechts = 0f;

            if (PlayerPrefs.GetString("OS") == "windows")
            {
                tmpRotationSensitivityMausRechts = rotationSensitivityMausRechtsWin;
            }
            else
            {
                tmpRotationSensitivityMausRechts = rotationSensitivityMausRechtsMac;
            }

            Yaxis += Input.GetAxis("Mouse X") * tmpRotationSensitivityMausRechts;
            Xaxis -= Input.GetAxis("Mouse Y") * tmpRotationSensitivityMausRechts;
            // Clamping after each change keeps the pitch within bounds.
            Xaxis = Mathf.Clamp(Xaxis, rotationMin, rotationMax);
        }
        else if (Input.touchSupported && Input.touchCount > 1 && !Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2))
        {         
            List<LeanFinger> tmpFingers = Use.UpdateAndGetFingers(false);
             Yaxis += LeanGesture.GetTwistDegrees(tmpFingers) * rotationSensitivityFinger3D;
        }


        // Horizontal adds yaw and Vertical subtracts pitch, e.g. a full deflection on PC moves
        // 0.4° per step.
        if (rotationJoystick.wurdeGedruckt)
        {
            float tmpRotationSensitivity = rotationSensitivity;
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                tmpRotationSensitivity = rotationSensitivityPCMac;
            }

             Yaxis += rotationJoystick.Horizontal * tmpRotationSensitivity;
             Xaxis -= rotationJoystick.Vertical * tmpRotationSensitivity;
             Xaxis = Mathf.Clamp(Xaxis, rotationMin, rotationMax);
        }

        // Glides from the previous smoothed value toward (Xaxis, Yaxis, 0), so roll stays 0 before
        // the base angles are added.
        targetRotation = Vector3.SmoothDamp(targetRotation, new Vector3(Xaxis, Yaxis), ref currentVel, smoothTime);
        transform.eulerAngles = targetRotation;

        // Reading the angles back gives 0–360 values; the base angles are then added, e.g.
        // smoothed yaw 20 plus 180 gives 200.
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation = new Vector3(rotation.x + cameraRotX, rotation.y + cameraRotY, rotation.z + cameraRotZ);
        transform.rotation = Quaternion.Euler(rotation);

        // Must follow the rotation so forward already points along the new view.
        transform.position = targetArObject.position - (transform.forward * faktorFuerDistanz);

        if (entlangLinieJoystick.wurdeGedruckt)
        {

            float tmpEntlangLinieSensitivity = sensitivity;
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                tmpEntlangLinieSensitivity = sensitivityPCMac;
            }

            // On PC, a full Vertical deflection moves the objects 0.015 × 0.06 = 0.0009 units
            // along camera up per step.
            YaxisEntlang = entlangLinieJoystick.Vertical * tmpEntlangLinieSensitivity;
             XaxisEntlang = entlangLinieJoystick.Horizontal * tmpEntlangLinieSensitivity;
            Vector3 verOben = transform.up * YaxisEntlang * 0.06f;
            Vector3 horRechts = transform.right * XaxisEntlang * 0.06f;
            arObjectsGameObject.transform.position += verOben + horRechts;
        }



        // While both joysticks are held, drag-translate is off; releasing either turns it back on.
        // If both are held and it is already off, neither branch runs.
        if (rotationJoystick.wurdeGedruckt && entlangLinieJoystick.wurdeGedruckt && aR3DManager.leanDragTranslate.enabled)
        {
            aR3DManager.leanDragTranslate.enabled = false;
            return;
        }
        else if (!rotationJoystick.wurdeGedruckt || !entlangLinieJoystick.wurdeGedruckt)
        {
            if (!aR3DManager.leanDragTranslate.enabled)
            {
                aR3DManager.leanDragTranslate.enabled = true;
            }
        }
    }

    /// <summary>
    /// targetRotation is not reset, so on the next steps SmoothDamp glides from the old angles back
    /// to the base view.
    /// </summary>
    public void KameraInAusgangsposition()
    {
        aR3DManager.mainCameraObject.GetComponent<Camera>().fieldOfView = aR3DManager.playerData.cameraFieldOfViewOriginal;
        Vector3 rotation = new Vector3(0, 0, 0);
        transform.rotation = Quaternion.Euler(rotation);

        YaxisEntlang = 0;
        XaxisEntlang = 0;
        Yaxis = 0;
        Xaxis = 0;

        if (arFirstChild)
        {
            // The child goes to the world origin with identity rotation, at a uniform scale taken
            // from playerData.
            arFirstChild.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);

            arFirstChild.transform.localScale = new Vector3(aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal);
        }
    }

}
