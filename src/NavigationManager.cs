using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// uGUI variant: builds prefab rows under parentGameObject only for the module whose moduleId
/// equals playerData.module_id.
/// </summary>
public class NavigationManager : MonoBehaviour
{

    private static NavigationManager _instance;
    public static NavigationManager Instance { get { return _instance; } }

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;

    [Header("Navigation Kurse Angaben")]
    public GameObject kurseNavAngabenGO;
    public Button kurseNavAngabenButton;
    public Sprite kurseNavAngabenIconMenu;
    public Sprite kurseNavAngabenIconSchliessen;

    [SerializeField]
    [Header("Globale Speicher der Lernmodule")]
    private LevelData levelData;

    [SerializeField]
    [Header("Eltern-GameObject der Navigation")]
    private GameObject parentGameObject;

    [SerializeField]
    [Header("Überschriften des Kurses")]
    private TextMeshProUGUI ueberschriftKurs;

    [SerializeField]
    [Header("Kurs Container des Kurses")]
    private GameObject prefabItem;

    [SerializeField]
    [Header("Prefab des Modules")]
    private GameObject prefabModul;

    [SerializeField]
    [Header("Prefab des Lernmodules")]
    private GameObject prefabLernmodul;

    [SerializeField]
    [Header("Prefab des Markers")]
    private GameObject prefabMarker;

    [SerializeField]
    [Header("Prefab Trenner")]
    private GameObject prefabTrenner;

    [SerializeField] public string aktuellModuleId = "";

    // checkt die Screnn size
    private float screenWidth;
    private string orientacionSystem;

    /// <summary>
    /// Same rule as the other managers: the first instance stays and survives scene loads, and a
    /// later one destroys its GameObject.
    /// </summary>
    private void Awake()
    {

        // singelton: wenn es schon einen Navigation-Manager gibt, wird der neue zerstoert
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



    void Start()
    {
        // Hidden at start. The width is recorded so Update can detect a screen change.
        kurseNavAngabenGO.SetActive(false);
        StartDeviceOrientation();
    }


    /// <summary>
    /// oeffnet oder schliesst die Navigation
    /// </summary>
    public void SwitchKurseNavigationAngaben()
    {
        // sets gameObject to active or disbaled (if its possible)
        kurseNavAngabenGO.SetActive(!kurseNavAngabenGO.activeInHierarchy);

        // if not active hide also the marker screen
        if (!kurseNavAngabenGO.activeInHierarchy)
        {
            SchliesseNavigation();
        }
        else
        {
            OeffneNavigation();
        }
    }


    private void OeffneNavigation()
    {
        // Every open rebuilds the list from LevelData and swaps the button to the close icon.
        CreateNavigation();

        // den Schliessen Button einblenden
        kurseNavAngabenButton.GetComponent<Image>().sprite = kurseNavAngabenIconSchliessen;
    }

    public void SchliesseNavigation()
    {

        kurseNavAngabenGO.SetActive(false);

        // wenn Elemente vorhanden sind soll alles gelöscht werden
        if (parentGameObject.transform.childCount > 0)
        {
            for (int i = 0; i < parentGameObject.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays the same during
                // the loop and every child is reached.
                Destroy(parentGameObject.transform.GetChild(i).gameObject);
            }
        }

        // ändere den Knopf wieder zurück
        kurseNavAngabenButton.GetComponent<Image>().sprite = kurseNavAngabenIconMenu;
    }


    /// <summary>
    /// Ladet die LernModule in die Navigation
    /// </summary>
    public void CreateNavigation()
    {
        CreateZenterixNavigation();
    }


    /// <summary>
    /// ladet die LernModule aus den LevelData
    /// </summary>
    public void CreateZenterixNavigation()
    {

        // wenn Elemente vorhanden sind soll alles gelöscht werden
        if (parentGameObject.transform.childCount > 0)
        {
            for (int i = 0; i < parentGameObject.transform.childCount; i++)
            {
                // Same deferred Destroy: the old rows remain until the frame ends, next to the
                // newly built ones.
                Destroy(parentGameObject.transform.GetChild(i).gameObject);
            }
        }

        // für jedes Module sollen die LernModule angezeigt werden
        foreach (LevelModule cModule in levelData.module)
        {

            // zeige Lernmodule des spezifischen Kurses
            if (cModule.moduleId == playerData.module_id)
            {

                // Überschriftext die des Kurses
                ueberschriftKurs.text = cModule.moduleName;

                // Each Lernmodul gets an item container. Its VerticalLayoutGroup child is the
                // parent for the title, the station rows and the separator.
                foreach (LevelLernmodule cLerneinheit in cModule.lernmodule)
                {
                        // changes the name on the gameObject
                        prefabItem.name = "Item " + cLerneinheit.lernmoduleName;

                        // wird für die Lernmodul benötigt
                        GameObject parentModulGo = Instantiate(prefabItem, parentGameObject.transform.position, parentGameObject.transform.rotation, parentGameObject.transform).GetComponentInChildren<VerticalLayoutGroup>().gameObject;

                        /* ### LERNEMODUL ### */

                        // changes the name on the gameObject
                        prefabLernmodul.name = cLerneinheit.lernmoduleName;

                        // changes the text in the prefabLernmodul
                        prefabLernmodul.GetComponent<TextMeshProUGUI>().text = "<b>" + cLerneinheit.lernmoduleName + "</b>";

                        // instatiates on position
                        Instantiate(prefabLernmodul, parentModulGo.transform.position, parentModulGo.transform.rotation, parentModulGo.transform);




                        /* ### MARKER ### */

                        // nimmt die Daten von dem Marker
                        foreach (LevelMarker cMarker in cLerneinheit.marker)
                        {
                            if(cMarker.markerNavigation == 1)
                            {
                                // changes the name on the gameObject
                                prefabMarker.name = cMarker.markerIdent;

                                // changes the text in the prefabMarker
                                prefabMarker.GetComponentInChildren<TextMeshProUGUI>().text = cMarker.markerName;

                                // set the vars that all informations going over
                                NavigationButtonTeilnehmer navTeilnehmer = prefabMarker.GetComponentInChildren<NavigationButtonTeilnehmer>();
                                // These fields are written on the prefab itself, and Instantiate
                                // copies them. Each copy keeps the values of its own pass, while
                                // the prefab keeps the last station's.
                                navTeilnehmer.markerId = cMarker.markerIdent;
                                navTeilnehmer.markerName = cMarker.markerName;
                                navTeilnehmer.markerScene = cLerneinheit.szeneName;
                                navTeilnehmer.markerModuleId = cModule.moduleId;


                                // clears buttons
                                navTeilnehmer.ButtonClear();

                                // setzt den bin ich Text
                                if (cMarker.markerIdent == playerData.standortMarker)
                                {
                                    // The player's current station gets the "da bin ich" state,
                                    // and all other stations get activated buttons.
                                    navTeilnehmer.ButtonDaBinIch();
                                }
                                else
                                {
                                    navTeilnehmer.ButtonAktivieren();
                                }

                                // instantiate the gameobject on the parent gameoobject
                                Instantiate(prefabMarker, parentModulGo.transform.position, parentModulGo.transform.rotation, parentModulGo.transform);
                            }
                        }
                    // A separator closes every Lernmodul block, even one without stations.
                    Instantiate(prefabTrenner, parentModulGo.transform.position, parentModulGo.transform.rotation, parentModulGo.transform);
                }
            }  
        }

        // Delayed by 0.1 s so the layout has produced the new rect heights before they are
        // compared.
        Invoke("NavigationScrollAktivierenDeaktivieren", 0.1f);
    }

    private void NavigationScrollAktivierenDeaktivieren()
    {
        // aktiviere Scroll-Viewer wenn der Content grösser ist als das Panel, ansonsten deaktiviere den Scroll viewer 
        foreach(ScrollRect scrollRect in parentGameObject.GetComponentsInChildren<ScrollRect>())
        {
            // The content is taken to be the ScrollRect's first child.
            float panelheight = scrollRect.gameObject.GetComponent<RectTransform>().rect.height;
            float contentheight = scrollRect.gameObject.transform.GetChild(0).gameObject.gameObject.GetComponent<RectTransform>().rect.height;

            // Scrolling is off only when the panel is strictly taller than its content. E.g. panel
            // 400 and content 400 keeps scrolling on.
            if(panelheight > contentheight)
            {
                scrollRect.enabled = false;
            }
            else
            {
                scrollRect.enabled = true;
            }
               
        }

    }

    private void StartDeviceOrientation()
    {
        screenWidth = Screen.width;
        
        orientacionSystem = "Portrait";

        // Landscape only when width exceeds height, so a square screen counts as Portrait.
        if (Screen.width > Screen.height)
        {
            orientacionSystem = "Landscape";
        }
    }

    void Update()
    {
        // Only a width change triggers a recheck. E.g. rotating from 1080x1920 to 1920x1080
        // rechecks the scroll states 0.3 s later.
        if (screenWidth != Screen.width)
        {
            // new screen size to check
            screenWidth = Screen.width;

            // save screen orientation
            orientacionSystem = "Portrait";

            if (Screen.width > Screen.height)
            {
                orientacionSystem = "Landscape";
            }

            // increase time delay to render well
            Invoke("NavigationScrollAktivierenDeaktivieren", 0.3f);
        }

    }
}
