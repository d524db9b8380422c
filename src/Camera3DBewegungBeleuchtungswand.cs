/*
 * Orbits this camera around targetArObject. Right-mouse drag, a two-finger twist and a rotation
 * joystick add to yaw and pitch accumulators, which each physics step smooths and adds to a base
 * rotation before placing the camera at a fixed distance behind its forward axis from the target.
 * A second joystick slides the AR objects root in the camera's up/right plane. Start applies the
 * initial wall or golf layout and restores a saved rotation from AR3DManager's player data.
 * KameraInAusgangsposition resets the view and, when AR is not active, swaps the layout.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public class Camera3DBewegungBeleuchtungswand : MonoBehaviour
{
    [Header("ArObjects GameObject")]
    public GameObject arObjectsGameObject;

    [Header("Position und Rotation des ArObjects")]
    public Vector3 posBeleuchtungswand;
    public Vector3 rotBeleuchtungswand;
    public Vector3 posGolf;
    public Vector3 rotGolf;

    public float cameraFieldOfViewBeleuchtungswand = 40f;
    public float cameraFieldOfViewGolf = 40f;

    /// <summary>
    /// This joystick rotation multiplier applies on touch platforms and is replaced by
    /// rotationSensitivityPCMac when the PlayerPrefs "OS" value is "windows" or "mac".
    /// </summary>
    private float rotationSensitivity = 2;
    private float rotationSensitivityPCMac = 0.4f;
    private float rotationSensitivityFinger = 1f;
    private float rotationSensitivityFinger3D = 0.4f;
    /// <summary>
    /// These are right-mouse drag multipliers: "windows" uses 1.5 and "mac" uses 3.
    /// </summary>
    private float rotationSensitivityMausRechtsMac = 3;
    private float rotationSensitivityMausRechtsWin = 1.5f;

    [Header("Mit welcher Ansicht fängt man an: 0=Beleuchtungswand, 1 = Golf")]
    public int target;

    /// <summary>
    /// Pitch (Xaxis) and yaw (Yaxis) in degrees are offsets from cameraRotX/cameraRotY, and only
    /// Xaxis is clamped to rotationMin..rotationMax, so yaw can grow without limit.
    /// </summary>
    protected float Yaxis;
    protected float Xaxis;

    /// <summary>
    /// These pan amounts come from the line joystick and are overwritten each step while it is held
    /// rather than accumulated.
    /// </summary>
    protected float YaxisEntlang;
    protected float XaxisEntlang;
    protected float speed = 1f;
    protected float sensitivity = 0.05f;
    protected float sensitivityPCMac = 0.015f;

    [Header("Min und Max")]
    public float rotationMin;
    public float rotationMax;

    [Header("Rotation der Kamera im Ausgangsstellung")]
    public float cameraRotY = 180;
    public float cameraRotX;
    public float cameraRotZ;

    [Header("Kamera Field of View im Ausgangsstellung")]
    public float cameraFieldOfView = 40;

    [Header("Zielobjekt um was sich es sich drehen soll")]
    public Transform targetArObject;
    /// <summary>
    /// targetRotation follows (Xaxis, Yaxis) through SmoothDamp, and currentVel carries
    /// SmoothDamp's velocity between steps, so both must persist across frames.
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
    private float gradFingerOld;
    public LeanFingerFilter Use = new LeanFingerFilter(true);


    // Start is called before the first frame update
    void Start()
    {
        MainCanvasManager mainCanvasManager = GameObject.FindAnyObjectByType<MainCanvasManager>();

        rotationJoystick = FindObjectOfType<RotationJoystick>();
        entlangLinieJoystick = FindObjectOfType<EntlangLinieJoystick>();

        // The initial layout is applied only when ar3DStatus is 1: target 0 selects the wall
        // position, rotation and FOV, and any other value selects the golf set.
        if (mainCanvasManager.ar3DStatus == 1)
        {
            if (target == 0)
            {
                PositionArObjectAendern(posBeleuchtungswand, rotBeleuchtungswand, cameraFieldOfViewBeleuchtungswand);

            }
            else
            {
                PositionArObjectAendern(posGolf, rotGolf, cameraFieldOfViewGolf);
            }
        }

        aR3DManager = GameObject.FindObjectOfType<AR3DManager>();
        verschiebenGO = GameObject.FindObjectOfType<LeanTwistRotateAxis>();

        GameObject arObjectPlaceHolder = GameObject.FindGameObjectWithTag("ARPlaceholder");


        // This expects the placeholder to have at least one child and treats that child's x scale
        // as its uniform scale.
        if (arObjectPlaceHolder)
        {
            arFirstChild = arObjectPlaceHolder.transform.GetChild(0).gameObject;

            arObjectScaleFaktor = arFirstChild.transform.localScale.x;
        }

        if (aR3DManager)
        {
            if (aR3DManager.playerData.DreiDCameraPosSetzen == true)
            {
                // A saved rotation is turned back into offsets once, for example stored y 200 with
                // cameraRotY 180 gives Yaxis 20, and the flag is then cleared so later Starts
                // ignore it.
                Yaxis = aR3DManager.playerData.DreiDCameraRotation.y - cameraRotY;
                // Euler x comes back in 0..360, so a downward tilt reads as, say, 350; less the base pitch,
                // subtracting 360 turns it into -10 - cameraRotX so the clamp range around zero still applies.
                if(aR3DManager.playerData.DreiDCameraRotation.x - cameraRotX > rotationMax)
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x - 360 - cameraRotX;
                }   
                else
                {
                    Xaxis = aR3DManager.playerData.DreiDCameraRotation.x - cameraRotX;
                }
                aR3DManager.playerData.DreiDCameraPosSetzen = false;
            }
        }

        YaxisEntlang = 0f;
        XaxisEntlang = 0f;
    }

    void FixedUpdate()
    {

        //mouse right key 
        var shouldAllowMouse3DRotation = false;
        // Mouse rotation is offered only when PlayerPrefs "OS" is "windows" or "mac", and only
        // while the right button is held.
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            // Mit gedrückter rechter Maustaste kann sich die Kamera bewegen (in unity editor)
            if (Input.GetKey(KeyCode.Mouse1))
            {
                shouldAllowMouse3DRotation = true;
            }
        }

        if (shouldAllowMouse3DRotation)
        {
            float rotationSensitivityTemp;
            if (PlayerPrefs.GetString("OS") == "windows")
            {
                rotationSensitivityTemp = rotationSensitivityMausRechtsWin;
            }
            else
            {
                rotationSensitivityTemp = rotationSensitivityMausRechtsMac;
            }
            // Horizontal mouse motion turns yaw, and vertical motion is subtracted so upward
            // motion lowers the pitch value before the clamp.
            Yaxis += Input.GetAxis("Mouse X") * rotationSensitivityTemp;
            Xaxis -= Input.GetAxis("Mouse Y") * rotationSensitivityTemp;
            Xaxis = Mathf.Clamp(Xaxis, rotationMin, rotationMax);
        }
        //2 insgesamt Finger einer fix auf dem Dreh Joystick der andere macht dann die Rotation
        else if (Input.touchSupported && Input.touchCount > 1 && !Input.GetKey(KeyCode.Mouse1) && !Input.GetKey(KeyCode.Mouse2))
        {
            // Twist runs only with more than one touch and neither right nor middle mouse held,
            // and it changes yaw only.
            var fingers = Use.UpdateAndGetFingers(false);
            Yaxis += LeanGesture.GetTwistDegrees(fingers) * rotationSensitivityFinger3D;
        }

        // Joystick axes act as a rate: each step while held adds Horizontal times 2, or times 0.4
        // on desktop, so Horizontal 0.5 on touch adds 1 degree per step.
        if (rotationJoystick.wurdeGedruckt == true)
        {
            //Nach Links rechts über dem Joystick fahren zum rotieren
            float rotationSensitivityTemp = rotationSensitivity;
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                rotationSensitivityTemp = rotationSensitivityPCMac;
            }

            Yaxis += rotationJoystick.Horizontal * rotationSensitivityTemp;
            Xaxis -= rotationJoystick.Vertical * rotationSensitivityTemp;
            Xaxis = Mathf.Clamp(Xaxis, rotationMin, rotationMax);
        }

        //Sanfte Kamerabewegung
        targetRotation = Vector3.SmoothDamp(targetRotation, new Vector3(Xaxis, Yaxis), ref currentVel, smoothTime);
        // Writing eulerAngles and reading the rotation back yields normalized angles, to which the
        // base rotation is added, so Yaxis 20 with cameraRotY 180 faces yaw 200.
        transform.eulerAngles = targetRotation;

        Vector3 leftRot = transform.rotation.eulerAngles;
        leftRot = new Vector3(leftRot.x + cameraRotX, leftRot.y + cameraRotY, leftRot.z + cameraRotZ);
        transform.rotation = Quaternion.Euler(leftRot);

        //Wird immer so ausgerichtet das die Kamera am Zielobjekt ausgerichtet ist
        transform.position = targetArObject.position - transform.forward * faktorFuerDistanz;



        // The AR objects root moves, not the camera: Vertical 1 on touch moves it 1 × 0.05 × 0.06
        // = 0.003 units along camera up per step.
        if (entlangLinieJoystick.wurdeGedruckt == true)
        {
            // vertikal und horizontal Bewegungen werden gespeichert
            float sensitivityTemp = sensitivity;
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                sensitivityTemp = sensitivityPCMac;
            }
            YaxisEntlang = entlangLinieJoystick.Vertical * sensitivityTemp;
            XaxisEntlang = entlangLinieJoystick.Horizontal * sensitivityTemp;

            Vector3 oben = transform.up * YaxisEntlang * 0.06f;
            Vector3 rechts = transform.right * XaxisEntlang * 0.06f;

            arObjectsGameObject.transform.position += oben + rechts;

        }

        // LeanDragTranslate is off only while both joysticks are held at once, and the checks
        // avoid rewriting the flag each step; unlike Start, this requires aR3DManager to exist.
        if (rotationJoystick.wurdeGedruckt == true && entlangLinieJoystick.wurdeGedruckt == true)
        {
            if (aR3DManager.leanDragTranslate.enabled == true){
                aR3DManager.leanDragTranslate.enabled = false;
            }
        }
        else
        {
            if (aR3DManager.leanDragTranslate.enabled == false)
            {
                aR3DManager.leanDragTranslate.enabled = true;
            }
        }

    }

    /// <summary>
    /// This restores the stored FOV, clears rotation and all offsets, and puts the first AR child
    /// at the origin with its stored scale. When AR is not active, it then flips target and applies
    /// the other layout, whose FOV replaces the one just restored.
    /// </summary>
    public void KameraInAusgangsposition()
    {
        aR3DManager.mainCameraObject.GetComponent<Camera>().fieldOfView = aR3DManager.playerData.cameraFieldOfViewOriginal;

        Vector3 leftRot = new Vector3(0, 0, 0);
        this.transform.rotation = Quaternion.Euler(leftRot);
        YaxisEntlang = 0f;
        XaxisEntlang = 0f;
        Yaxis = 0f;
        Xaxis = 0f;

        if (arFirstChild)
        {
            arFirstChild.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
            arFirstChild.transform.localScale = new Vector3(aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal, aR3DManager.playerData.arObjectScaleOriginal);
        }


        if(aR3DManager.IstARAktiv() == false)
        {
            //Wenn man die Ansicht wechselt sollen die Modelle an der richtigen Position sein
            
            if (target == 0)
            {
                target = 1;
                PositionArObjectAendern(posGolf, rotGolf, cameraFieldOfViewGolf);
                
            }
            else
            {
                target = 0;
                PositionArObjectAendern(posBeleuchtungswand, rotBeleuchtungswand, cameraFieldOfViewBeleuchtungswand);
            }
        }
    }

    /// <summary>
    /// This places the AR objects root in world space and sets the FOV of the Camera on this
    /// object, so a Camera component must be present here.
    /// </summary>
    private void PositionArObjectAendern(Vector3 position, Vector3 rotation, float fieldOfView)
    {
        arObjectsGameObject.transform.position = position;
        arObjectsGameObject.transform.rotation = Quaternion.Euler(rotation);

        transform.GetComponent<Camera>().fieldOfView = fieldOfView;
    }
}
