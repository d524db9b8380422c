/*
 * Keeps the player's local progress in SQLite tables through SimpleSQLManager, and drives scene
 * changes for the app. Awake first makes sure the tables exist, then adds one PlayerDB row if
 * there is none, and keeps this object alive across scene loads. Start then reopens the scene
 * stored in that row. ResultSpeichern writes results and refreshes the points bar from the summed
 * ResultsDB rows. Marker visits are appended to a semicolon-delimited history string in the player
 * row. The AR/3D switch reloads the stored scene and records the mode in ar3DStatus, and Logout
 * tears down the session objects and returns to the Intro scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleSQL;
using UnityEngine.XR.ARFoundation;

using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Playables;


public class MainCanvasManagerOriginal : MonoBehaviour
{
    /// <summary>
    /// Logout destroys every object in this array before it loads the Intro scene.
    /// </summary>
    public GameObject[] destroyBeimAusloggen;

    [Header("AR Plane Prefabs zum Umschalten zwischen AR und 3D")]
    public Button ar3DSwitchButton;
    public Sprite arSwitchImage;
    public Sprite d3SwitchImage;
    /// <summary>
    /// Only 0 is treated as AR by SwitchAr3DButton and ArObjektNeuPositieren; any other value
    /// counts as 3D.
    /// </summary>
    public int ar3DStatus; // 0 = AR; 1 = 3D


    [SerializeField]
    [Header("DB Manager (global verfügbar)")]
    public SimpleSQLManager dbManager;

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;

    [SerializeField]
    [Header("Help Data")]
    private HelpData helpData;

    [Header("Network = Kommunikation zum Server")]
    private Network network;


    [SerializeField]
    [Header("Punkte-Progress-Bar in der Navigation")]
    private GameObject progressBarPoints;

    [SerializeField]
    private TextMeshProUGUI progressBarText;

    //Platz 1 Info
    [Header("1. Platz Informationen")]
    public TextMeshProUGUI platz1NameText;
    public TextMeshProUGUI platz1PunkteText;
    public ProgressBar platz1ProgressBar;

    [SerializeField]
    [Header("Globale Speicher der Lernmodule")]
    private LevelData levelData;

    [Header("Joystick für 3D")]
    public GameObject joystickGo;

    private UserDataUpdateResponse userDataUpdateResponse;


    [Header("Timer Settings")]
    public GameObject timerGameObject;
    public TextMeshProUGUI timerTitel;
    public TextMeshProUGUI timerTextStunden;
    public TextMeshProUGUI timerTextMinuten;
    public TextMeshProUGUI timerTextSekunden;
    public Image imageTimerActive;
    private float timeRemaining;
    private bool timerIsRunning = false;
    private ZweiterDurchgang activeZweiterDurchgang;

    /// <summary>
    /// Set at the start of ResultSpeichern and cleared at its end.
    /// </summary>
    private bool speichertAktuellInDB;
    private bool abholenDatenVomServer;

    void Awake()
    {
        speichertAktuellInDB = false;
        abholenDatenVomServer = false;

        // Tables must be created first, because CheckPlayerDB queries PlayerDB right after.
        SindAlleDBTabellenDaAnsonstenErstellen();
        CheckPlayerDB();

        // The following line ensures that the GameObject this component is attached to
        // is not destroyed when loading a new Scene.
        DontDestroyOnLoad(this.gameObject);

        // The joystick starts hidden; JoystickAktivieren and JoystickDeaktivieren toggle it later.
        joystickGo.SetActive(false);
    }

    void Start()
    {
        // ResultPlayerDB also copies the row's maxPosUserMarker into playerData.
        PlayerDB playerDB = ResultPlayerDB();

        if(playerDB != null)
        {
            // Returns to the last stored location scene, which is "schaltungen" for a row freshly
            // seeded by CheckPlayerDB.
            LoadNewSceneWithoutMarker(playerDB.standortSzene);
        }


    }

    /// <summary>
    /// Stores the target scene and marker in playerData so the next scene can read them. If a
    /// placed AR object and a 3D camera exist, their local transform and the camera's world pose
    /// and field of view are stored too, and each is flagged with a ...Setzen flag.
    /// </summary>
    public void LoadNewScene(string markerId, string markerName, string markerScene)
    {
        // Daten speichern damit sie in der nächsten Szen zur Verfügung stehen
        playerData.springeZuScene = markerScene;
        playerData.springeZuMarker = markerId;

        // Welch AR Object ist aktiv und Position und Z-Angle notieren
        GameObject arPlaceholderStandort = GameObject.FindGameObjectWithTag("ARPlaceholder");

        if(arPlaceholderStandort)
        {
            // The first child of the placeholder is taken as the placed object, so the placeholder
            // needs at least one child.
            GameObject arPlaceholderObject = arPlaceholderStandort.transform.GetChild(0).gameObject;

            if(arPlaceholderObject)
            {
                playerData.arObjectPosSetzen = true;
                playerData.arObjectPosition  = arPlaceholderObject.transform.localPosition;
                playerData.arObjectRotation  = arPlaceholderObject.transform.localRotation;
                playerData.arObjectScale     = arPlaceholderObject.transform.localScale;

                Camera3DBewegung object3dCamera = FindObjectOfType<Camera3DBewegung>();

                if(object3dCamera)
                {
                    playerData.DreiDCameraPosSetzen = true;
                    playerData.DreiDCameraPosition   = object3dCamera.gameObject.transform.position;
                    playerData.DreiDCameraRotation   = object3dCamera.gameObject.transform.rotation.eulerAngles;
                    playerData.cameraFoVSetzen       = true;
                    playerData.cameraFieldOfView     = object3dCamera.gameObject.GetComponent<Camera>().fieldOfView;
                }
            }
        }

        SceneManager.LoadScene(markerScene);

        FindObjectOfType<NavigationAllManager>().SchliesseNavigation();
    }

    public void LoadNewSceneWithoutMarker(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The total is recomputed from all ResultsDB rows instead of being adjusted by the argument.
    /// The two calls in the update branch of ResultSpeichern therefore both end with the same
    /// value. Example: 30 points, a bar maximum of 100 and a course maximum of 60 give 30 * 100 /
    /// 60 = 50 on the bar.
    /// </summary>
    public void ChangePoints(int points)
    {

        playerData.punkte = ResultAnzahlPunkte();

        // Berechne den Fortschritt in der Bar
        int maxPunkteKurs = GetMaxPunkteKurs(playerData.module_id);
        ProgressBar currentProgressBar = progressBarPoints.GetComponent<ProgressBar>();

        float updateValuePoints = 0;
        // GetMaxPunkteKurs returns 0 for an unknown module, so this guard keeps the bar at 0
        // instead of dividing by zero.
        if(playerData.punkte > 0 && maxPunkteKurs > 0)
        {
            updateValuePoints = playerData.punkte * currentProgressBar.maximum / maxPunkteKurs;
        }

        currentProgressBar.current = Convert.ToInt32(updateValuePoints);
        progressBarText.text = playerData.punkte.ToString() + " Punkte";
    }

    /// <summary>
    /// Unlike ChangePoints, this sets the bar's range to the location's maximum and shows the raw
    /// point count, with no scaling.
    /// </summary>
    private void DisplayPointsTemp()
    {
        ProgressBar currentProgressBar = progressBarPoints.GetComponent<ProgressBar>();
        currentProgressBar.minimum = 0;
        currentProgressBar.maximum = playerData.standortMaxPunkte;
        currentProgressBar.current = playerData.punkte;
        progressBarText.text = playerData.punkte.ToString() + " Punkte";
    }

    /// <summary>
    /// Maps type to a category name. For types 1 to 3 the given points are replaced by the fixed
    /// AppSettings values; any other type keeps an empty category. A new row is inserted when no
    /// row has this individual_type_id or when duplicates are allowed. Otherwise only type 0
    /// updates the existing row, and an existing result of any other type leaves the database
    /// unchanged.
    /// </summary>
    public void ResultSpeichern(int points, bool is_correct, int type, string individual_type_id, string individual_name, int time_gesamt = 0, int time_verbraucht = 0, string individual_sonstiges1 = "", string individual_sonstiges2 = "", string individual_sonstiges3 = "", bool mehrmaligerEintragErlaubt = false)
    {
        speichertAktuellInDB = true;


        string category = "";
        if(type == 0)
        {
            category = "Fragen";
        }    
        else if(type == 1)
        {
            category = "Plusboxen";

           points = AppSettings.punktePlusboxen;
        }
        else if(type == 2)
        {
            category = "Auszeichnungen";
            points = AppSettings.punkteAuszeichung;
        }    
        else if(type == 3)
        {
            category = "Eastereggs";
            points = AppSettings.punkteEasteregg;
        }   
            

        // The lookup is not filtered by user_id, so any row with this id counts as existing.
        ResultsDB result = ResultSuchenByIndividualTypeId(individual_type_id);
        if(mehrmaligerEintragErlaubt || result == null)
        {

            PlayerDB playerDB = ResultPlayerDB();

            // result_id is a new random 40-character string. The row also records the player's
            // current scene and marker, and the creation time formatted as dd.MM.yyyy HH:mm.
            string sql2 = "INSERT INTO ResultsDB (result_id, user_id, points, is_correct, type, type_name, individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, scene, marker, time_gesamt, time_verbraucht, created_at) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";


            // An empty standortMarker is stored as marker 0; any other value must parse as an
            // integer, otherwise Convert.ToInt32 throws.
            dbManager.Execute(sql2, VelreniaHelpers.CreateRandomString(40), playerDB.user_id, points, is_correct, type, category,  individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, playerDB.standortSzene, playerDB.standortMarker == "" ? 0 : Convert.ToInt32(playerDB.standortMarker), time_gesamt, time_verbraucht, DateTime.Now.ToString("dd.MM.yyyy HH:mm"));


            ChangePoints(points);

        }
        else if(result != null && type == 0)  // UPDATE QUESTION RESULT
        {
            // The WHERE clause matches every row with this individual_type_id, including
            // duplicates inserted earlier with mehrmaligerEintragErlaubt.
            string sql3 = "UPDATE ResultsDB SET points = ?, is_correct = ?, individual_sonstiges1 = ?, individual_sonstiges2 = ?, individual_sonstiges3 = ?, time_gesamt = ?, time_verbraucht = ? WHERE individual_type_id = ?";
            dbManager.Execute(sql3, points, is_correct, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, time_gesamt, time_verbraucht, individual_type_id);

            // alten Punkte rausnehmen
            ChangePoints(-result.points);

            // neuen Punkte hinzufügen
            ChangePoints(points);
        }

        speichertAktuellInDB = false;
    }
    
    /// <summary>
    /// LIMIT 1 leaves at most one row, so the loop returns that row, or null when none matches.
    /// </summary>
    public ResultsDB ResultSuchenByIndividualTypeId(string individual_type_id)
    {
        string sql1 = "SELECT * FROM ResultsDB WHERE individual_type_id = ? LIMIT 1";
        List<ResultsDB> valueList = dbManager.Query<ResultsDB>(sql1, individual_type_id);
        
        ResultsDB result = null;
        foreach (var item in valueList)
        {

            result = item;
        }

        return result;
    }

    /// <summary>
    /// Sums the points of every row in ResultsDB, regardless of user_id.
    /// </summary>
    public int ResultAnzahlPunkte()
    {
        string sql1 = "SELECT * FROM ResultsDB";
        List<ResultsDB> valueList = dbManager.Query<ResultsDB>(sql1);
        
        int punkte = 0;
        foreach (var item in valueList)
        {

            punkte += item.points;
        }

        return punkte;
    }

    /// <summary>
    /// Returns the first player row, or null when the table is empty. A blank maxPosUserMarker
    /// becomes "0" in the returned object and in playerData, but is not written back to the
    /// database.
    /// </summary>
    public PlayerDB ResultPlayerDB()
    {
        string sql1 = "SELECT * FROM PlayerDB LIMIT 1";
        List<PlayerDB> valueList = dbManager.Query<PlayerDB>(sql1);
        
        PlayerDB playerDB = null;
        foreach (var item in valueList)
        {

            playerDB = item;
            if(playerDB.maxPosUserMarker == "")
                playerDB.maxPosUserMarker = "0";

            playerData.maxPosUserMarker = playerDB.maxPosUserMarker;
        }

        return playerDB;
    }

    /// <summary>
    /// Seeds a player row with a random 40-character user_id, zero points, scene "schaltungen" and
    /// an empty marker, history and max position. It does this only when the table has no row yet.
    /// </summary>
    public void CheckPlayerDB()
    {
        string sql1 = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> valueList = dbManager.Query<PlayerDB>(sql1);

        
        if(valueList.Count == 0)
        {
            string sql2 = "INSERT INTO PlayerDB (user_id, punkte, standortModulId, standortMaxPunkte, standortSzene, standortMarker, maxPosUserMarker, markerVerlauf) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
            dbManager.Execute(sql2, VelreniaHelpers.CreateRandomString(40), 0, "", 0, "schaltungen", "", "", "");
        }
    }

    private void CreateResultTableIfNotExist()
    {
        // Each of these three helpers creates a new CreateCustomTables instance and calls one of
        // its create methods.
        CreateCustomTables createCustomTables = new CreateCustomTables();
        createCustomTables.CreateResultsTable();
    }

    private void CreatePlayerTableIfNotExist()
    {
        CreateCustomTables createCustomTables = new CreateCustomTables();
        createCustomTables.CreatePlayerTable();
    }

    private void CreateBeleuchtungswandTableIfNotExist()
    {
        CreateCustomTables createCustomTables = new CreateCustomTables();
        createCustomTables.CreateBeleuchtungswandTable();
    }

    public void AdminQuizStarten(string markerName_maxCount)
    {
        // Does nothing when no GameManagerModuleExtended is present in the loaded scenes.
        GameManagerModuleExtended gameManager = FindObjectOfType<GameManagerModuleExtended>();

        if(gameManager)
        {
            gameManager.GetQuistionsBySingleMarker(markerName_maxCount);
        }
    }


    public void JoystickAktivieren()
    {
        joystickGo.SetActive(true);
    }
    public void JoystickDeaktivieren()
    {
        joystickGo.SetActive(false);

    }


    public string AktuellenStandortNamen()
    {
            // LevelDaten durchsuchen
            PlayerDB playerDB = ResultPlayerDB();   // Daten holen
        // Expects the player row to exist. An empty stored marker yields "Unbekannt" without
        // searching the level data.
        if(playerDB.standortMarker == "")
        {
            return "Unbekannt";
        }
        return AktuellenStandort(playerDB.standortMarker);
    }

    /// <summary>
    /// Walks the markers in level-data order and expects markerIdent to ascend. It returns the
    /// exact match's name, or, once a larger id is reached, the name of the last marker passed.
    /// Example: with markers 10, 20 and 30, searching 25 returns the name of 20. Searching 5
    /// returns "Unbekannt", and searching 40 returns the name of 30. Both ids must parse as
    /// integers, or Convert.ToInt32 throws.
    /// </summary>
    public string AktuellenStandort(string gesuchteMarker)
    {
        
        string standortName = "Unbekannt";

            // LevelDaten durchsuchen
        foreach (var module in levelData.module)
        {
            foreach (var lernmodul in module.lernmodule)
            {
                // Marker Set durchsuchen
                foreach (var marker in lernmodul.marker)
                {
                    // wenn MarkerIDs übereinstimmen, diesem Namen zurückgeben
                    if(Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        return marker.markerName;
                    }

                    // wenn MarkerID größer als gesuchte ist, zurücksetzen
                    if(Convert.ToInt32(marker.markerIdent) > Convert.ToInt32(gesuchteMarker))
                    {
                        return standortName;
                    }
                        
                    standortName = marker.markerName;
                }
            }
        }
        return standortName;
    }


    public int GetMaxPunkteKurs(string module_id)
    {
        int maxPunkteKurs = 0;

        foreach (var module in levelData.module)
        {         
            if(module.moduleId == module_id)
            {
               // Returns the first module whose id matches; 0 means no module matched.
               return module.maxPunkte;
            }
        }

        return maxPunkteKurs;
    }

    public bool MarkerSchonBesucht(string marker_id)
    {
        string sql1 = "SELECT * FROM PlayerDB LIMIT 1";
        List<PlayerDB> valueList = dbManager.Query<PlayerDB>(sql1);
        
        PlayerDB playerDB = null;
        foreach (var item in valueList)
        {
            playerDB = item;
        }

        // Each history entry is wrapped as ";id;", so the search matches whole ids only. For
        // example, ";1;" does not match ";12;". A player row must exist.
        string searchValue = ";" + marker_id + ";";

        return playerDB.markerVerlauf.Contains(searchValue);
    }

    /// <summary>
    /// Appends the marker to the history without checking for duplicates, and sets it as the
    /// current location. The current scene is overwritten with sceneName, which defaults to an
    /// empty string. A blank maxPosUserMarker keeps the stored value.
    /// </summary>
    public void MarkerZumVerlaufHinzufugen(string marker_id, string maxPosUserMarker = "", string sceneName = "")
    {
        string sql1 = "SELECT * FROM PlayerDB LIMIT 1";
        List<PlayerDB> valueList = dbManager.Query<PlayerDB>(sql1);
        
        PlayerDB playerDB = null;
        foreach (var item in valueList)
        {
            playerDB = item;
        }

        string markerVerlauf = ";" + marker_id + ";";
        // Example: history ";3;" plus marker 7 becomes ";3;;7;".
        markerVerlauf = playerDB.markerVerlauf + markerVerlauf;



        if(maxPosUserMarker == "")
        {
           maxPosUserMarker = playerDB.maxPosUserMarker;
        }

        string sql2 = "UPDATE PlayerDB SET markerVerlauf = ?,standortMarker = ?, standortSzene = ?, maxPosUserMarker = ? WHERE user_id = ?";
        dbManager.Execute(sql2, markerVerlauf, marker_id, sceneName, maxPosUserMarker, playerDB.user_id);
    }

    /// <summary>
    /// Writes only maxPosUserMarker to the first player row, which must exist.
    /// </summary>
    public void MaxPosUserMarkerSpeichern(string maxPosUserMarker)
    {
        string sql1 = "SELECT * FROM PlayerDB LIMIT 1";
        List<PlayerDB> valueList = dbManager.Query<PlayerDB>(sql1);
        
        PlayerDB playerDB = null;
        foreach (var item in valueList)
        {
            playerDB = item;
        }

        string sql2 = "UPDATE PlayerDB SET maxPosUserMarker = ?WHERE user_id = ?";
        dbManager.Execute(sql2, maxPosUserMarker, playerDB.user_id);
    }


    /// <summary>
    /// Clears PlayerPrefs and the in-memory player data, then destroys the listed objects, the AR
    /// session (after resetting it), the session origin and the NavigationManager object. The
    /// SQLite tables are left untouched. Loading Intro in Single mode unloads the current scenes.
    /// </summary>
    public void Logout()
    {
        PlayerPrefs.DeleteAll();
        playerData.DeleteAllData();
      

        foreach(GameObject destroyGo in destroyBeimAusloggen)
        {
            Destroy(destroyGo);
        }
        

        // AR Session zurücksetzen
        ARSession arSession =  FindObjectOfType<ARSession>();
        if(arSession)
        {
            arSession.Reset();
            Destroy(arSession.gameObject);
        }


        ARSessionOrigin arSessionOrigin =  FindObjectOfType<ARSessionOrigin>();
        if(arSessionOrigin)
        {
            Destroy(arSessionOrigin.gameObject);
        }

        // MainCanvas Objekt löschen, weil es auf MainCanvas liegt direkt
        Destroy(FindObjectOfType<NavigationManager>().gameObject);

        SceneManager.LoadScene("Intro", LoadSceneMode.Single);
    }


    /// <summary>
    /// Drops all three tables and recreates them empty. No player row exists afterwards until
    /// CheckPlayerDB runs again, so ResultPlayerDB returns null in the meantime.
    /// </summary>
    public void AlleDBTabellenLoeschen()
    {

      
        string sql1 = "DROP TABLE \"ResultsDB\"";
        dbManager.Execute(sql1);

        string sql2 = "DROP TABLE \"PlayerDB\"";
        dbManager.Execute(sql2);

        string sql3 = "DROP TABLE \"BeleuchtungswandDB\"";
        dbManager.Execute(sql3);

        SindAlleDBTabellenDaAnsonstenErstellen();
    }

    private void SindAlleDBTabellenDaAnsonstenErstellen()
    {
        CreateResultTableIfNotExist();
        CreatePlayerTableIfNotExist();
        CreateBeleuchtungswandTableIfNotExist();
    }


    /// <summary>
    /// Switches to the other mode, based on ar3DStatus.
    /// </summary>
    public void SwitchAr3DButton()
    {
               // 0 = AR; 1 = 3D
        if (ar3DStatus == 0)
            {
             Schalte3DFunktion();
            }
            else
            {
             SchalteArFunktion();
            }
    }

    /// <summary>
    /// Leaves the mode unchanged when there is no player row. The button then shows the 3D icon,
    /// offering the other mode.
    /// </summary>
    public void SchalteArFunktion()
    {
        PlayerDB playerDB = ResultPlayerDB();

        if(playerDB == null)
        {
            return;
        }

        ar3DStatus = 0;
        ar3DSwitchButton.GetComponent<Image>().sprite = d3SwitchImage;
        SceneManager.LoadScene(playerDB.standortSzene);
    }

    /// <summary>
    /// Marks 3D mode and shows the AR icon on the button, then reloads the stored location scene.
    /// </summary>
    private void Schalte3DFunktion()
    {
        PlayerDB playerDB = ResultPlayerDB();

        ar3DStatus = 1;
        ar3DSwitchButton.GetComponent<Image>().sprite = arSwitchImage;
        SceneManager.LoadScene(playerDB.standortSzene);
    }

    /// <summary>
    /// In AR mode it asks PlaceObjectOnPlane, if one exists, to place the object again. In 3D mode
    /// it returns the main camera to its starting position through Camera3DBewegung.
    /// </summary>
    public void ArObjektNeuPositieren()
    {
                // 0 = AR; 1 = 3D
        if (ar3DStatus == 0)
        {
            PlaceObjectOnPlane placeObjectOnPlane = FindObjectOfType<PlaceObjectOnPlane>();

            if(placeObjectOnPlane)
            {
                placeObjectOnPlane.SetObjectNew();
            }
        }
        else
        {
            Camera.main.GetComponent<Camera3DBewegung>().KameraInAusgangsposition();
        }
    }
}
