/*
 * Switches the scene between an AR mode and a 3D mode. Awake picks the start mode, makes this
 * scene's render pipeline active, records the placed object's original scale and camera field of
 * view in PlayerData, and then calls ActiveAR or Active3D. Those two methods toggle the sphere,
 * main camera, zoom object, AR session objects and Lean Touch components in opposite ways. They
 * also ask whichever canvas manager exists to show or hide the joystick. The PlayerData flags
 * andereSzeneLaden, cameraFoVSetzen and arObjectPosSetzen each take effect once and are then set
 * back to false.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using Unity.XR.CoreUtils;
using Lean.Touch;
using Lean.Common;

public class AR3DManager : MonoBehaviour
{
    [Header("Kugel")]
    public GameObject kugel;

    [Header("3D-Hauptkamera")]
    public GameObject mainCameraObject;

    [Header("Player Data")]
    public PlayerData playerData;

    [Header("AR Plane Prefabs zum Umschalten zwischen AR und 3D")]
    public GameObject[] arPlanePrefabs;

    [Header("Universal Render Pipline für diese szene")]
    public RenderPipelineAsset renderPipelineAsset;

    [Header("Skyboxen für AR und 3D")]
    public Material arSkyboxMaterial;
    public Material d3SkyboxMaterial;

    [Header("Lean Touch+ Komponenten")] 
    public LeanDragTranslate leanDragTranslate;
    public LeanDragTranslateAlong leanDragTranslateAlongVelrenia;
    public LeanTwistRotateAxis leanTwistRotateAxis;
    public LeanConstrainScale leanConstrainScale;
    public LeanPinchScale leanPinchScale;

    [Header("Optional für das Zoom-Gameobject um die ganze Szene zu sklieren")]
    public GameObject zoomGo;

    GameObject arPlaceholder;
    MainCanvasManager mainCanvasManager;
    MainCanvasDozentManager mainCanvasDozentManager;
    /// <summary>
    /// 0 means AR and any other value means 3D; it is set only in Awake and read only by
    /// IstARAktiv.
    /// </summary>
    int ar3DStatusIntern;
    Camera3DBewegung camera3DBewegung;
    Camera3DBewegungBeleuchtungswand camera3DBewegungBeleuchtungswand;


    private void Awake()
    {
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        mainCanvasDozentManager = FindObjectOfType<MainCanvasDozentManager>();
        camera3DBewegung = FindAnyObjectByType<Camera3DBewegung>();
        camera3DBewegungBeleuchtungswand = FindAnyObjectByType<Camera3DBewegungBeleuchtungswand>();

        // For hierarchId 200, dozentModusAr3D 2 selects 3D and any other value selects AR; with
        // another id and no MainCanvasManager, the value stays 0, so AR is used.
        if (playerData.hierarchId == 200)
        {
            if(playerData.dozentModusAr3D == 2)
            {
                ar3DStatusIntern = 1; // 3D
            }
            else
            {
                ar3DStatusIntern = 0; // AR
            }
         }
        else if (mainCanvasManager) {
            ar3DStatusIntern = mainCanvasManager.ar3DStatus;
        }
        // URP lets the quality-level pipeline override the default one, so both are set to make
        // this asset the one that renders.
        GraphicsSettings.defaultRenderPipeline = renderPipelineAsset;
        QualitySettings.renderPipeline = renderPipelineAsset;

        // The first child of the tagged placeholder is treated as the AR object; if no placeholder
        // exists, Awake activates neither mode.
        arPlaceholder = GameObject.FindGameObjectWithTag("ARPlaceholder");

        if (arPlaceholder)
        {
            var ArObjektInSzene = arPlaceholder.transform.GetChild(0).gameObject;

            // Only the x component is kept; the 3D reset applies it to all three axes, so a stored
            // 0.5 becomes (0.5, 0.5, 0.5).
            playerData.arObjectScaleOriginal = ArObjektInSzene.transform.localScale.x;

            if(playerData.andereSzeneLaden == true)
            {
                playerData.arObjectScale = ArObjektInSzene.transform.localScale;
                playerData.andereSzeneLaden = false;
            }

            // Camera3DBewegung takes precedence; if neither camera script exists, the stored
            // original field of view keeps its earlier value.
            if(camera3DBewegung)
            {
                playerData.cameraFieldOfViewOriginal = camera3DBewegung.cameraFieldOfView;
            }
            else if(camera3DBewegungBeleuchtungswand)
            {
                playerData.cameraFieldOfViewOriginal = camera3DBewegungBeleuchtungswand.cameraFieldOfView;
            }


            if (ar3DStatusIntern == 0)
            {
                ActiveAR();
            }
            else
            {
                Active3D();
            }
            
        }
    }

    public void Active3D()
    {
        kugel.SetActive(true);

        // Tears down AR tracking by resetting and destroying the session and destroying the XR
        // origin; ActiveAR recreates them from arPlanePrefabs.
        var arSession = FindObjectOfType<ARSession>();
        if (arSession)
        {
            arSession.Reset();
            Destroy(arSession.gameObject);
        }

        var xr = FindObjectOfType<XROrigin>();
        if (xr)
        {
            Destroy(xr.gameObject);
        }

        mainCameraObject.SetActive(true);


        if (zoomGo)
        {
            // The field of view is set only when a zoom object is assigned: a saved value is used
            // once, otherwise the original value is used.
            if (playerData.cameraFoVSetzen == true)
            {
                mainCameraObject.GetComponent<Camera>().fieldOfView = playerData.cameraFieldOfView;
                playerData.cameraFoVSetzen = false;
            }
            else 
            {
                mainCameraObject.GetComponent<Camera>().fieldOfView = playerData.cameraFieldOfViewOriginal;
            }


            zoomGo.SetActive(true);
        }

        var ArObjektInSzene = arPlaceholder.transform.GetChild(0).gameObject;

        if (arPlaceholder)
        {

            ArObjektInSzene.SetActive(true);

        }


        // A saved pose and scale are restored once; otherwise the object goes to the world origin
        // with identity rotation and the uniform original scale.
        if (playerData.arObjectPosSetzen == true)
        {
            ArObjektInSzene.transform.SetPositionAndRotation(playerData.arObjectPosition, playerData.arObjectRotation);
            ArObjektInSzene.transform.localScale = playerData.arObjectScale;
            playerData.arObjectPosSetzen = false;
        }
        else
        {
            ArObjektInSzene.transform.SetPositionAndRotation(new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            ArObjektInSzene.transform.localScale = new Vector3(playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal);
        }

        
        // In 3D, only plain drag translation stays active; ActiveAR turns on the opposite set of
        // components.
        leanDragTranslateAlongVelrenia.enabled = false;
        leanDragTranslate.enabled = true;
        leanTwistRotateAxis.enabled = false;
        leanConstrainScale.enabled = false;
        leanPinchScale.enabled = false;

        if (mainCanvasManager)
        {
            mainCanvasManager.JoystickAktivieren();
        }
        else if(mainCanvasDozentManager)
        {
            mainCanvasDozentManager.JoystickAktivieren();
        }

    }

    public void ActiveAR()
    {
        kugel.SetActive(false);

        if (arPlaceholder)
        {
            arPlaceholder.transform.GetChild(0).gameObject.SetActive(false);
        }

        // Clears the placed-state flag in PlayerData while the AR object is hidden.
        playerData.arObjektGesetzt = false;

        mainCameraObject.SetActive(false);


        if (zoomGo)
        {
            zoomGo.SetActive(false);
        }


        var arSession = FindObjectOfType<ARSession>();
        // Prefabs are instantiated only when no ARSession exists, so an existing session is not
        // duplicated.
        if (!arSession)
        {
            foreach (GameObject go in arPlanePrefabs)
            {
                Instantiate(go);
            }
        }

        leanDragTranslate.enabled = false;
        leanDragTranslateAlongVelrenia.enabled = true;
        leanTwistRotateAxis.enabled = true;
        leanConstrainScale.enabled = true;
        leanPinchScale.enabled = true;

        if (mainCanvasManager)
        {
            mainCanvasManager.JoystickDeaktivieren();
        }
        else if (mainCanvasDozentManager)
        {
            mainCanvasDozentManager.JoystickDeaktivieren();
        }
    }

    /// <summary>
    /// Reports only the mode chosen in Awake; later calls to Active3D or ActiveAR do not change the
    /// result.
    /// </summary>
    public bool IstARAktiv() // wenn false wird das AR-Objekt noch per Joystick platziert
    {
        if (ar3DStatusIntern == 0)
        { 
            return true;
        }
        return false;
    }


}
