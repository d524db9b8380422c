/*
 * Runs the lighting-wall wiring exercise for one scene: OnEnable wires UI Toolkit buttons and
 * popups, and clicks on scene switches become state changes on the components that
 * BeleuchtungswandManager exposes, after many of which the manager is asked to test the circuit. A
 * cable is placed with two socket clicks, and each one adds a "start-end:colour;" entry to
 * steckerIdsZumSpeichernGesamt. ServerDatenSpeichern writes that string to the BeleuchtungswandDB
 * row named by aktuellerSchaltplanId, and ServerDatenLaden reads it back and redraws the cables.
 * Placed and removed cables are recorded in parallel undo and redo dictionaries that share one key
 * per step. A saved-circuits dialog lists, creates, renames, deletes and loads rows, including
 * rows built from Vorlage entries, while the measuring, single-delete, Fehler and Sicherung modes
 * share the footer message bar and reset one another; OnEnable must run before any other member
 * because it fills the manager and UI references the rest use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UIElements;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Every serialized reference that OnEnable and DefaultEinstellung use is dereferenced without a
/// null check, so each one has to be assigned in the scene before the component is enabled.
/// </summary>
public class K1L2Manager : MonoBehaviour
{
    [Header("Farben für die Buttons")]
    public Color rotColor;
    public Color weissColor;

    [Header("Vorlagen")]
    public Vorlagen vorlagen;

    [Header("Schaltungen für alle")]
    public GameObject schaltungFuerAlle;

    [Header("Headline Zeichnung Text")]
    public TextMeshProUGUI headlineZeichnungText;

    [Header("Footer Zeichnung Text")]
    public TextMeshProUGUI footerZeichnungText;

    [Header("Schaltungen Bezeichnungen am Auto")]
    public GameObject[] schaltungenBezeichnungenAuto;

    [Header("Schaltungen Verkabelung am Auto")]
    public GameObject[] schaltungenVerkabelungenAuto;

    [Header("UI Document Klemmbezeichnung")]
    public UIDocument uIDocumentKlemmbezeichnung;

    [Header("UI Document Seiteleiste Elemente")]
    public UIDocument uIDocument;

    /// <summary>
    /// The dialog's GameObject is switched off in OnEnable and on in UISchaltungenSpeichernOeffnen,
    /// so the dialog only exists while it is in use.
    /// </summary>
    [Header("UI Document Schaltungen speichern")]
    public UIDocument uIDocumentSchaltungenSpeichern;
    /// <summary>
    /// These dialog elements, down to bearbeitenSchaltungButton, are queried only when the dialog
    /// opens, so they are null before the first opening. ButtonsFooterUnsichtbar and
    /// UISchaltungenSpeichernSchliessen dereference them and rely on them being set.
    /// </summary>
    private Label headerLabelMiddle;
    private ScrollView scrollViewSpeichern;
    private ScrollView scrollViewVorlagen;
    private VisualElement vorlageBearbeitenContainer;
    private Button ladenVorlageSchaltungButton;
    private Button abbrechenVorlageSchaltungButton;
    private VisualElement schaltungSpeichernNeuContainer;
    private TextField inputSpeichernNeu;
    private Button speichernNeuSchaltungButton;
    private Button abbrechenNeuSchaltungButton;
    private VisualElement schaltungSpeichernBearbeitenContainer;
    private TextField inputSpeichernBearbeiten;
    private Button speichernBearbeitenSchaltungButton;
    private Button abbrechenBearbeitenSchaltungButton;
    private VisualElement schaltungSpeichernLoeschenContainer;
    private Button speichernLoeschenSchaltungButton;
    private Button abbrechenLoeschenSchaltungButton;
    private Button vorlageSchaltungButton;
    private Button neuSchaltungButton;
    private Button ladenSchaltungButton;
    private Button bearbeitenSchaltungButton;

    [Header("Sicherungen Collider Go")]
    public GameObject sicherungenColliderGo;
    private VisualElement menuLoeschen;
    private Button loeschenSchaltungButton;
    private Button fehlerButton;
    private Button sicherungButton;
    private Button abbrechenGesamtButton;
    /// <summary>
    /// The row clicked in the saved-circuits list, stored as its individual_type_id. "" means no
    /// row is clicked, and the load, rename and delete handlers then fall back to
    /// aktuellerSchaltplanId.
    /// </summary>
    private string schaltungSpeicherngeklickteSchaltungId = "";
    /// <summary>
    /// Id of the Vorlage clicked in the Vorlage list. "" means none is clicked, and
    /// VorlageLadenSchaltungButtonClick then does nothing.
    /// </summary>
    private string schaltungVerlageGeklickteSchaltungId = "";
    private bool schaltPlanSichtbar = true;
    private Button plusButton;
    /// <summary>
    /// True while the side menu is unfolded. LayouScreenOrientationtKorrektur reads it and drops
    /// the footer's bottom margin to 0 while it is true.
    /// </summary>
    private bool plusButtonAusklappContainer = false;
    private VisualElement mainUntenNavigation;
    private VisualElement seitlichMenuContainer;

    [Header("Bilder Auge")]
    public Sprite imageAugeAktiv;
    public Sprite imageAugeInaktiv;
    private UnityEngine.UIElements.VisualElement root;
    private UnityEngine.UIElements.VisualElement rootSchaltungen;
    private UnityEngine.UIElements.VisualElement rootKlemmenbezeichnung;
    private UnityEngine.UIElements.VisualElement menuPopup;
    private UnityEngine.UIElements.VisualElement augeButtonContainer;
    private UnityEngine.UIElements.Button augeButton;
    private UnityEngine.UIElements.VisualElement kabelButtonContainer;
    private UnityEngine.UIElements.Button kabelButton;
    private UnityEngine.UIElements.VisualElement farbeAndernPopup;
    private UnityEngine.UIElements.Button kabelFarbe0Button;
    private UnityEngine.UIElements.Button kabelFarbe1Button;
    private UnityEngine.UIElements.Button kabelFarbe2Button;
    private UnityEngine.UIElements.Button kabelFarbe3Button;
    private UnityEngine.UIElements.Button kabelFarbe4Button;
    private UnityEngine.UIElements.VisualElement loeschenButtonContainer;
    private UnityEngine.UIElements.Button loeschenButton;
    private UnityEngine.UIElements.VisualElement navigationAlleLeitungenLoeschen;
    private UnityEngine.UIElements.Button loeschenAlleSchaltungButton;
    private UnityEngine.UIElements.VisualElement navigationNurEinzelneLeitungenLoeschen;
    private UnityEngine.UIElements.Button loeschenEinzelneSchaltungButton;
    private UnityEngine.UIElements.VisualElement kontrolleButtonContainer;
    private UnityEngine.UIElements.Button kontrolleButton;
    private UnityEngine.UIElements.VisualElement schaltplanNavigationMarker;
    private UnityEngine.UIElements.Button schaltplanButton;
    private UnityEngine.UIElements.VisualElement kabelbaumNavigationMarker;
    private UnityEngine.UIElements.Button kabebaumButton;
    private VisualElement klemmenbezeichnungNavigationMarker;
    private Button klemmenbezeichnungButton;
    private VisualElement klemmenbezeichnungenContainer;
    private Button schliessenKlemmenButton;
    private ScrollView scrollViewKlemmen;
    private VisualElement klemmenLayer;
    private VisualElement footerPopupMessages;
    private TextElement footerModusText;
    public TextElement footerMainText;
    private UnityEngine.UIElements.VisualElement messenButtonContainer;
    private UnityEngine.UIElements.Button messenButton;
    private UnityEngine.UIElements.VisualElement reloadMessenButtonContainer;
    private UnityEngine.UIElements.Button reloadMessenButton;
    private UnityEngine.UIElements.VisualElement messagesBeenden;
    private UnityEngine.UIElements.Button footerPopupBeendenButton;
    private UnityEngine.UIElements.Button messageBeendenButton;
    private UnityEngine.UIElements.VisualElement messenPopup;
    private UnityEngine.UIElements.VisualElement navigationMessenSpannung;
    private UnityEngine.UIElements.Button messenSpannungButton;
    private UnityEngine.UIElements.VisualElement navigationMessenStromstaerke;
    private UnityEngine.UIElements.Button messenStromstaerkeButton;
    private UnityEngine.UIElements.VisualElement navigationMessenWiderstand;
    private UnityEngine.UIElements.Button messenWiderstandButton;
    private UnityEngine.UIElements.Button undoButton;
    private UnityEngine.UIElements.Button redoButton;
    private UnityEngine.UIElements.VisualElement fehlerDeaktivierenPopup;
    private UnityEngine.UIElements.Button fehlerAnzeigenButton;
    private UnityEngine.UIElements.Button fehlerDeaktivierenButton;
    private UnityEngine.UIElements.Button schliessenFehlerButton;
    /// <summary>
    /// Open flags of the eye, delete and measuring popups. Each toggle method reads its flag to
    /// decide between opening and closing.
    /// </summary>
    private bool popupOffen = false;
    private bool popupLoeschenOffen = false;
    private bool popupMessenOffen = false;
    /// <summary>
    /// Starts false, which matches DefaultEinstellung hiding the Kabelbaum view; KabelbaumNavKlick
    /// toggles the view on this flag.
    /// </summary>
    private bool kabelbaumSichtbar;
    /// <summary>
    /// These are mode flags rather than popups: one is set while single-delete or one of the three
    /// measuring modes runs, and AllePopupFunktionenDeaktivieren clears all of them together.
    /// </summary>
    private bool popupEinzelnLoschenOffen = false;
    private bool popupMessenSpannungOffen = false;
    private bool popupMessenStromstaerkeOffen = false;
    private bool popupMessenWiderstandOffen = false;
    /// <summary>
    /// fehlerAktiv and sicherungAktiv decide whether the Fehler and Sicherung buttons start their
    /// mode or leave it.
    /// </summary>
    private bool fehlerAktiv = false;
    private bool sicherungAktiv = false;
    private bool popupFarbeAendernOffen = false;
    /// <summary>
    /// 0 when no measuring mode runs. MessenSpannungFunktion sets 1, MessenStromstaerkeFunktion
    /// sets 2 and MessenWiderstandFunktion sets 3, and FooterPopupMessagesDeaktivieren sets it back
    /// to 0. Mode 2 is the only measuring mode whose cable is also added to
    /// steckerIdsZumSpeichernGesamt.
    /// </summary>
    public int messenArt = 0;

    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("SoundManager")]
    public SoundManager soundManager;

    [Header("Musterlösung Überschrift")]
    public GameObject musterloesungUeberschriftGo;

    [Header("Button Musterlösung Farbe")]
    public Color buttonMusterloesungFarbeAn;
    public Color buttonMusterloesungFarbeAus;
    [Header("Hauptmenu")]
    public GameObject augeUntermenuGo;
    public Button steckerAuswahlFarbeButton;
    public Button resetButton;
    public Button loesungButton;
    public ItemActiveDeactiveClickNavK6 schaltplanMenuButton;
    public ItemActiveDeactiveClickNavK6 kabelbaumMenuButton;
    [Header("Popups")]
    public GameObject popupVerbindungenLoeschen;
    public GameObject popupSchaltungKontrollieren;
    public GameObject popupKabelLoeschen;

    [Header("Golf")]
    public SkinnedMeshRenderer golfSkinnedMeshRenderer;
    public Material golfMaterialOpaq;
    public Material golfMaterialTrans;
    public GameObject scheibenGO;

    [Header("Bilder Farben Stecker")]
    public Sprite[] imageFarbeStecker;
    [Header("Farben Stecker")]
    public Color[] farbenStecker;
    [Header("Setzte Stecker Funktionalitäten")]
    public GameObject[] prefabSteckers;

    public GameObject prefabSteckerRot;
    public GameObject prefabSteckerSchwarz;
    /// <summary>
    /// The cable created by the first socket click and completed by the second; null while no cable
    /// is pending. The loaders reuse this field briefly and set it back to null.
    /// </summary>
    private GameObject prefabSteckerZumSetzen;
    /// <summary>
    /// True only between the first and the second socket click. While it is true, UndoClick
    /// discards the pending cable instead of reading the undo history.
    /// </summary>
    private bool prefabSteckerZumSetzenKontrolle;
    /// <summary>
    /// Parent of every cable object. AlleKindelementeLoeschen and MaterialVerbindungenReseten work
    /// on its children, so every child must carry a SteckerVerbindungIdent.
    /// </summary>
    public GameObject steckerParentContainer;
    private int steckerTouchColliderAnzahl = 0;

    [Header("Sicherungen Umrandung")]
    public GameObject sicherungUmrandungGo;
    /// <summary>
    /// Colour index for new cables: 0 to 4 from the colour buttons, and 5 while a measuring mode
    /// runs. ausgewaehlteSteckerFarbeTemp keeps the colour to restore when the measuring mode ends.
    /// </summary>
    private int ausgewaehlteSteckerFarbe = 0;
    private int ausgewaehlteSteckerFarbeTemp = 0;
    [Header("Alle Stecker Collider")]
    public GameObject[] alleSteckerColliders;

    //alle Lichter setzte Zustände
    private bool podestLinks = false;
    private bool abblendlichtAn = false;
    private bool warnblinkanlageAn = false;
    private bool blinkerLinksAn = false;
    private bool blinkerRechtsAn = false;
    private bool bremslichtAn = false;
    bool batterieAn = false;
    bool zundungAn = false;
    /// <summary>
    /// 0 when off, 1 after FernlichtLangAktivieren and -1 after FernlichtKurzAktivieren.
    /// CoroutineFernlicht turns -1 back to 0 one second later.
    /// </summary>
    private int fernlichtZustand = 0;
    /// <summary>
    /// The previous zustandNebelscheinwerfer, kept so AbblendLichtKlickVorZuruck can tell whether
    /// state 1 was reached from 0 or from 2.
    /// </summary>
    private int nebelscheinwerferAlterZustand = 0;
    /// <summary>
    /// Holds "startId-" between the first and the second socket click, for example "12-", and ""
    /// otherwise.
    /// </summary>
    private string steckerIdsZumSpeichern = "";
    /// <summary>
    /// All connections of the loaded circuit as "start-end:colour;" entries, for example
    /// "12-34:2;5-8:0;". ServerDatenSpeichern writes it to individual_sonstiges1, and
    /// ServerDatenLaden replaces it.
    /// </summary>
    public string steckerIdsZumSpeichernGesamt = "";
    public GameObject pfeilLichtschalterRechtsGo;
    public GameObject pfeilLichtschalterLinksGo;
    public GameObject pfeilLichtschalterVorZuruckGo;
    public GameObject pfeilFernlichtVorGo;
    public GameObject pfeilFernlichtZuruckGo;
    //Lichtkegel, alle Höhe bis alle aus
    public GameObject lichtkegelBeleuchtungswandGoLinks1;
    public GameObject lichtkegelBeleuchtungswandGoLinks2;
    public GameObject lichtkegelBeleuchtungswandGoRechts1;
    public GameObject lichtkegelBeleuchtungswandGoRechts2;
    public GameObject lichtkegelGolfGoLinks1;
    public GameObject lichtkegelGolfGoLinks2;
    public GameObject lichtkegelGolfGoRechts1;
    public GameObject lichtkegelGolfGoRechts2;
    private BeleuchtungswandManager beleuchtungswandManager;
    /// <summary>
    /// The references from here to blinklichtschalterEinfach are taken from BeleuchtungswandManager
    /// in OnEnable. The Klick methods change their zustand fields directly.
    /// </summary>
    private Schalter bremsschalter;
    private Zundung zundung;
    public Batterie batterie;
    private Lichtschalter lichtschalter;
    private Schalter schalterBeiRelay;
    private Schalter schalter82aLinks;
    private Schalter schalter82aRechts;
    private S8SchalterLWR s8SchalterLWR;
    /// <summary>
    /// Handle of the running light-cone timer, kept so HoehenverstellungKlick can stop it before
    /// starting a new one.
    /// </summary>
    private IEnumerator coroutineLichtkegel;
    private Blinklichtschalter blinklichtschalter;
    private Blinklichtmodul blinklichtmodul;
    private BlinklichtschalterEinfach blinklichtschalterEinfach;
    private LanguageManager languageManager;
    /// <summary>
    /// Target of the next DiesesKabelLoeschen call. DiesesKabelLoeschenKlick, the undo and redo
    /// handlers and MessenFunktionenDeaktivieren set both fields, and DiesesKabelLoeschen and
    /// DiesesKabelNichtLoeschen clear them.
    /// </summary>
    private string loeschenVerbindungsId = "";
    private GameObject loeschenGo = null;
    /// <summary>
    /// The cable object of the current measurement. It is set back to null once
    /// MessenFunktionenDeaktivieren has removed that cable.
    /// </summary>
    private GameObject messenGo = null;
    /// <summary>
    /// Undo history kept in three dictionaries that share one random 10-character key per step. One
    /// holds the status ("Gesetzt", "Geloescht" or "AllesGeloescht"), one the connection text
    /// ending in ';', and one a list whose first element is the cable object. All three must be
    /// added to and removed from together.
    /// </summary>
    private Dictionary<string, string> undoList = new Dictionary<string, string>();
    private Dictionary<string, string> undoListVerbindung = new Dictionary<string, string>();
    private Dictionary<string, List<GameObject>> undoListGO = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Redo history with the same layout as the undo dictionaries. It is cleared whenever a new
    /// user action is recorded.
    /// </summary>
    private Dictionary<string, string> redoList = new Dictionary<string, string>();
    private Dictionary<string, string> redoListVerbindung = new Dictionary<string, string>();
    private Dictionary<string, List<GameObject>> redoListGO = new Dictionary<string, List<GameObject>>();
    [Header("Sicherungen Zeichenkette Default Einstellung")]
    public string sicherungenZeichenketteDefault = "";
    
    /// <summary>
    /// Fuse string of the current circuit. AlleLichterUndSchalterAusschalten reads it back from the
    /// manager, and ServerDatenSpeichern writes it to individual_sonstiges2.
    /// </summary>
    public string sicherungenZeichenketteGesamt = "";

    private int aktuellerSchaltplan = -1;
    /// <summary>
    /// individual_type_id of the circuit row that is loaded and saved; "" until a row is chosen or
    /// created.
    /// </summary>
    public string aktuellerSchaltplanId = "";
    
    /// <summary>
    /// Connection text of the measuring cable: "startId-" after the first click, and the full
    /// "start-end:5;" entry after the second. SetzteStecker checks its length to refuse a third
    /// click.
    /// </summary>
    public string messenVerbindungsId = "";

    /// <summary>
    /// Order matters here. The manager components are fetched first, then every UI element is
    /// queried by its UXML name, then the click handlers are attached. Only after that are the
    /// popups hidden, the layout applied and DefaultEinstellung run, because those steps use the
    /// queried elements. Every handler added here has a matching removal in OnDisable.
    /// </summary>
    void OnEnable()
    {
        // FindObjectOfType returns null if the scene has no BeleuchtungswandManager, and the next
        // statement would then throw.
        beleuchtungswandManager = FindObjectOfType<BeleuchtungswandManager>();
        bremsschalter = beleuchtungswandManager.BremslichtSchalter;        
        zundung = beleuchtungswandManager.Zundung;
        batterie = beleuchtungswandManager.Batterie;
        lichtschalter = beleuchtungswandManager.Lichtschalter;
        schalterBeiRelay = beleuchtungswandManager.SchalterBeiRelay;
        schalter82aLinks = beleuchtungswandManager.Schalter82aLinks;
        schalter82aRechts = beleuchtungswandManager.Schalter82aRechts;
        s8SchalterLWR = beleuchtungswandManager.S8SchalterLWR;
        blinklichtschalter = beleuchtungswandManager.Blinklichtschalter;
        blinklichtmodul = beleuchtungswandManager.Blinklichtmodul;
        blinklichtschalterEinfach = beleuchtungswandManager.BlinklichtschalterEinfach;
        languageManager = FindFirstObjectByType<LanguageManager>();

        // This subscribes to a static event, so the matching unsubscribe in OnDisable keeps a
        // disabled or destroyed instance from still being called.
        HilfeVideoPopupManager.HilfeVideoPopupGeschlossen += HilfePopGeschlossenTimelineWeiter;
        //schalterClick
        augeUntermenuGo.SetActive(false);
        // The side-menu document holds the menu, popups and footer; the Klemmenbezeichnung
        // document is a separate tree with its own root.
        root = uIDocument.rootVisualElement;
        rootKlemmenbezeichnung = uIDocumentKlemmbezeichnung.rootVisualElement;
        // Hidden at start, so the saved-circuits dialog appears only after KontrolleClick opens
        // it.
        uIDocumentSchaltungenSpeichern.gameObject.SetActive(false);

        //Container
        menuPopup = root.Q("AugePopup");
        menuLoeschen = root.Q("LoeschenPopup");
        augeButtonContainer = root.Q("AugeButtonContainer");
        kabelButtonContainer = root.Q("KabelButtonContainer");
        farbeAndernPopup = root.Q("KabelFarbePopup");
        loeschenButtonContainer = root.Q("LoeschenButtonContainer");
        kontrolleButtonContainer = root.Q("KontrolleButtonContainer");
        schaltplanNavigationMarker = root.Q("SchaltplanNavigationMarker");
        kabelbaumNavigationMarker = root.Q("KabelbaumNavigationMarker");
        klemmenLayer = rootKlemmenbezeichnung.Q("KlemmenLayer");
        klemmenbezeichnungNavigationMarker = root.Q("KlemmenbezeichnungNavigationMarker");
        footerPopupMessages = root.Q("FooterMessagesContainer");
        navigationAlleLeitungenLoeschen = root.Q("NavigationAlleLeitungenLoeschen");
        navigationNurEinzelneLeitungenLoeschen = root.Q("NavigationNurEinzelneLeitungenLoeschen");
        messagesBeenden = root.Q("MessagesBeenden");
        messenButtonContainer = root.Q("MessenButtonContainer");
        reloadMessenButtonContainer = root.Q("ReloadMessenButtonContainer");
        navigationMessenSpannung = root.Q("NavigationMessenSpannung");
        navigationMessenStromstaerke = root.Q("NavigationMessenStromstaerke");
        navigationMessenWiderstand = root.Q("NavigationMessenWiderstand");
        messenPopup = root.Q("MessenPopup");
        mainUntenNavigation = root.Q("MainUntenNavigation");
        seitlichMenuContainer = root.Q("SeitlichMenuContainer");
        klemmenbezeichnungenContainer = rootKlemmenbezeichnung.Q("KlemmenbezeichnungenContainer");
        fehlerDeaktivierenPopup = root.Q("FehlerAusschaltenContainer");

        //Buttons
        augeButton = root.Q<Button>("AugeButton");
        kabelButton = root.Q<Button>("KabelButton");
        loeschenButton = root.Q<Button>("LoeschenButton");
        kontrolleButton = root.Q<Button>("KontrolleButton");
        // Several navigation entries share the child name "Button", so each one is queried inside
        // its own container rather than from the root.
        loeschenAlleSchaltungButton = navigationAlleLeitungenLoeschen.Q<Button>("Button");
        loeschenEinzelneSchaltungButton = navigationNurEinzelneLeitungenLoeschen.Q<Button>("Button");
        schaltplanButton = schaltplanNavigationMarker.Q<Button>("Button");
        kabebaumButton = kabelbaumNavigationMarker.Q<Button>("Button");
        klemmenbezeichnungButton = klemmenbezeichnungNavigationMarker.Q<Button>("Button");
        schliessenKlemmenButton = rootKlemmenbezeichnung.Q<Button>("SchliessenKlemmenButton");
        messageBeendenButton = root.Q<Button>("MessageBeendenButton");
        messenButton = root.Q<Button>("MessenButton");
        reloadMessenButton = root.Q<Button>("ReloadMessenButton");
        messenSpannungButton = navigationMessenSpannung.Q<Button>("Button");
        messenStromstaerkeButton = navigationMessenStromstaerke.Q<Button>("Button");
        messenWiderstandButton = navigationMessenWiderstand.Q<Button>("Button");
        fehlerButton = root.Q<Button>("FehlerButton");
        sicherungButton = root.Q<Button>("SicherungButton");
        plusButton = root.Q<Button>("PlusButton");
        undoButton = root.Q<Button>("UndoButton");
        redoButton = root.Q<Button>("RedoButton");
        kabelFarbe0Button = root.Q<Button>("Farbe0Button");
        kabelFarbe1Button = root.Q<Button>("Farbe1Button");
        kabelFarbe2Button = root.Q<Button>("Farbe2Button");
        kabelFarbe3Button = root.Q<Button>("Farbe3Button");
        kabelFarbe4Button = root.Q<Button>("Farbe4Button");
        fehlerAnzeigenButton = root.Q<Button>("FehlerAnzeigenButton");
        fehlerDeaktivierenButton = root.Q<Button>("FehlerDeaktivierenButton");
        schliessenFehlerButton = root.Q<Button>("SchliessenFehlerButton");

        footerModusText = root.Q<TextElement>("MessagesTextModus");
        footerMainText = root.Q<TextElement>("MessagesText");

        //Callbacks
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_kabelbaum").Completed += result =>
        {
            kabelbaumNavigationMarker.Q<Button>("Button").text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_klemmenbezeichnungen").Completed += result =>
        {
            klemmenbezeichnungNavigationMarker.Q<Button>("Button").text = result.Result;
        }; augeButton.clicked += AugeButtonClick;
        kabelButton.clicked += KabelClick;
        loeschenButton.clicked += LoeschenClick;
        kontrolleButton.clicked += KontrolleClick;
        kabebaumButton.clicked += KabelbaumClick;
        klemmenbezeichnungButton.clicked += KlemmenbezeichnungClick;
        schliessenKlemmenButton.clicked += KlemmenbezeichnungSchliessenClick;
        loeschenAlleSchaltungButton.clicked += AlleLoeschenClick;
        loeschenEinzelneSchaltungButton.clicked += EinzelnLoeschenClick;
        messageBeendenButton.clicked += FooterPopupMessagesDeaktivieren;
        messenButton.clicked += MessenClick;
        messenSpannungButton.clicked += MessenSpannungClick;
        messenStromstaerkeButton.clicked += MessenStromstaerkeClick;
        messenWiderstandButton.clicked += MessenWiderstandClick;
        reloadMessenButton.clicked += MessenReloadClick;
        fehlerButton.clicked += FehlerClick;
        sicherungButton.clicked += SicherungClick;
        plusButton.clicked += PlusButtonClick;
        undoButton.clicked += UndoButtonClick;
        redoButton.clicked += RedoButtonClick;
        kabelFarbe0Button.clicked += KabelFarbe0ButtonClick;
        kabelFarbe1Button.clicked += KabelFarbe1ButtonClick;
        kabelFarbe2Button.clicked += KabelFarbe2ButtonClick;
        kabelFarbe3Button.clicked += KabelFarbe3ButtonClick;
        kabelFarbe4Button.clicked += KabelFarbe4ButtonClick;

        // Resets the footer and any measuring state before the UI is shown. It runs after
        // beleuchtungswandManager is set because it calls VerbindungTesten when messenArt is 2,
        // and messenArt is a public serialized field that the Inspector can preset.
        FooterPopupMessagesDeaktivieren();

        // Start state: the side menu is collapsed, every popup is hidden, and the flags are set to
        // match.
        seitlichMenuContainer.style.display = DisplayStyle.None;
        menuPopup.style.visibility = Visibility.Hidden;
        farbeAndernPopup.style.visibility = Visibility.Hidden;
        menuLoeschen.style.visibility = Visibility.Hidden;
        
        messenPopup.style.visibility = Visibility.Hidden;
        popupOffen = false;
        popupLoeschenOffen = false;
        popupEinzelnLoschenOffen = false;
        popupMessenOffen = false;
        popupMessenSpannungOffen = false;
        popupMessenStromstaerkeOffen = false;
        popupMessenWiderstandOffen = false;
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_alle_verbindungen_loeschen").Completed += result =>
        {
            loeschenAlleSchaltungButton.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_einzelne_verbindungen_loeschen").Completed += result =>
        {
            loeschenEinzelneSchaltungButton.text = result.Result;
        };
        klemmenbezeichnungenContainer.style.display = DisplayStyle.None;
        // The layout is applied once now and again on every ScreenSizeRotation event.
        ScreenSizeManager.ScreenSizeRotation += LayouScreenOrientationtKorrektur;
        LayouScreenOrientationtKorrektur();
        // Runs last because it uses fehlerButton, sicherungButton and fehlerDeaktivierenPopup,
        // which are queried above.
        DefaultEinstellung();
    }

    /// <summary>
    /// Places the footer message bar. In portrait on size "s" or "sm" it gets no side padding and a
    /// bottom margin of 140; otherwise it gets 160 side padding and a bottom margin of 20. With the
    /// side menu unfolded, the bottom margin is 0 in both cases.
    /// </summary>
    private void LayouScreenOrientationtKorrektur()
    {
        // Looked up on every call; screenScripte must exist, or the next statement throws.
        ScreenSizeManager screenScripte = FindObjectOfType<ScreenSizeManager>();
        if (screenScripte.GetScreenOrientationApp() == ScreenOrientation.Portrait && (screenScripte.GetScreenSizeApp() == "s" || screenScripte.GetScreenSizeApp() == "sm"))
        {
            footerPopupMessages.style.paddingRight = 0;
            footerPopupMessages.style.paddingLeft = 0;
            if (plusButtonAusklappContainer)
            {
                footerPopupMessages.style.marginBottom = 0;
            }
            else
            {
                footerPopupMessages.style.marginBottom = 140;
            }
        }
        else
        {
            footerPopupMessages.style.paddingRight = 160;
            footerPopupMessages.style.paddingLeft = 160;
            if (plusButtonAusklappContainer)
            {
                footerPopupMessages.style.marginBottom = 0;
            }
            else
            {
                footerPopupMessages.style.marginBottom = 20;
            }
        }
    }

    /// <summary>
    /// Must list exactly the handlers that OnEnable added, including both static events. The
    /// localization callbacks need no removal, because each is attached to its own single lookup
    /// operation.
    /// </summary>
    void OnDisable()
    {
        augeButton.clicked -= AugeButtonClick;
        kabelButton.clicked -= KabelClick;
        loeschenButton.clicked -= LoeschenClick;
        kontrolleButton.clicked -= KontrolleClick;
        kabebaumButton.clicked -= KabelbaumClick;
        klemmenbezeichnungButton.clicked -= KlemmenbezeichnungClick;
        schliessenKlemmenButton.clicked -= KlemmenbezeichnungSchliessenClick;
        loeschenAlleSchaltungButton.clicked -= AlleLoeschenClick;
        loeschenEinzelneSchaltungButton.clicked -= EinzelnLoeschenClick;
        messageBeendenButton.clicked -= FooterPopupMessagesDeaktivieren;
        messenButton.clicked -= MessenClick;
        messenSpannungButton.clicked -= MessenSpannungClick;
        messenStromstaerkeButton.clicked -= MessenStromstaerkeClick;
        messenWiderstandButton.clicked -= MessenWiderstandClick;
        reloadMessenButton.clicked -= MessenReloadClick;
        fehlerButton.clicked -= FehlerClick;
        sicherungButton.clicked -= SicherungClick;
        plusButton.clicked -= PlusButtonClick;
        undoButton.clicked -= UndoButtonClick;
        redoButton.clicked -= RedoButtonClick;
        kabelFarbe0Button.clicked -= KabelFarbe0ButtonClick;
        kabelFarbe1Button.clicked -= KabelFarbe1ButtonClick;
        kabelFarbe2Button.clicked -= KabelFarbe2ButtonClick;
        kabelFarbe3Button.clicked -= KabelFarbe3ButtonClick;
        kabelFarbe4Button.clicked -= KabelFarbe4ButtonClick;
        HilfeVideoPopupManager.HilfeVideoPopupGeschlossen -= HilfePopGeschlossenTimelineWeiter;
        ScreenSizeManager.ScreenSizeRotation -= LayouScreenOrientationtKorrektur;
    }

    /// <summary>
    /// Handles the help-video popup closing: it reads the player's standortMarker from the database
    /// through MainCanvasManager and continues the timeline only for the one marker compared below.
    /// </summary>
    void HilfePopGeschlossenTimelineWeiter()
    {
        MainCanvasManager mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        string standortMarker = mainCanvasManager.ResultPlayerDB().standortMarker;
        if (standortMarker == "10020022")
        {
            gameManagerModuleExtended.V_StartTimeline();
        }
    }

    //Popups
    private void PlusButtonClick()
    {
        // Toggles the side menu. Opening it rotates the plus button to 0° and refreshes the undo
        // and redo buttons; closing it hides the menu, closes every popup and rotates the button
        // back to 45°. The layout is reapplied afterwards because the footer margin depends on
        // plusButtonAusklappContainer.
        if (!plusButtonAusklappContainer)
        {
            seitlichMenuContainer.style.display = DisplayStyle.Flex;
            plusButtonAusklappContainer = true;
            plusButton.style.rotate = new UnityEngine.UIElements.Rotate(new UnityEngine.UIElements.Angle(0f, UnityEngine.UIElements.AngleUnit.Degree));
            UndoRedoEinstellungLaden();
        }
        else
        {
            seitlichMenuContainer.style.display = DisplayStyle.None;
            plusButtonAusklappContainer = false;
            AllePopupsSchliessen();
            plusButton.style.rotate = new UnityEngine.UIElements.Rotate(new UnityEngine.UIElements.Angle(45f, UnityEngine.UIElements.AngleUnit.Degree));
        }
        LayouScreenOrientationtKorrektur();
    }
    /// <summary>
    /// The eye, cable, delete and measuring buttons each close the other three popups before
    /// toggling their own, so after any of these clicks only that button's popup can be open.
    /// </summary>
    private void AugeButtonClick()
    {
        LoeschenPopupSchliessen();
        MessenPopupSchliessen();
        FarbeAendernPopupSchliessen();
        AugeClick();
    }
    private void KabelClick()
    {
        AugePopupSchliessen();
        MessenPopupSchliessen();
        LoeschenPopupSchliessen();
        FarbeAndernMainClick();
    }
    private void LoeschenClick()
    {
        AugePopupSchliessen();
        MessenPopupSchliessen();
        FarbeAendernPopupSchliessen();
        LoeschenPopupClick();
    }
    /// <summary>
    /// Switches everything off and opens the confirmation GameObject. This handler removes no
    /// connection itself; ResetSteckerVerbindungen does that.
    /// </summary>
    private void AlleLoeschenClick()
    {
        AlleLichterUndSchalterAusschalten();
        AllePopupsSchliessen();
        FooterPopupMessagesDeaktivieren();
        FarbeAendernPopupSchliessen();
        PopupVerbidnungenAufloesenOeffnen();
    }
    /// <summary>
    /// Closes the popups and starts the single-delete mode, in which cable clicks reach
    /// DiesesKabelLoeschenKlick.
    /// </summary>
    private void EinzelnLoeschenClick()
    {
        AllePopupsSchliessen();
        EinzelnLoeschenFunktion();
    }
    private void MessenClick()
    {
        AugePopupSchliessen();
        LoeschenPopupSchliessen();
        FarbeAendernPopupSchliessen();
        MessenPopupClick();
    }
    /// <summary>
    /// The three measuring choices and the reload button each close every popup, then start or
    /// restart the chosen mode.
    /// </summary>
    private void MessenSpannungClick()
    {
        AllePopupsSchliessen();
        MessenSpannungFunktion();
    }
    private void MessenStromstaerkeClick()
    {
        AllePopupsSchliessen();
        MessenStromstaerkeFunktion();
    }
    private void MessenWiderstandClick()
    {
        AllePopupsSchliessen();
        MessenWiderstandFunktion();
    }
    private void MessenReloadClick()
    {
        AllePopupsSchliessen();
        MessenReloadFunktion();
    }
    /// <summary>
    /// Opens the saved-circuits dialog, ends the footer mode, and then closes the popups.
    /// </summary>
    private void KontrolleClick()
    {
        UISchaltungenSpeichernOeffnen();
        FooterPopupMessagesDeaktivieren();
        AllePopupsSchliessen();
    }

    private void KabelbaumClick()
    {
        KabelbaumNavKlick();
    }
    private void KlemmenbezeichnungClick()
    {
        AllePopupsSchliessen();
        KlemmenbezeichnungenNavKlick();
    }
    private void KlemmenbezeichnungSchliessenClick()
    {
        KlemmenbezeichnungenLayerDeaktivieren();
    }
    private void KontrolleSchaltungClick()
    {
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    /// <summary>
    /// The Fehler and Sicherung buttons close the popups and then toggle their mode.
    /// </summary>
    private void FehlerClick()
    {
        AllePopupsSchliessen();
        FehlerFunktionKlick();
    }
    private void SicherungClick()
    {
        AllePopupsSchliessen();
        SicherungFunktionKlick();
    }

    /// <summary>
    /// Hides the footer and ends every footer-driven mode: it clears the mode flags, ends the
    /// measuring mode, disables the single-delete colliders and removes any measuring cable. In
    /// mode 2 the measuring cable was part of the circuit string, so the circuit is tested again
    /// once MessenFunktionenDeaktivieren has removed it.
    /// </summary>
    private void FooterPopupMessagesDeaktivieren()
    {
        footerPopupMessages.style.visibility = Visibility.Hidden;
        if (reloadMessenButtonContainer != null)
        {
            reloadMessenButtonContainer.style.visibility = Visibility.Hidden;
        }
        AllePopupFunktionenDeaktivieren();
        // Read before messenArt is cleared, because the re-test at the end is needed only when
        // mode 2 was active.
        bool valueBack = false;
        if (messenArt == 2)
        {
            valueBack = true;
        }
        messenArt = 0;
        // Disabling every cable MeshCollider ends the single-delete mode, the only mode in which
        // cables could be clicked.
        KabelMeshColliderAktivierenDeaktivieren(false);
        MessenFunktionenDeaktivieren();
        if (valueBack)
        {
            beleuchtungswandManager.VerbindungTesten();
        }
    }

    /// <summary>
    /// Clears only the mode flags; it hides nothing and removes no cable.
    /// </summary>
    private void AllePopupFunktionenDeaktivieren()
    {
        popupEinzelnLoschenOffen = false;
        popupMessenOffen = false;
        popupMessenSpannungOffen = false;
        popupMessenStromstaerkeOffen = false;
        popupMessenWiderstandOffen = false;
    }
    /// <summary>
    /// Hides all four popups and clears their open flags; the mode flags are left as they are.
    /// </summary>
    private void AllePopupsSchliessen()
    {
        AugePopupSchliessen();
        LoeschenPopupSchliessen();
        MessenPopupSchliessen();
        FarbeAendernPopupSchliessen();
    }

    /// <summary>
    /// Each colour button passes its index, 0 to 4, to FarbeSteckerWecheselnKlick.
    /// </summary>
    private void KabelFarbe0ButtonClick()
    {
        FarbeSteckerWecheselnKlick(0);
    }
    private void KabelFarbe1ButtonClick()
    {
        FarbeSteckerWecheselnKlick(1);
    }
    private void KabelFarbe2ButtonClick()
    {
        FarbeSteckerWecheselnKlick(2);
    }
    private void KabelFarbe3ButtonClick()
    {
        FarbeSteckerWecheselnKlick(3);
    }
    private void KabelFarbe4ButtonClick()
    {
        FarbeSteckerWecheselnKlick(4);
    }
    private void UndoButtonClick()
    {
        UndoClick();
    }
    private void RedoButtonClick()
    {
        RedoClick();
    }
    /// <summary>
    /// Reverses the most recent recorded step. A cable still waiting for its second socket is
    /// discarded first, and no history is used up in that case. Otherwise the last entry of the
    /// undo dictionaries is applied and removed, and the reverse action is written to the redo
    /// dictionaries.
    /// </summary>
    private void UndoClick()
    {
        //alle Schalter und Lichter auf zustand null setzen sowie alle lampen aus
        AlleLichterUndSchalterAusschalten();

        // Runs before the history is read so any measuring cable is already gone. It deletes with
        // status "", so nothing is written to either history.
        MessenFunktionenDeaktivieren();

        //am letzten Dictionary Eintrag des Undo wieder holen, setzen oder löschen, anschließend diesen aus Dictionary rausnehmen           
        if (prefabSteckerZumSetzenKontrolle)
        {
            // Once destruction completes, Unity's == treats the destroyed object as null, so the
            // next socket click starts a new cable.
            Destroy(prefabSteckerZumSetzen);
            prefabSteckerZumSetzenKontrolle = false;
            steckerIdsZumSpeichern = "";
        }
        else
        {
            // The three undo dictionaries always gain and lose the same key together, so checking
            // one count covers all of them.
            if (undoListGO.Count > 0)
            {
                // Keys.Last() and Values.Last() take the entry that each dictionary enumerates
                // last, and that entry is treated as the most recent step.
                var keyId = undoList.Keys.Last();
                var valueStatus = undoList.Values.Last();
                var keyIdVerbindung = undoListVerbindung.Keys.Last();
                var valueVerbindungen = undoListVerbindung.Values.Last();
                var keyIdGo = undoListGO.Keys.Last();
                var valueGo = undoListGO.Values.Last();

                // "Gesetzt" means the cable exists now, so undo removes it.
                // DiesesKabelLoeschen("undo") records that removal as "Geloescht" in the redo
                // dictionaries.
                if (valueStatus == "Gesetzt")
                {
                    loeschenGo = valueGo[0];
                    loeschenVerbindungsId = valueVerbindungen;

                    // The stored object may already be destroyed, for example after the cables
                    // were redrawn, so the cable is found by its id instead. The text "12-34:2;"
                    // becomes "12-34:2", which is the form that SetzteStecker and the loaders put
                    // into SteckerVerbindungIdent.
                    if (loeschenGo == null)
                    {

                        string verbindungIdUprdate = valueVerbindungen.Replace(";", "");
                        loeschenGo = FindeSteckerGoAnhandDerVerbindungId(verbindungIdUprdate);
                    }
                    DiesesKabelLoeschen("undo");

                    // Removed only after the delete call. That call writes to the redo
                    // dictionaries and leaves these undo keys in place.
                    undoListVerbindung.Remove(keyIdVerbindung);
                    undoListGO.Remove(keyIdGo);
                    undoList.Remove(keyId);
                }
                else if (valueStatus == "Geloescht")
                {
                    // "Geloescht" means the cable is gone, so undo draws it again.
                    // SetzteKabelManuell(..., "undo") records it as "Gesetzt" in the redo
                    // dictionaries and adds its text back to steckerIdsZumSpeichernGesamt.
                    SetzteKabelManuell(valueVerbindungen, "undo");

                    undoListVerbindung.Remove(keyIdVerbindung);
                    undoListGO.Remove(keyIdGo);
                    undoList.Remove(keyId);
                }
                else if (valueStatus == "AllesGeloescht")
                {
                    //Gezeige Aktion als Rückgängig machen
                    steckerIdsZumSpeichernGesamt = valueVerbindungen;
                    // The whole stored connection string replaces the current one and is drawn by
                    // the coroutine over the following frames, while ServerDatenSpeichern stores
                    // the string at once. Afterwards the undo history is cleared in full.
                    StartCoroutine(CoroutineSetzteKabel());

                    ServerDatenSpeichern();
                    undoListVerbindung.Clear();
                    undoListGO.Clear();
                    undoList.Clear();
                }



            }
        }
        // Runs after every path, the pending-cable one included, so the buttons always match the
        // dictionary counts.
        UndoRedoEinstellungLaden();
    }
    /// <summary>
    /// Mirror of UndoClick that works on the redo dictionaries. It has no pending-cable case, and
    /// it writes the reverse actions to the undo dictionaries.
    /// </summary>
    private void RedoClick()
    {
        //alle Schalter und Lichter auf zustand null setzen sowie alle lampen aus
        AlleLichterUndSchalterAusschalten();
        MessenFunktionenDeaktivieren();
        //am letzten Dictionary Eintrag des Redo wieder holen, setzen oder löschen, anschließend diesen aus Dictionary rausnehmen  
        if (redoListGO.Count > 0)
        {
            var keyId = redoList.Keys.Last();
            var valueStatus = redoList.Values.Last();
            var keyIdVerbindung = redoListVerbindung.Keys.Last();
            var valueVerbindungen = redoListVerbindung.Values.Last();
            var keyIdGo = redoListGO.Keys.Last();
            var valueGo = redoListGO.Values.Last();

            // A "Gesetzt" redo entry is a cable that an earlier undo redrew. Redo removes it
            // again, and DiesesKabelLoeschen("redo") records "Geloescht" in the undo dictionaries.
            if (valueStatus == "Gesetzt")
            {
                loeschenGo = valueGo[0];
                loeschenVerbindungsId = valueVerbindungen;

                if (loeschenGo == null)
                {

                    string verbindungIdUprdate = valueVerbindungen.Replace(";", "");
                    loeschenGo = FindeSteckerGoAnhandDerVerbindungId(verbindungIdUprdate);
                }
                DiesesKabelLoeschen("redo");

                redoListVerbindung.Remove(keyIdVerbindung);
                redoListGO.Remove(keyIdGo);
                redoList.Remove(keyId);
            }
            else if (valueStatus == "Geloescht")
            {
                // Redrawing with status "redo" records the cable as "Gesetzt" in the undo
                // dictionaries.
                SetzteKabelManuell(valueVerbindungen, "redo");

                redoListVerbindung.Remove(keyIdVerbindung);
                redoListGO.Remove(keyIdGo);
                redoList.Remove(keyId);
            }
            else if (valueStatus == "AllesGeloescht")
            {
                steckerIdsZumSpeichernGesamt = valueVerbindungen;
                StartCoroutine(CoroutineSetzteKabel());

                ServerDatenSpeichern();

                // The single entry is removed and then every redo dictionary is cleared as well,
                // so the redo history is empty after this step.
                redoListVerbindung.Remove(keyIdVerbindung);
                redoListGO.Remove(keyIdGo);
                redoList.Remove(keyId);

                redoListVerbindung.Clear();
                redoListGO.Clear();
                redoList.Clear();
            }
        }
        UndoRedoEinstellungLaden();

    }

    /// <summary>
    /// Adds one undo step. Connections containing colour 5 are not recorded, and the text gets a
    /// trailing ';' so it matches the entry form: "12-34:2" is stored as "12-34:2;". The text must
    /// not be empty, because Substring(Length - 1) throws on an empty string. keyId must also be
    /// new, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    private void UndoListDictionarySpeichern(string keyId, string valueStatus, string valueVerbindungen, List<GameObject> prefabSteckerZumSetzen)
    {
        if (HandeltEsSichBeiVerbindungUmMessstecker(valueVerbindungen))
        {
            return;
        }
        if (valueVerbindungen.Substring(valueVerbindungen.Length - 1) != ";")
        {
            valueVerbindungen += ";";
        }


        undoListGO.Add(keyId, prefabSteckerZumSetzen);
        undoList.Add(keyId, valueStatus);
        undoListVerbindung.Add(keyId, valueVerbindungen);
    }
    /// <summary>
    /// Same rules as UndoListDictionarySpeichern, applied to the redo dictionaries.
    /// </summary>
    private void RedoListDictionarySpeichern(string keyId, string valueStatus, string valueVerbindungen, List<GameObject> prefabSteckerZumSetzen)
    {
        if (HandeltEsSichBeiVerbindungUmMessstecker(valueVerbindungen))
        {
            return;
        }
        if (valueVerbindungen.Substring(valueVerbindungen.Length - 1) != ";")
        {
            valueVerbindungen += ";";
        }

        redoListGO.Add(keyId, prefabSteckerZumSetzen);
        redoList.Add(keyId, valueStatus);
        redoListVerbindung.Add(keyId, valueVerbindungen);

    }
    /// <summary>
    /// Enables each button only when its history holds at least one step. The GameObject
    /// dictionaries are counted because they hold the same keys as their status and text partners.
    /// </summary>
    private void UndoRedoEinstellungLaden()
    {
        if (undoListGO.Count > 0)
        {
            undoButton.SetEnabled(true);
        }
        else
        {
            undoButton.SetEnabled(false);
        }

        if (redoListGO.Count > 0)
        {
            redoButton.SetEnabled(true);
        }
        else
        {
            redoButton.SetEnabled(false);
        }
    }

    /// <summary>
    /// Called when a new user action is recorded, so redo cannot replay steps recorded before that
    /// action.
    /// </summary>
    private void RedoListeLoeschen()
    {
        //Wenn etwas gelöscht wird, muss alles im Redodictionary gelöscht werden        
        redoListVerbindung.Clear();
        redoListGO.Clear();
        redoList.Clear();
        UndoRedoEinstellungLaden();
    }


    /// <summary>
    /// Scans every SteckerVerbindungIdent in the scene and returns the first whose id equals the
    /// argument exactly, or null if none does. The caller must pass the id without a trailing ';'.
    /// </summary>
    private GameObject FindeSteckerGoAnhandDerVerbindungId(string verbindung)
    {
        GameObject steckerObjekt = null;
        SteckerVerbindungIdent[] alleSteckerColliders = FindObjectsOfType<SteckerVerbindungIdent>();

        foreach (var steckerCollider in alleSteckerColliders)
        {
            if (steckerCollider.steckerVerbindungIdentId == verbindung)
            {
                return steckerCollider.gameObject;
            }
        }

        return steckerObjekt;
    }

    /// <summary>
    /// Tells whether a connection text uses colour 5. Only the first ';' entry is inspected: its
    /// ':' parts are compared with "5", and the method returns after that entry. So "12-34:5;"
    /// gives true, "12-34:2;" gives false, and an empty text gives false.
    /// </summary>
    private bool HandeltEsSichBeiVerbindungUmMessstecker(string verbindungen)
    {
        bool messsteckerIst = false;
        char[] charactersToCutVerbindunge = { ';' };
        string[] verbindungenSplit = verbindungen.Split(charactersToCutVerbindunge, StringSplitOptions.RemoveEmptyEntries);

        foreach (string verbindungenText in verbindungenSplit)
        {
            char[] charactersToCutVerbidung = { ':' };
            //Split nach Farbid
            string[] verbindungEinzeln = verbindungenText.Split(charactersToCutVerbidung, StringSplitOptions.RemoveEmptyEntries);




            foreach (string verbindungText in verbindungEinzeln)
            {

                //Überprüfung, ob es sich bei der Farbe um die Farbe Gelb handelt
                if (verbindungText == "5")
                {
                    return true;
                }
            }
            return messsteckerIst;
        }

        return messsteckerIst;
    }

    /// <summary>
    /// Dims and disables the five footer buttons of the saved-circuits dialog, or restores them.
    /// Callers pass 0.1 and false while a sub-panel is open, and 1 and true when it closes.
    /// </summary>
    private void ButtonsFooterUnsichtbar(float opacityWert, bool enabled)
    {
        vorlageSchaltungButton.style.opacity = opacityWert;
        vorlageSchaltungButton.SetEnabled(enabled);
        neuSchaltungButton.style.opacity = opacityWert;
        neuSchaltungButton.SetEnabled(enabled);
        ladenSchaltungButton.style.opacity = opacityWert;
        ladenSchaltungButton.SetEnabled(enabled);
        bearbeitenSchaltungButton.style.opacity = opacityWert;
        bearbeitenSchaltungButton.SetEnabled(enabled);
        loeschenSchaltungButton.style.opacity = opacityWert;
        loeschenSchaltungButton.SetEnabled(enabled);
    }


    //Schaltungen speichern - UI Elements
    private void UISchaltungenSpeichernOeffnen()
    {
        // Opened again while open: the first opening's handlers are removed before new ones are added.
        if (uIDocumentSchaltungenSpeichern.gameObject.activeSelf) UISchaltungenSpeichernSchliessen();
        // Both selections are cleared, so the list first highlights the loaded circuit.
        schaltungSpeicherngeklickteSchaltungId = "";
        schaltungVerlageGeklickteSchaltungId = "";
        // The document is activated before its root is read, so the queries below run against the
        // tree of the now-active UIDocument.
        uIDocumentSchaltungenSpeichern.gameObject.SetActive(true);
        rootSchaltungen = uIDocumentSchaltungenSpeichern.rootVisualElement;
        //headerLabelMiddle
        headerLabelMiddle = rootSchaltungen.Q<Label>("HeaderLabelMiddle");
        scrollViewSpeichern = rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern");

        //VisualElements
        vorlageBearbeitenContainer = rootSchaltungen.Q("VorlageContainer");
        vorlageBearbeitenContainer.style.display = DisplayStyle.None;
        schaltungSpeichernNeuContainer = rootSchaltungen.Q("NeuContainer");
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;
        schaltungSpeichernBearbeitenContainer = rootSchaltungen.Q("BearbeitenContainer");
        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;
        schaltungSpeichernLoeschenContainer = rootSchaltungen.Q("LoeschenContainer");
        schaltungSpeichernLoeschenContainer.style.display = DisplayStyle.None;

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_meine_schaltungen").Completed += result =>
        {
            headerLabelMiddle.text = result.Result;
        };

        // The handlers are attached and the undo and redo buttons refreshed before the list is
        // built.
        SchaltungenSpeichernEventsAktivieren();
        UndoRedoEinstellungLaden();

        UISchaltungenLaden();
    }
    /// <summary>
    /// Hides the dialog, restores the footer buttons and detaches the handlers that were attached
    /// when it opened. It dereferences the dialog fields, so it must not run before the dialog has
    /// been opened once.
    /// </summary>
    private void UISchaltungenSpeichernSchliessen()
    {
        uIDocumentSchaltungenSpeichern.gameObject.SetActive(false);
        //Buttons
        ButtonsFooterUnsichtbar(1, true);
        vorlageSchaltungButton.clicked -= VorlageSchaltungButtonClick;
        neuSchaltungButton.clicked -= NeuSchaltungButtonClick;
        ladenSchaltungButton.clicked -= LadenSchaltungButtonClick;
        loeschenSchaltungButton.clicked -= LoeschenSchaltungButtonClick;
        bearbeitenSchaltungButton.clicked -= BearbeitenSchaltungButtonClick;
        abbrechenGesamtButton.clicked -= UISchaltungenSpeichernSchliessen;
        ladenVorlageSchaltungButton.clicked -= VorlageLadenSchaltungButtonClick;
        abbrechenVorlageSchaltungButton.clicked -= AbbrechenVorlageSchaltungButtonClick;
        speichernNeuSchaltungButton.clicked -= SpeichernNeuSchaltungButtonClick;
        abbrechenNeuSchaltungButton.clicked -= AbbrechenNeuSchaltungButtonClick;
        speichernBearbeitenSchaltungButton.clicked -= SpeichernBearbeitenSchaltungButtonClick;
        abbrechenBearbeitenSchaltungButton.clicked -= AbbrechenBearbeitenSchaltungButtonClick;
        speichernLoeschenSchaltungButton.clicked -= LoeschenSchaltungButtonClick;
        abbrechenLoeschenSchaltungButton.clicked -= AbbrechenLoeschenSchaltungButtonClick;
    }

    /// <summary>
    /// Queries the dialog's inputs and buttons by name and attaches their handlers. The confirm
    /// button of the delete panel is wired to LoeschenSchaltungEndgueltigButtonClick, which
    /// performs the deletion.
    /// </summary>
    private void SchaltungenSpeichernEventsAktivieren()
    {
        //Input
        inputSpeichernNeu = rootSchaltungen.Q<TextField>("InputSpeichernNeu");
        inputSpeichernBearbeiten = rootSchaltungen.Q<TextField>("InputSpeichernBearbeiten");

        //Buttons
        vorlageSchaltungButton = rootSchaltungen.Q<Button>("VorlageButton");
        neuSchaltungButton = rootSchaltungen.Q<Button>("NeuButton");
        ladenSchaltungButton = rootSchaltungen.Q<Button>("LadenButton");
        bearbeitenSchaltungButton = rootSchaltungen.Q<Button>("BearbeitenButton");
        loeschenSchaltungButton = rootSchaltungen.Q<Button>("LoeschenButton");
        abbrechenGesamtButton = rootSchaltungen.Q<Button>("AbbrechenGesamtButton");

        speichernLoeschenSchaltungButton = rootSchaltungen.Q<Button>("LoeschenLoeschenButton");
        abbrechenLoeschenSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenLoeschenButton");
        ladenVorlageSchaltungButton = rootSchaltungen.Q<Button>("LadenLadenButton");
        abbrechenVorlageSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenVorlageButton");

        speichernNeuSchaltungButton = rootSchaltungen.Q<Button>("SpeichernNeuButton");
        abbrechenNeuSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenNeuButton");

        speichernBearbeitenSchaltungButton = rootSchaltungen.Q<Button>("SpeichernBearbeitenButton");
        abbrechenBearbeitenSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenBearbeitenButton");

        vorlageSchaltungButton.clicked += VorlageSchaltungButtonClick;
        neuSchaltungButton.clicked += NeuSchaltungButtonClick;
        ladenSchaltungButton.clicked += LadenSchaltungButtonClick;
        loeschenSchaltungButton.clicked += LoeschenSchaltungButtonClick;
        bearbeitenSchaltungButton.clicked += BearbeitenSchaltungButtonClick;
        abbrechenGesamtButton.clicked += UISchaltungenSpeichernSchliessen;

        ladenVorlageSchaltungButton.clicked += VorlageLadenSchaltungButtonClick;
        abbrechenVorlageSchaltungButton.clicked += AbbrechenVorlageSchaltungButtonClick;
        speichernNeuSchaltungButton.clicked += SpeichernNeuSchaltungButtonClick;
        abbrechenNeuSchaltungButton.clicked += AbbrechenNeuSchaltungButtonClick;
        speichernBearbeitenSchaltungButton.clicked += SpeichernBearbeitenSchaltungButtonClick;
        abbrechenBearbeitenSchaltungButton.clicked += AbbrechenBearbeitenSchaltungButtonClick;
        speichernLoeschenSchaltungButton.clicked += LoeschenSchaltungEndgueltigButtonClick;
        abbrechenLoeschenSchaltungButton.clicked += AbbrechenLoeschenSchaltungButtonClick;

        ClickSchaltungListner();
    }

    //Loaded alle gespeicherten Schaltungen
    private void UISchaltungenLaden()
    {
        // Lists every row of BeleuchtungswandDB, without filtering by scene or marker, as one
        // template button per row.
        string sql = @"SELECT * FROM BeleuchtungswandDB";
        var result = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql);
        //load uxml template        
        VisualTreeAsset templateTree = Resources.Load<VisualTreeAsset>("ui-templates/SchaltungenTemplateButton");
        scrollViewSpeichern.ScrollGeschwindigkeitSetzen();
        // The scroll view is not cleared here. The click listener and the rename and delete
        // handlers clear it before calling, otherwise rows would be listed twice.
        foreach (BeleuchtungswandDB resultEinzeln in result)
        {
            VisualElement templateContainer = templateTree.Instantiate();
            //Name
            templateContainer.Q<Label>("NameText").text = resultEinzeln.individual_name;
            //Datum
            templateContainer.Q<Label>("DatumText").text = VelreniaHelpers.CovertDateTimeLanguage(resultEinzeln.created_at);
            //Hintergrundfarbe 

            VisualElement schaltungTemplate = templateContainer.Q("SchaltungTemplate");
            // Highlight rule: while no row is clicked, the row of the loaded circuit is
            // highlighted; once a row is clicked, only that row is. For example, with circuit A
            // loaded and nothing clicked, A is highlighted; after B is clicked, B is highlighted
            // and A is shown normally.
            if (schaltungSpeicherngeklickteSchaltungId == "" && aktuellerSchaltplanId == resultEinzeln.individual_type_id)
            {
                schaltungTemplate.AddToClassList("schaltung-speichern-normal-aktiv");
            }
            else if (schaltungSpeicherngeklickteSchaltungId == resultEinzeln.individual_type_id)
            {
                schaltungTemplate.AddToClassList("schaltung-speichern-normal-aktiv");
            }
            else
            {
                schaltungTemplate.AddToClassList("schaltung-speichern-normal");
            }
            //Schaltung mit Data versehen
            GespeicherteVerbindungData gespeicherteVerbindungData = new GespeicherteVerbindungData();
            // The row id travels in userData. ClickSchaltungListner reads it from the clicked
            // element, which is why only the template button carries it.
            gespeicherteVerbindungData.verbindungId = resultEinzeln.individual_type_id;
            //callback mit Schaltung Id versehen
            templateContainer.Q("SchaltungenTemplateButton").userData = gespeicherteVerbindungData;
            scrollViewSpeichern.Add(templateContainer);
        }

        // AlignUITexts is optional; Unity's bool conversion of the component skips the call when
        // it is absent.
        AlignUITexts alignUITexts = vorlagen.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }
    /// <summary>
    /// Loads the clicked row, or the loaded one if no row was clicked. When both ids are empty it
    /// does nothing, and the dialog stays open.
    /// </summary>
    private void LadenSchaltungButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
        }

        if (schaltungSpeicherngeklickteSchaltungId != "")
        {
            aktuellerSchaltplanId = schaltungSpeicherngeklickteSchaltungId;
            SchaltplanWechseln(0);
            UISchaltungenSpeichernSchliessen();
        }
    }

    /// <summary>
    /// Switches the dialog to the Vorlage list and rebuilds that list from vorlagen.vorlagen,
    /// highlighting schaltungVerlageGeklickteSchaltungId. The list is cleared first, which is why
    /// this method is also used to redraw the list after a Vorlage is clicked.
    /// </summary>
    private void VorlageSchaltungButtonClick()
    {
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_vorlagen").Completed += result =>
        {
            headerLabelMiddle.text = result.Result;
        };
        scrollViewSpeichern.style.display = DisplayStyle.None;
        vorlageBearbeitenContainer.style.display = DisplayStyle.Flex;
        ButtonsFooterUnsichtbar(0.1f, false);
        //lade Daten
        VisualTreeAsset templateTree = Resources.Load<VisualTreeAsset>("ui-templates/SchaltungenTemplateButton");

        scrollViewVorlagen = rootSchaltungen.Q<ScrollView>("ScrollViewVorlagen");
        scrollViewVorlagen.ScrollGeschwindigkeitSetzen();
        scrollViewVorlagen.Clear();
        //schleife starten und ui hinzufügen
        foreach (Vorlage resultEinzeln in vorlagen.vorlagen)
        {
            VisualElement templateContainer = templateTree.Instantiate();
            //Name
            var labelVerbindung = templateContainer.Q<Label>("NameText");
            // Each row's labels are captured by their own callbacks, so the texts arrive
            // independently as the lookups finish.
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, resultEinzeln.name).Completed += result =>
            {
                labelVerbindung.text = result.Result;
            };

            //Datum
            var datumVerbindung = templateContainer.Q<Label>("DatumText");
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_vorlage").Completed += result =>
            {
                datumVerbindung.text = result.Result;
            };

            //Hintergrundfarbe 

            VisualElement schaltungTemplate = templateContainer.Q("SchaltungTemplate");
            if (schaltungVerlageGeklickteSchaltungId == resultEinzeln.id)
            {
                schaltungTemplate.AddToClassList("schaltung-speichern-normal-aktiv");
            }
            else
            {
                schaltungTemplate.AddToClassList("schaltung-speichern-normal");
            }
            //Schaltung mit Data versehen
            GespeicherteVerbindungData gespeicherteVerbindungData = new GespeicherteVerbindungData();
            gespeicherteVerbindungData.verbindungId = resultEinzeln.id;
            //callback mit Schaltung Id versehen
            templateContainer.Q("SchaltungenTemplateButton").userData = gespeicherteVerbindungData;
            scrollViewVorlagen.Add(templateContainer);
        }
        // The click handler is registered on the Vorlage scroll view each time the list is built.
        ClickVorlagenListner();
        AlignUITexts alignUITexts = vorlagen.gameObject.GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }

    }
    /// <summary>
    /// Returns from the Vorlage list to the saved-circuits list and re-enables the footer buttons.
    /// </summary>
    private void AbbrechenVorlageSchaltungButtonClick()
    {
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_meine_schaltungen").Completed += result =>
        {
            headerLabelMiddle.text = result.Result;
        };
        scrollViewSpeichern.style.display = DisplayStyle.Flex;
        vorlageBearbeitenContainer.style.display = DisplayStyle.None;
        ButtonsFooterUnsichtbar(1, true);
    }

    /// <summary>
    /// One click handler on the scroll view serves all rows. The event target is the clicked
    /// element, and only the rows' template buttons carry userData. A click stores the Vorlage id
    /// and rebuilds the list so the highlight moves, and StopPropagation keeps the click from
    /// reaching parent elements.
    /// </summary>
    private void ClickVorlagenListner()
    {
        rootSchaltungen.Q("ScrollViewVorlagen").RegisterCallback<ClickEvent>(
          evnt =>
          {
              VisualElement target = evnt.target as VisualElement;
              if (target.userData != null)
              {
                  GespeicherteVerbindungData gespeicherteVerbindungData = target.userData as GespeicherteVerbindungData;
                  schaltungVerlageGeklickteSchaltungId = gespeicherteVerbindungData.verbindungId;
                  rootSchaltungen.Q<ScrollView>("ScrollViewVorlagen").Clear();
                  VorlageSchaltungButtonClick();
              }
              evnt.StopPropagation();
          }
      );
    }

    /// <summary>
    /// Inserts a new circuit row and returns its new 40-character id. A non-empty inputSpeichernNeu
    /// text takes priority over speichernName. created_at is stored as text in dd.MM.yyyy HH:mm
    /// form, and marker comes from Convert.ToInt32 of the player's standortMarker, which throws if
    /// that text is not a number.
    /// </summary>
    private string SpeichernVorlage(string speichernName = "Startdatei (leer)", string vorlage_id = "", string steckerIdsZumSpeichernGesamt = "", string sicherungen = "")
    {
        //Speicherung beim ersten Lauf
        PlayerDB playerDB = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        if (inputSpeichernNeu != null && (inputSpeichernNeu.value != ""))
        {
            speichernName = inputSpeichernNeu.value;
        }
        string individualTypeId = VelreniaHelpers.CreateRandomString(40);
        string sql = @"INSERT INTO BeleuchtungswandDB (individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, scene, vorlage_id, created_at, marker) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
        gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(sql, individualTypeId, speichernName, steckerIdsZumSpeichernGesamt, sicherungen, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, vorlage_id, DateTime.Now.ToString("dd.MM.yyyy HH:mm").ToString(), Convert.ToInt32(playerDB.standortMarker));

        return individualTypeId;
    }

    private Vorlage FindeVorlageAnhandId(string id)
    {
        Vorlage vorlage = null;

        foreach (Vorlage vorlageSingle in vorlagen.vorlagen)
        {
            if (vorlageSingle.id == id)
            {
                return vorlageSingle;
            }
        }

        return vorlage;
    }

    /// <summary>
    /// Creates a saved copy of the clicked Vorlage and loads it. Two lookups are chained because
    /// the name needs both texts: with a Vorlage name "X" and an exercise text "Y", the row is
    /// named "X - Y". The copy gets the Vorlage's connection and fuse strings, then
    /// SchaltplanWechseln loads it and the dialog closes.
    /// </summary>
    private void VorlageLadenSchaltungButtonClick()
    {
        if (schaltungVerlageGeklickteSchaltungId != "")
        {
            Vorlage aktVorlage = FindeVorlageAnhandId(schaltungVerlageGeklickteSchaltungId);
            if (aktVorlage != null)
            {
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_uebung").Completed += result =>
                {
                    string ubersetzungUbung = result.Result;
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, aktVorlage.name).Completed += resultVorlage =>
                    {
                        aktuellerSchaltplanId = SpeichernVorlage(resultVorlage.Result + " - " + ubersetzungUbung, aktVorlage.id, aktVorlage.zeichenkette, aktVorlage.sicherungen);

                        SchaltplanWechseln(0);
                        UISchaltungenSpeichernSchliessen();
                    };
                };

            }
        }
    }

    /// <summary>
    /// Same as VorlageLadenSchaltungButtonClick, but for callers outside the dialog, so it leaves
    /// the dialog alone. nameAngehaengt follows the template's name.
    /// </summary>
    public void VorlageLadenSchaltungButtonClickExtern(string schaltungVerlageGeklickteSchaltungId, string nameAngehaengt = " - Übung")
    {
        if (schaltungVerlageGeklickteSchaltungId != "")
        {
            Vorlage aktVorlage = FindeVorlageAnhandId(schaltungVerlageGeklickteSchaltungId);
            if (aktVorlage != null)
            {
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_uebung").Completed += result =>
                {
                    string ubersetzungUbung = result.Result;
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, aktVorlage.name).Completed += resultVorlage =>
                    {
                        aktuellerSchaltplanId = SpeichernVorlage(resultVorlage.Result + nameAngehaengt, aktVorlage.id, aktVorlage.zeichenkette, aktVorlage.sicherungen);

                        SchaltplanWechseln(0);
                    };
                };
            }
        }
    }

    /// <summary>
    /// Shows the new-circuit panel and dims the footer buttons until the panel is saved or
    /// cancelled.
    /// </summary>
    private void NeuSchaltungButtonClick()
    {
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.Flex;
        ButtonsFooterUnsichtbar(0.1f, false);
    }

    /// <summary>
    /// Inserts an empty circuit under the typed name, or under the localized default name when the
    /// field is empty, and makes it the loaded circuit. The fuse column is not filled, so when the
    /// circuit loads, CoroutineSetzteKabel falls back to sicherungenZeichenketteDefault.
    /// </summary>
    private void SpeichernNeuSchaltungButtonClick()
    {
        PlayerDB playerDB = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_startdatei").Completed += result =>
        {
            string speichernName = result.Result;
            if (inputSpeichernNeu.value != "")
            {
                speichernName = inputSpeichernNeu.value;
            }
            string individualTypeId = VelreniaHelpers.CreateRandomString(40);
            // Cleared before the insert, so the new row starts with no connections.
            steckerIdsZumSpeichernGesamt = "";
            string sql = @"INSERT INTO BeleuchtungswandDB (individual_type_id, individual_name, individual_sonstiges1, scene, created_at, marker) VALUES (?, ?, ?, ?, ?, ?)";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(sql, individualTypeId, speichernName, steckerIdsZumSpeichernGesamt, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, DateTime.Now.ToString("dd.MM.yyyy HH:mm").ToString(), Convert.ToInt32(playerDB.standortMarker));

            schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;
            aktuellerSchaltplanId = individualTypeId;
            rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
            // The dialog is closed before SchaltplanWechseln loads the new row.
            UISchaltungenSpeichernSchliessen();
            ButtonsFooterUnsichtbar(1, true);
            SchaltplanWechseln(0);
        };
    }

    private void AbbrechenNeuSchaltungButtonClick()
    {
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;
        ButtonsFooterUnsichtbar(1, true);
        inputSpeichernNeu.value = "";
    }

    /// <summary>
    /// Opens the rename panel for the clicked row, or for the loaded one, and fills the field with
    /// the row's stored name. If no row matches, the field keeps its previous text.
    /// </summary>
    private void BearbeitenSchaltungButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
        }

        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.Flex;
        ButtonsFooterUnsichtbar(0.1f, false);

        string sql = @"SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ? ";
        var result = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql, schaltungSpeicherngeklickteSchaltungId);
        if (result.Count > 0)
        {
            foreach (BeleuchtungswandDB resultEinzeln in result)
            {
                inputSpeichernBearbeiten.value = resultEinzeln.individual_name;
            }
        }
    }
    /// <summary>
    /// Renames the selected row; an empty field stores the localized default name. The list is then
    /// rebuilt so the new name shows, and the panel closes.
    /// </summary>
    private void SpeichernBearbeitenSchaltungButtonClick()
    {
        // Returns without change when no row is selected. BearbeitenSchaltungButtonClick fills the
        // selection with aktuellerSchaltplanId when nothing was clicked.
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            return;
        }

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_startdatei").Completed += result =>
        {
            string speichernName = result.Result;

            if (inputSpeichernBearbeiten.value != "")
            {
                speichernName = inputSpeichernBearbeiten.value;
            }

            //update
            string sql1 = @"UPDATE BeleuchtungswandDB SET individual_name = ?" +
            "WHERE individual_type_id = ?";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(sql1, speichernName, schaltungSpeicherngeklickteSchaltungId);

            rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
            UISchaltungenLaden();

            schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;
            ButtonsFooterUnsichtbar(1, true);
        };
    }
    private void AbbrechenBearbeitenSchaltungButtonClick()
    {
        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;
        ButtonsFooterUnsichtbar(1, true);
        inputSpeichernBearbeiten.value = "";
    }

    /// <summary>
    /// Opens the delete confirmation for the clicked row, or for the loaded one, and builds the
    /// question from a localized sentence and the row's name.
    /// </summary>
    private void LoeschenSchaltungButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
        }

        schaltungSpeichernLoeschenContainer.style.display = DisplayStyle.Flex;
        ButtonsFooterUnsichtbar(0.1f, false);

        string sql = @"SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ? ";
        var result = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql, schaltungSpeicherngeklickteSchaltungId);
        if (result.Count > 0)
        {
            foreach (BeleuchtungswandDB resultEinzeln in result)
            {
                var satzLoeschen = schaltungSpeichernLoeschenContainer.Q<TextElement>("SatzLoeschen");
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_willst_schaltung_loeschen").Completed += result =>
                {
                    satzLoeschen.text = result.Result + " '" + resultEinzeln.individual_name + "'?";
                };
            }
        }
    }
    private void AbbrechenLoeschenSchaltungButtonClick()
    {
        schaltungSpeichernLoeschenContainer.style.display = DisplayStyle.None;
        ButtonsFooterUnsichtbar(1, true);
    }

    /// <summary>
    /// Same pattern as ClickVorlagenListner, for saved rows: a click stores the row id and rebuilds
    /// the list to move the highlight. Nothing is loaded until LadenSchaltungButtonClick runs.
    /// </summary>
    private void ClickSchaltungListner()
    {
        rootSchaltungen.Q("ScrollViewSpeichern").RegisterCallback<ClickEvent>(
          evnt =>
          {
              VisualElement target = evnt.target as VisualElement;
              if (target.userData != null)
              {
                  GespeicherteVerbindungData gespeicherteVerbindungData = target.userData as GespeicherteVerbindungData;
                  schaltungSpeicherngeklickteSchaltungId = gespeicherteVerbindungData.verbindungId;
                  rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
                  UISchaltungenLaden();
              }
              evnt.StopPropagation();
          }
      );
    }

    /// <summary>
    /// Deletes the selected row and moves to another circuit. The player's selection is cleared
    /// first, so KontrolleSchaltplanUndEventuellUmschalten either picks a remaining row and loads
    /// it half a second later, or creates a new empty row when none is left. The cables of the
    /// deleted circuit are destroyed at once.
    /// </summary>
    private void LoeschenSchaltungEndgueltigButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
        }

        if (schaltungSpeicherngeklickteSchaltungId != "")
        {
            string sql = @"DELETE FROM BeleuchtungswandDB WHERE individual_type_id = ?";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(sql, schaltungSpeicherngeklickteSchaltungId);


            playerData.schaltungAuswahl = "";
            steckerIdsZumSpeichernGesamt = "";
            KontrolleSchaltplanUndEventuellUmschalten();

            AbbrechenLoeschenSchaltungButtonClick();
            rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
            //Daten Cruch wichtig!
            AlleLichterUndSchalterAusschalten();
            steckerIdsZumSpeichern = "";
            steckerIdsZumSpeichernGesamt = "";
            // Destroys the deleted circuit's cable objects. steckerIdsZumSpeichernGesamt is
            // already empty by now, so a later save does not write those cables back.
            AlleKindelementeLoeschen(steckerParentContainer);
            PopupVerbidnungenAufloesenSchliessen();
            UISchaltungenLaden();
        }
    }
    /// <summary>
    /// Chooses the circuit to show: the player's stored selection if one is set, otherwise the row
    /// returned last by an unfiltered query, and when the table is empty a newly inserted row. The
    /// first two cases load it through CoroutineSchaltplanZeitverzeogertWechseln; the last case
    /// only inserts, so nothing is redrawn.
    /// </summary>
    public void KontrolleSchaltplanUndEventuellUmschalten()
    {
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        if (playerData.schaltungAuswahl != "")
        {
            aktuellerSchaltplanId = playerData.schaltungAuswahl;
            schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
            StartCoroutine(CoroutineSchaltplanZeitverzeogertWechseln());
        }
        else
        {
            string sql = @"SELECT * FROM BeleuchtungswandDB";
            var result = mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql);

            if (result.Count > 0)
            {
                // Each row overwrites the id, so the row returned last wins. The query has no
                // ORDER BY, so which row that is depends on the database's return order.
                foreach (BeleuchtungswandDB resultEinzel in result)
                {
                    aktuellerSchaltplanId = resultEinzel.individual_type_id;
                }
                schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
                StartCoroutine(CoroutineSchaltplanZeitverzeogertWechseln());
            }
            else
            {
                SchaltplanAutospeichernSpeichern();
            }
        }
    }

    /// <summary>
    /// Inserts a row for the current unsaved work, stores the present connection and fuse strings
    /// in it, and makes it the loaded and selected circuit. SetzteStecker calls this before the
    /// first cable when no circuit is selected, so ServerDatenSpeichern then has a row to update.
    /// </summary>
    private void SchaltplanAutospeichernSpeichern()
    {
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        //Speicherung beim ersten Lauf
        PlayerDB playerDB = mainCanvasManager.ResultPlayerDB();
        string individualTypeId = VelreniaHelpers.CreateRandomString(40);
        aktuellerSchaltplanId = individualTypeId;
        schaltungSpeicherngeklickteSchaltungId = aktuellerSchaltplanId;
        playerData.schaltungAuswahl = individualTypeId;
        string sql = @"INSERT INTO BeleuchtungswandDB (individual_type_id, individual_name, individual_sonstiges1, individual_sonstiges2, scene, created_at, marker) VALUES (?, ?, ?, ?, ?, ?, ?)";
        // GetLocalizedString is the synchronous lookup, so the name is available for the insert
        // right away.
        string speichernName = LocalizationSettings.StringDatabase.GetLocalizedString(languageManager.tableNameInterface, "txt_startdatei");
        mainCanvasManager.dbManager.Execute(sql, aktuellerSchaltplanId, speichernName, steckerIdsZumSpeichernGesamt, beleuchtungswandManager.SicherungenZeichenketteAuslesen(), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, DateTime.Now.ToString("dd.MM.yyyy HH:mm").ToString(), Convert.ToInt32(playerDB.standortMarker));
    }

    /// <summary>
    /// Waits half a second of scaled game time before calling SchaltplanWechseln.
    /// </summary>
    public IEnumerator CoroutineSchaltplanZeitverzeogertWechseln()
    {
        yield return new WaitForSeconds(0.5f);
        SchaltplanWechseln(0);
    }
    /// <summary>
    /// Start state applied from OnEnable: all eight light cones off, the Kabelbaum view off, lights
    /// reset, the confirmation popups hidden, and the Fehler and Sicherung modes reset.
    /// </summary>
    private void DefaultEinstellung()
    {
        //lichtkegelGos Aus
        lichtkegelBeleuchtungswandGoLinks1.SetActive(false);
        lichtkegelBeleuchtungswandGoLinks2.SetActive(false);
        lichtkegelBeleuchtungswandGoRechts1.SetActive(false);
        lichtkegelBeleuchtungswandGoRechts2.SetActive(false);
        lichtkegelGolfGoLinks1.SetActive(false);
        lichtkegelGolfGoLinks2.SetActive(false);
        lichtkegelGolfGoRechts1.SetActive(false);
        lichtkegelGolfGoRechts2.SetActive(false);

        KabelbaumDeaktivieren();
        AlleLichterAusschalten();
        PopupVerbidnungenAufloesenSchliessen();
        //kabelGelöschten aus
        popupKabelLoeschen.SetActive(false);
        FehlerFunktionenDefault();
        SicherungFunktionenDefault();
    }

    /// <summary>
    /// Loads aktuellerSchaltplanId into the scene. Everything is switched off, popups and modes are
    /// reset, and the row is read. The undo and redo history is then emptied because its entries
    /// refer to the previous circuit's cables.
    /// </summary>
    private void SchaltplanWechseln(int id)
    {
        // Hidden first; ServerDatenLaden shows it again only for a row made from a Vorlage.
        schaltungFuerAlle.SetActive(false);
        aktuellerSchaltplan = id;
        AlleLichterUndSchalterAusschalten();
        steckerParentContainer.SetActive(true);
        PopupSchaltungKontrollierenSchliessen();
        FehlerFunktionenDefault();
        SicherungFunktionenDefault();
        //Server Daten laden
        ServerDatenLaden();

        //UndoRedoNeuEinstellen        
        undoListVerbindung.Clear();
        undoListGO.Clear();
        undoList.Clear();
        redoListVerbindung.Clear();
        redoListGO.Clear();
        redoList.Clear();
        UndoRedoEinstellungLaden();
    }

    //Steuerungsmethoden Popup Schalter    
    public void AugeClick()
    {
        // Toggles the eye popup on its flag; LoeschenPopupClick and MessenPopupClick follow the
        // same pattern.
        if (popupOffen)
        {
            AugePopupSchliessen();
        }
        else
        {
            menuPopup.style.visibility = Visibility.Visible;
            popupOffen = true;
        }
    }
    private void AugePopupSchliessen()
    {
        menuPopup.style.visibility = Visibility.Hidden;
        popupOffen = false;
    }
    public void LoeschenPopupClick()
    {
        if (popupLoeschenOffen)
        {
            LoeschenPopupSchliessen();
        }
        else
        {
            menuLoeschen.style.visibility = Visibility.Visible;
            popupLoeschenOffen = true;
        }
    }
    private void LoeschenPopupSchliessen()
    {
        menuLoeschen.style.visibility = Visibility.Hidden;
        popupLoeschenOffen = false;
    }

    /// <summary>
    /// While the Fehler mode is on, a click opens the choice popup instead of ending the mode
    /// directly.
    /// </summary>
    public void FehlerFunktionKlick()
    {
        if (fehlerAktiv)
        {
            FehlerDeaktivierenPopupOeffnen();
        }
        else
        {
            FehlerFunktionenAktivieren();
        }
    }

    /// <summary>
    /// Starts the Fehler mode. It needs at least 5 characters of connections, the length of one
    /// short entry such as "1-2:0"; with fewer, a note is shown and the mode stays off. Otherwise
    /// the button takes rotColor and the manager's FehlerAktivieren runs.
    /// </summary>
    private void FehlerFunktionenAktivieren()
    {
        AlleLichterUndSchalterAusschalten();
        MessenFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        if (steckerIdsZumSpeichernGesamt.Length < 5)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "notiz_es_sind_nicht_genug_verbindungen").Completed += result =>
            {
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_notiz").Completed += resultNotiz =>
                {
                    FooterPopupAnzeigen(resultNotiz.Result, result.Result);
                };
            };
            return;
        }

        fehlerAktiv = true;
        // Both lookups are chained so the footer gets the localized heading and the message
        // together.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "notiz_fehler_wurde_eingesetzt").Completed += result =>
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_notiz").Completed += resultNotiz =>
            {
                FooterPopupAnzeigen(resultNotiz.Result, result.Result);
            };
        };
        fehlerButton.style.unityBackgroundImageTintColor = rotColor;
        beleuchtungswandManager.FehlerAktivieren();
    }

    /// <summary>
    /// Attaches the popup's three handlers each time it opens; FehlerDeaktivierenPopupSchliessen
    /// detaches them.
    /// </summary>
    private void FehlerDeaktivierenPopupOeffnen()
    {
        fehlerAnzeigenButton.clicked += FehlerAnzeigenClick;
        fehlerDeaktivierenButton.clicked += FehlerFunktionenDeaktivieren;
        schliessenFehlerButton.clicked += FehlerDeaktivierenPopupSchliessen;
        fehlerDeaktivierenPopup.style.display = DisplayStyle.Flex;
    }

    private void FehlerDeaktivierenPopupSchliessen()
    {
        fehlerAnzeigenButton.clicked -= FehlerAnzeigenClick;
        fehlerDeaktivierenButton.clicked -= FehlerFunktionenDeaktivieren;
        schliessenFehlerButton.clicked -= FehlerDeaktivierenPopupSchliessen;
        fehlerDeaktivierenPopup.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Lets the manager show the faulty connection and hides the popup, while the Fehler mode stays
    /// on.
    /// </summary>
    private void FehlerAnzeigenClick()
    {
        beleuchtungswandManager.FehlerhafteVerbindungAnzeigen();
        fehlerDeaktivierenPopup.style.display = DisplayStyle.None;
    }
    /// <summary>
    /// Ends the Fehler mode with a note, restores the button tint and calls the manager's
    /// FehlerDeaktivieren.
    /// </summary>
    private void FehlerFunktionenDeaktivieren()
    {
        AlleLichterUndSchalterAusschalten();
        MessenFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        fehlerAktiv = false;
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "notiz_fehler_wurde_entfernt").Completed += result =>
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_notiz").Completed += resultNotiz =>
            {
                FooterPopupAnzeigen(resultNotiz.Result, result.Result);
            };
        };
        fehlerButton.style.unityBackgroundImageTintColor = weissColor;
        fehlerDeaktivierenPopup.style.display = DisplayStyle.None;
        beleuchtungswandManager.FehlerDeaktivieren();
    }

    /// <summary>
    /// Silent reset used at start and on each circuit change. It shows no note and calls the
    /// manager's AlleFehlerDeaktivieren instead of FehlerDeaktivieren.
    /// </summary>
    private void FehlerFunktionenDefault()
    {
        fehlerAktiv = false;
        fehlerButton.style.unityBackgroundImageTintColor = weissColor;
        fehlerDeaktivierenPopup.style.display = DisplayStyle.None;
        beleuchtungswandManager.AlleFehlerDeaktivieren();
    }

    /// <summary>
    /// Toggles the Sicherung mode. Both directions switch everything off and end measuring first.
    /// </summary>
    public void SicherungFunktionKlick()
    {
        if (sicherungAktiv)
        {
            SicherungFunktionenDeaktivieren();
        }
        else
        {
            SicherungFunktionenAktivieren();
        }
    }
    private void SicherungFunktionenAktivieren()
    {
        AlleLichterUndSchalterAusschalten();
        MessenFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        sicherungAktiv = true;
        // The fuse colliders and the outline are visible only while this mode is on.
        sicherungenColliderGo.SetActive(true);
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "notiz_bearbeitung_der_sicherungen").Completed += result =>
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_notiz").Completed += resultNotiz =>
            {
                FooterPopupAnzeigen(resultNotiz.Result, result.Result);
            };
        };
        sicherungButton.style.unityBackgroundImageTintColor = rotColor;
        sicherungUmrandungGo.SetActive(true);
    }

    private void SicherungFunktionenDeaktivieren()
    {
        AlleLichterUndSchalterAusschalten();
        MessenFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        sicherungAktiv = false;
        sicherungenColliderGo.SetActive(false);
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "notiz_bearbeitung_der_sicherungen_abgeschlossen").Completed += result =>
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_notiz").Completed += resultNotiz =>
            {
                FooterPopupAnzeigen(resultNotiz.Result, result.Result);
            };
        };
        sicherungButton.style.unityBackgroundImageTintColor = weissColor;
        sicherungUmrandungGo.SetActive(false);
    }

    /// <summary>
    /// Silent counterpart used at start and on each circuit change: no note and no switching off.
    /// </summary>
    private void SicherungFunktionenDefault()
    {
        sicherungAktiv = false;
        sicherungenColliderGo.SetActive(false);
        sicherungButton.style.unityBackgroundImageTintColor = weissColor;
        sicherungUmrandungGo.SetActive(false);
    }

    public void MessenPopupClick()
    {
        if (popupMessenOffen)
        {
            MessenPopupSchliessen();
        }
        else
        {
            MessenPopupAktivieren();
        }
    }

    /// <summary>
    /// Opening the measuring popup clears the mode flags and refreshes the three button labels from
    /// localization.
    /// </summary>
    private void MessenPopupAktivieren()
    {
        AllePopupFunktionenDeaktivieren();
        messenPopup.style.visibility = Visibility.Visible;
        popupMessenOffen = true;
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_spannung_messen").Completed += result =>
        {
            messenSpannungButton.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_stromstaerke_messen").Completed += result =>
        {
            messenStromstaerkeButton.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "btn_widerstand_messen").Completed += result =>
        {
            messenWiderstandButton.text = result.Result;
        };

    }
    private void MessenPopupSchliessen()
    {
        messenPopup.style.visibility = Visibility.Hidden;
        popupMessenOffen = false;
    }

    /// <summary>
    /// Starts measuring mode 1. The previous mode is ended first, which also restores the real
    /// cable colour, so ausgewaehlteSteckerFarbeTemp saves that colour rather than 5. New cables
    /// are then drawn with colour 5, and the footer asks for measuring points.
    /// </summary>
    public void MessenSpannungFunktion()
    {
        AllePopupFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        MessenFunktionenDeaktivieren();
        footerPopupMessages.style.visibility = Visibility.Visible;
        popupMessenSpannungOffen = true;
        LayouScreenOrientationtKorrektur();
        ausgewaehlteSteckerFarbeTemp = ausgewaehlteSteckerFarbe;
        ausgewaehlteSteckerFarbe = 5;

        messenArt = 1;

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_messen_spannung").Completed += result =>
        {
            footerModusText.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_waehle_messpunkte").Completed += result =>
        {
            footerMainText.text = result.Result;
        };
        reloadMessenButtonContainer.style.visibility = Visibility.Visible;
    }

    /// <summary>
    /// Same as MessenSpannungFunktion but with messenArt 2. In this mode SetzteStecker also adds
    /// the measuring cable to steckerIdsZumSpeichernGesamt and saves it.
    /// </summary>
    public void MessenStromstaerkeFunktion()
    {
        AllePopupFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        MessenFunktionenDeaktivieren();
        footerPopupMessages.style.visibility = Visibility.Visible;
        popupMessenStromstaerkeOffen = true;
        LayouScreenOrientationtKorrektur();
        ausgewaehlteSteckerFarbeTemp = ausgewaehlteSteckerFarbe;
        ausgewaehlteSteckerFarbe = 5;
        messenArt = 2;

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_messen_stromstaerke").Completed += result =>
        {
            footerModusText.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_waehle_messpunkte").Completed += result =>
        {
            footerMainText.text = result.Result;
        };
        reloadMessenButtonContainer.style.visibility = Visibility.Visible;
    }

    /// <summary>
    /// Same again with messenArt 3, and with a footer that asks for a single element.
    /// </summary>
    public void MessenWiderstandFunktion()
    {
        AllePopupFunktionenDeaktivieren();
        FooterPopupMessagesDeaktivieren();
        MessenFunktionenDeaktivieren();
        footerPopupMessages.style.visibility = Visibility.Visible;
        popupMessenWiderstandOffen = true;
        LayouScreenOrientationtKorrektur();
        ausgewaehlteSteckerFarbeTemp = ausgewaehlteSteckerFarbe;
        ausgewaehlteSteckerFarbe = 5;
        messenArt = 3;

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_messen_widerstand").Completed += result =>
        {
            footerModusText.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_waehle_ein_element_aus").Completed += result =>
        {
            footerMainText.text = result.Result;
        };
        reloadMessenButtonContainer.style.visibility = Visibility.Visible;
    }

    /// <summary>
    /// Restarts the current measuring mode, which removes its measuring cable, and then tests the
    /// circuit again. With messenArt 0 it only runs the test.
    /// </summary>
    private void MessenReloadFunktion()
    {
        if (messenArt == 1)
        {
            MessenSpannungFunktion();
        }
        else if (messenArt == 2)
        {
            MessenStromstaerkeFunktion();
        }
        else if (messenArt == 3)
        {
            MessenWiderstandFunktion();
        }
        beleuchtungswandManager.VerbindungTesten();
    }

    /// <summary>
    /// Removes the measuring cable if one exists and restores the saved cable colour. The removal
    /// uses status "", so no history step is written. It also takes the cable's entry out of
    /// steckerIdsZumSpeichernGesamt when mode 2 had added it.
    /// </summary>
    private void MessenFunktionenDeaktivieren()
    {
        if (messenGo != null && messenVerbindungsId != "")
        {
            loeschenGo = messenGo;
            loeschenVerbindungsId = messenVerbindungsId;

            DiesesKabelLoeschen("");
            messenGo = null;
            messenVerbindungsId = "";
        }
        // Colour 5 means a measuring colour is active. Restoring through
        // FarbeSteckerWecheselnKlick also updates the cable button image.
        if (ausgewaehlteSteckerFarbe == 5)
        {
            FarbeSteckerWecheselnKlick(ausgewaehlteSteckerFarbeTemp);
        }
    }

    private void MessungStarten()
    {
    }

    /// <summary>
    /// Shows the footer with a heading and a message, and the message passes through
    /// VelreniaHelpers.NummerRichtigAnzeigen before display. The reload button is visible only
    /// while messenArt is above 0.
    /// </summary>
    public void FooterPopupAnzeigen(string modus, string text)
    {
        footerPopupMessages.style.visibility = Visibility.Visible;
        LayouScreenOrientationtKorrektur();
        footerModusText.text = modus;
        footerMainText.text = VelreniaHelpers.NummerRichtigAnzeigen(text);
        if (messenArt > 0)
        {
            reloadMessenButtonContainer.style.visibility = Visibility.Visible;
        }
        else
        {
            reloadMessenButtonContainer.style.visibility = Visibility.Hidden;
        }

    }
    /// <summary>
    /// Called by the single-delete button. FooterPopupMessagesDeaktivieren resets
    /// popupEinzelnLoschenOffen, so the check below finds it false and the mode is started again.
    /// </summary>
    public void EinzelnLoeschenFunktion()
    {
        AlleLichterUndSchalterAusschalten();
        FooterPopupMessagesDeaktivieren();
        if (popupEinzelnLoschenOffen)
        {
            FooterPopupMessagesDeaktivieren();
        }
        else
        {
            EinzelnLoeschenPopupAktivieren();
        }
    }
    /// <summary>
    /// Enables every cable MeshCollider so cables can be clicked, and marks the mode as open.
    /// DiesesKabelLoeschenKlick ignores clicks unless this flag is set.
    /// </summary>
    private void EinzelnLoeschenPopupAktivieren()
    {
        AllePopupFunktionenDeaktivieren();
        KabelMeshColliderAktivierenDeaktivieren(true);
        footerPopupMessages.style.visibility = Visibility.Visible;
        popupEinzelnLoschenOffen = true;
        LayouScreenOrientationtKorrektur();
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_einzelen_verbindung_loeschen").Completed += result =>
        {
            footerModusText.text = result.Result;
        };
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "footer_auswahl_einer_verbindung").Completed += result =>
        {
            footerMainText.text = result.Result;
        };
    }

    /// <summary>
    /// Finds every SteckerVerbindungIdent in the scene and switches all MeshColliders under it.
    /// Only objects that exist at the moment of the call are affected.
    /// </summary>
    private void KabelMeshColliderAktivierenDeaktivieren(bool aktivierenDeaktivieren)
    {
        var allCollider = FindObjectsOfType<SteckerVerbindungIdent>();
        if (allCollider.Length > 0)
        {
            foreach (SteckerVerbindungIdent verbindungen in allCollider)
            {
                MeshCollider[] alleUnterColliders = verbindungen.GetComponentsInChildren<MeshCollider>();
                foreach (MeshCollider colliderEinzeln in alleUnterColliders)
                {
                    colliderEinzeln.enabled = aktivierenDeaktivieren;
                }
            }
        }
    }
    public void KabelbaumNavKlick()
    {
        if (kabelbaumSichtbar)
        {
            KabelbaumDeaktivieren();
        }
        else
        {
            KabelbaumAktivieren();
        }
    }
    /// <summary>
    /// Shows the wiring on the car: the transparent material, scheibenGO hidden, and the labels and
    /// cables on the car visible.
    /// </summary>
    private void KabelbaumAktivieren()
    {
        KabelbaumButtonAktiviert();
        GolfMaterialAendern(golfMaterialTrans);
        scheibenGO.SetActive(false);
        GoAktivierenDeaktivieren(schaltungenBezeichnungenAuto, true);
        GoAktivierenDeaktivieren(schaltungenVerkabelungenAuto, true);
    }

    private void KabelbaumButtonAktiviert()
    {
        if (kabelbaumNavigationMarker != null)
        {
            kabelbaumNavigationMarker.Q("Auge").style.backgroundImage = new StyleBackground(imageAugeAktiv);
            kabelbaumSichtbar = true;
            kabelbaumNavigationMarker.Q("NavigationMarkerMitAuge").AddToClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
    }

    /// <summary>
    /// DefaultEinstellung calls this, so the view starts with the opaque material, scheibenGO
    /// shown, and the labels and cables hidden.
    /// </summary>
    private void KabelbaumDeaktivieren()
    {
        KabelbaumButtonDeaktiviert();
        GolfMaterialAendern(golfMaterialOpaq);
        scheibenGO.SetActive(true);
        GoAktivierenDeaktivieren(schaltungenBezeichnungenAuto, false);
        GoAktivierenDeaktivieren(schaltungenVerkabelungenAuto, false);
    }

    private void KabelbaumButtonDeaktiviert()
    {
        if (kabelbaumNavigationMarker != null)
        {
            kabelbaumNavigationMarker.Q("Auge").style.backgroundImage = new StyleBackground(imageAugeInaktiv);
            kabelbaumSichtbar = false;
            kabelbaumNavigationMarker.Q("NavigationMarkerMitAuge").RemoveFromClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
    }

    public void KlemmenbezeichnungenNavKlick()
    {
        KlemmenbezeichnungenLayerAktivieren();
    }

    //Klemmenbezeichnung Layer
    private void KlemmenbezeichnungenLayerAktivieren()
    {
        // Shows the layer container and moves klemmenLayer into the freshly cleared scroll view.
        // Add re-parents the element, so it is moved rather than duplicated on each opening.
        klemmenbezeichnungenContainer.style.display = DisplayStyle.Flex;
        scrollViewKlemmen = rootKlemmenbezeichnung.Q<ScrollView>("ScrollViewKlemmen");
        scrollViewKlemmen.ScrollGeschwindigkeitSetzen();
        scrollViewKlemmen.Clear();
        scrollViewKlemmen.Add(klemmenLayer);

        // For the language code "ar" stored in PlayerPrefs, the list items and the image are
        // aligned to the end side.
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            foreach (VisualElement liElement in rootKlemmenbezeichnung.Query<VisualElement>("LiListe").Build())
            {
                liElement.style.justifyContent = Justify.FlexEnd;
            }
            rootKlemmenbezeichnung.Q<VisualElement>("Bild").style.alignSelf = Align.FlexEnd;
        }
    }
    private void KlemmenbezeichnungenLayerDeaktivieren()
    {
        klemmenbezeichnungenContainer.style.display = DisplayStyle.None;
    }

    private void GolfMaterialAendern(Material material)
    {
        golfSkinnedMeshRenderer.material = material;
    }

    /// <summary>
    /// Returns false as soon as one object's PlusTextBoxExtendedObenStandardHide has firstTime
    /// false, and true otherwise, which includes an empty array. An object without that component
    /// throws.
    /// </summary>
    private bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool result = true;
        foreach (GameObject gameObject in gameObjects)
        {
            if (gameObject.GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime)
            {
                result = true;
            }
            else
            {
                return false;
            }
        }
        return result;
    }

    /// <summary>
    /// Puts the wall back into its off state. Battery, ignition and every light control are reset,
    /// the manager's lamps and run state are cleared, and the fuse string is read from the manager
    /// and written straight back. This also refreshes sicherungenZeichenketteGesamt, which
    /// ServerDatenSpeichern writes.
    /// </summary>
    public void AlleLichterUndSchalterAusschalten()
    {
        BatterieReseten();
        ZundungReseten();
        AlleLichterAusschalten();
        beleuchtungswandManager.AlleVerbraucherLampenDeaktivieren();
        beleuchtungswandManager.AlleScriptableObjectsLeeren();
        beleuchtungswandManager.verbraucherDurchgebrannt.Clear();
        beleuchtungswandManager.verbindungenDurchgebrannt.Clear();
        // A null or empty fuse string is not written back.
        sicherungenZeichenketteGesamt = beleuchtungswandManager.SicherungenZeichenketteAuslesen();

        if (sicherungenZeichenketteGesamt != null && sicherungenZeichenketteGesamt.Length > 0)
        {
            beleuchtungswandManager.SicherungenZeichenketteSetzten(sicherungenZeichenketteGesamt);
        }
    }
    /// <summary>
    /// Resets every light control through its Reset variant, which changes the state without sound;
    /// battery and ignition are reset by the caller. In measuring modes 1 and 2 the footer reading
    /// is set to "0 V" or "0 A".
    /// </summary>
    private void AlleLichterAusschalten()
    {
        AbblendlichtReset();
        AbblendlichtNebelReset();
        BremslichtReset();
        WarnblinkanlageReset();
        BlinkerReset();
        FernlichtLangReset();
        SchalterBeiRelayReseten();
        Schalter82aLinksReseten();
        Schalter82aRechtsReseten();
        HoehenverstellungReset();
        if (messenArt == 1)
        {
            footerMainText.text = "0 V";
        } else if (messenArt == 2)
        {
            footerMainText.text = "0 A";
        }
    }
    //Methode um Zündung zu steuern und Pfeil des Lichtschalters anzuzeigen
    public void ZundungKlick()
    {
        // Cycles the ignition 0 → 1 → 2 → 0; any value other than 1 or 2 moves to 1.
        if (zundung.zustand == 2)
        {

            ZundungZuruck();
        }
        else if (zundung.zustand == 1)
        {
            ZundungAktivieren2();
        }
        else
        {
            ZundungAktivieren1();

        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    private void ZundungAktivieren1()
    {
        animator.SetTrigger("Zundung_1");
        zundung.zustand = 1;
        soundManager.PlaySound("Lichtschalter_ein");
    }

    private void ZundungAktivieren2()
    {
        animator.SetTrigger("Zundung_2");
        zundung.zustand = 2;
        soundManager.PlaySound("Lichtschalter_ein");
    }

    private void ZundungZuruck()
    {
        animator.SetTrigger("Zundung_reset");
        zundung.zustand = 0;
        soundManager.PlaySound("Lichtschalter_aus");
    }

    /// <summary>
    /// Reset variant without sound; the other Reset methods below follow the same pattern.
    /// </summary>
    private void ZundungReseten()
    {
        animator.SetTrigger("Zundung_reset");
        zundung.zustand = 0;
    }

    //Schalter liegt am Golf -> 34/15 ~15
    public void BatterieKlick()
    {
        // Battery toggle. Switching it on turns on the battery emission and tests the circuit;
        // switching it off runs the full AlleLichterUndSchalterAusschalten.
        if (batterie.IstAktiv())
        {
            BatterieZuruck();
        }
        else
        {
            BatterieAktivieren();
        }
    }

    private void BatterieAktivieren()
    {
        animator.SetTrigger("Batterie");
        soundManager.PlaySound("Lichtschalter_ein");
        batterie.zustand = 1;
        beleuchtungswandManager.emBatterieSO.material.EnableKeyword("_EMISSION");
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void BatterieZuruck()
    {
        animator.SetTrigger("Batterie_reset");
        soundManager.PlaySound("Lichtschalter_aus");
        batterie.zustand = 0;
        beleuchtungswandManager.emBatterieSO.material.DisableKeyword("_EMISSION");
        AlleLichterUndSchalterAusschalten();
    }

    /// <summary>
    /// Plays the off sound only if the battery was on, so resetting a battery that is already off
    /// is silent.
    /// </summary>
    private void BatterieReseten()
    {
        animator.SetTrigger("Batterie_reset");
        if (beleuchtungswandManager.Batterie.zustand == 1)
        {
            soundManager.PlaySound("Lichtschalter_aus");
        }
        batterie.zustand = 0;
        beleuchtungswandManager.emBatterieSO.material.DisableKeyword("_EMISSION");
    }

    /// <summary>
    /// Steps the headlight range control 0 → 1 → 2 → 3 → 4 → 0. It shows the light cones on each
    /// side whose motor the manager reports as active and restarts the 10-second timer that hides
    /// them. Cones on a side whose motor is not active are hidden before the step.
    /// </summary>
    public void HoehenverstellungKlick()
    {
        //Auslöschen, wenn nicht mehr gebraucht
        if (!beleuchtungswandManager.motorLWRlinksAktiv)
        {
            lichtkegelBeleuchtungswandGoLinks1.SetActive(false);
            lichtkegelBeleuchtungswandGoLinks2.SetActive(false);
            lichtkegelGolfGoLinks1.SetActive(false);
            lichtkegelGolfGoLinks2.SetActive(false);
        }
        if (!beleuchtungswandManager.motorLWRrechtsAktiv)
        {
            lichtkegelBeleuchtungswandGoRechts1.SetActive(false);
            lichtkegelBeleuchtungswandGoRechts2.SetActive(false);
            lichtkegelGolfGoRechts1.SetActive(false);
            lichtkegelGolfGoRechts2.SetActive(false);
        }
        if (s8SchalterLWR.zustand == 0)
        {
            HoehenverstellungAktivieren1();
        }
        else if (s8SchalterLWR.zustand == 1)
        {
            HoehenverstellungAktivieren2();
        }
        else if (s8SchalterLWR.zustand == 2)
        {
            HoehenverstellungAktivieren3();
        }
        else if (s8SchalterLWR.zustand == 3)
        {
            HoehenverstellungAktivieren4();
        }
        else
        {
            HoehenverstellungZuruck();
        }
        // The previous timer is stopped so it cannot hide the newly shown cones early.
        if (coroutineLichtkegel != null)
        {
            StopCoroutine(coroutineLichtkegel);
        }
        //Lichtkegel an        
        if (beleuchtungswandManager.motorLWRlinksAktiv)
        {
            lichtkegelBeleuchtungswandGoLinks1.SetActive(true);
            lichtkegelBeleuchtungswandGoLinks2.SetActive(true);
            lichtkegelGolfGoLinks1.SetActive(true);
            lichtkegelGolfGoLinks2.SetActive(true);
        }
        if (beleuchtungswandManager.motorLWRrechtsAktiv)
        {
            lichtkegelBeleuchtungswandGoRechts1.SetActive(true);
            lichtkegelBeleuchtungswandGoRechts2.SetActive(true);
            lichtkegelGolfGoRechts1.SetActive(true);
            lichtkegelGolfGoRechts2.SetActive(true);
        }
        coroutineLichtkegel = CoroutineLichtkegel();
        StartCoroutine(coroutineLichtkegel);
        //Erhöhung des Widerstandes bei Höhenverstellung
        beleuchtungswandManager.verbraucherLWRSLinks1.verbrauchers[0].widerstand = beleuchtungswandManager.verbraucherLWRWiederstaende[s8SchalterLWR.zustand];
        // Both sides take the resistance at index zustand, which is 0 to 4 after the step above,
        // so verbraucherLWRWiederstaende needs at least five entries. At state 3, for example,
        // both sides use entry 3.
        beleuchtungswandManager.verbraucherLWRSRechts1.verbrauchers[0].widerstand = beleuchtungswandManager.verbraucherLWRWiederstaende[s8SchalterLWR.zustand];
        //Test ausloesen wegen Motorlwr
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void HoehenverstellungAktivieren1()
    {
        animator.SetTrigger("Hoehenverstellung_1_links");
        animator.SetTrigger("Hoehenverstellung_1_rechts");
        soundManager.PlaySound("Lichtschalter_ein");
        s8SchalterLWR.zustand = 1;
    }
    private void HoehenverstellungAktivieren2()
    {
        animator.SetTrigger("Hoehenverstellung_2_links");
        animator.SetTrigger("Hoehenverstellung_2_rechts");
        soundManager.PlaySound("Lichtschalter_ein");
        s8SchalterLWR.zustand = 2;
    }
    private void HoehenverstellungAktivieren3()
    {
        animator.SetTrigger("Hoehenverstellung_3_links");
        animator.SetTrigger("Hoehenverstellung_3_rechts");
        soundManager.PlaySound("Lichtschalter_ein");
        s8SchalterLWR.zustand = 3;
    }
    private void HoehenverstellungAktivieren4()
    {
        animator.SetTrigger("Hoehenverstellung_4_links");
        animator.SetTrigger("Hoehenverstellung_4_rechts");
        soundManager.PlaySound("Lichtschalter_ein");
        s8SchalterLWR.zustand = 4;
    }
    private void HoehenverstellungZuruck()
    {
        animator.SetTrigger("Hoehenverstellung_zuruck_links");
        animator.SetTrigger("Hoehenverstellung_zuruck_rechts");
        soundManager.PlaySound("Lichtschalter_aus");
        s8SchalterLWR.zustand = 0;
    }

    /// <summary>
    /// Returns the control to 0 and both resistances to entry 0.
    /// </summary>
    private void HoehenverstellungReset()
    {
        animator.SetTrigger("Hoehenverstellung_reset_links");
        animator.SetTrigger("Hoehenverstellung_reset_rechts");
        s8SchalterLWR.zustand = 0;
        beleuchtungswandManager.verbraucherLWRSLinks1.verbrauchers[0].widerstand = beleuchtungswandManager.verbraucherLWRWiederstaende[0];
        beleuchtungswandManager.verbraucherLWRSRechts1.verbrauchers[0].widerstand = beleuchtungswandManager.verbraucherLWRWiederstaende[0];
    }

    /// <summary>
    /// Hides all eight cones after 10 seconds of game time.
    /// </summary>
    public IEnumerator CoroutineLichtkegel()
    {
        yield return new WaitForSeconds(10f);
        //Lichtkegel aus
        lichtkegelBeleuchtungswandGoLinks1.SetActive(false);
        lichtkegelBeleuchtungswandGoLinks2.SetActive(false);
        lichtkegelGolfGoLinks1.SetActive(false);
        lichtkegelGolfGoLinks2.SetActive(false);
        lichtkegelBeleuchtungswandGoRechts1.SetActive(false);
        lichtkegelBeleuchtungswandGoRechts2.SetActive(false);
        lichtkegelGolfGoRechts1.SetActive(false);
        lichtkegelGolfGoRechts2.SetActive(false);
    }

    /// <summary>
    /// Relay switch toggle: state 1 goes to 0 and anything else goes to 1, then the circuit is
    /// tested. The two 82a switches below work the same way.
    /// </summary>
    public void SchalterBeiRelayKlick()
    {
        if (schalterBeiRelay.zustand == 1)
        {
            SchalterBeiRelayZuruck();
        }
        else
        {
            SchalterBeiRelayAktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    private void SchalterBeiRelayAktivieren()
    {
        animator.SetTrigger("Kippschalter_Bei_Relay_an");
        soundManager.PlaySound("Lichtschalter_ein");
        schalterBeiRelay.zustand = 1;
    }

    private void SchalterBeiRelayZuruck()
    {
        animator.SetTrigger("Kippschalter_Bei_Relay_aus");
        soundManager.PlaySound("Lichtschalter_aus");
        schalterBeiRelay.zustand = 0;
    }

    private void SchalterBeiRelayReseten()
    {
        animator.SetTrigger("Kippschalter_Bei_Relay_reset");
        schalterBeiRelay.zustand = 0;
    }
    public void Schalter82aLinksKlick()
    {
        if (schalter82aLinks.zustand == 1)
        {
            Schalter82aLinksZuruck();
        }
        else
        {
            Schalter82aLinksAktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    private void Schalter82aLinksAktivieren()
    {
        animator.SetTrigger("Schalter82aLinks_an");
        soundManager.PlaySound("Lichtschalter_ein");
        schalter82aLinks.zustand = 1;
    }

    private void Schalter82aLinksZuruck()
    {
        animator.SetTrigger("Schalter82aLinks_aus");
        soundManager.PlaySound("Lichtschalter_aus");
        schalter82aLinks.zustand = 0;
    }

    private void Schalter82aLinksReseten()
    {
        animator.SetTrigger("Schalter82aLinks_reset");
        schalter82aLinks.zustand = 0;
    }
    public void Schalter82aRechtsKlick()
    {
        if (schalter82aRechts.zustand == 1)
        {
            Schalter82aRechtsZuruck();
        }
        else
        {
            Schalter82aRechtsAktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    private void Schalter82aRechtsAktivieren()
    {
        animator.SetTrigger("Schalter82aRechts_an");
        soundManager.PlaySound("Lichtschalter_ein");
        schalter82aRechts.zustand = 1;
    }

    private void Schalter82aRechtsZuruck()
    {
        animator.SetTrigger("Schalter82aRechts_aus");
        soundManager.PlaySound("Lichtschalter_aus");
        schalter82aRechts.zustand = 0;
    }

    private void Schalter82aRechtsReseten()
    {
        animator.SetTrigger("Schalter82aRechts_reset");
        schalter82aRechts.zustand = 0;
    }
    public void AbblendLichtKlickLinks()
    {
        AbblendlichtBewebungAusloesen("links");
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    public void AbblendLichtKlickRechts()
    {
        AbblendlichtBewebungAusloesen("rechts");
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    /// <summary>
    /// Moves the light switch one step. "links" goes 2 → 1 → 0 → -1 → -2, and "rechts" goes -2 → -1
    /// → 0 → 1 → 2; at the end of its direction a click does nothing. For example, from 0, two
    /// "rechts" clicks reach 2 and hide the right arrow.
    /// </summary>
    private void AbblendlichtBewebungAusloesen(string richtung)
    {
        if (richtung == "links")
        {
            if (lichtschalter.zustand == 2)
            {
                AbblendlichtZuruck2();
            }
            else if (lichtschalter.zustand == 1)
            {
                AbblendlichtZuruck1();
            }
            else if (lichtschalter.zustand == 0)
            {
                AbblendlichtAktivieren01();
            }
            else if (lichtschalter.zustand == -1)
            {
                AbblendlichtAktivieren02();
            }
        }
        else
        {
            if (lichtschalter.zustand == -2)
            {
                AbblendlichtZuruck02();
            }
            else if (lichtschalter.zustand == -1)
            {
                AbblendlichtZuruck01();
            }
            else if (lichtschalter.zustand == 0)
            {
                AbblendlichtAktivieren1();
            }
            else if (lichtschalter.zustand == 1)
            {
                AbblendlichtAktivieren2();
            }
        }
        if (lichtschalter.zustand < 1)
        {
            //Licht aus, also Nebel Reset
            pfeilLichtschalterVorZuruckGo.SetActive(false);
        }
        else
        {
            pfeilLichtschalterVorZuruckGo.SetActive(true);
        }
        // With the switch below 1, the pull arrow is hidden above and any engaged pull position is
        // reset here.
        if (lichtschalter.zustandNebelscheinwerfer > 0 && lichtschalter.zustand < 1)
        {
            AbblendlichtNebelReset();
        }

    }

    /// <summary>
    /// Works only while the switch is at 1 or 2. The pull states run 0 → 1 → 2 → 1 → 0; at state 1
    /// the previous state decides, so a 1 reached from 0 goes on to 2, and a 1 reached from 2 goes
    /// back to 0.
    /// </summary>
    public void AbblendLichtKlickVorZuruck()
    {
        //überprüfen ob überhaupt auf eine Richtung aktiv ist, dann erst regulieren
        if (lichtschalter.zustand > 0)
        {
            if (lichtschalter.zustandNebelscheinwerfer == 0)
            {
                AbblendlichtVorAktivieren1();
            }
            else if (lichtschalter.zustandNebelscheinwerfer == 1)
            {
                if (nebelscheinwerferAlterZustand == 0)
                {
                    AbblendlichtVorAktivieren2();
                }
                else
                {
                    AbblendlichtVorZuruck1();
                }
            }
            else if (lichtschalter.zustandNebelscheinwerfer == 2)
            {
                AbblendlichtVorZuruck2();
            }
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void AbblendlichtAktivieren1()
    {
        animator.SetTrigger("Lichtschalter_1");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = 1;
    }

    private void AbblendlichtZuruck1()
    {
        animator.SetTrigger("Lichtschalter_1_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = 0;
    }

    private void AbblendlichtAktivieren2()
    {
        animator.SetTrigger("Lichtschalter_2");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = 2;
        // At either end position (±2), the arrow for that direction is hidden, and stepping back
        // shows it again.
        pfeilLichtschalterRechtsGo.SetActive(false);
    }

    private void AbblendlichtZuruck2()
    {
        animator.SetTrigger("Lichtschalter_2_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = 1;
        pfeilLichtschalterRechtsGo.SetActive(true);
    }

    private void AbblendlichtAktivieren01()
    {
        animator.SetTrigger("Lichtschalter_01");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = -1;
    }

    private void AbblendlichtZuruck01()
    {
        animator.SetTrigger("Lichtschalter_01_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = 0;
    }

    private void AbblendlichtAktivieren02()
    {
        animator.SetTrigger("Lichtschalter_02");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = -2;
        pfeilLichtschalterLinksGo.SetActive(false);
    }

    private void AbblendlichtZuruck02()
    {
        animator.SetTrigger("Lichtschalter_02_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        lichtschalter.zustand = -1;
        pfeilLichtschalterLinksGo.SetActive(true);
    }

    /// <summary>
    /// Each pull step stores the state it leaves in nebelscheinwerferAlterZustand before changing
    /// it.
    /// </summary>
    private void AbblendlichtVorAktivieren1()
    {
        animator.SetTrigger("Lichtschalter_raus_1");
        soundManager.PlaySound("Lichtschalter_ein");
        nebelscheinwerferAlterZustand = lichtschalter.zustandNebelscheinwerfer;
        lichtschalter.zustandNebelscheinwerfer = 1;
    }

    private void AbblendlichtVorZuruck1()
    {
        animator.SetTrigger("Lichtschalter_raus_1_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        nebelscheinwerferAlterZustand = lichtschalter.zustandNebelscheinwerfer;
        lichtschalter.zustandNebelscheinwerfer = 0;
    }

    private void AbblendlichtVorAktivieren2()
    {
        animator.SetTrigger("Lichtschalter_raus_2");
        soundManager.PlaySound("Lichtschalter_ein");
        nebelscheinwerferAlterZustand = lichtschalter.zustandNebelscheinwerfer;
        lichtschalter.zustandNebelscheinwerfer = 2;
    }

    private void AbblendlichtVorZuruck2()
    {
        animator.SetTrigger("Lichtschalter_raus_2_zuruck");
        soundManager.PlaySound("Lichtschalter_ein");
        nebelscheinwerferAlterZustand = lichtschalter.zustandNebelscheinwerfer;
        lichtschalter.zustandNebelscheinwerfer = 1;
    }

    /// <summary>
    /// Resets the pull state and its memory together, so the next pull starts with 0 → 1.
    /// </summary>
    private void AbblendlichtNebelReset()
    {
        animator.SetTrigger("Lichtschalter_raus_reset");
        nebelscheinwerferAlterZustand = 0;
        lichtschalter.zustandNebelscheinwerfer = 0;
    }

    /// <summary>
    /// Returns the arrows to their start state: both turn arrows shown and the pull arrow hidden.
    /// </summary>
    private void AbblendlichtReset()
    {
        animator.SetTrigger("Lichtschalter_reset");
        lichtschalter.zustand = 0;
        pfeilLichtschalterVorZuruckGo.SetActive(false);
        pfeilLichtschalterRechtsGo.SetActive(true);
        pfeilLichtschalterLinksGo.SetActive(true);
    }

    /// <summary>
    /// Brake pedal toggle: state 1 goes to 0 and anything else goes to 1, then the circuit is
    /// tested.
    /// </summary>
    public void BremslichtKlick()
    {
        if (bremsschalter.zustand == 1)
        {
            BremslichtDeaktivieren();
        }
        else
        {
            BremslichtAktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void BremslichtAktivieren()
    {
        animator.SetTrigger("Bremspedal");
        soundManager.PlaySound("Bremspedal_ein");
        bremsschalter.zustand = 1;
    }

    private void BremslichtDeaktivieren()
    {
        animator.SetTrigger("Bremspedal_zuruck");
        soundManager.PlaySound("Bremspedal_aus");
        bremsschalter.zustand = 0;
    }

    private void BremslichtReset()
    {
        animator.SetTrigger("Bremspedal_reset");
        bremsschalter.zustand = 0;
    }

    /// <summary>
    /// Toggles the hazard lights. A running turn signal is cancelled first, with the lever sound
    /// and one plain test; then the hazard state is flipped and the result test runs.
    /// </summary>
    public void WarnblinkanlageKlick()
    {
        //ausmachen
        if ((blinkerLinksAn || blinkerRechtsAn))
        {
            soundManager.PlaySound("Blinkerhebel_zuruck");
        }
        // States 1 and 2 are the turn-signal states set by BlinkerKlick; 3 is set by the hazard
        // lights.
        if ((blinklichtschalter.zustand == 1 || blinklichtschalter.zustand == 2))
        {
            BlinkerReset();
            beleuchtungswandManager.VerbindungTesten();
        }

        if (warnblinkanlageAn)
        {
            WarnblinkanlageDeaktivieren();
        }
        else
        {
            WarnblinkanlageAktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void WarnblinkanlageAktivieren()
    {
        animator.SetTrigger("Warnblinkschalter");
        soundManager.PlaySound("Warnblinkschalter_ein");
        blinklichtmodul.zustand = 1;
        blinklichtschalter.zustand = 3;
        warnblinkanlageAn = true;
    }

    private void WarnblinkanlageDeaktivieren()
    {
        animator.SetTrigger("Warnblinkschalter_zuruck");
        soundManager.PlaySound("Warnblinkschalter_aus");
        blinklichtmodul.zustand = 0;
        blinklichtschalter.zustand = 0;
        warnblinkanlageAn = false;
    }

    /// <summary>
    /// Leaves blinklichtschalter.zustand as it is; AlleLichterAusschalten calls BlinkerReset right
    /// after, which sets it to 0.
    /// </summary>
    private void WarnblinkanlageReset()
    {
        animator.SetTrigger("Warnblinkschalter_reset");
        blinklichtmodul.zustand = 0;
        warnblinkanlageAn = false;
    }

    /// <summary>
    /// Cycles the lever from off to BlinkerLinksAktivieren, then BlinkerRechtsAktivieren, then off.
    /// The hazard lights are switched off first, which also sets blinklichtschalter.zustand to 0.
    /// </summary>
    public void BlinkerKlick()
    {

        //Spezialfall: wenn Waranblinkanlage aktiv ist, muss diese AUS
        if (warnblinkanlageAn)
        {
            WarnblinkanlageDeaktivieren();
        }

        //blinker aus
        if (!blinkerLinksAn && !blinkerRechtsAn)
        {
            BlinkerLinksAktivieren();
        }
        else if (blinkerLinksAn && !blinkerRechtsAn)
        {
            BlinkerRechtsAktivieren();
        }
        else
        {
            BlinkerRechtsDeaktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();

    }

    private void BlinkerLinksAktivieren()
    {
        animator.SetTrigger("Blinkhebel_runter");
        soundManager.PlaySound("Blinkerhebel_kurz");
        blinkerLinksAn = true;
        blinkerRechtsAn = false;
        blinklichtschalter.zustand = 1;
        blinklichtschalterEinfach.zustand = 1;
    }

    private void BlinkerRechtsAktivieren()
    {
        animator.SetTrigger("Blinkhebel_links_rechts");
        soundManager.PlaySound("Blinkerhebel_kurz");
        blinkerLinksAn = false;
        blinkerRechtsAn = true;
        blinklichtschalter.zustand = 2;
        blinklichtschalterEinfach.zustand = 2;
    }

    private void BlinkerRechtsDeaktivieren()
    {
        animator.SetTrigger("Blinkhebel_reset");
        soundManager.PlaySound("Blinkerhebel_zuruck");
        blinkerLinksAn = false;
        blinkerRechtsAn = false;
        blinklichtschalter.zustand = 0;
        blinklichtschalterEinfach.zustand = 0;
    }

    private void BlinkerReset()
    {
        animator.SetTrigger("Blinkhebel_reset");
        blinkerLinksAn = false;
        blinkerRechtsAn = false;
        blinklichtschalter.zustand = 0;
        blinklichtschalterEinfach.zustand = 0;
    }
    /// <summary>
    /// Forward click: from 0 it engages state 1, and from 1 or -1 it goes back to 0.
    /// </summary>
    public void FernlichtVorKlick()
    {
        if (fernlichtZustand == 0)
        {
            FernlichtLangAktivieren();
        }
        else if (fernlichtZustand == -1)
        {
            FernlichtLangDeaktivieren();
        }
        else
        {
            FernlichtLangDeaktivieren();
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    /// <summary>
    /// Backward click: from 0 it starts the one-second flash (state -1), and from 1 or -1 it goes
    /// back to 0.
    /// </summary>
    public void FernlichtHintenKlick()
    {
        if (fernlichtZustand == 0)
        {
            FernlichtKurzAktivieren();
        }
        else if (fernlichtZustand == 1)
        {
            FernlichtLangDeaktivieren();
        }
        else
        {
            FernlichtLangDeaktivieren();
        }

        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void FernlichtKurzAktivieren()
    {
        animator.SetTrigger("Fernlicht_vorne");
        soundManager.PlaySound("Blinkerhebel_kurz");
        fernlichtZustand = -1;
        pfeilFernlichtVorGo.SetActive(false);
        StartCoroutine(CoroutineFernlicht());
        lichtschalter.fernlichtAktiv = true;
    }

    private void FernlichtKurzDeaktivieren()
    {
        animator.SetTrigger("Fernlicht_vorne_zuruck");
        soundManager.PlaySound("Blinkerhebel_kurz");
        fernlichtZustand = 0;
        pfeilFernlichtVorGo.SetActive(true);
        lichtschalter.fernlichtAktiv = false;
    }

    /// <summary>
    /// After one second the flash ends only if fernlichtZustand is still -1, so a click made in
    /// between is not undone. The circuit is tested either way.
    /// </summary>
    public IEnumerator CoroutineFernlicht()
    {
        yield return new WaitForSeconds(1f);
        if (fernlichtZustand == -1) FernlichtKurzDeaktivieren();
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }

    private void FernlichtLangAktivieren()
    {
        animator.SetTrigger("Fernlicht_hinten");
        soundManager.PlaySound("Blinkerhebel_kurz");
        fernlichtZustand = 1;
        pfeilFernlichtZuruckGo.SetActive(false);
        pfeilFernlichtVorGo.SetActive(true);
        lichtschalter.fernlichtAktiv = true;
    }

    private void FernlichtLangDeaktivieren()
    {
        animator.SetTrigger("Fernlicht_hinten_zuruck");
        soundManager.PlaySound("Blinkerhebel_zuruck");
        fernlichtZustand = 0;
        pfeilFernlichtZuruckGo.SetActive(true);
        pfeilFernlichtVorGo.SetActive(false);
        lichtschalter.fernlichtAktiv = false;
    }

    /// <summary>
    /// Silent reset to state 0, with the forward arrow hidden and the backward arrow shown.
    /// </summary>
    private void FernlichtLangReset()
    {
        animator.SetTrigger("Fernlicht_reset");
        fernlichtZustand = 0;
        pfeilFernlichtVorGo.SetActive(false);
        pfeilFernlichtZuruckGo.SetActive(true);
        lichtschalter.fernlichtAktiv = false;
    }
    /// <summary>
    /// Handles a click on the socket with id steckerId. The first click creates a cable in the
    /// current colour and pins one end; the second pins the other end, records the connection, sets
    /// the cable's id and saves. For example, clicking socket 12 and then 34 with colour 2 adds
    /// "12-34:2;" to steckerIdsZumSpeichernGesamt and gives the cable the id "12-34:2".
    /// </summary>
    public void SetzteStecker(GameObject go, int steckerId)
    {
        // Sockets do nothing while the single-delete mode runs.
        if (popupEinzelnLoschenOffen)
        {
            return;
        }
        // Ordinary colours switch everything off first; with colour 5 the running state is left as
        // it is.
        if (ausgewaehlteSteckerFarbe != 5)
        {
            AlleLichterUndSchalterAusschalten();
        }        
        
        // Only one measuring cable at a time. After its first click messenVerbindungsId is short,
        // like "12-", but once the cable is complete, like "12-34:5;", it is longer than 4
        // characters and further clicks are ignored.
        if (ausgewaehlteSteckerFarbe == 5 && messenVerbindungsId.Length > 4)
        {
            return;
        }

        // Without a selected circuit a row is created first, so the save after the second click
        // has a row to update.
        if (playerData.schaltungAuswahl == "")
        {
            SchaltplanAutospeichernSpeichern();
        }

        GameObject prefabSteckerAktuellerFarbe = AktuellenPrefbSteckerFarbe();
        if (prefabSteckerZumSetzen == null)
        {
            prefabSteckerZumSetzenKontrolle = true;
            // The new cable is created at this fixed position under the container, and its third
            // child is then moved onto the first socket.
            Vector3 loaction1 = new Vector3(0f, 10f, 0.1f);
            prefabSteckerZumSetzen = Instantiate(prefabSteckerAktuellerFarbe, loaction1, steckerParentContainer.transform.rotation, steckerParentContainer.transform);
            prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position = go.transform.position;
            steckerIdsZumSpeichern = steckerId + "-";
            // In colour 5 the half-built cable is already tracked as the measuring cable, so
            // ending the mode removes it.
            if (ausgewaehlteSteckerFarbe == 5)
            {
                messenGo = prefabSteckerZumSetzen;
                messenVerbindungsId = steckerIdsZumSpeichern;
            }


        }
        else
        {
            // Second click: the fourth child is moved onto the second socket.
            prefabSteckerZumSetzen.transform.GetChild(3).gameObject.transform.position = go.transform.position;
            // The entry text is built with and without the ';' terminator: "12-34:2;" is stored,
            // and "12-34:2" becomes the cable id.
            string verbindungenString = steckerIdsZumSpeichern + steckerId + ":" + ausgewaehlteSteckerFarbe + ";";
            string verbindungenId = steckerIdsZumSpeichern + steckerId + ":" + ausgewaehlteSteckerFarbe;

            // Measuring modes 1 and 3 keep their cable out of the saved connections; mode 2 and
            // normal placement add it.
            if (messenArt != 1 && messenArt != 3)
            {
                steckerIdsZumSpeichernGesamt += verbindungenString;
            }
            //Undo nur setzen, wenn nicht messen...            
            if (ausgewaehlteSteckerFarbe != 5)
            {
                // Only ordinary cables become undo steps, and each new step empties the redo
                // history.
                string keyId = VelreniaHelpers.CreateRandomString(10);
                UndoListDictionarySpeichern(keyId, "Gesetzt", verbindungenString, new List<GameObject> { prefabSteckerZumSetzen });
                RedoListeLoeschen();
            }


            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().steckerVerbindungIdentId = verbindungenId;
            // The distance between the already pinned end and this socket decides the cable form:
            // under 0.03 units calls KabelKurzAktivieren, otherwise KabelLangAktivieren.
            if (Vector3.Distance(prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position, go.transform.position) < 0.03f)
            {
                prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelKurzAktivieren();
            }
            else
            {
                prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelLangAktivieren();
            }

            // A finished measuring cable is remembered for later removal, and the circuit is
            // tested with it in place.
            if (ausgewaehlteSteckerFarbe == 5)
            {
                messenGo = prefabSteckerZumSetzen;
                messenVerbindungsId = verbindungenString;
                MessungStarten();
                beleuchtungswandManager.VerbindungTesten();
            }

            // Clears the pending state so the next click starts a new cable.
            steckerIdsZumSpeichern = "";
            prefabSteckerZumSetzen = null;
            prefabSteckerZumSetzenKontrolle = false;

            // Saved after every completed cable, mode-2 measuring cables included.
            ServerDatenSpeichern();
        }
        UndoRedoEinstellungLaden();

    }
    /// <summary>
    /// Redraws the loaded circuit: the existing cable objects are destroyed, the coroutine rebuilds
    /// them from steckerIdsZumSpeichernGesamt, and the cable colliders are switched off. Cables
    /// that the coroutine creates later are not affected by that last call. ServerDatenLaden calls
    /// this method by name through Invoke, so renaming it breaks that call.
    /// </summary>
    private void GespeicherteSteckerSetzten()
    {
        AlleKindelementeLoeschen(steckerParentContainer);

        StartCoroutine(CoroutineSetzteKabel());

        KabelMeshColliderAktivierenDeaktivieren(false);
    }

    /// <summary>
    /// Applies the fuse string, then draws each "start-end:colour" entry of
    /// steckerIdsZumSpeichernGesamt, pausing 0.015 seconds before each entry. The string is split
    /// once at the start, so changes to it during the run do not change which entries are drawn.
    /// </summary>
    public IEnumerator CoroutineSetzteKabel()
    {
        //Standardzustand ist 0000
        //v_01011_00000_01000:2;v_01011_00000_01006:3;v_05011_00000_05006:3;v_05011_00000_05040:3;v_05011_00000_01050:3;
        if (sicherungenZeichenketteGesamt != null && sicherungenZeichenketteGesamt.Length > 0)
        {
            beleuchtungswandManager.SicherungenZeichenketteSetzten(sicherungenZeichenketteGesamt);
        }
        else
        {
            beleuchtungswandManager.SicherungenZeichenketteSetzten(sicherungenZeichenketteDefault);
        }
        char[] charactersToCutVerbindunge = { ';' };

        string[] verbindungenSplit = steckerIdsZumSpeichernGesamt.Split(charactersToCutVerbindunge, StringSplitOptions.RemoveEmptyEntries);
        foreach (string verbindungenText in verbindungenSplit)
        {
            // The pause spreads the drawing over several frames; 100 entries take at least 1.5
            // seconds.
            yield return new WaitForSeconds(0.015f);
            string verbindungsText = "";
            string stekcerIdAnfang = "";
            string stekcerIdEnde = "";
            string farbeId = "0";


            char[] charactersToCutVerbidung = { ':' };
            //Split nach Farbid
            string[] verbindungEinzeln = verbindungenText.Split(charactersToCutVerbidung, StringSplitOptions.RemoveEmptyEntries);
            // Splits "12-34:2" into the part before ':' and the colour after it. Extra ':' parts
            // are ignored, and a missing colour stays "0".
            int verbindungeCount = 0;
            foreach (string verbindungText in verbindungEinzeln)
            {
                if (verbindungeCount == 0)
                {
                    verbindungsText = verbindungText;
                }
                else if (verbindungeCount == 1)
                {
                    farbeId = verbindungText;
                }
                verbindungeCount++;
            }

            char[] charactersToCutAuflösen = { '-' };

            //Split Anfang und Ende
            string[] colliderIdsAuflösen = verbindungsText.Split(charactersToCutAuflösen, StringSplitOptions.RemoveEmptyEntries);
            // Splits "12-34" into the start and end ids. Extra '-' parts are ignored, and an entry
            // missing either id is skipped by the check that follows.
            int colliderCount = 0;
            foreach (string colliderUmwandeln in colliderIdsAuflösen)
            {
                if (colliderCount == 0)
                {
                    stekcerIdAnfang = colliderUmwandeln;
                }
                else if (colliderCount == 1)
                {
                    stekcerIdEnde = colliderUmwandeln;
                }
                colliderCount++;
            }

            //colliderSetz
            if ((stekcerIdAnfang != "" && stekcerIdEnde != ""))
            {
                // The ids must be integer text, since Convert.ToInt32 throws otherwise; an id with
                // no matching collider causes the entry to be skipped.
                GameObject steckerColliderAnfang = FindeSteckerColliderById(Convert.ToInt32(stekcerIdAnfang));
                GameObject steckerColliderEnde = FindeSteckerColliderById(Convert.ToInt32(stekcerIdEnde));
                if (steckerColliderAnfang && steckerColliderEnde)
                {
                    GameObject aktPrefabFarbe;
                    int farbeInt = Convert.ToInt32(farbeId);
                    // Colours 1 to 4 select their own prefab; 0 and every other value use
                    // prefabSteckers[0].
                    if (farbeInt > 0 && farbeInt < 5)
                    {
                        aktPrefabFarbe = prefabSteckers[Convert.ToInt32(farbeId)];
                    }
                    else
                    {
                        aktPrefabFarbe = prefabSteckers[0];
                    }
                    // A colour-5 entry is a stored measuring cable. It is removed from
                    // steckerIdsZumSpeichernGesamt instead of being drawn.
                    if (farbeInt == 5)
                    {
                        SteckerverbindungLoeschenByVerbindungId(verbindungenText);
                    }
                    else
                    {
                        // Each cable is created at the container, its two ends are moved onto the
                        // sockets, and the short or long form is chosen by the same 0.03 distance
                        // as in SetzteStecker.
                        prefabSteckerZumSetzen = Instantiate(aktPrefabFarbe, steckerParentContainer.transform.position, steckerParentContainer.transform.rotation, steckerParentContainer.transform);
                        prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().steckerVerbindungIdentId = verbindungenText;
                        prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position = steckerColliderAnfang.transform.position;
                        prefabSteckerZumSetzen.transform.GetChild(3).gameObject.transform.position = steckerColliderEnde.transform.position;
                        if (Vector3.Distance(steckerColliderAnfang.transform.position, steckerColliderEnde.transform.position) < 0.03f)
                        {
                            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelKurzAktivieren();
                        }
                        else
                        {
                            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelLangAktivieren();
                        }

                        prefabSteckerZumSetzen = null;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Draws cables from a connection text for undo and redo. Parsing, prefab choice and end
    /// placement match CoroutineSetzteKabel, but this method has no pauses and no special handling
    /// of colour 5. For each drawn entry, the whole steckerIds text is appended to
    /// steckerIdsZumSpeichernGesamt, a history step is recorded on the opposite side, and the
    /// circuit is saved.
    /// </summary>
    public void SetzteKabelManuell(string steckerIds, string statusUndoRedo)
    {
        char[] charactersToCutVerbindunge = { ';' };

        string[] verbindungenSplit = steckerIds.Split(charactersToCutVerbindunge, StringSplitOptions.RemoveEmptyEntries);
        foreach (string verbindungenText in verbindungenSplit)
        {
            if (verbindungenText != "")
            {
                string verbindungsText = "";
                string stekcerIdAnfang = "";
                string stekcerIdEnde = "";
                string farbeId = "0";


                char[] charactersToCutVerbidung = { ':' };
                //Split nach Farbid
                string[] verbindungEinzeln = verbindungenText.Split(charactersToCutVerbidung, StringSplitOptions.RemoveEmptyEntries);
                int verbindungeCount = 0;
                foreach (string verbindungText in verbindungEinzeln)
                {
                    if (verbindungeCount == 0)
                    {
                        verbindungsText = verbindungText;
                    }
                    else if (verbindungeCount == 1)
                    {
                        farbeId = verbindungText;
                    }
                    verbindungeCount++;
                }

                char[] charactersToCutAuflösen = { '-' };

                //Split Anfang und Ende
                string[] colliderIdsAuflösen = verbindungsText.Split(charactersToCutAuflösen, StringSplitOptions.RemoveEmptyEntries);
                int colliderCount = 0;
                foreach (string colliderUmwandeln in colliderIdsAuflösen)
                {
                    if (colliderCount == 0)
                    {
                        stekcerIdAnfang = colliderUmwandeln;
                    }
                    else if (colliderCount == 1)
                    {
                        stekcerIdEnde = colliderUmwandeln;
                    }
                    colliderCount++;
                }

                //colliderSetz
                if ((stekcerIdAnfang != "" && stekcerIdEnde != ""))
                {
                    GameObject steckerColliderAnfang = FindeSteckerColliderById(Convert.ToInt32(stekcerIdAnfang));
                    GameObject steckerColliderEnde = FindeSteckerColliderById(Convert.ToInt32(stekcerIdEnde));
                    if (steckerColliderAnfang && steckerColliderEnde)
                    {
                        GameObject aktPrefabFarbe;
                        int farbeInt = Convert.ToInt32(farbeId);
                        if (farbeInt > 0 && farbeInt < 5)
                        {
                            aktPrefabFarbe = prefabSteckers[Convert.ToInt32(farbeId)];
                        }
                        else
                        {
                            aktPrefabFarbe = prefabSteckers[0];
                        }
                        prefabSteckerZumSetzen = Instantiate(aktPrefabFarbe, steckerParentContainer.transform.position, steckerParentContainer.transform.rotation, steckerParentContainer.transform);
                        prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().steckerVerbindungIdentId = verbindungenText;
                        prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position = steckerColliderAnfang.transform.position;
                        prefabSteckerZumSetzen.transform.GetChild(3).gameObject.transform.position = steckerColliderEnde.transform.position;
                        if (Vector3.Distance(steckerColliderAnfang.transform.position, steckerColliderEnde.transform.position) < 0.03f)
                        {
                            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelKurzAktivieren();
                        }
                        else
                        {
                            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelLangAktivieren();
                        }
                        // The appended text is the full steckerIds argument; in the undo and redo
                        // calls this is the stored text of one step.
                        string procNeueVerbindung = steckerIds;

                        // Separator rule, for example: "1-2:0" plus "3-4:1;" gives "1-2:0;3-4:1;",
                        // while "1-2:0;" plus "3-4:1;" is joined directly. A string of 2
                        // characters or fewer gets the text appended without that check. Measuring
                        // modes 1 and 3 append nothing.
                        if (messenArt != 1 && messenArt != 3 && steckerIds != "")
                        {
                            if (steckerIdsZumSpeichernGesamt.Length > 2)
                            {
                                if (steckerIdsZumSpeichernGesamt.Substring(steckerIdsZumSpeichernGesamt.Length - 1) != ";")
                                {
                                    steckerIdsZumSpeichernGesamt = steckerIdsZumSpeichernGesamt + ";" + procNeueVerbindung;
                                }
                                else
                                {
                                    steckerIdsZumSpeichernGesamt += procNeueVerbindung;
                                }
                            }
                            else
                            {
                                steckerIdsZumSpeichernGesamt += procNeueVerbindung;
                            }

                        }
                        //Undo nur setzen, wenn nicht messen...            
                        if (ausgewaehlteSteckerFarbe != 5)
                        {
                            // "undo" records the redrawn cable as a redo step and "redo" records
                            // it as an undo step; any other status records nothing.
                            if (statusUndoRedo == "undo")
                            {
                                string keyId = VelreniaHelpers.CreateRandomString(10);
                                RedoListDictionarySpeichern(keyId, "Gesetzt", steckerIds, new List<GameObject> { prefabSteckerZumSetzen });
                            }
                            else if (statusUndoRedo == "redo")
                            {
                                string keyId = VelreniaHelpers.CreateRandomString(10);
                                UndoListDictionarySpeichern(keyId, "Gesetzt", steckerIds, new List<GameObject> { prefabSteckerZumSetzen });
                            }
                        }

                        ServerDatenSpeichern();
                        prefabSteckerZumSetzen = null;

                    }
                }
            }

        }

        UndoRedoEinstellungLaden();
    }

    /// <summary>
    /// Removes one entry from steckerIdsZumSpeichernGesamt, with or without its ";": the whole entry
    /// only, so removing "3-7:1" leaves "13-7:1;" as it is.
    /// </summary>
    private void SteckerverbindungLoeschenByVerbindungId(string verbindungId)
    {
        // Changing the wiring switches everything off, unless the current colour is 5.
        if (ausgewaehlteSteckerFarbe != 5)
        {
            AlleLichterUndSchalterAusschalten();
        }
        // Split keeps the empty piece after a trailing ';', so the join restores that ';'.
        // List.Remove takes out only the first equal entry, so a duplicate entry stays in place.
        List<string> eintraege = new List<string>(steckerIdsZumSpeichernGesamt.Split(';'));
        eintraege.Remove(verbindungId.Replace(";", ""));
        steckerIdsZumSpeichernGesamt = string.Join(";", eintraege);
    }
    /// <summary>
    /// Linear search of alleSteckerColliders by K1L2CollisonStecker.steckerId; returns the first
    /// match, or null if none matches.
    /// </summary>
    public GameObject FindeSteckerColliderById(int colliderId)
    {
        GameObject steckerObjekt = null;
        foreach (GameObject steckerCollider in alleSteckerColliders)
        {
            if (steckerCollider.GetComponent<K1L2CollisonStecker>().steckerId == colliderId)
            {
                return steckerCollider;
            }
        }
        return steckerObjekt;
    }

    /// <summary>
    /// Index 5 is used in measuring modes, so prefabSteckers must have at least six entries.
    /// </summary>
    private GameObject AktuellenPrefbSteckerFarbe()
    {
        return prefabSteckers[ausgewaehlteSteckerFarbe];
    }

    /// <summary>
    /// Before the popup opens, every colour button loses its border and the button of the selected
    /// colour gets one.
    /// </summary>
    public void FarbeAndernMainClick()
    {
        if (popupFarbeAendernOffen)
        {
            FarbeAendernPopupSchliessen();
        }
        else
        {
            AlleSteckerFarbenUIRahmenEntfernen();
            SteckerFarbenUIRahmenSetzen(ausgewaehlteSteckerFarbe);
            farbeAndernPopup.style.visibility = Visibility.Visible;
            popupFarbeAendernOffen = true;
        }
    }
    private void FarbeAendernPopupSchliessen()
    {
        farbeAndernPopup.style.visibility = Visibility.Hidden;
        popupFarbeAendernOffen = false;
    }

    /// <summary>
    /// Sets the colour for the next cables and shows its image on the cable button; neueFarbe
    /// indexes imageFarbeStecker directly.
    /// </summary>
    public void FarbeSteckerWecheselnKlick(int neueFarbe)
    {
        ausgewaehlteSteckerFarbe = neueFarbe;
        kabelButton.style.backgroundImage = new StyleBackground(imageFarbeStecker[neueFarbe]);
        FarbeAendernPopupSchliessen();
    }
    private void AlleSteckerFarbenUIRahmenEntfernen()
    {
        kabelFarbe0Button.RemoveFromClassList("farbeButtonBorder");
        kabelFarbe0Button.AddToClassList("farbeButtonNoBorder");
        kabelFarbe1Button.RemoveFromClassList("farbeButtonBorder");
        kabelFarbe1Button.AddToClassList("farbeButtonNoBorder");
        kabelFarbe2Button.RemoveFromClassList("farbeButtonBorder");
        kabelFarbe2Button.AddToClassList("farbeButtonNoBorder");
        kabelFarbe3Button.RemoveFromClassList("farbeButtonBorder");
        kabelFarbe3Button.AddToClassList("farbeButtonNoBorder");
        kabelFarbe4Button.RemoveFromClassList("farbeButtonBorder");
        kabelFarbe4Button.AddToClassList("farbeButtonNoBorder");
    }
    /// <summary>
    /// Borders the button of ausgewaehlteSteckerFarbe; with colour 5 none of the five buttons gets
    /// a border.
    /// </summary>
    private void SteckerFarbenUIRahmenSetzen(int id)
    {
        if (ausgewaehlteSteckerFarbe == 0)
        {
            kabelFarbe0Button.AddToClassList("farbeButtonBorder");
            kabelFarbe0Button.RemoveFromClassList("farbeButtonNoBorder");
        }
        else if (ausgewaehlteSteckerFarbe == 1)
        {
            kabelFarbe1Button.AddToClassList("farbeButtonBorder");
            kabelFarbe1Button.RemoveFromClassList("farbeButtonNoBorder");
        }
        else if (ausgewaehlteSteckerFarbe == 2)
        {
            kabelFarbe2Button.AddToClassList("farbeButtonBorder");
            kabelFarbe2Button.RemoveFromClassList("farbeButtonNoBorder");
        }
        else if (ausgewaehlteSteckerFarbe == 3)
        {
            kabelFarbe3Button.AddToClassList("farbeButtonBorder");
            kabelFarbe3Button.RemoveFromClassList("farbeButtonNoBorder");
        }
        else if (ausgewaehlteSteckerFarbe == 4)
        {
            kabelFarbe4Button.AddToClassList("farbeButtonBorder");
            kabelFarbe4Button.RemoveFromClassList("farbeButtonNoBorder");
        }
    }

    public void PopupVerbidnungenAufloesenOeffnen()
    {
        popupVerbindungenLoeschen.SetActive(true);
    }

    public void PopupVerbidnungenAufloesenSchliessen()
    {
        popupVerbindungenLoeschen.SetActive(false);
    }


    /// <summary>
    /// Removes every connection of the loaded circuit: everything is switched off, both histories
    /// are emptied, the strings are cleared, the cable objects are destroyed, the empty string is
    /// saved to the row, and the confirmation popup closes.
    /// </summary>
    public void ResetSteckerVerbindungen(string undoRedoStatus = "undo")
    {
        //wegen Undo
        AlleLichterUndSchalterAusschalten();
        //Wenn etwas gelöscht wird, muss alles im Undo und Redodictionary gelöscht werden
        undoListVerbindung.Clear();
        undoListGO.Clear();
        undoList.Clear();
        redoListVerbindung.Clear();
        redoListGO.Clear();
        redoList.Clear();
        UndoRedoEinstellungLaden();

        steckerIdsZumSpeichern = "";
        steckerIdsZumSpeichernGesamt = "";
        AlleKindelementeLoeschen(steckerParentContainer);
        ServerDatenSpeichern();
        PopupVerbidnungenAufloesenSchliessen();
    }


    /// <summary>
    /// Reads the row of aktuellerSchaltplanId and makes it the working circuit, taking over its
    /// connection and fuse strings, the player's selection and the headline name. The cables are
    /// drawn 0.1 seconds later through Invoke.
    /// </summary>
    private void ServerDatenLaden()
    {
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        string sql = @"SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ? LIMIT 1";
        var result = mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql, aktuellerSchaltplanId);
        BeleuchtungswandDB resultVerbindungen = null;
        foreach (BeleuchtungswandDB resultSingle in result)
        {
            resultVerbindungen = resultSingle;
        }

        // Cleared before the row is applied, so a missing row leaves no connections from the
        // previous circuit and changes nothing else.
        steckerIdsZumSpeichernGesamt = "";
        if (resultVerbindungen != null)
        {
            //lade DB
            sicherungenZeichenketteGesamt = resultVerbindungen.individual_sonstiges2;
            steckerIdsZumSpeichernGesamt = resultVerbindungen.individual_sonstiges1;
            // Invoke finds the method by its name string, so GespeicherteSteckerSetzten must keep
            // that name.
            Invoke("GespeicherteSteckerSetzten", 0.1f);
            playerData.schaltungAuswahl = aktuellerSchaltplanId;
            musterloesungUeberschriftGo.GetComponentInChildren<TextMeshProUGUI>().text = resultVerbindungen.individual_name;
            headlineZeichnungText.text = "";
            footerZeichnungText.text = "";
            // Rows made from a Vorlage show its drawing, its localized heading and its optional
            // footer text; a Vorlage id that matches no Vorlage shows nothing.
            if (resultVerbindungen.vorlage_id != "")
            {
                Vorlage vorlage = FindeVorlageAnhandId(resultVerbindungen.vorlage_id);
                if (vorlage != null)
                {
                    schaltungFuerAlle.SetActive(true);
                    schaltungFuerAlle.GetComponentInChildren<UnityEngine.UI.Image>().sprite = vorlage.spriteVorlage;
                    LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, vorlage.name).Completed += result =>
                    {
                        headlineZeichnungText.text = result.Result;
                    };
                    if (vorlage.zeichnungTextFooter != "")
                    {
                        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameBeleuchtungswand, vorlage.zeichnungTextFooter).Completed += result =>
                        {
                            footerZeichnungText.text = result.Result;
                        };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the connection and fuse strings, the scene name and the player marker to the row of
    /// aktuellerSchaltplanId. It never inserts: without a player record or without the row, nothing
    /// is stored.
    /// </summary>
    public void ServerDatenSpeichern()
    {
        PlayerDB playerDB = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        if (playerDB == null)
        {
            return;
        }
        string sql = @"SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ?  LIMIT 1";
        var result = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(sql, aktuellerSchaltplanId);
        if (result.Count > 0)
        {
            //update
            string sql1 = @"UPDATE BeleuchtungswandDB SET individual_sonstiges1 = ?,individual_sonstiges2 = ?,scene = ?, marker = ? " +
            "WHERE individual_type_id = ?";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(sql1, steckerIdsZumSpeichernGesamt, sicherungenZeichenketteGesamt, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Convert.ToInt32(playerDB.standortMarker), aktuellerSchaltplanId);
        }
    }

    /// <summary>
    /// Selects a cable for deletion, but only in the single-delete mode. It resets the other
    /// cables' materials, highlights the chosen one and opens the confirmation popup.
    /// </summary>
    public void DiesesKabelLoeschenKlick(string verbindungId, GameObject goLoeschen)
    {
        if (!popupEinzelnLoschenOffen)
        {
            return;
        }
        loeschenVerbindungsId = verbindungId;
        loeschenGo = goLoeschen;
        MaterialVerbindungenReseten();
        MaterialWechselnAngeklickt(goLoeschen);
        popupKabelLoeschen.SetActive(true);
    }

    /// <summary>
    /// Deletes the cable in loeschenGo and its entry in loeschenVerbindungsId, then records the
    /// step according to the status. "undo" writes a redo step, "redo" an undo step, and
    /// "redoDialogbox" an undo step while also emptying the redo history. Any other value, such as
    /// the "" from MessenFunktionenDeaktivieren, records nothing. Afterwards it saves, resets the
    /// cable materials and clears both targets.
    /// </summary>
    public void DiesesKabelLoeschen(string undoRedoStatus)
    {
        // Unity's bool conversion skips an object that is null or already destroyed.
        if (loeschenGo)
        {
            Destroy(loeschenGo);
        }
        if (!string.IsNullOrEmpty(loeschenVerbindungsId))
        {
            SteckerverbindungLoeschenByVerbindungId(loeschenVerbindungsId);
        }

        popupKabelLoeschen.SetActive(false);

        // The stored list holds the object that was just passed to Destroy; when that reference is
        // gone, the undo and redo handlers find the cable by its id instead.
        if (undoRedoStatus == "undo")
        {
            if (!string.IsNullOrEmpty(loeschenVerbindungsId))
            {
                string keyId = VelreniaHelpers.CreateRandomString(10);
                RedoListDictionarySpeichern(keyId, "Geloescht", loeschenVerbindungsId, new List<GameObject> { loeschenGo });
            }

        }
        else if (undoRedoStatus == "redo")
        {
            if (!string.IsNullOrEmpty(loeschenVerbindungsId))
            {
                string keyId = VelreniaHelpers.CreateRandomString(10);
                UndoListDictionarySpeichern(keyId, "Geloescht", loeschenVerbindungsId, new List<GameObject> { loeschenGo });
            }
        }
        else if (undoRedoStatus == "redoDialogbox")
        {
            //Undo speichern
            if (!string.IsNullOrEmpty(loeschenVerbindungsId))
            {
                string keyId = VelreniaHelpers.CreateRandomString(10);
                UndoListDictionarySpeichern(keyId, "Geloescht", loeschenVerbindungsId, new List<GameObject> { loeschenGo });
                RedoListeLoeschen();
            }
        }

        ServerDatenSpeichern();
        MaterialVerbindungenReseten();
        MaterialWechselnNormal();
        UndoRedoEinstellungLaden();
        loeschenVerbindungsId = "";
        loeschenGo = null;
    }

    /// <summary>
    /// Cancels the confirmation: it hides the popup, resets the cable materials and clears the
    /// targets without removing anything.
    /// </summary>
    public void DiesesKabelNichtLoeschen()
    {
        popupKabelLoeschen.SetActive(false);
        MaterialWechselnNormal();
        loeschenVerbindungsId = "";
        loeschenGo = null;
    }


    private void MaterialWechselnAngeklickt(GameObject goLoeschen)
    {
        goLoeschen.GetComponent<SteckerVerbindungIdent>().MaterialWechselnAngeklickt();
    }

    private void MaterialWechselnNormal()
    {
        MaterialVerbindungenReseten();
    }

    /// <summary>
    /// Every child of steckerParentContainer must have a SteckerVerbindungIdent; otherwise
    /// GetComponent returns null and the call throws.
    /// </summary>
    private void MaterialVerbindungenReseten()
    {
        if (steckerParentContainer.transform.childCount > 0)
        {
            for (int i = 0; i < steckerParentContainer.transform.childCount; i++)
            {
                steckerParentContainer.transform.GetChild(i).gameObject.GetComponent<SteckerVerbindungIdent>().MaterialWechselnNormal();
            }
        }
    }

    /// <summary>
    /// Toggles the Podest animation between its two positions. It changes no circuit state and runs
    /// no test.
    /// </summary>
    public void PodestBewegungKlick()
    {
        if (podestLinks)
        {
            PodestBewegungLinksZuruck();
        }
        else
        {
            PodestBewegungLinks();
        }
    }

    private void PodestBewegungLinks()
    {
        animator.SetTrigger("Podest_Links");
        podestLinks = true;
    }

    private void PodestBewegungLinksZuruck()
    {
        animator.SetTrigger("Podest_Links_Zuruck");
        podestLinks = false;
    }
    private void PodestBewegungLinksReset()
    {
        animator.SetTrigger("Podest_Links_Reset");
        podestLinks = false;
    }

    public void PopupSchaltungKontrollierenOeffnen()
    {
        popupSchaltungKontrollieren.SetActive(true);
    }

    public void PopupSchaltungKontrollierenSchliessen()
    {
        popupSchaltungKontrollieren.SetActive(false);
    }
    /// <summary>
    /// Switches every element of the array; a null element throws.
    /// </summary>
    private void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (var go in gameObjects)
        {
            go.SetActive(aktivieren);
        }
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during the loop
    /// and every child gets destroyed. Until the frame ends, the children still exist and are still
    /// found by searches.
    /// </summary>
    public void AlleKindelementeLoeschen(GameObject parentGo)
    {
        if (parentGo.transform.childCount > 0)
        {
            for (int i = 0; i < parentGo.transform.childCount; i++)
            {
                Destroy(parentGo.transform.GetChild(i).gameObject);
            }
        }
    }
}
