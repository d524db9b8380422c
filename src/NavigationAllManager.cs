/*
 * Builds and shows a UI Toolkit navigation panel that lists every module, its learning modules and
 * their stations from the level data, and turns a click on a station into a scene load or a
 * timeline jump. One instance survives scene loads, and Start looks up the canvas and language
 * managers and hides the panel. Opening the panel activates the document, wires the close button
 * and rebuilds the lists through CreateAllNavigation. That method instantiates the templates and
 * sets the lock state, points and image of each station. It stores a MarkerData on each station
 * container, then registers the click handler that reads that data back.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Rendering;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using System;

public class NavigationAllManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a later copy destroys its game object, so Instance keeps pointing at
    /// the first one.
    /// </summary>
    private static NavigationAllManager _instance;
    public static NavigationAllManager Instance { get { return _instance; } }

    /// <summary>
    /// Its game object is switched on and off to show and hide the panel; root is read from it only
    /// after it has been activated.
    /// </summary>
    [SerializeField] private UIDocument uiNavigation;
    private VisualElement root;

    private Button schliesseButton;
    private Button shopButton;

    [SerializeField] public string aktuellModuleId = "";

    /// <summary>
    /// CreateAllNavigation picks one of these four sprites per station: locked, current location,
    /// open or partly scored, and done.
    /// </summary>
    [Header("Marker Images")]
    public Sprite imageCurrent;
    public Sprite imageErledigt;
    public Sprite imageNichtErledigt;
    public Sprite imageNichtFreigeschaltet;

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;
    [SerializeField]
    [Header("LevelData")]
    private LevelData levelData;

    private MainCanvasManager mainCanvasManager;
    private LanguageManager languageManager;

    private void Awake()
    {

        // singelton
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }

        // nicht zerstoeren beim laden einer neuen Szene
        DontDestroyOnLoad(this);

    }

    /// <summary>
    /// Looks up the managers once and hides the panel, so it starts closed; the canvas manager
    /// found here serves the shop overlay.
    /// </summary>
    private void Start()
    {
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        languageManager = FindFirstObjectByType<LanguageManager>();

        SchliesseNavigation();
    }


    public void SwitchKurseNavigationAngaben()
    {

        // Flips the activity, then reads activeInHierarchy back to choose a path; if a parent
        // object is inactive, that value stays false and the close path runs.
        uiNavigation.gameObject.SetActive(!uiNavigation.gameObject.activeInHierarchy);

        if (!uiNavigation.gameObject.activeInHierarchy)
            SchliesseNavigation();
        else
            OeffneNavigation();
    }


    public void OeffneNavigation()
    {
        // Activation comes first, because the close button and the scroll views are queried from
        // the root afterwards.
        uiNavigation.gameObject.SetActive(true);

        root = uiNavigation.rootVisualElement;

        schliesseButton = root.Q<Button>("Schliessen");
        schliesseButton.clicked += SchliesseNavigation;

        CreateNavigation();
    }

    public void SchliesseNavigation()
    {
        uiNavigation.gameObject.SetActive(false);
    }



    /// <summary>
    /// Only forwards to CreateAllNavigation, so root must already have been set by
    /// OeffneNavigation.
    /// </summary>
    public void CreateNavigation()
    {
        CreateAllNavigation();
    }

    private void ShopButtonClick()
    {

        Debug.Log("Shop Button gecklickt");

        // Reached only from clicks on the lock overlays; the canvas manager takes over to show the
        // shop.
        mainCanvasManager.ShopButtonClicked();
    }


    /// <summary>
    /// Needs root and levelData to be set. A user counts as without subscription when the
    /// PlayerPrefs key playerAbo is missing or below 1; this drives the lock overlays, zeroed
    /// points and locked stations.
    /// </summary>
    public void CreateAllNavigation()
    {

        // hole dir alle Templates
        var moduleAsset = Resources.Load<VisualTreeAsset>("ui-templates/ModulNavContainer");
        var lernmodulAsset = Resources.Load<VisualTreeAsset>("ui-templates/NavigationNavLernmodul");
        var markerAsset = Resources.Load<VisualTreeAsset>("ui-templates/NavigationNavMarker");

        // Main ScrollView
        var scrollViewMain = root.Q<ScrollView>("ScrollViewMain");
        // Scales the step size once, e.g. a step of 10 with a factor of 3 gives 30.
        scrollViewMain.ScrollGeschwindigkeitSetzen();

        // lade alle nötigen Daten
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        // The player record supplies standortMarker, which marks the station the user is currently
        // at.
        PlayerDB playerDB = mainCanvasManager.ResultPlayerDB();


        // wie alle Module laden
        // Aufbau: Modul  ->  mehrere Lernmodule  ->  mehrere Stationen(Marker)

        int von = 0;
        // The counter runs over all modules and is not reset per module: with two modules of two
        // learning modules each, the fourth learning module sees von 3 at its lock check.
        foreach (LevelModule module in levelData.module)
        {

            // Kompletter Block
            var moduleTree = moduleAsset.Instantiate();

            // direkt ob neue Modulat da ist
            var moduleLabelNeu = moduleTree.Q<Label>("neuText");
            if (module.neu)
            {
                moduleLabelNeu.style.display = DisplayStyle.Flex;

            }
            else
            {
                moduleLabelNeu.style.display = DisplayStyle.None;
            }

            // der Modul Name
            var moduleLabelName = moduleTree.Q<Label>("TextModul");
            moduleLabelName.text = module.moduleName;

            scrollViewMain.Add(moduleTree);


            // innere ScrollView (diese muss ich so extra importieren, da sont der "ScrollViewMain" drin zu finden ist und als erstes aufgeht)
            var scrollViewModule = moduleTree.Q<ScrollView>("ScrollViewModul");
            // Applied once per module block, since each block is a fresh template instance with
            // its own inner scroll view.
            scrollViewModule.mouseWheelScrollSize *= ApiSettings.appScrollViewSpeed;

            // wie alle Lernmoduel laden
            foreach (LevelLernmodule lernmodul in module.lernmodule)
            {

                // das Lernmodul laden
                var lernmodulTree = lernmodulAsset.Instantiate();
                var labelLernmodul = lernmodulTree.Q<Label>("Text");
                labelLernmodul.text = lernmodul.lernmoduleName;
                scrollViewModule.Add(lernmodulTree);


                // ohne Abo soll das Lernmodul gesperrt werden

                var sperr = moduleTree.Q<Button>("Gesperrt");

                // Sperren von Kurs 1
                if (von == 1) {

                    // pruefen ob der Key vorhanden ist und ob der Nutzer daten aktiv hat
                    if (!PlayerPrefs.HasKey("playerAbo") || PlayerPrefs.GetInt("playerAbo") < 1)
                    {
                        // The branch for von 1, the second learning module overall, shows the
                        // overlay shifted down by 725 and sends clicks to the shop. The button is
                        // queried from the module block, so every learning module of one module
                        // writes to the same button, and the last one processed decides its
                        // display.
                        sperr.style.display = DisplayStyle.Flex;
                        sperr.style.top = 725;

                        // bei clicken auf Sperre soll zum shop gesprungen werden
                        sperr.clicked += ShopButtonClick;
                    }
                    else
                    {
                        sperr.style.display = DisplayStyle.None;
                    }
                }

                // Sperren ab Kurs 2
                else if (von > 1)
                {
                    // pruefen ob der Key vorhanden ist und ob der Nutzer daten aktiv hat
                    if (!PlayerPrefs.HasKey("playerAbo") || PlayerPrefs.GetInt("playerAbo") < 1)
                    {
                        // From the third learning module on (von 2 and above), the same lock
                        // appears without the shift.
                        sperr.style.display = DisplayStyle.Flex;

                        // bei clicken auf Sperre soll zum shop gesprungen werden
                        sperr.clicked += ShopButtonClick;
                    }
                    else
                    {
                        sperr.style.display = DisplayStyle.None;
                    }
                }
                // kein sperr
                else
                    sperr.style.display = DisplayStyle.None;




                // Incremented before the station loop, so stations see a value one higher than the
                // lock check did: stations of the first learning module see 1.
                von++;

                foreach (LevelMarker marker in lernmodul.marker)
                {
                    // Only stations flagged with markerNavigation 1 get an entry; all others are
                    // left out of the navigation.
                    if (marker.markerNavigation == 1)
                    {

                        // wie alle Stationen laden
                        var markerTree = markerAsset.Instantiate();
                        var labelMarker = markerTree.Q<Label>("Text");

                        // Earned points are read here, before the subscription check below may
                        // replace them with 0.
                        var userPunkteMarker = mainCanvasManager.ResultAnzahlPunkteAnDiesenMarker(marker.markerIdent);
                        labelMarker.text = marker.markerName;

                        scrollViewModule.Add(markerTree);

                        var markerContainer = markerTree.Q("NavigationMarker");
                        var markerImage = markerContainer.Q("image");
                        var markerLabelNeu = markerContainer.Q<Label>("neuText");
                        var markerLabelQuiz = markerContainer.Q<Label>("quizText");

                        // label Punkte: Xx / XXx Punkte erreicht
                        var markerUserPunkte = markerContainer.Q<UnityEngine.UIElements.ProgressBar>("ProgressBarMarker");

                        // set Markierungen
                        if (marker.neu)
                        {
                            markerLabelNeu.style.display = DisplayStyle.Flex;
                        }
                        else
                        {
                            markerLabelNeu.style.display = DisplayStyle.None;
                        }

                        // quiz 
                        if (marker.quiz)
                        {
                            markerLabelQuiz.style.display = DisplayStyle.Flex;
                        }
                        else
                        {
                            markerLabelQuiz.style.display = DisplayStyle.None;
                        }


                        // einrücken
                        if (marker.markerEingeruckt)
                        {
                            // Indented stations move 50 pixels to the right; the others keep the
                            // template margin.
                            markerTree.style.marginLeft = 50;
                        }



                        // Punkte
                            
                        if (marker.maxPunkte > 0)
                        {
                                
                            // lesbarer machen
                            if (von > 2)
                            {
                                // kein Abo
                                if (!PlayerPrefs.HasKey("playerAbo") || PlayerPrefs.GetInt("playerAbo") < 1)
                                {
                                    // Here von is above 2, which means the third learning module
                                    // onward. Without a subscription these stations show 0 points,
                                    // which also empties the bar below.
                                    userPunkteMarker = 0;
                                }
                            }


                            // den label richtig an die Sprache ansetzten
                            {
                                // The lookup is asynchronous, so the title is filled in only when
                                // the localized word arrives. It uses the points captured here,
                                // for example 5 / 20 followed by that word, and then passes
                                // through NummerRichtigAnzeigen.
                                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Punkte").Completed += (result) =>
                                {
                                    markerUserPunkte.title = userPunkteMarker.ToString() + " / " + marker.maxPunkte.ToString() + " " + result.Result;
                                    markerUserPunkte.title = VelreniaHelpers.NummerRichtigAnzeigen(markerUserPunkte.title);
                                };
                            }



                            // The bar is scaled to the station's maximum, so 5 of 20 points fills
                            // a quarter of it.
                            markerUserPunkte.highValue = marker.maxPunkte;
                            markerUserPunkte.value = userPunkteMarker;

                            // kompl. leeren wenn 0
                            if (userPunkteMarker == 0)
                                markerContainer.Query(null, "unity-progress-bar__progress").ForEach(element =>
                                {
                                    element.style.backgroundColor = new Color(255, 255, 255, 0);
                                });
                        }
                        else
                        {
                            // Stations with no attainable points hide the bar entirely.
                            markerUserPunkte.style.display = DisplayStyle.None;
                        }


                        // Marker Daten
                        MarkerData markerData = new MarkerData();
                        // Carries what the click handler needs to reach the station;
                        // kannAngeklicktWerden starts true and is cleared only for locked
                        // stations.
                        markerData.markerName = marker.markerName;
                        markerData.markerIdent = marker.markerIdent;
                        markerData.markerScene = lernmodul.szeneName;
                        markerData.kannAngeklicktWerden = true;


                        // prüft ob der Marker bereits besucht wurde
                        bool schonBesucht = mainCanvasManager.MarkerSchonBesucht(marker.markerIdent);


                        // den Modul sperren den der Nutzer noch nicht freigekauft hat
                        if ((!PlayerPrefs.HasKey("playerAbo") || PlayerPrefs.GetInt("playerAbo") < 1) && System.Convert.ToInt32(marker.markerIdent) > 10010040)
                        {
                            // The branches are checked in order, so a lock outranks the current
                            // location. Because of the short-circuit, markerIdent is parsed only
                            // when there is no subscription, and then it must be numeric text,
                            // since Convert.ToInt32 throws a FormatException otherwise.
                            markerImage.style.backgroundImage = new StyleBackground(imageNichtFreigeschaltet);
                            markerImage.AddToClassList("navigation-marker-image-nicht-erledigt");
                            markerData.kannAngeklicktWerden = false;
                        }
                        // wenn der Nutzer gerade an diesem Marker steht
                        else if(marker.markerIdent == playerDB.standortMarker)
                        {
                            // The current station gets highlight classes on both its container and
                            // its image.
                            markerImage.style.backgroundImage = new StyleBackground(imageCurrent);

                            // setze klasse zur Lokalizierung des Backgroundes
                            markerContainer.AddToClassList("navigation-marker-container-current");
                            markerImage.AddToClassList("navigation-marker-image-current");
                        }
                        // anpassung falls es Punkte beim Marker gibt
                        else if (schonBesucht && marker.maxPunkte > 0 && userPunkteMarker < marker.maxPunkte)
                        {
                            // A visited station that is not fully scored, for example 15 of 20
                            // points, keeps the not-done image; 20 of 20 falls through to the done
                            // branch.
                            markerImage.style.backgroundImage = new StyleBackground(imageNichtErledigt);

                            // setze klasse zur Lokalizierung des Backgroundes
                            markerImage.AddToClassList("navigation-marker-image-nicht-erledigt");
                        }
                        // wenn Marker schon besucht wurde
                        else if (schonBesucht)
                        {
                            markerImage.style.backgroundImage = new StyleBackground(imageErledigt);

                            // setze klasse zur Lokalizierung des Backgroundes
                            markerImage.AddToClassList("navigation-marker-image-schon-erledigt");
                        }
                        // wenn Marker noch nicht besucht wurde
                        else
                        {
                            markerImage.style.backgroundImage = new StyleBackground(imageNichtErledigt);

                            // setze klasse zur Lokalizierung des Backgroundes
                            markerImage.AddToClassList("navigation-marker-image-nicht-erledigt");
                        }



                        // The click handler checks this container for the data, so a click must
                        // target this element for the station to be found.
                        markerContainer.userData = markerData;

                    }
                }
            }
        }

        ActivateMarkerListner();
    }


    private void ActivateMarkerListner()
    {

        // Registered on the main scroll view, so one bubbling handler serves every station; the
        // clicked element's userData separates stations from everything else.
        root.Q("ScrollViewMain").RegisterCallback<ClickEvent>(evnt =>
        {

            VisualElement element = evnt.target as VisualElement;

            if (element.userData != null)
            {


                MarkerData markerData = element.userData as MarkerData;

                // prüft ob der Marker angeklickt werden darf damit keiner abkürzen kann
                if (markerData.kannAngeklicktWerden)
                {

                    // wenn das der erste Marker ist, da der Lehrer eine sonderanspielung hat
                    GameManagerModuleExtended gameManagerModuleExtended = FindFirstObjectByType<GameManagerModuleExtended>();
                    // When a GameManagerModuleExtended is present and both the active scene and
                    // the station's scene are hydrogen, the station is reached by a timeline jump
                    // in place and the panel closes, with no scene reload.
                    if (gameManagerModuleExtended)
                    {

                        if (SceneManager.GetActiveScene().name == "hydrogen" && markerData.markerScene == "hydrogen")
                        {
                            gameManagerModuleExtended.V_SpringAnMarkerTimeline(markerData.markerIdent);

                            SchliesseNavigation();
                        }
                        else
                        {
                            FindObjectOfType<MainCanvasManager>().LoadNewScene(markerData.markerIdent, markerData.markerName, markerData.markerScene);
                        }

                    }
                    // die restlichen Marker die nicht der Tutur sind
                    else
                    {
                        // Every other case loads the station's scene through the canvas manager,
                        // passing its id and name.
                        FindObjectOfType<MainCanvasManager>().LoadNewScene(markerData.markerIdent, markerData.markerName, markerData.markerScene);
                    }

                }



            }

            // Stops the click here so it does not bubble past the scroll view, for station and
            // non-station clicks alike.
            evnt.StopPropagation();
        }, TrickleDown.NoTrickleDown);
    }
}
