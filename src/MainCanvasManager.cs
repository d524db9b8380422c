/*
 * Drives the app's main on-screen menu and serves as the central access point to the local
 * SimpleSQL database, which holds one player row and the collected result rows. Awake creates the
 * tables, makes sure a player row exists, wires the UI Toolkit buttons and collapses the menu;
 * Start then loads the scene stored as the player's current location. Results enter through
 * ResultSpeichern, which deduplicates by individual_type_id before inserting or updating, then
 * refreshes the points label against the course total summed from levelData. Further helpers walk
 * the levelData hierarchy in list order to map marker idents to names, point maxima and
 * neighbours, and others switch between AR and 3D by reloading the location scene.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using UnityEngine.Networking;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

/// <summary>
/// Needs uiMainCanvas, playerData, levelData, dbManager and the three joystick objects assigned in
/// the Inspector, because Awake uses all of them without null checks.
/// </summary>
public class MainCanvasManager : MonoBehaviour
{

    [UnityEngine.SerializeField] private UIDocument uiMainCanvas = null;
    VisualElement root; // Wurzelelement fuer die GUI

    private VisualElement mainMenuContainer;
    private VisualElement aR3DSwitchButtonContainer;
    private Button buttonAR3DSwitch;
    private Button buttonNewPosition;
    private Button buttonNavigation;
    private Button buttonShop;
    private VisualElement shopButtonContainer;
    private Button buttonHilfe;
    private Button buttonAufklappen;
    /// <summary>
    /// Shown by ShopButtonClicked and hidden again by ShopPopupSchliessen.
    /// </summary>
    public GameObject shopAboPopupGo;

    /// <summary>
    /// Lets the toggle button know which way to switch; MainMenuOeffnen and MainMenuSchliessen keep
    /// it in step with the container's display.
    /// </summary>
    private bool mainMenuOffen = false;

    [Header("Main Menu Icons")]
    public Sprite mainMenuIconOeffnen;
    public Sprite mainMenuIconSchliessen;
    /// <summary>
    /// Each object in this array is destroyed in Logout before the Intro scene is loaded.
    /// </summary>
    public GameObject[] destroyBeimAusloggen;

    [Header("AR Plane Prefabs zum Umschalten zwischen AR und 3D")]
    public UnityEngine.UI.Button ar3DSwitchButton;
    /// <summary>
    /// The switch button shows the mode a click leads to: arSwitchImage while in 3D (status 1) and
    /// d3SwitchImage while in AR (status 0).
    /// </summary>
    public Sprite arSwitchImage = null;   // Statische Grafik
    public Sprite d3SwitchImage = null;
    public int ar3DStatus = 1; // Gespeicherter Status ob 3D oder AR [ 0 = AR | 1 = 3D ]


    [SerializeField] [Header("DB Manager (global verfügbar)")] public SimpleSQLManager dbManager = null;    // globale Instanz ueber Editor der Scene

    [SerializeField] [Header("Globale Speicher des Benutzers")] public PlayerData playerData = null;
    [SerializeField] [Header("Help Data")] private HelpData helpData = null;
    [Header("Network = Kommunikation zum Server")] private Network network = null;
    private VisualElement headlineContent;
    private VisualElement headlineContainer;
    private VisualElement nameUndPunkte;
    private Label textUeberschrift;
    private Label headlineTextUnsichtbar;
    private Label textPunkte;

    /// <summary>
    /// AktuellenStandort, MarkerMaxPunkte, MarkerDavor, MarkerDanach and GesamtePunkteAusrechnen
    /// walk this hierarchy in list order, and the location and neighbour lookups depend on that
    /// order.
    /// </summary>
    [SerializeField] [Header("Globale Speicher der Lernmodule")] private LevelData levelData = null;

    [Header("Joystick für 3D links")]
    public GameObject joystickGoLinks;
    [Header("Joystick für 3D rechts")]
    public GameObject joystickGoRechts;
    [Header("Joystick zoom")]
    public GameObject joystickGoZoom;

    float timeRemaining;
    bool timerIsRunning;

    /// <summary>
    /// Starts at -1 so that, unless the stored playerAbo is itself -1, the first Update sees a
    /// difference and sets the shop button's visibility.
    /// </summary>
    private int aboPlayer = -1;

    ZweiterDurchgang activeZweiterDurchgang;

    private bool speichertAktuellInDB = false;
    private bool abholenDatenVomServer = false;

    private Button analyticsButton;

    /// <summary>
    /// When above zero, ResultSpeichern files question results (type 0) under this marker instead
    /// of the one passed in or stored for the player.
    /// </summary>
    public int aktuellerMarkerIndent = 0;

    private LanguageManager languageManager;


    void Awake()
    {
        speichertAktuellInDB = false;
        abholenDatenVomServer = false;
        root = uiMainCanvas.rootVisualElement;//hole Wurzel - ist automatisch vorhanden

        languageManager = FindFirstObjectByType<LanguageManager>();

        // Needs levelData and a CanvasUserResults in the scene; stores the course-wide maximum
        // that the points label uses as its denominator.
        GesamtePunkteAusrechnen();

        // The tables have to exist before CheckPlayerDB queries PlayerDB on the next line.
        SindAlleDBTabellenDaAnsonstenErstellen();

        // Makes sure there is a player row, so Start and the other PlayerDB lookups find a
        // location even on a first launch.
        CheckPlayerDB();

        joystickGoLinks.SetActive(false);
        joystickGoRechts.SetActive(false);
        joystickGoZoom.SetActive(false);
        // Fills in the UI references; buttonAR3DSwitch and aR3DSwitchButtonContainer are used
        // right below and would still be null if this ran later.
        ClickButtonEvents();
        // Every new instance starts in 3D mode, with the switch showing the AR image as the
        // target.
        ar3DStatus = 1;
        buttonAR3DSwitch.style.backgroundImage = new StyleBackground(arSwitchImage);
        // The stored OS values windows, mac and android3D hide the switch outright; on other
        // platforms the coroutine below may still hide it when AR is unsupported.
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac" || PlayerPrefs.GetString("OS") == "android3D")
        {
            aR3DSwitchButtonContainer.style.display = DisplayStyle.None;
        }
        StartCoroutine(ARSupportCourantine());
        playerData.schaltungAuswahl = "";

        // Starts with the menu container and the help element collapsed.
        MainMenuSchliessen();
        // Runs the first points label update 0.05 s later through Invoke, which looks the method
        // up by its name string, so renaming PunkteAendernMainMenu would break this call without a
        // compile error.
        Invoke("PunkteAendernMainMenu", 0.05f);
    }
    
    /// <summary>
    /// Waits for ARSession.CheckAvailability to finish, then hides the AR/3D switch only when the
    /// session state is Unsupported; any other state leaves the switch as Awake set it.
    /// </summary>
    IEnumerator ARSupportCourantine() {
        // Check whether AR is supported
        yield return ARSession.CheckAvailability();
        if (ARSession.state == ARSessionState.Unsupported)
        {
            aR3DSwitchButtonContainer.style.display = DisplayStyle.None;
            yield return null;
        }
        yield return null;
    }

    void Start()
    {
        // Automatisches Start-Laden...
        PlayerDB playerDB = ResultPlayerDB();
        // Start runs after Awake has inserted a default row if none existed, so on a first launch
        // this loads the scene named schaltungen that CheckPlayerDB stores.
        if (playerDB != null)
        {
            LoadNewSceneWithoutMarker(playerDB.standortSzene);
        }
        // Only windows and mac get the desktop joystick layout; elsewhere the zoom stick is turned
        // off, and JoystickAktivieren likewise enables it on those two values only.
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            PCMacEinstellungen();
        }
        else
        {
            joystickGoZoom.SetActive(false);
        }
    }

    /// <summary>
    /// Arranges the three joysticks in a column for desktop: zoom 180 above, left stick level and
    /// right stick 180 below, all 150 in from their anchor, with both movement sticks sized 120 by
    /// 120.
    /// </summary>
    private void PCMacEinstellungen()
    {
        RectTransform joystickTransformLinks = joystickGoLinks.GetComponent<RectTransform>();
        RectTransform joystickTransformRechts = joystickGoRechts.GetComponent<RectTransform>();

        RectTransform joystickTransformZoom = joystickGoZoom.GetComponent<RectTransform>();
        joystickTransformZoom.anchoredPosition = new Vector2(-150f, 180f);

        // This call moves the left stick's anchors to the parent's right edge; the two lines after
        // it then overwrite the position and size it set.
        joystickTransformLinks.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 200f, 256f);
        joystickTransformLinks.anchoredPosition = new Vector2(-150f, 0f);
        joystickTransformLinks.sizeDelta = new Vector2(120f, 120f);

        joystickTransformRechts.anchoredPosition = new Vector2(-150f, -180f);
        joystickTransformRechts.sizeDelta = new Vector2(120f, 120f);
    }

    /// <summary>
    /// Polls the playerAbo preference every frame but changes the UI only when the value differs
    /// from the last one seen. A value above zero hides the shop button, zero or below shows it,
    /// and a missing key reads as 0, so the shop stays visible.
    /// </summary>
    void Update()
    {

        if (aboPlayer != PlayerPrefs.GetInt("playerAbo"))
        {
            aboPlayer = PlayerPrefs.GetInt("playerAbo");

            if (PlayerPrefs.GetInt("playerAbo") > 0)
            {

                shopButtonContainer.style.display = DisplayStyle.None;

            }
            else
            {

                shopButtonContainer.style.display = DisplayStyle.Flex;

            }

        }

    }

    /// <summary>
    /// Resolves the UXML elements by name from root and attaches the handlers; Q returns null for a
    /// name that is not in the document, and the subscription that follows would then throw.
    /// </summary>
    private void ClickButtonEvents()
    {

        mainMenuContainer = root.Q("MainMenuContent");

        analyticsButton = root.Q<Button>("Analytics");
        analyticsButton.clicked += AnalyticsButtonClicked;

        aR3DSwitchButtonContainer = root.Q<VisualElement>("AR3DSwitchButtonContainer");

        buttonAR3DSwitch = root.Q<Button>("AR3DSwitch");
        buttonAR3DSwitch.clicked += SwitchAr3DButton;

        buttonNewPosition = root.Q<Button>("NewPosition");
        buttonNewPosition.clicked += ArObjektNeuPositieren;

        buttonNavigation = root.Q<Button>("Navigation");
        buttonNavigation.clicked += NavigationButtonClicked;

        shopButtonContainer = root.Q("ShopButtonContainer");
        buttonShop = root.Q<Button>("ShopButton");
        buttonShop.clicked += ShopButtonClicked;

        buttonHilfe = root.Q<Button>("HilfeButton");
        buttonHilfe.clicked += HilfeButtonClicked;

        buttonAufklappen = root.Q<Button>("AufklappenButton");
        buttonAufklappen.clicked += AufklappenMainMenuButtonClicked;

        headlineContent = root.Q<VisualElement>("HeadlineContent");
        headlineContainer = root.Q<VisualElement>("HeadlineContainer");
        textUeberschrift = root.Q<Label>("HeadlineText");
        headlineTextUnsichtbar = root.Q<Label>("HeadlineTextUnsichtbar");
        textPunkte = root.Q<Label>("PunkteText");

        nameUndPunkte = root.Q<VisualElement>("NameUndPunkte");
        nameUndPunkte.RegisterCallback<ClickEvent>(StandortAusfahren);

        // Applies the layout once now for the current screen, and again each time
        // ScreenSizeManager raises its rotation event.
        ScreenSizeManager.ScreenSizeRotation += LayouScreenOrientationtKorrektur;

        LayouScreenOrientationtKorrektur();
    }

    /// <summary>
    /// Picks margins and joystick offsets from the size class and orientation reported by
    /// ScreenSizeManager. Only the size classes s and sm count as small: portrait sets the menu 60
    /// and help 90 down with the sticks at ±170, landscape uses 0 and 50 with the sticks at ±250,
    /// and every other case uses 0, 50 and ±170.
    /// </summary>
    private void LayouScreenOrientationtKorrektur()
    {
        ScreenSizeManager screenSizeImport = FindFirstObjectByType<ScreenSizeManager>();
        VisualElement headerContainer = root.Q("Header");
        VisualElement helpElement = root.Q("HilfeElement");

        bool kleinerBildschirm = screenSizeImport.GetScreenSizeApp() == "s" || screenSizeImport.GetScreenSizeApp() == "sm";

        if (screenSizeImport.GetScreenOrientationApp() == ScreenOrientation.Portrait && kleinerBildschirm)
        {
            // On windows or mac with a small screen the method returns here, leaving margins,
            // joystick positions and headline visibility as they were.
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                return;
            }
            mainMenuContainer.style.marginTop = 60;
            helpElement.style.marginTop = 90;

            joystickGoLinks.GetComponent<RectTransform>().anchoredPosition = new Vector3(170f, 0f, 0);
            joystickGoRechts.GetComponent<RectTransform>().anchoredPosition = new Vector3(-170f, 0f, 0);
        }
        else if ((screenSizeImport.GetScreenOrientationApp() == ScreenOrientation.LandscapeLeft
            || screenSizeImport.GetScreenOrientationApp() == ScreenOrientation.LandscapeRight) && kleinerBildschirm)
        {
            if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            {
                return;
            }
            mainMenuContainer.style.marginTop = 0;
            helpElement.style.marginTop = 50;

            joystickGoLinks.GetComponent<RectTransform>().anchoredPosition = new Vector3(250f, 0f, 0);
            joystickGoRechts.GetComponent<RectTransform>().anchoredPosition = new Vector3(-250f, 0f, 0);
        }
        else
        {
            mainMenuContainer.style.marginTop = 0;
            helpElement.style.marginTop = 50;

            joystickGoLinks.GetComponent<RectTransform>().anchoredPosition = new Vector3(170f, 0f, 0);
            joystickGoRechts.GetComponent<RectTransform>().anchoredPosition = new Vector3(-170f, 0f, 0);
        }

        // The compact headline bar appears only on the small size classes; larger screens hide it
        // entirely.
        if (screenSizeImport.GetScreenSizeApp() == "sm")
        {
            headlineContent.style.display = DisplayStyle.Flex;
        }
        else if (screenSizeImport.GetScreenSizeApp() == "s")
        {
            headlineContent.style.display = DisplayStyle.Flex;
        }
        else
        {
            headlineContent.style.display = DisplayStyle.None;
        }

    }

    private void AnalyticsButtonClicked()
    {
        // Requires a CanvasUserResults in the loaded scenes.
        CanvasUserResults canvasUserResults = FindFirstObjectByType<CanvasUserResults>();
        canvasUserResults.OeffneContentUserResult();
    }

    private void NavigationButtonClicked()
    {

        NavigationAllManager navigationAllManager = FindFirstObjectByType<NavigationAllManager>();
        navigationAllManager.OeffneNavigation();

    }

    /// <summary>
    /// Shows the popup object, closes the navigation overlay and asks ShopManager to show the
    /// subscription overview; NavigationAllManager and ShopManager must both be present.
    /// </summary>
    public void ShopButtonClicked()
    {

        shopAboPopupGo.SetActive(true);

        NavigationAllManager navigationAllManager = FindFirstObjectByType<NavigationAllManager>();
        navigationAllManager.SchliesseNavigation();

        ShopManager shopManager = FindFirstObjectByType<ShopManager>();
        shopManager.AboUebersichtAnzeigen();

    }

    public void ShopPopupSchliessen()
    {

        shopAboPopupGo.SetActive(false);

        AboDialogbox aboDialogbox = FindFirstObjectByType<AboDialogbox>();
        // The dialog step runs only when an active AboDialogbox is found; without one, closing
        // just hides the popup.
        if (aboDialogbox)
        {
            aboDialogbox.WechselnVonAboZuWeiter();
        }
    }

    public void HilfeButtonClicked()
    {
        // FindAnyObjectByType may return any instance when several exist.
        FindAnyObjectByType<HilfeVideoPopupManager>().HilfePopupOeffnen();
    }

    private void AufklappenMainMenuButtonClicked()
    {
        if (!mainMenuOffen)
        {
            MainMenuOeffnen();
        }
        else
        {
            MainMenuSchliessen();
        }
    }

    private void MainMenuOeffnen()
    {
        mainMenuOffen = true;
        buttonAufklappen.style.backgroundImage = new StyleBackground(mainMenuIconSchliessen);
        mainMenuContainer.style.display = DisplayStyle.Flex;
    }

    /// <summary>
    /// Closing also hides the help element, which MainMenuOeffnen does not show again.
    /// </summary>
    private void MainMenuSchliessen()
    {
        mainMenuOffen = false;
        buttonAufklappen.style.backgroundImage = new StyleBackground(mainMenuIconOeffnen);
        mainMenuContainer.style.display = DisplayStyle.None;
        var helpElement = root.Q("HilfeElement");
        helpElement.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Records the target scene and marker in playerData, saves the current object and camera pose
    /// when that applies, then loads the scene and closes the navigation.
    /// </summary>
    public void LoadNewScene(string markerId, string markerName, string markerScene)
    {
        playerData.springeZuScene = markerScene;
        playerData.springeZuMarker = markerId;

        GameObject ARPlaceholder = GameObject.FindGameObjectWithTag("ARPlaceholder");
        // The placeholder's first child is treated as the placed object whose pose is saved.
        GameObject ARPlaceholderItem = ARPlaceholder ? ARPlaceholder.transform.GetChild(0).gameObject : null;

        string aktuelleSzene = SceneManager.GetActiveScene().name;
        // For the scene already open, the object's full local transform and, if Camera3DBewegung
        // exists, the camera's position, rotation and field of view are stored together with their
        // set flags.
        if (ARPlaceholder && aktuelleSzene == markerScene)
        {
            if (ARPlaceholderItem)
            {
                playerData.arObjectPosSetzen = true;
                playerData.arObjectPosition = ARPlaceholderItem.transform.localPosition;
                playerData.arObjectRotation = ARPlaceholderItem.transform.localRotation;
                playerData.arObjectScale = ARPlaceholderItem.transform.localScale;

                Camera3DBewegung camera3DBewegung = FindFirstObjectByType<Camera3DBewegung>();
                if (camera3DBewegung)
                {
                    playerData.DreiDCameraPosSetzen = true;
                    playerData.DreiDCameraPosition = camera3DBewegung.gameObject.transform.position;
                    // The camera rotation is stored as Euler angles, whereas the object rotation
                    // is kept as a quaternion.
                    playerData.DreiDCameraRotation = camera3DBewegung.gameObject.transform.rotation.eulerAngles;

                    playerData.cameraFoVSetzen = true;
                    playerData.cameraFieldOfView = camera3DBewegung.gameObject.GetComponent<Camera>().fieldOfView;

                }
            }


        }
        else
        {
            // This branch is also reached for the same scene when no ARPlaceholder is tagged,
            // which is why the scene comparison is repeated before flagging a scene change.
            if (SceneManager.GetActiveScene().name != markerScene)
            {
                playerData.andereSzeneLaden = true;
            }

            // The object's position and rotation carry over only in AR mode (status 0), and scale
            // is not copied in this branch.
            if (ARPlaceholderItem && ar3DStatus == 0)
            {
                playerData.arObjectPosSetzen = true;
                playerData.arObjectPosition = ARPlaceholderItem.transform.localPosition;
                playerData.arObjectRotation = ARPlaceholderItem.transform.localRotation;
            }
        }

        // SceneManager.LoadScene completes on the next frame, so the navigation lookup below still
        // runs against the objects present now.
        SceneManager.LoadScene(markerScene);

        NavigationAllManager navigationAllManager = FindFirstObjectByType<NavigationAllManager>();
        navigationAllManager.SchliesseNavigation();
    }

    /// <summary>
    /// Loads by name only, without touching the jump or pose fields in playerData.
    /// </summary>
    public void LoadNewSceneWithoutMarker(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// The points argument is not used; playerData.punkte is set to the sum over every ResultsDB
    /// row, so any delta passed in gives the same result.
    /// </summary>
    public void ChangePoints(int points)
    {
        playerData.punkte = ResultAnzahlPunkte();
    }

    private void DisplayPointsTemp()
    {
    }

    public void PunkteAendernMainMenu()
    {
        // The label reads earned, slash, total, then the localized word; for example 120 earned of
        // a course total of 450 becomes 120 / 450 followed by the Punkte entry, passed through
        // VelreniaHelpers.NummerRichtigAnzeigen.
        int anzahlPunkte = ResultAnzahlPunkte();

        CanvasUserResults canvasUserResults = FindFirstObjectByType<CanvasUserResults>();

        // The localization lookup is asynchronous: anzahlPunkte is captured now, while
        // gesamtPunkte is read from CanvasUserResults only when the callback runs.
        var op = LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Punkte");
        op.Completed += (result) => {
            textPunkte.text =
            VelreniaHelpers.NummerRichtigAnzeigen(

            anzahlPunkte.ToString() + " / " + canvasUserResults.gesamtPunkte.ToString() + " " + result.Result);
        };


        //das ist wichtig wenn Adventure II lädt: Die Astrofakten Popuppunkte müssen auch korrekt angezeigt werden
        K1SprungManagerHydrogen k1SprungManager22 = FindFirstObjectByType<K1SprungManagerHydrogen>();
        // Optional step: only scenes containing a K1SprungManagerHydrogen recompute their lower
        // navigation points.
        if (k1SprungManager22)
        {
            k1SprungManager22.PunkteNeuBerechnenUntereNavigationExtern();
        }

    }

    /// <summary>
    /// Shows a new headline in stages: collapse now, measure and size after 0.1 s (LaengeHeadline),
    /// expand 0.1 s after that, and collapse again after 4 s. Cancelling a pending collapse from an
    /// earlier call gives the new text its full 4 seconds.
    /// </summary>
    public void UeberschriftAendernMainMenu(string neueUeberschrift)
    {
        CancelInvoke("AnimationWiederEinfahren");
        headlineContainer.RemoveFromClassList("uberschrift_container_ausfahren");
        textUeberschrift.text = neueUeberschrift;
        // The hidden label carries the same text so that LaengeHeadline can read its laid-out
        // width.
        headlineTextUnsichtbar.text = neueUeberschrift;

        Invoke("AnimationWiederEinfahren", 4f);
        Invoke("LaengeHeadline", 0.1f);
    }

    private void LaengeHeadline()
    {
        // resolvedStyle.width reflects the last layout pass, which the 0.1 s delay allows to
        // happen after the text change; the 50 adds room, so a label measured at 230 gives a bar
        // 280 wide.
        headlineContent.style.width = new StyleLength(headlineTextUnsichtbar.resolvedStyle.width + 50);

        Invoke("LaengeHeadlineausfahren", 0.1f);
    }

    private void LaengeHeadlineausfahren()
    {
        headlineContainer.AddToClassList("uberschrift_container_ausfahren");
    }

    private void AnimationWiederEinfahren()
    {
        headlineContainer.RemoveFromClassList("uberschrift_container_ausfahren");
    }

    /// <summary>
    /// A click on the name and points area replays the headline animation with the text already
    /// shown.
    /// </summary>
    private void StandortAusfahren(ClickEvent evt)
    {
        CancelInvoke("AnimationWiederEinfahren");

        headlineContainer.RemoveFromClassList("uberschrift_container_ausfahren");
        Invoke("AnimationWiederEinfahren", 4f);
        Invoke("LaengeHeadline", 0.1f);
    }

    /// <summary>
    /// Stores one scoring event for the current player. The marker is the given string, or else the
    /// player's standortMarker; both are parsed with Convert.ToInt32, so a non-numeric value throws
    /// FormatException. Types 1 to 3 take their points from AppSettings and ignore the argument,
    /// while type 0 and any unknown type keep the given points, and an unknown type is stored with
    /// an empty type_name.
    /// </summary>
    public void ResultSpeichern(int points, bool is_correct, int type, string individual_type_id, string individual_name, int time_gesamt = 0, int time_verbraucht = 0, string individual_sonstiges1="", string individual_sonstiges2="", string individual_sonstiges3="", bool mehrmaligerEintragErlaubt = false, string marker="")
    {
        speichertAktuellInDB = true;


        PlayerDB playerDB = ResultPlayerDB();

        int markerInt;

        if (marker!="") {
            markerInt = Convert.ToInt32(marker);
        } else {
            markerInt = Convert.ToInt32(playerDB.standortMarker);
        }

        string typeName = "";
        if (type == 0)//Fragen
        {
            typeName = "Fragen";

            // A positive aktuellerMarkerIndent replaces the marker for questions, even one passed
            // in explicitly.
            if (aktuellerMarkerIndent > 0)
            {
                markerInt = aktuellerMarkerIndent;
            }

        }
        else if (type == 1)//Plusboxen
        {
            typeName = "Plusboxen";
            points = AppSettings.punktePlusboxen;
        }
        else if (type == 2)//Auszeichnungen
        {
            typeName = "Auszeichnungen";
            points = AppSettings.punkteAuszeichung;
        }
        else if (type == 3)//Eastereggs
        {
            typeName = "Eastereggs";
            points = AppSettings.punkteEasteregg;
        }

        //Wird nachgeschaut ob beim Raumelement (plusbox, kleiner Planet, Frage, Videomarker, Station) bereits mal ein Sendevorgang (Punkte) stattgefunden hat und damit verhindert das man vom gleichen Element unendlich viele Punkte holen kann
        ResultsDB resultDB = ResultSuchenByIndividualTypeId(individual_type_id);

        //Wenn kein Eintrag importiert wurde, dann nur speichern wenn eine Mehrmalige Eintragung erlaubt ist
        if (mehrmaligerEintragErlaubt || resultDB == null)
        {   //Sendevorgang aufzeichnen

            // Each insert gets a fresh 40-character random result_id, and created_at is stored as
            // text in day.month.year hours:minutes local time.
            string query = "INSERT INTO ResultsDB (result_id, user_id, points, is_correct, type, type_name, individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, scene, marker, time_gesamt, time_verbraucht, created_at) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            dbManager.Execute(query, VelreniaHelpers.CreateRandomString(40), playerDB.user_id, points, is_correct, type, typeName, individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, playerDB.standortSzene, markerInt, time_gesamt, time_verbraucht, DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
            ChangePoints(points);
        }
        //Wenn ein Eintrag für dieses Element bereits vorhanden ist, dann soll nur der Eintrag in der Tabelle ResultsDB innerhalb der Zeile geupdated werden, es gibt dann bei dem Element keine Anzahl Sendungen
        else if (resultDB != null)
        {
            // An existing entry of any other type is left as it is, so a repeated plusbox, award
            // or easteregg adds no further points.
            if (type == 0) // ist das element eine frage???
            {

                //Sendevorgang überschreiben bei der Frage
                string query = "UPDATE ResultsDB SET points = ?, is_correct = ?, individual_sonstiges1 = ?, individual_sonstiges2 = ?, individual_sonstiges3 = ?, time_gesamt = ?, time_verbraucht = ? WHERE individual_type_id = ?";
                // The WHERE clause matches individual_type_id alone, so every row with that id is
                // overwritten, including extra rows added earlier with mehrmaligerEintragErlaubt.
                dbManager.Execute(query, points, is_correct, individual_sonstiges1, individual_sonstiges2, individual_sonstiges3, time_gesamt, time_verbraucht, individual_type_id);
                // Both calls recompute the total from the table, which already holds the new
                // points; the values passed in play no part.
                ChangePoints(-resultDB.points);  //Punktestand neu ausrechnen
                ChangePoints(points);  //Punktestand neu ausrechnen
            }



        }
        speichertAktuellInDB = false;

        // Refreshes the label from the database after both the insert and the update path.
        PunkteAendernMainMenu();
    }

    public ResultsDB ResultSuchenByIndividualTypeId(string individual_type_id)
    {

        string query = "SELECT * FROM ResultsDB WHERE individual_type_id = ? LIMIT 1";

        // With LIMIT 1 the loop picks up at most one row; null means this element has never been
        // stored.
        List<ResultsDB> dbResultsQuery = dbManager.Query<ResultsDB>(query, individual_type_id);

        ResultsDB resultDB = null;
        foreach (ResultsDB resultsDB in dbResultsQuery)
        {
            resultDB = resultsDB;
        }

        return resultDB;

    }

    public ResultsDB WurdenBeiDiesemMarkerFragenBeatwortet(string marker)
    {

        // Matches the literal type_name Fragen that ResultSpeichern writes for type 0; returns
        // null when no question at that marker has been recorded.
        string query = "SELECT * FROM ResultsDB WHERE marker = ? and type_name = 'Fragen' LIMIT 1";

        List<ResultsDB> dbResultsQuery = dbManager.Query<ResultsDB>(query, marker);

        ResultsDB resultDB = null;
        foreach (ResultsDB resultsDB in dbResultsQuery)
        {
            resultDB = resultsDB;
        }

        return resultDB;

    }

    public int ResultAnzahlPunkte()
    {

        string query = "SELECT * FROM ResultsDB";

        // Loads every result row and adds up the points in C#; an empty table gives 0.
        List<ResultsDB> dbResultsQuery = dbManager.Query<ResultsDB>(query);

        int punkteGesamt = 0;
        foreach (ResultsDB resultsDB in dbResultsQuery)
        {
            punkteGesamt += resultsDB.points;
        }

        return punkteGesamt;
    }

    public int ResultAnzahlPunkteAnDiesenMarker(string marker)
    {

        string query = "SELECT * FROM ResultsDB WHERE marker = ?";

        // The same summation restricted to one marker; a marker without rows gives 0.
        List<ResultsDB> dbResultsQuery = dbManager.Query<ResultsDB>(query, marker);

        int punkteGesamt = 0;
        foreach (ResultsDB resultsDB in dbResultsQuery)
        {
            punkteGesamt += resultsDB.points;
        }

        return punkteGesamt;
    }

    /// <summary>
    /// Returns the single player row, or null when PlayerDB is empty, and mirrors its
    /// maxPosUserMarker into playerData.
    /// </summary>
    public PlayerDB ResultPlayerDB()
    {

        string query = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> dbPlayerQuery = dbManager.Query<PlayerDB>(query);

        PlayerDB playerDB = null;
        foreach (PlayerDB playerDBst in dbPlayerQuery)
        {
            playerDB = playerDBst;

            //Wenn maxPosUserMarker still leer ist, dann ist es 0 (es soll nicht "" stehen da es danach umgerechnet wird)
            if (playerDB.maxPosUserMarker == "")
            {
                // The replacement applies only to the returned object and is not written back to
                // the table.
                playerDB.maxPosUserMarker = "0";
            }

            playerData.maxPosUserMarker = playerDB.maxPosUserMarker;
        }

        return playerDB;
    }

    public void CheckPlayerDB()
    {

        string query = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> dbPlayerQuery = dbManager.Query<PlayerDB>(query);

        // An empty table gets a default player: a random 40-character user_id, zero points, module
        // 0, location scene schaltungen, marker and max position 10010000, and an empty visit
        // history.
        if (dbPlayerQuery.Count == 0)
        {

            string queryInsert = "INSERT INTO PlayerDB (user_id, punkte, standortModulId, standortMaxPunkte, standortSzene, standortMarker, maxPosUserMarker, markerVerlauf) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?)";

            dbManager.Execute(queryInsert, VelreniaHelpers.CreateRandomString(40), 0, "0", 0, "schaltungen", "10010000", "10010000" , "");

        }

    }

    private void CreateResultTableIfNotExist()
    {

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

    /// <summary>
    /// Passes the string through unchanged when a GameManagerModuleExtended is present; otherwise
    /// nothing happens.
    /// </summary>
    public void AdminQuizStarten(string markerName_maxCount)
    {
        GameManagerModuleExtended gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
        if (gameManagerModuleExtended)
        {
            gameManagerModuleExtended.GetQuistionsBySingleMarker(markerName_maxCount);
        }
    }

    /// <summary>
    /// The zoom stick is enabled only for the windows and mac values of the OS preference.
    /// </summary>
    public void JoystickAktivieren()
    {
        joystickGoLinks.SetActive(true);
        joystickGoRechts.SetActive(true);
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            joystickGoZoom.SetActive(true);
        }
    }

    public void JoystickDeaktivieren()
    {
        joystickGoLinks.SetActive(false);
        joystickGoRechts.SetActive(false);
        joystickGoZoom.SetActive(false);
    }

    /// <summary>
    /// Maps the stored standortMarker to a name through AktuellenStandort.
    /// </summary>
    public string AktuellenStandortNamen()
    {
        PlayerDB playerDB = ResultPlayerDB();
        string aktuellerStandort = AktuellenStandort(playerDB.standortMarker);
        return aktuellerStandort;
    }

    /// <summary>
    /// Walks the markers in list order and returns the name of an exact match, or the name of the
    /// last marker before the first larger ident. With markers 100 A, 200 B and 300 C, searching
    /// 250 stops at 300 and gives B, searching 50 gives Unbekannt, and searching 400 runs to the
    /// end and gives C.
    /// </summary>
    public string AktuellenStandort(string gesuchteMarker)
    {
        string standortname = "Unbekannt";
        foreach (LevelModule lm in levelData.module)
        {
            foreach (LevelLernmodule llm in lm.lernmodule)
            {
                foreach (LevelMarker marker in llm.marker)
                {
                    // Idents are compared as integers, so 0100 and 100 match, and a non-numeric
                    // ident throws FormatException.
                    if (Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        return marker.markerName;
                    }
                    else if (Convert.ToInt32(marker.markerIdent) > Convert.ToInt32(gesuchteMarker))
                    {
                        return standortname;
                    }
                    else
                    {
                        standortname = marker.markerName;
                    }
                }
            }
        }
        return standortname;
    }

    /// <summary>
    /// The first module with that moduleId decides the result; an unknown id gives 0.
    /// </summary>
    public int GetMaxPunkteKurs(String module_id)
    {
        int max = 0;
        foreach (LevelModule lm in levelData.module)
        {
            if (lm.moduleId == module_id)
            {
                return lm.maxPunkte;
            }
        }
        return max;
    }

    /// <summary>
    /// markerVerlauf is a chain of pieces in the form ;id;, for example ;10010000;;10020000;.
    /// Wrapping the search in semicolons prevents partial hits, so 1001 does not match inside
    /// 10010000.
    /// </summary>
    public bool MarkerSchonBesucht(String marker_id)
    {
        string query = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> dbPlayerQuery = dbManager.Query<PlayerDB>(query);

        PlayerDB playerDB = null;
        foreach (PlayerDB playerDBst in dbPlayerQuery)
        {
            playerDB = playerDBst;
        }

        string suchbegriff = ";" + marker_id + ";";

        bool vorhanden = playerDB.markerVerlauf.Contains(suchbegriff);

        return vorhanden;
    }

    /// <summary>
    /// Appends ;id; to the history without checking for an existing entry, so a revisit adds a
    /// duplicate, and sets the current marker and scene. An empty maxPosUserMarker keeps the stored
    /// value, while sceneName is written as given, including the empty default.
    /// </summary>
    public void MarkerZumVerlaufHinzufugen(String marker_id, string maxPosUserMarker="", string sceneName="")
    {
        string query = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> dbPlayerQuery = dbManager.Query<PlayerDB>(query);

        PlayerDB playerDB = null;
        foreach (PlayerDB playerDBst in dbPlayerQuery)
        {
            playerDB = playerDBst;
        }


        string markerString = ";" + marker_id + ";";

        // With history ;10010000; and id 10020000, the stored string becomes ;10010000;;10020000;.
        markerString = playerDB.markerVerlauf + markerString;
        if(maxPosUserMarker == "")
        {
            maxPosUserMarker = playerDB.maxPosUserMarker;
        }
        string queryUpdate = "UPDATE PlayerDB SET markerVerlauf = ?,standortMarker = ?, standortSzene = ?, maxPosUserMarker = ? WHERE user_id = ?";
        dbManager.Execute(queryUpdate, markerString, marker_id, sceneName, maxPosUserMarker, playerDB.user_id);

    }

    public void MaxPosUserMarkerSpeichern(string maxPosUserMarker)
    {
        string query = "SELECT * FROM PlayerDB LIMIT 1";

        List<PlayerDB> dbPlayerQuery = dbManager.Query<PlayerDB>(query);

        PlayerDB playerDB = null;
        foreach (PlayerDB playerDBst in dbPlayerQuery)
        {
            playerDB = playerDBst;
        }


        // Changes only the max position of the player row, selected by its user_id.
        string queryUpdate = "UPDATE PlayerDB SET maxPosUserMarker = ?WHERE user_id = ?";
        dbManager.Execute(queryUpdate, maxPosUserMarker, playerDB.user_id);
    }

    public void Logout()
    {
        // Clearing all PlayerPrefs also resets the OS and playerAbo values read elsewhere in this
        // class; the database tables and their rows are kept.
        PlayerPrefs.DeleteAll();
        playerData.DeleteAllData();

        foreach (GameObject go in destroyBeimAusloggen)
        {
            Destroy(go);
        }

        // Reset AR-Session:
        ARSession arSessionImport = FindFirstObjectByType<ARSession>();
        // The AR session is reset before its GameObject is destroyed, and the session origin is
        // removed as well, so Intro starts without these AR objects.
        if (arSessionImport)
        {
            arSessionImport.Reset();
            Destroy(arSessionImport.gameObject);
        }

        // AR Camera-Origin aus erster Szene löschen:
        ARSessionOrigin arSessionOriginImport = FindFirstObjectByType<ARSessionOrigin>();
        if (arSessionOriginImport)
        {
            Destroy(arSessionOriginImport.gameObject);
        }

        SceneManager.LoadScene("Intro");
    }

    /// <summary>
    /// Drops and recreates the results and player tables, which leaves PlayerDB without a row until
    /// CheckPlayerDB runs again, and refreshes the label, which then shows 0 earned.
    /// </summary>
    public void NurResultDBUndPlayerDBTabellenLoeschen()
    {
        string queryDropDBResult = "DROP TABLE \"ResultsDB\"";
        dbManager.Execute(queryDropDBResult);

        string queryDropDBPlayer = "DROP TABLE \"PlayerDB\"";
        dbManager.Execute(queryDropDBPlayer);

        SindAlleDBTabellenDaAnsonstenErstellen();
        PunkteAendernMainMenu();
    }

    /// <summary>
    /// Also drops BeleuchtungswandDB and, unlike the method above, does not refresh the points
    /// label.
    /// </summary>
    public void AlleDBTabellenLoeschen()
    {
        string queryDropDBResult = "DROP TABLE \"ResultsDB\"";
        dbManager.Execute(queryDropDBResult);

        string queryDropDBPlayer = "DROP TABLE \"PlayerDB\"";
        dbManager.Execute(queryDropDBPlayer);

        string queryDropDBPlayer2 = "DROP TABLE \"BeleuchtungswandDB\"";
        dbManager.Execute(queryDropDBPlayer2);

        SindAlleDBTabellenDaAnsonstenErstellen();
    }


    /// <summary>
    /// Creates the results, player and Beleuchtungswand tables through a new CreateCustomTables
    /// each time; it runs from Awake and after each drop.
    /// </summary>
    private void SindAlleDBTabellenDaAnsonstenErstellen()
    {
        CreateResultTableIfNotExist();

        CreatePlayerTableIfNotExist();

        CreateBeleuchtungswandTableIfNotExist();
    }

    /// <summary>
    /// Status 0 (AR) switches to 3D, and any other value switches to AR.
    /// </summary>
    public void SwitchAr3DButton()
    {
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
    /// Does nothing when there is no player row; otherwise it marks AR mode, shows the 3D image as
    /// the next target and reloads the current location scene.
    /// </summary>
    public void SchalteArFunktion()
    {
        PlayerDB playerDB = ResultPlayerDB();
        if (playerDB == null)
        {
            return;
        }

        ar3DStatus = 0;
        buttonAR3DSwitch.style.backgroundImage = new StyleBackground(d3SwitchImage);

        SceneManager.LoadScene(playerDB.standortSzene);
    }

    /// <summary>
    /// Marks 3D mode, shows the AR image as the next target and reloads the current location scene.
    /// </summary>
    private void Schalte3DFunktion()
    {
        PlayerDB playerDB = ResultPlayerDB();
        ar3DStatus = 1;
        buttonAR3DSwitch.style.backgroundImage = new StyleBackground(arSwitchImage);

        SceneManager.LoadScene(playerDB.standortSzene);
    }

    /// <summary>
    /// In AR mode, asks PlaceObjectOnPlane to place the object again. In 3D it resets the camera
    /// instead: the beleuchtungswand scene has its own camera script, and elsewhere the Hydrogen
    /// camera takes priority over Camera3DBewegung. Missing components are skipped without notice.
    /// </summary>
    public void ArObjektNeuPositieren()
    {
        if (ar3DStatus == 0)
        {

            PlaceObjectOnPlane placeObjectOnPlaneImport = FindFirstObjectByType<PlaceObjectOnPlane>();
            if (placeObjectOnPlaneImport)
            {
                placeObjectOnPlaneImport.SetObjectNew();
            }
        }
        else if (SceneManager.GetActiveScene().name == "beleuchtungswand")
        {
            Camera3DBewegungBeleuchtungswand camera3DBewegungBeleuchtungswand = FindFirstObjectByType<Camera3DBewegungBeleuchtungswand>();
            if (camera3DBewegungBeleuchtungswand)
            {
                camera3DBewegungBeleuchtungswand.KameraInAusgangsposition();
            }

        }
        else
        {
            Hydrogen.Camera3DBewegungHydrogen camera3DBewegungHydrogen = FindFirstObjectByType<Hydrogen.Camera3DBewegungHydrogen>();
            if (camera3DBewegungHydrogen)
            {
                camera3DBewegungHydrogen.KameraInAusgangsposition();
            }
            else
            {
                Camera3DBewegung camera3DBewegung = FindFirstObjectByType<Camera3DBewegung>();
                if (camera3DBewegung)
                {
                    camera3DBewegung.KameraInAusgangsposition();
                }
            }
        }
    }

    /// <summary>
    /// Exact-match lookup by integer ident; a marker that is not listed gives 0.
    /// </summary>
    public int MarkerMaxPunkte(string gesuchteMarker)
    {
        int punkte = 0;
        foreach (LevelModule lm in levelData.module)
        {
            foreach (LevelLernmodule llm in lm.lernmodule)
            {
                foreach (LevelMarker marker in llm.marker)
                {
                    if (Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        return marker.maxPunkte;
                    }
                   

                }
            }
        }
        return punkte;
    }

    /// <summary>
    /// Returns the ident listed just before the match, across learning-module and module
    /// boundaries. With 100, 200 and 300, searching 200 gives 100, searching 100 gives an empty
    /// string, and an unlisted ident runs to the end and gives 300.
    /// </summary>
    public string MarkerDavor(string gesuchteMarker)
    {
        string davor = "";
        foreach (LevelModule lm in levelData.module)
        {
            foreach (LevelLernmodule llm in lm.lernmodule)
            {
                foreach (LevelMarker marker in llm.marker)
                {
                    if (Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        return davor;
                    }
                    else
                    {
                        davor = marker.markerIdent;
                    }
                }
            }
        }
        return davor;
    }

    /// <summary>
    /// Returns the ident listed right after the match, across boundaries; with 100, 200 and 300,
    /// searching 200 gives 300, while searching 300 or an unlisted ident gives an empty string.
    /// </summary>
    public string MarkerDanach(string gesuchteMarker)
    {
        bool nachzualetztesElementSpeichern = false;
        string danach = "";
        foreach (LevelModule lm in levelData.module)
        {
            foreach (LevelLernmodule llm in lm.lernmodule)
            {
                foreach (LevelMarker marker in llm.marker)
                {
                    // The flag is checked before the match test, so the loop returns on the
                    // iteration that follows the match.
                    if (nachzualetztesElementSpeichern == true)
                    {
                        return marker.markerIdent;
                    }
                    if (Convert.ToInt32(gesuchteMarker) == Convert.ToInt32(marker.markerIdent))
                    {
                        nachzualetztesElementSpeichern = true;
                    }
                   
                }
            }
        }
        return danach;
    }

    /// <summary>
    /// Adds up the positive maxPunkte of every marker; zero and negative values are skipped, so 10,
    /// 0, -5 and 20 give 30.
    /// </summary>
    void GesamtePunkteAusrechnen()
    {
        int anz = 0;
        foreach (LevelModule lm in levelData.module)
        {
            foreach (LevelLernmodule llm in lm.lernmodule)
            {
                foreach (LevelMarker marker in llm.marker)
                {
                    if(marker.maxPunkte > 0)
                    {
                        anz = anz +  marker.maxPunkte;
                    }

                }
            }
        }
        // CanvasUserResults must exist when Awake runs; its gesamtPunkte becomes the denominator
        // in PunkteAendernMainMenu.
        CanvasUserResults canvasUserResults = FindFirstObjectByType<CanvasUserResults>();
        canvasUserResults.gesamtPunkte = anz;

    }




}
