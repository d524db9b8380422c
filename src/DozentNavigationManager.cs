/*
 * Builds the instructor's course navigation panel from the level data and shows or hides it. A
 * toggle button opens the panel, and opening rebuilds it either for the one course in
 * aktuellModuleId or for every course; closing destroys the built items. One instance is kept as a
 * static singleton and survives scene loads, so an aktuellModuleId set by DozentenManager before a
 * scene change is still there when the panel is built in the next scene. Each rebuild schedules a
 * scroll check 0.3 seconds later, and a change of screen width seen in Update schedules the same
 * check again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DozentNavigationManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; read by others through Instance.
    /// </summary>
    private static DozentNavigationManager _instance;

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;

    [Header("Navigation Kurse Angaben")]
    public GameObject kurseNavAngabenGO;
    public Button kurseNavAngabenButton;

    /// <summary>
    /// The button shows this menu icon while the panel is closed and kurseNavAngabenIconSchliessen
    /// while it is open; OeffneNavigation and SchliesseNavigation swap them.
    /// </summary>
    public Sprite kurseNavAngabenIconMenu;
    public Sprite kurseNavAngabenIconSchliessen;

    public static DozentNavigationManager Instance
    {
        get
        {
            return _instance;
        }
    }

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

    private float screenWidth;
    private string orientacionSystem;

    /// <summary>
    /// The first instance becomes the singleton, and any later instance destroys its own
    /// GameObject. DontDestroyOnLoad keeps the kept instance, and its aktuellModuleId, alive across
    /// scene changes. DozentenManager.Logout destroys it explicitly.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
        DontDestroyOnLoad(this);
    }
    
    private void Start()
    {
        // The panel starts hidden, so the first toggle opens and builds it.
        kurseNavAngabenGO.SetActive(false);
        StartDeviceOrientation();
    }

    public void SwitchKurseNavigationAngaben()
    {
        // Flips the active state first; the branch below then reacts to the new state, closing if
        // it just went inactive and building if it just went active.
        kurseNavAngabenGO.SetActive(!kurseNavAngabenGO.activeInHierarchy);

        if (!kurseNavAngabenGO.activeInHierarchy)
        {
            SchliesseNavigation();
        }
        else
        {
            OeffneNavigation();
        }
    }

    void OeffneNavigation()
    {
        CreateNavigation();

        kurseNavAngabenButton.GetComponent<Image>().sprite = kurseNavAngabenIconSchliessen;
    }

    public void SchliesseNavigation()
    {
        kurseNavAngabenGO.SetActive(false);
        // Destroy only takes effect at the end of the frame, so childCount stays the same while
        // this loop runs and every child gets removed.
        if (parentGameObject.transform.childCount > 0)
        {
            for (int i = 0; i < parentGameObject.transform.childCount; i++)
            {
                Destroy(parentGameObject.transform.GetChild(i).gameObject);
            }
        }

        kurseNavAngabenButton.GetComponent<Image>().sprite = kurseNavAngabenIconMenu;
    }

    /// <summary>
    /// A non-empty aktuellModuleId limits the panel to that one course. DozentenManager.Awake
    /// resets it to "", and ClickArButtonAktuellerKurs sets it to the instructor's current course
    /// before loading a scene.
    /// </summary>
    public void CreateNavigation()
    {
        if(aktuellModuleId != "")
        {
            CreateZenterixNavigation();
        }
        else
        {
            CreateAllNavigation();
        }
    }

    /// <summary>
    /// Module id that selects the single-course view. The empty string means show all courses.
    /// </summary>
    public string aktuellModuleId = "";
    public void CreateZenterixNavigation()
    {
        // Clears the old items first, so repeated builds don't stack copies.
        if (parentGameObject.transform.childCount > 0)
        {
            for (int i = 0; i < parentGameObject.transform.childCount; i++)
            {
                Destroy(parentGameObject.transform.GetChild(i).gameObject);
            }
        }

        foreach (LevelModule module in levelData.module)
        {
            // Only the module whose id matches is drawn. If none matches, the list stays empty and
            // the heading keeps its previous text.
            if (module.moduleId == aktuellModuleId)
            {
                ueberschriftKurs.text = module.moduleName;

                foreach (LevelLernmodule lernmodule in module.lernmodule)
                {
                    // Name, text and button fields are written on the prefab just before each
                    // Instantiate, so the new copy takes on those values. The next row overwrites
                    // them again.
                    prefabItem.name = "Item " + lernmodule.lernmoduleName;
                    // Instantiate returns the item's root. Rows are parented to the child that has
                    // the VerticalLayoutGroup, so they stack vertically inside the item.
                    GameObject createdItem = Instantiate(prefabItem, parentGameObject.transform.position, parentGameObject.transform.rotation, parentGameObject.transform).GetComponentInChildren<VerticalLayoutGroup>().gameObject;

                    prefabLernmodul.name = lernmodule.lernmoduleName;
                    prefabLernmodul.GetComponent<TextMeshProUGUI>().text = "<b>" + lernmodule.lernmoduleName + "</b>";
                    Instantiate(prefabLernmodul, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);

                    foreach (LevelMarker marker in lernmodule.marker)
                    {
                        // Only markers flagged with markerNavigation 1 get a button; all others
                        // are skipped.
                        if (marker.markerNavigation == 1)
                        {
                            prefabMarker.name = marker.markerIdent;
                            prefabMarker.GetComponentInChildren<TextMeshProUGUI>().text = marker.markerName;
                            NavigationButtonDozent neu = prefabMarker.GetComponentInChildren<NavigationButtonDozent>();
                            neu.markerId = marker.markerIdent;
                            neu.markerName = marker.markerName;
                            neu.markerScene = lernmodule.szeneName;
                            neu.markerModuleId = module.moduleId;
                            // ButtonClear resets the button before exactly one state is applied.
                            // The marker equal to the user's standortMarker is shown as the
                            // current location, and every other marker as an active jump target.
                            neu.ButtonClear();

                            if (marker.markerIdent == playerData.standortMarker)
                            {
                                neu.ButtonDaBinIch();
                            }
                            else
                            {
                                neu.ButtonAktivieren();
                            }
                            Instantiate(prefabMarker, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);
                        }
                    }

                    // A separator row closes each lernmodule block.
                    Instantiate(prefabTrenner, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);
                }
            }
        }
        // The check runs after a delay so it reads the heights that the layout gives the newly
        // built items.
        Invoke("NavigationScrollAktivierenDeaktivieren", 0.3f);
    }
    /// <summary>
    /// Same build as CreateZenterixNavigation, but it covers every module. The heading is fixed,
    /// and each module gets its own item with a module title row above its lernmodule blocks.
    /// </summary>
    public void CreateAllNavigation()
    {
        ueberschriftKurs.text = "Navigation";


        if (parentGameObject.transform.childCount > 0)
        {
            for (int i = 0; i < parentGameObject.transform.childCount; i++)
            {
                Destroy(parentGameObject.transform.GetChild(i).gameObject);
            }
        }

        foreach (LevelModule module in levelData.module)
        {
            prefabItem.name = "Item " + module.moduleName;
            GameObject createdItem = Instantiate(prefabItem, parentGameObject.transform.position, parentGameObject.transform.rotation, parentGameObject.transform).GetComponentInChildren<VerticalLayoutGroup>().gameObject;

            prefabModul.name = module.moduleName;
            prefabModul.GetComponent<TextMeshProUGUI>().text = "<b>" + module.moduleName + "</b>";
            Instantiate(prefabModul, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);

            foreach (LevelLernmodule lernmodule in module.lernmodule)
            {
                prefabLernmodul.name = lernmodule.lernmoduleName;
                prefabLernmodul.GetComponent<TextMeshProUGUI>().text = "<b>" + lernmodule.lernmoduleName + "</b>";
                Instantiate(prefabLernmodul, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);

                foreach (LevelMarker marker in lernmodule.marker) 
                {
                    if (marker.markerNavigation == 1)
                    {
                        prefabMarker.name = marker.markerIdent;
                        prefabMarker.GetComponentInChildren<TextMeshProUGUI>().text = marker.markerName;
                        NavigationButtonDozent neu = prefabMarker.GetComponentInChildren<NavigationButtonDozent>();
                        neu.markerId = marker.markerIdent;
                        neu.markerName = marker.markerName;
                        neu.markerScene = lernmodule.szeneName;
                        neu.markerModuleId = module.moduleId;
                        neu.ButtonClear();

                        if (marker.markerIdent == playerData.standortMarker)
                        {
                            neu.ButtonDaBinIch();
                        }
                        else
                        {
                            neu.ButtonAktivieren();
                        }
                        Instantiate(prefabMarker, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);
                    }
                }

                Instantiate(prefabTrenner, createdItem.transform.position, createdItem.transform.rotation, createdItem.transform);
            }
        }
        Invoke("NavigationScrollAktivierenDeaktivieren", 0.3f);
    }

    void NavigationScrollAktivierenDeaktivieren()
    {
        // Turns each ScrollRect off when its content fits. It compares the rect height of the
        // ScrollRect with that of its first child, which is taken as the content. For example, a
        // height of 400 against content of 300 disables scrolling, while content of 600 enables
        // it.
        foreach (ScrollRect scrollRect in parentGameObject.GetComponentsInChildren<ScrollRect>())
        {
            float scroll = scrollRect.gameObject.GetComponent<RectTransform>().rect.height;
            float scrollContainer = scrollRect.gameObject.transform.GetChild(0).gameObject.gameObject.GetComponent<RectTransform>().rect.height;
            if (scroll > scrollContainer)
            {
                scrollRect.enabled = false;
            }
            else
            {
                scrollRect.enabled = true;
            }
        }
    }

    /// <summary>
    /// Records the initial width and orientation, which Update compares against later.
    /// </summary>
    void StartDeviceOrientation()
    {
        screenWidth = Screen.width;
        orientacionSystem = "Portrait";
        if (Screen.width > Screen.height)
        {
            orientacionSystem = "Landscape";
        }
    }

    private void Update()
    {
        // Only width is compared, so a change in height alone does not trigger a new scroll check.
        // A rotation usually changes the width, which then re-runs the check once the layout has
        // settled.
        if (screenWidth != Screen.width)
        {
            screenWidth = Screen.width;
            orientacionSystem = "Portrait";
            if (Screen.width > Screen.height)
            {
                orientacionSystem = "Landscape";
            }
            Invoke("NavigationScrollAktivierenDeaktivieren", 0.3f);
        }
    }
}
