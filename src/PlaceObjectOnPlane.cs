/*
 * Places the first child of the object tagged ARPlaceholder in the AR world and keeps the placed
 * state in PlayerData. Update either restores an object that is placed but inactive, optionally
 * from a saved pose, or waits for a tap on a plane and sets the object at the screen-centre hit. A
 * marker prefab is spawned after a delay and destroyed once the object is set. SetObjectNew clears
 * the state, resets the AR session and reloads the location scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using UnityEngine.SceneManagement;

public class PlaceObjectOnPlane : MonoBehaviour
{
    // Objektplatzierung ab Standort,

    [SerializeField]
    private GameObject visualPlaceObject;

    /// <summary>
    /// Taken from this GameObject in Awake, so the same object must carry an ARRaycastManager.
    /// </summary>
    private ARRaycastManager aRRaycastManager;

    [SerializeField]
    private PlayerData playerData;


    public Pose hitPose;
   
    

    public CanvasPlatzieren canvasPlatzieren;

    private Camera camera;

    private void Awake()
    {
        aRRaycastManager = GetComponent<ARRaycastManager>();
    }

    void Start()
    {

        camera = Camera.main;
        
        CanvasPlatzierenErstellen();

        
    }

    bool TryGetTouchPosition(out Vector2 touchPosition)
    {
        if (Input.touchCount > 0)
        {
            touchPosition = Input.GetTouch(0).position;
            return true;
        }

        touchPosition = default;
        return false;
    }


   

    /// <summary>
    /// Static buffer for the tap raycast, shared by all instances; only the success of that raycast
    /// is used, not the hits it holds.
    /// </summary>
    private static List<ARRaycastHit> hits = new List<ARRaycastHit>();
    /// <summary>
    /// PlayerData.arObjektGesetzt is set alongside this flag, and either one alone can trigger the
    /// restore branch in Update.
    /// </summary>
    private bool setObjectOnWorld = false;


    void Update()
    {
        GameObject objectParentParent = GameObject.FindGameObjectWithTag("ARPlaceholder");

        if (objectParentParent)
        {
            // Objekt wird gesetzt

            GameObject objectParent = objectParentParent.transform.GetChild(0).gameObject;

            // The restore branch runs when either flag says the object is placed while its parent
            // is inactive, and it reactivates the parent.
            if (setObjectOnWorld == true && objectParent.activeInHierarchy == false || playerData.arObjektGesetzt == true && objectParent.activeInHierarchy == false)
            {
                setObjectOnWorld = true;
                playerData.arObjektGesetzt = true;

                objectParent.SetActive(true);

                if (objectParent)
                {

                    // A saved pose is applied once and its flag cleared, so later restores keep
                    // the current transform.
                    if (playerData.arObjectPosSetzen == true)
                    {
                        objectParent.transform.SetPositionAndRotation(playerData.arObjectPosition, playerData.arObjectRotation);

                        if (SceneManager.GetActiveScene().name != "hydrogen")
                        {
                            Vector3 worldUp = Vector3.up;
                            // Cross(up, Cross(up, forward)) is the camera's horizontal forward
                            // negated, so the object faces the camera and stays upright. Example:
                            // forward (0, -0.5, 0.87) gives (0, 0, -0.87).
                            objectParent.transform.rotation = Quaternion.LookRotation(
                                Vector3.Cross(worldUp, Vector3.Cross(worldUp, camera.transform.forward)),
                                worldUp
                            );
                        }

                        objectParent.transform.localScale = playerData.arObjectScale;

                        playerData.arObjectPosSetzen = false;
                    }
                    
                }


                CanvasPlatzierenLoeschen();
            }
            else if (Input.touchCount > 0 && setObjectOnWorld == false)
            {
                Touch touch = Input.GetTouch(0);

                // The tap must begin on a plane inside its detected boundary, but the object goes
                // to the screen-centre hit against any trackable type.
                if (touch.phase == TouchPhase.Began &&
                    aRRaycastManager.Raycast(touch.position, hits, TrackableType.PlaneWithinPolygon))
                {

                    List<ARRaycastHit> arHit = new List<ARRaycastHit>();
                    aRRaycastManager.Raycast(new Vector2(Screen.width / 2, Screen.height / 2), arHit, TrackableType.AllTypes);

                    // A tap on a plane while the centre hits nothing places nothing.
                    if (arHit.Count == 0) return;
                    this.hitPose = arHit[0].pose;

                    objectParent.SetActive(true);
                    objectParent.transform.SetPositionAndRotation(hitPose.position, hitPose.rotation);
                    

                    // Damit er das ObjektParent bei set an die Rotation der Kamera haltet.
                    Vector3 worldUp = Vector3.up;
                    objectParent.transform.rotation = Quaternion.LookRotation(
                        Vector3.Cross(worldUp, Vector3.Cross(worldUp, camera.transform.forward)),
                        worldUp
                    );

                    // A fresh placement ignores the saved scale and always uses the uniform
                    // original scale.
                    objectParent.transform.localScale = new Vector3(playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal);

                    if (SceneManager.GetActiveScene().name == "hydrogen")
                    {
                        // In the hydrogen scene a 220 degree yaw follows the camera-facing turn,
                        // whereas the restore branch skips the camera turn there.
                        objectParent.transform.Rotate(0, 220, 0);
                    }

                    // Status auf objeckt gesetzt.
                    setObjectOnWorld = true;
                    playerData.arObjektGesetzt = true;

                    // Canvas Visual platzieren löschen
                    CanvasPlatzierenLoeschen();
                }

            }
        }
    }


    #region SetObject, CanvasPlatzieren All, Start Loading, CanvasPlatzieren reset, Destroy

    public void SetObjectNew()
    {
        // Resetting the session discards tracked planes, so a new tap is needed after the reload.
        ARSession aRSession = FindFirstObjectByType<ARSession>();
        if (aRSession) aRSession.Reset();


        CanvasPlatzierenErstellen();


        GameObject objektParentParentNeu = GameObject.FindGameObjectWithTag("ARPlaceholder");

        GameObject objektParentNeu = objektParentParentNeu.transform.GetChild(0).gameObject;

        // The parent is parked at the origin with the original scale and hidden, and both flags
        // are cleared, so only a new tap places it again.
        objektParentNeu.transform.SetPositionAndRotation(new Vector3(0,0,0), Quaternion.identity);
        objektParentNeu.transform.localScale = new Vector3(playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal, playerData.arObjectScaleOriginal);

        objektParentNeu.SetActive(false);

        
        setObjectOnWorld = false;
        playerData.arObjektGesetzt = false;

        DozentenManager dozentenManager = FindFirstObjectByType<DozentenManager>();

        MainCanvasDozentManager mainCanvasDozentManager = FindFirstObjectByType<MainCanvasDozentManager>();

        // DozentenManager is preferred; if neither manager exists, no scene is loaded.
        if(dozentenManager)
        {
            dozentenManager.LoadNewScene(playerData.standortMarker, "", playerData.standortSzene);
        }
        else if (mainCanvasDozentManager)
        {
            mainCanvasDozentManager.LoadNewScene(playerData.standortMarker, "", playerData.standortSzene);

        }

    }

    void CanvasPlatzierenErstellen()
    {
        StopCoroutine(CanvasPlatzierenErstellenVerzoegert());
        StartCoroutine(CanvasPlatzierenErstellenVerzoegert());
    }

    public IEnumerator CanvasPlatzierenErstellenVerzoegert()
    {
        yield return new WaitForSeconds(1);

        // After one second, a marker is spawned only if canvasPlatzieren is assigned and the
        // visualPlaceObject reference is inactive in the hierarchy.
        if(canvasPlatzieren && visualPlaceObject.activeInHierarchy == false)
        {
            Instantiate(visualPlaceObject);
        }

        yield return null;
    }

    void CanvasPlatzierenLoeschen()
    {
        CanvasPlatzieren canvasPlatzieren = FindFirstObjectByType<CanvasPlatzieren>();


        // Platzierung eine UI Canvus
        VisualARObjectDummy dummy = FindFirstObjectByType<VisualARObjectDummy>();
        if (dummy)
        {
            GameObject.Destroy(dummy.gameObject);
        }
    }

    void OnDestroy()
    {
        CanvasPlatzierenLoeschen();
    }

    #endregion
}
