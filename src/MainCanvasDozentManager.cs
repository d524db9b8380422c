/*
 * Keeps the lecturer canvas alive across scene loads and uses PlayerData as shared state. On start
 * it loads the stored location scene, or the jump target when none is stored. It also restores the
 * AR or 3D mode from dozentModusAr3D, where 2 means 3D and any other value means AR. Jumping to a
 * marker first saves the placed AR object's local transform and the 3D camera pose into
 * PlayerData, then loads the marker's scene. Switching mode writes the new mode and reloads the
 * location scene. Going back to the dashboard tears down the AR session objects and the listed
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.XR.ARFoundation;

public class MainCanvasDozentManager : MonoBehaviour
{
    /// <summary>
    /// Destroyed in ZuruckZumDozentenDashboard, because they would otherwise outlive the scene
    /// change just as this canvas does.
    /// </summary>
    public GameObject[] destroyBeimAusloggen;

    [Header("AR Plane Prefabs zum Umschalten zwischen AR und 3D")]
    public Button ar3DSwitchButton;    
    public Sprite arSwitchImage;
    public Sprite d3SwitchImage;
	
    /// <summary>
    /// Mirrors playerData.dozentModusAr3D: 1 there means 0 here, and 2 there means 1 here. Start
    /// and both switch methods keep the two in step.
    /// </summary>
    public int ar3DStatus; //0:= AR / 1:= 3D

    [Header("Joystick für 3D")]
    public GameObject joystickGo;

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;
    
    //Awake
    private void Awake()
    {
        // Needed so this manager and its button state survive the LoadScene calls it makes itself.
        DontDestroyOnLoad(this.gameObject);
    }
	
	//Start
    private void Start()
    {
        // A stored location scene wins; only an empty one falls back to springeZuScene.
        if (playerData.standortSzene != "")
        {
            //Start Scene
            LoadNewSceneWithoutMarker(playerData.standortSzene);
        }
        else
        {
            //Start Scene
            LoadNewSceneWithoutMarker(playerData.springeZuScene);
        }        

        //Abfrage ob im 3D oder AR Modus gestartet wird
        if (playerData.dozentModusAr3D == 2)
        {
            // The button shows the mode you would switch to, so in 3D it shows the AR sprite.
            ar3DSwitchButton.GetComponent<Image>().sprite = arSwitchImage;
            ar3DStatus = 1;
        }
        else
        {
            ar3DSwitchButton.GetComponent<Image>().sprite = d3SwitchImage;
            ar3DStatus = 0;
        }
    }
    
    /// <summary>
    /// Loads by name only and leaves PlayerData untouched, unlike LoadNewScene.
    /// </summary>
    public void LoadNewSceneWithoutMarker(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The target scene becomes both the jump target and the location, so a later AR/3D switch
    /// reloads this scene. markerName is not used here.
    /// </summary>
    public void LoadNewScene(string markerId, string markerName, string markerScene)
    {
        playerData.springeZuScene = markerScene;
        playerData.standortSzene = markerScene;
        playerData.springeZuMarker = markerId;

        //ARObject Position ermitteln
        GameObject arObject = GameObject.FindGameObjectWithTag("ARPlaceholder");
        if (arObject)
        {
            // The pose is read from the placeholder's first child, in local space, so it can be
            // reapplied under the same parent in the next scene.
            GameObject positionGo = arObject.transform.GetChild(0).gameObject;
            if (positionGo)
            {
                playerData.arObjectPosSetzen = true;
                playerData.arObjectPosition = positionGo.transform.localPosition;
                playerData.arObjectRotation = positionGo.transform.localRotation;
                playerData.arObjectScale = positionGo.transform.localScale;

                //Abfrage ob die Position im 3D Modus gesetzt wurde
                if (SceneManager.GetActiveScene().name != markerScene)
                {
                    // Set only when the target differs from the active scene; nothing here resets
                    // it to false.
                    playerData.andereSzeneLaden = true;
                }
                
                //3DCamera Position sichern
                Camera3DBewegung cameraBewegung = FindObjectOfType<Camera3DBewegung>();
                if (cameraBewegung)
                {
                    // The camera pose is saved in world space with its rotation as Euler angles,
                    // and the field of view comes from the Camera on the same object.
                    playerData.DreiDCameraPosSetzen = true;
                    playerData.DreiDCameraPosition = cameraBewegung.gameObject.transform.position;
                    playerData.DreiDCameraRotation = cameraBewegung.gameObject.transform.rotation.eulerAngles;
					
					//camera foV
                    playerData.cameraFoVSetzen = true;
                    playerData.cameraFieldOfView = cameraBewegung.gameObject.GetComponent<Camera>().fieldOfView;
                }
            }
        }

        //Start Scene
        SceneManager.LoadScene(markerScene);
    }
	
	//Button Zurück
    public void ZuruckZumDozentenDashboard()
    {
        //Destroy ARSession
        ARSession arSession = FindObjectOfType<ARSession>();
        if (arSession)
        {
            // The session is reset before its object is destroyed, then the origin and the listed
            // objects go before the dashboard loads.
            arSession.Reset();
            Destroy(arSession.gameObject);
        }
        //Destroy ARSessionOrigin
        ARSessionOrigin originSession = FindObjectOfType<ARSessionOrigin>();
        if (originSession)
        {
            Destroy(originSession.gameObject);
        }
        //Destroy weitere Objekte
        foreach (GameObject obj in destroyBeimAusloggen)
        {
            Destroy(obj);
        }

        //Start Scene
        SceneManager.LoadScene("DozentDashboard");
    }
    
    public void JoystickAktivieren()
    {
        joystickGo.SetActive(true);
    }
    	
    public void JoystickDeaktivieren()
    {
        joystickGo.SetActive(false);
    }
	
	//Switch AR/3D Button
    public void SwitchAr3DButton()
    {
        // Toggles on the cached status, not on PlayerData.
        if (ar3DStatus == 0)
        {
            Schalte3DFunktion();
        }
        else
        {
            SchalteArFunktion();
        }
    }

    public void SchalteArFunktion()
    {
        // Fills an empty location from springeZuScene so the reload below has a scene name.
        if (playerData.standortSzene == "")
        {
			playerData.standortSzene = playerData.springeZuScene;
        }
		
        ar3DStatus = 0;
        ar3DSwitchButton.GetComponent<Image>().sprite = d3SwitchImage;
        // 1 stands for AR in PlayerData; Start reads it to choose the sprite and status.
        playerData.dozentModusAr3D = 1;

        SceneManager.LoadScene(playerData.standortSzene);
    }

    private void Schalte3DFunktion()
    {
		if (playerData.standortSzene == "")
        {
            playerData.standortSzene = playerData.springeZuScene;
        }
		
        ar3DStatus = 1;
        ar3DSwitchButton.GetComponent<Image>().sprite = arSwitchImage;
        // 2 stands for 3D in PlayerData.
        playerData.dozentModusAr3D = 2;

        SceneManager.LoadScene(playerData.standortSzene);
    }

    public void ArObjektNeuPositieren()
    {
        // In AR the placed object is re-placed through PlaceObjectOnPlane, if one exists; in 3D
        // the main camera goes back to its start pose.
        if (ar3DStatus == 0)
        {
            PlaceObjectOnPlane placeObject = FindObjectOfType<PlaceObjectOnPlane>();
            if (placeObject)
            {
                placeObject.SetObjectNew();
            }
        }
        else
        {
            Camera.main.GetComponent<Camera3DBewegung>().KameraInAusgangsposition();
        }
    }
}
