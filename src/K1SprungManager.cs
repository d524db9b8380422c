/*
 * Runs a UI Toolkit bottom menu whose entries, when the PlayerPrefs value playerAbo is at least 1,
 * play an exit animation and then load a scene at a chosen marker through MainCanvasManager.
 * OnEnable looks up named elements, hooks the click handlers and hides popup and navigation;
 * OnDisable unhooks them. posSzene holds the highlighted entry and posSzeneOld the one before it,
 * which picks the animator to play. Each entry click updates the position, toggles the navigation
 * through the plus-button handler and starts the load coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UIElements;
using TMPro;

public class K1SprungManager : MonoBehaviour
{
    /// <summary>
    /// Written into playerData as both origin and destination scene and passed to LoadNewScene when
    /// a jump starts.
    /// </summary>
    [Header("Aktuelle Szene")]
    public string aktuelleSzene;
    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;
    /// <summary>
    /// Indexed by posSzeneOld, so it needs an entry at every index that value can take.
    /// </summary>
    [Header("Animators für das jeweilige Level und Szene")]
    public Animator[] animatorL1;
    [Header("PlayerData")]
    public PlayerData playerData;
    /// <summary>
    /// Deactivated in Awake, which runs before this component's OnEnable.
    /// </summary>
    [Header("Elemente deaktivieren")]
    public GameObject[] elementeDeaktivieren;
    [Header("Eletern-Element deaktivieren")]
    public GameObject[] elternElementeDeaktivieren;
    [Header("Alle Menu-Buttons")]
    public Button[] menuButtons;


    public UIDocument uIDocument;
    VisualElement root;

    VisualElement menuPopup;

    VisualElement schaltungButtonContainer;
    Button schaltungButton;


    VisualElement einfacheSchaltungNavigationmarker;
    Button einfacheSchaltungButton;

    VisualElement reihenschaltungNavigationmarker;
    Button reihenschaltungButton;

    VisualElement parallelschaltungNavigationmarker;
    Button parallelschaltungButton;



    VisualElement induktionButtonContainer;
    Button induktionButton;

    VisualElement generatorButtonContainer;
    Button generatorButton;

    /// <summary>
    /// Tracks whether menuPopup is shown; SchaltungClick, PlusButtonClick and
    /// AlleMenupunkteZurucksetzten keep it in step with the visibility.
    /// </summary>
    bool popupOffen;



    Button plusButton;
    /// <summary>
    /// True while mainUntenNavigation is visible; starts false, matching the hidden navigation set
    /// in OnEnable.
    /// </summary>
    bool plusButtonAusklappContainer;

    VisualElement mainUntenNavigation;



    /// <summary>
    /// Highlighted entry: 0 to 2 mark the Schaltung container plus a submenu marker, 3 the
    /// Induktion and 4 the Generator container; other values mark nothing.
    /// </summary>
    int posSzene;
    /// <summary>
    /// Value of posSzene before the last PositionNeuSetzten call; starts at 0.
    /// </summary>
    int posSzeneOld;

    MainCanvasManager mainCanvasManager;

    void Awake()
    {
        //Setzt die Elemente inaktiv
        ElementeDeaktivieren(elementeDeaktivieren);

        // A MainCanvasManager must exist in the scene, as the coroutine calls it to load scenes.
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }
    void OnEnable()
    {
        // Q returns null for a name missing from the UI document, and the clicked += lines below
        // would then throw, so these names must match the UXML.
        root = uIDocument.rootVisualElement;

        menuPopup = root.Q("SchaltungenPopup");
        schaltungButtonContainer = root.Q("SchaltungButtonContainer");
        // Menüpopup
        einfacheSchaltungNavigationmarker = root.Q("EinfacheSchaltungNavigationMarker");
        reihenschaltungNavigationmarker = root.Q("ReihenschaltungNavigationMarker");
        parallelschaltungNavigationmarker = root.Q("ParallelNavigationMarker");
        induktionButtonContainer = root.Q("InduktionButtonContainer");
        generatorButtonContainer = root.Q("GeneratorButtonContainer");

        mainUntenNavigation = root.Q("MainUntenNavigation");

        schaltungButton = root.Q<Button>("Schaltungen");
        einfacheSchaltungButton = root.Q<Button>("EinfacheSchaltungButton");
        reihenschaltungButton = root.Q<Button>("Reihenschaltung");
        parallelschaltungButton = root.Q<Button>("Parallelschaltung");
        induktionButton = root.Q<Button>("Induktion");
        generatorButton = root.Q<Button>("Generator");

        plusButton = root.Q<Button>("PlusButton");
        // Handlers are added on every enable and removed in OnDisable, so each enable/disable pair
        // leaves one subscription per button.
        schaltungButton.clicked += SchaltungClick;
        einfacheSchaltungButton.clicked += EinfacheSchaltungClick;
        reihenschaltungButton.clicked += ReihenSchaltungClick;
        parallelschaltungButton.clicked += ParallelSchaltungClick;
        induktionButton.clicked += InduktionClick;
        generatorButton.clicked += GeneratorClick;

        plusButton.clicked += PlusButtonClick;

        // Popup and navigation start hidden each time the component is enabled.
        menuPopup.style.visibility = Visibility.Hidden;
        mainUntenNavigation.style.visibility = Visibility.Hidden;

        MenuNeuAktiviertAnzeigen();
    }

    void OnDisable()
    {
        schaltungButton.clicked -= SchaltungClick;
        einfacheSchaltungButton.clicked -= EinfacheSchaltungClick;
        reihenschaltungButton.clicked -= ReihenSchaltungClick;
        parallelschaltungButton.clicked -= ParallelSchaltungClick;
        induktionButton.clicked -= InduktionClick;
        generatorButton.clicked -= GeneratorClick;

        plusButton.clicked -= PlusButtonClick;
    }

    void PlusButtonClick()
    {
        // Opening turns the plus button to 0 degrees; closing also hides the popup and resets
        // popupOffen, so a closed navigation never leaves the popup visible, then turns the button
        // to 45 degrees.
        if (plusButtonAusklappContainer == false)
        {
            mainUntenNavigation.style.visibility = Visibility.Visible;
            plusButtonAusklappContainer = true;
            plusButton.style.rotate = new StyleRotate(new Rotate(new Angle(0, AngleUnit.Degree)));
        }
        else
        {
            mainUntenNavigation.style.visibility = Visibility.Hidden;
            plusButtonAusklappContainer = false;
            menuPopup.style.visibility = Visibility.Hidden;
            popupOffen = false;
            plusButton.style.rotate = new StyleRotate(new Rotate(new Angle(45, AngleUnit.Degree)));
        }
    }

    //Die Animation nach dem anklicken einer Schaltung und ladet die entsprechende Szene
    public void StarteEndAnimationL1(string markerSpringeZu)
    {
        // Uses the previous position's animator because the entry handlers call PositionNeuSetzten
        // first; e.g. moving from position 1 to 4 plays animatorL1[1].
        StartCoroutine(CoroutineStartEndAnimation(animatorL1[posSzeneOld], markerSpringeZu));
    }

    /// <summary>
    /// Behaves exactly like StarteEndAnimationL1, also choosing the animator by posSzeneOld.
    /// </summary>
    public void StarteEndAnimationL1Direkt(string markerSpringeZu)
    {
        StartCoroutine(CoroutineStartEndAnimation(animatorL1[posSzeneOld], markerSpringeZu));
    }

    //Die eigentliche Coroutine welche die Szene mit dem gewählten Schaltungsmarker lädt
    public IEnumerator CoroutineStartEndAnimation(Animator animator, string markerSpringeZu)
    {
        //Animation abspielen
        animator.Play("ObjektAnimationDrehungStartenZuruck");
        //Kurz warten bis die Animation durchgelaufen ist
        yield return new WaitForSeconds(1.0f);

        // playerData receives aktuelleSzene as both standortSzene and springeZuScene; the marker
        // is stored and handed to LoadNewScene together with aktuelleSzene.
        playerData.standortSzene = aktuelleSzene;
        playerData.springeZuScene = aktuelleSzene;

        playerData.springeZuMarker = markerSpringeZu;
        mainCanvasManager.LoadNewScene(markerSpringeZu, "", aktuelleSzene);

        yield return null;
    }

    //Elemente die inaktiv gesetzt werden sollen zum Start
    void ElementeDeaktivieren(GameObject[] elemente)
    {
        // An empty array does nothing; every entry must be assigned, since a null element throws
        // here in Awake.
        foreach (GameObject element in elemente)
        {
            element.SetActive(false);
        }
    }

    public void PositionNeuSetzten(int posNeu)
    {
        //Die alte Position ablegen
        posSzeneOld = posSzene;
        
        posSzene = posNeu;

        MenuNeuAktiviertAnzeigen();
    }

    bool HatAbo()
    {
        // HasKey guards GetInt, so a missing key gives false; any stored value of 1 or more gives
        // true.
        return PlayerPrefs.HasKey("playerAbo") && PlayerPrefs.GetInt("playerAbo") >= 1;
    }

    void SchaltungClick()
    {
        // Without playerAbo each menu click is ignored, leaving popup, highlight and position
        // unchanged.
        if (!HatAbo())
        {
            return;
        }

        // The toggle alternates correctly only while popupOffen matches the popup's real
        // visibility.
        if (popupOffen == true)
        {

            menuPopup.style.visibility = Visibility.Hidden;
            popupOffen = false;
        }
        else
        {
            menuPopup.style.visibility = Visibility.Visible;
            popupOffen = true;
        }
    }


    void EinfacheSchaltungClick()
    {
        if (!HatAbo())
        {
            return;
        }
        // Order matters: the position is set first so posSzeneOld selects the exit animator and
        // the highlight moves, then PlusButtonClick toggles the navigation (closing it and the
        // popup when open), then the coroutine starts with this entry's marker.
        PositionNeuSetzten(0);
        PlusButtonClick();
        StarteEndAnimationL1("10010030");
    }
    void ReihenSchaltungClick()
    {
        if (!HatAbo())
        {
            return;
        }
        PositionNeuSetzten(1);
        PlusButtonClick();
        StarteEndAnimationL1("10010105");
    }

    void ParallelSchaltungClick()
    {
        if (!HatAbo())
        {
            return;
        }
        PositionNeuSetzten(2);
        PlusButtonClick();
        StarteEndAnimationL1("10010205");
    }
    void InduktionClick()
    {
        if (!HatAbo())
        {
            return;
        }
        PositionNeuSetzten(3);
        PlusButtonClick();
        StarteEndAnimationL1("10010305");
    }

    void GeneratorClick()
    {
        if (!HatAbo())
        {
            return;
        }
        PositionNeuSetzten(4);
        PlusButtonClick();
        StarteEndAnimationL1("10010405");
    }

    /// <summary>
    /// Clears every highlight class and closes the popup so MenuButtonAktivieren can mark only the
    /// current entry.
    /// </summary>
    void AlleMenupunkteZurucksetzten()
    {
        menuPopup.style.visibility = Visibility.Hidden;
        popupOffen = false;
        schaltungButtonContainer.RemoveFromClassList("button_background-current");
        induktionButtonContainer.RemoveFromClassList("button_background-current");
        generatorButtonContainer.RemoveFromClassList("button_background-current");

        einfacheSchaltungNavigationmarker.RemoveFromClassList("navigation-popup-fenster-untermenu-button-container-current");
        reihenschaltungNavigationmarker.RemoveFromClassList("navigation-popup-fenster-untermenu-button-container-current");
        parallelschaltungNavigationmarker.RemoveFromClassList("navigation-popup-fenster-untermenu-button-container-current");
    }


    void MenuNeuAktiviertAnzeigen()
    {
        AlleMenupunkteZurucksetzten();

        MenuButtonAktivieren(posSzene);
    }

    /// <summary>
    /// Branches on the field posSzene rather than the id argument; its caller passes posSzene, so
    /// both agree.
    /// </summary>
    void MenuButtonAktivieren(int id)
    {
        // Positions 0 to 2 share the Schaltung container highlight and add their submenu marker;
        // anything above 4 or below 0 leaves all cleared.
        if(posSzene == 0)
        {
            schaltungButtonContainer.AddToClassList("button_background-current");
            einfacheSchaltungNavigationmarker.AddToClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
        else if(posSzene == 1)
        {
            schaltungButtonContainer.AddToClassList("button_background-current");
            reihenschaltungNavigationmarker.AddToClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
        else if(posSzene == 2)
        {
            schaltungButtonContainer.AddToClassList("button_background-current");
            parallelschaltungNavigationmarker.AddToClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
        else if(posSzene == 3)
        {
            induktionButtonContainer.AddToClassList("button_background-current");
        }
        else if(posSzene == 4)
        {
            generatorButtonContainer.AddToClassList("button_background-current");
        }
    }

    
}
