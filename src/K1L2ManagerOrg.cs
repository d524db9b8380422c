/*
 * Runs a wiring exercise in which the player joins plug colliders with cables made from a red or a
 * black prefab. The connections of each saved layout are kept as one text string in the
 * BeleuchtungswandDB table. On enable the class picks a layout: the remembered one, else the last
 * row returned, else a freshly inserted row. SchaltplanWechseln then resets switches and lamps,
 * and ServerDatenLaden reads the string and rebuilds the cables from it. Placing or removing a
 * cable edits that string, and ServerDatenSpeichern writes it back to the current row; a second UI
 * document lists, creates, renames, deletes and loads layouts. Switch clicks for Zundung,
 * Batterie, Abblendlicht, Bremslicht, Warnblinkanlage and Blinker send animator triggers, play
 * sounds and set flags or switch states, and blinking runs as self-restarting coroutines that any
 * StopAllCoroutines call ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

/// <summary>
/// Arrays indexed by aktuellerSchaltplan (kabelbaeumeGo, schaltplaenePlusboxenGo,
/// schaltplaeneLoesungenGo) must hold an entry at that index, and every array passed to
/// GoAktivierenDeaktivieren must contain no null entries.
/// </summary>
public class K1L2ManagerOrg : MonoBehaviour
{
    [Header("UI Document Seiteleiste Elemente")]
    public UIDocument uIDocument;

    [Header("UI Document Schaltungen speichern")]
    public UIDocument uIDocumentSchaltungenSpeichern;

    /// <summary>
    /// Elements of the layout dialog; they are looked up again on every opening from the root read
    /// at that moment.
    /// </summary>
    VisualElement schaltungSpeichernNeuContainer;
    TextField inputSpeichernNeu;
    Button speichernNeuSchaltungButton, abbrechenNeuSchaltungButton;
    VisualElement schaltungSpeichernBearbeitenContainer;
    TextField inputSpeichernBearbeiten;
    Button speichernBearbeitenSchaltungButton, abbrechenBearbeitenSchaltungButton;

    Button neuSchaltungButton, ladenSchaltungButton, bearbeitenSchaltungButton, loeschenSchaltungButton;

    /// <summary>
    /// Key of the row last clicked in the layout list. An empty value means nothing is selected,
    /// and every list reload sets it back to empty, so load, rename and delete need a fresh click
    /// after any refresh.
    /// </summary>
    string schaltungSpeicherngeklickteSchaltungId = "";

    [Header("Bilder Auge")] public Sprite imageAugeAktiv, imageAugeInaktiv;

    VisualElement root;
    VisualElement rootSchaltungen;
    VisualElement menuPopup;
    VisualElement augeButtonContainer;
    Button augeButton;
    VisualElement kabelButtonContainer;
    Button kabelButton;
    VisualElement loeschenButtonContainer;
    Button loeschenButton;
    VisualElement kontrolleButtonContainer;
    Button kontrolleButton;
    VisualElement kontrolleSchaltungButtonContainer;
    Button kontrolleSchaltungButton;
    VisualElement schaltplanNavigationMarker;
    Button schaltplanButton;
    VisualElement kabelbaumNavigationMarker;
    Button kabebaumButton;

    /// <summary>
    /// popupOffen is the only record of the eye popup's state. The two visibility flags change only
    /// inside the button-state helpers, and only when the matching navigation marker exists.
    /// </summary>
    bool popupOffen = false;
    bool schaltPlanSichtbar = true;
    bool kabelbaumSichtbar = false;

    UserResultsSonstigesResponse userResultsSonstigesResponse;
    UserResultsSonstigesUpdateResponse userResultsSonstigesUpdateResponse;

    [Header("PlayerData")]
    public PlayerData playerData;
    
    [Header ("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header ("Animator")]
    public Animator animator;

    [Header ("SoundManager")]
    public SoundManager soundManager;

    [Header("Musterlösung Überschrift")] public GameObject musterloesungUeberschriftGo;

    [Header("Bilder Farbe Stecker")] public Sprite imageFarbeSteckerRot, imageFarbeSteckerSchwarz;

    [Header("Button Musterlösung Farbe")] public Color buttonMusterloesungFarbeAn, buttonMusterloesungFarbeAus;

    [Header("Hauptmenu")]
    public GameObject augeUntermenuGo;
    public Button steckerAuswahlFarbeButton, resetButton, loesungButton;
    public ItemActiveDeactiveClickNavK6 schaltplanMenuButton;
    public ItemActiveDeactiveClickNavK6 kabelbaumMenuButton;

    [Header("Buttons im Footer")]
    public GameObject[] schaltungAbschliessenButtons;
    public GameObject[] zumNaechstenSchaltplanButtons;

    [Header("Popups")]
    public GameObject popupVerbindungenLoeschen, popupSchaltungKontrollieren, popupKabelLoeschen;

    [Header("Schaltpläne und Kabelbaum")]
    public GameObject schaltplaeneParentGo;
    public GameObject[] schaltplaeneGo;
    public GameObject[] schaltplaenePlusboxenGo;
    public GameObject[] kabelbaeumeGo;
    public string[] schaltplaeneNamen;

    public string[] schaltplaeneIds;

    [Header("Lösungen Schaltpläne")]
    public GameObject[] schaltplaeneLoesungenGo;

    [Header("Golf")] public SkinnedMeshRenderer golfSkinnedMeshRenderer;
    public Material golfMaterialOpaq;
    public Material golfMaterialTrans;

    [Header("Licher, Blinker Lampen Material")]
    public Material matAbblendlichtVL;
    public Material matAbblendlichtVR;
    public Material matBlinkerVL;
    public Material matBlinkerVR;
    public Material matBlinkerHL;
    public Material matBlinkerHR;
    public Material matBremslichtHL;
    public Material matBremslichtHR;
    public Material matBremslichtM;

    [Header("Setzte Stecker Funktionalitäten")]
    public GameObject prefabSteckerRot;
    public GameObject prefabSteckerSchwarz;
    /// <summary>
    /// Plug whose first end is placed and that waits for the second collider click; null when no
    /// cable is in progress.
    /// </summary>
    GameObject prefabSteckerZumSetzen;
    public GameObject steckerParentContainer;
    int steckerTouchColliderAnzahl = 0;
    /// <summary>
    /// 0 selects the red prefab and any other value the black one; the same digit is written as the
    /// colour part of each stored entry.
    /// </summary>
    int ausgewaehlteSteckerFarbe = 0;
    /// <summary>
    /// First half of a pending entry, the first collider id followed by '-', e.g. "5-"; it is
    /// emptied once the second end is placed.
    /// </summary>
    string steckerIdsZumSpeichern = "";
    /// <summary>
    /// All connections of the current layout as entries of the form first-second:colour; for
    /// example "3-4:0;5-12:1;" holds a red-prefab cable from collider 3 to 4 and a black-prefab
    /// cable from 5 to 12. ServerDatenSpeichern stores this text and GespeicherteSteckerSetzten
    /// parses it.
    /// </summary>
    public string steckerIdsZumSpeichernGesamt = "";


    [Header("Alle Stecker Collider")]
    public GameObject[] alleSteckerColliders;

    [Header ("Kontrollobjekte")]
    public GameObject kontrollObjektAktivierenMenuUndSchaltzeichnung;
    public GameObject kontrollObjektSchaltung1;
    public GameObject kontrollObjektSchaltung2;
    public GameObject kontrollObjektSchaltung3;
    public GameObject kontrollObjektSchaltung4;
    public GameObject kontrollObjektAuftagAbschliessenSchaltung1;
    public GameObject kontrollObjektAuftagAbschliessenSchaltung2;
    public GameObject kontrollObjektAuftagAbschliessenSchaltung3;
    public GameObject kontrollObjektAuftagAbschliessenSchaltung4;

    private bool bearbeitungsModus = true;
    private bool musterLoesungMoeglich = false;
    private bool menuUndSchaltzeichnungAktiv = false;
    private bool podestLinks = false;
    private bool abblendlichtAn = false;
    private bool warnblinkanlageAn = false;
    private bool blinkerLinksAn = false;
    private bool blinkerRechtsAn = false;
    private bool bremslichtAn = false;
    private bool batterieAn = false;
    private bool zundungAn = false;

    /// <summary>
    /// Index into the per-layout object arrays. It stays -1 until the first SchaltplanWechseln,
    /// which OnEnable reaches through KontrolleSchaltplanUndEventuellUmschalten, and every call to
    /// SchaltplanWechseln in this class passes 0.
    /// </summary>
    private int aktuellerSchaltplan = -1;
    /// <summary>
    /// individual_type_id of the database row whose connection string is loaded and saved.
    /// </summary>
    public string aktuellerSchaltplanId = "";

    /// <summary>
    /// Connection id and plug object held between DiesesKabelLoeschenKlick and the confirm or
    /// cancel call.
    /// </summary>
    string loeschenVerbindungsId = "";
    GameObject loeschenGo = null;

    /// <summary>
    /// Found by FindObjectOfType on each enable; OnEnable immediately reads its three switch
    /// objects, so one must exist in the scene.
    /// </summary>
    BeleuchtungswandManager beleuchtungswandManager;

    Schalter bremsschalter;
    Zundung zundung;
    Batterie batterie;

    /// <summary>
    /// The layout is chosen and loaded before any UI element is looked up. On a first enable the
    /// navigation markers are still null, and the button-state helpers reached from that path check
    /// for null, so the path leaves the UI alone. DefaultEinstellung runs last and hides the
    /// schematic parent again.
    /// </summary>
    void OnEnable()
    {
        beleuchtungswandManager = FindObjectOfType<BeleuchtungswandManager>();

        bremsschalter = beleuchtungswandManager.BremslichtSchalter;
        zundung = beleuchtungswandManager.Zundung;
        batterie = beleuchtungswandManager.Batterie;

        KontrolleSchaltplanUndEventuellUmschalten();

        augeUntermenuGo.SetActive(false);
        root = uIDocument.rootVisualElement;

        uIDocumentSchaltungenSpeichern.gameObject.SetActive(false);

        menuPopup = root.Q("AugePopup");
        augeButtonContainer = root.Q("AugeButtonContainer");
        kabelButtonContainer = root.Q("KabelButtonContainer");
        loeschenButtonContainer = root.Q("LoeschenButtonContainer");
        kontrolleButtonContainer = root.Q("KontrolleButtonContainer");
        kontrolleSchaltungButtonContainer = root.Q("KontrolleSchaltungButtonContainer");
        schaltplanNavigationMarker = root.Q("SchaltplanNavigationMarker");
        kabelbaumNavigationMarker = root.Q("KabelbaumNavigationMarker");

        augeButton = root.Q<Button>("AugeButton");
        kabelButton = root.Q<Button>("KabelButton");
        loeschenButton = root.Q<Button>("LoeschenButton");
        kontrolleButton = root.Q<Button>("KontrolleButton");
        kontrolleSchaltungButton = root.Q<Button>("KontrolleSchaltungButton");
        schaltplanButton = schaltplanNavigationMarker.Q<Button>("Button");
        kabebaumButton = kabelbaumNavigationMarker.Q<Button>("Button");
        // Only the harness marker gets its label set here; the schematic marker keeps the text
        // from its UI asset.
        kabelbaumNavigationMarker.Q<Button>("Button").text = "Kabelbaum";

        augeButton.clicked += AugeButtonClick;
        kabelButton.clicked += KabelClick;
        loeschenButton.clicked += LoeschenClick;
        kontrolleButton.clicked += KontrolleClick;
        schaltplanButton.clicked += SchaltplanClick;
        kabebaumButton.clicked += KabelbaumClick;
        kontrolleSchaltungButton.clicked += KontrolleSchaltungClick;

        menuPopup.style.visibility = Visibility.Hidden;
        popupOffen = false;

        DefaultEinstellung();
    }

    /// <summary>
    /// Removes the seven handlers that OnEnable adds, so repeated enable and disable cycles do not
    /// stack them.
    /// </summary>
    void OnDisable()
    {
        augeButton.clicked -= AugeButtonClick;
        kabelButton.clicked -= KabelClick;
        loeschenButton.clicked -= LoeschenClick;
        kontrolleButton.clicked -= KontrolleClick;
        schaltplanButton.clicked -= SchaltplanClick;
        kabebaumButton.clicked -= KabelbaumClick;
        kontrolleSchaltungButton.clicked -= KontrolleSchaltungClick;
    }
    void AugeButtonClick()
    {
        AugeClick();
    }
    /// <summary>
    /// Switches the colour for the next cable only, then closes the eye popup.
    /// </summary>
    void KabelClick()
    {
        FarbeSteckerWecheselnKlick();       
        AugePopupSchliessen();
    }
    void LoeschenClick()
    {
        PopupVerbidnungenAufloesenOeffnen();
        AugePopupSchliessen();
    }
    /// <summary>
    /// MusterloesungKlick has an empty body, so in effect this button opens the layout dialog and
    /// closes the eye popup.
    /// </summary>
    void KontrolleClick()
    {
        MusterloesungKlick();
        UISchaltungenSpeichernOeffnen();
        AugePopupSchliessen();
    }
    void SchaltplanClick()
    {
        SchaltplanNavKlick();
    }
    void KabelbaumClick()
    {
        KabelbaumNavKlick();
    }
    /// <summary>
    /// Hands the check of the current connections to
    /// BeleuchtungswandManager.VerbindungTestenMitErgebniss.
    /// </summary>
    private void KontrolleSchaltungClick()
    {
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }


    private void UISchaltungenSpeichernOeffnen()
    {
        // Opened again while open: the first opening's handlers are removed before new ones are added.
        if (uIDocumentSchaltungenSpeichern.gameObject.activeSelf) UISchaltungenSpeichernSchliessen();
        // The object is activated before rootVisualElement is read, so the queries below run on
        // the tree of the now active document; both edit panels start hidden.
        uIDocumentSchaltungenSpeichern.gameObject.SetActive(true);
        rootSchaltungen = uIDocumentSchaltungenSpeichern.rootVisualElement;

        schaltungSpeichernNeuContainer = rootSchaltungen.Q("NeuContainer");
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;

        schaltungSpeichernBearbeitenContainer = rootSchaltungen.Q("BearbeitenContainer");
        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;

        // Events are wired before the list is filled; the row click handler sits on the scroll
        // view itself, so rows added later are covered too.
        SchaltungenSpeichernEventsAktivieren();
        UISchaltungenLaden();
    }
    /// <summary>
    /// Deactivates the dialog and detaches the handlers for the list buttons and the new-layout
    /// panel, using the Button objects stored by the last SchaltungenSpeichernEventsAktivieren.
    /// </summary>
    private void UISchaltungenSpeichernSchliessen()
    {
        uIDocumentSchaltungenSpeichern.gameObject.SetActive(false);

        neuSchaltungButton.clicked -= NeuSchaltungButtonClick;
        ladenSchaltungButton.clicked -= LadenSchaltungButtonClick;
        loeschenSchaltungButton.clicked -= LoeschenSchaltungButtonClick;
        bearbeitenSchaltungButton.clicked -= BearbeitenSchaltungButtonClick;
        speichernNeuSchaltungButton.clicked -= SpeichernNeuSchaltungButtonClick;
        abbrechenNeuSchaltungButton.clicked -= AbbrechenNeuSchaltungButtonClick;
    }

    /// <summary>
    /// Every button field is reassigned from the current root before handlers are added, so the
    /// unsubscribe in UISchaltungenSpeichernSchliessen targets these same Button objects.
    /// </summary>
    private void SchaltungenSpeichernEventsAktivieren()
    {
        inputSpeichernNeu = rootSchaltungen.Q<TextField>("InputSpeichernNeu");
        inputSpeichernBearbeiten = rootSchaltungen.Q<TextField>("InputSpeichernBearbeiten");

        neuSchaltungButton = rootSchaltungen.Q<Button>("NeuButton");
        ladenSchaltungButton = rootSchaltungen.Q<Button>("LadenButton");
        bearbeitenSchaltungButton = rootSchaltungen.Q<Button>("BearbeitenButton");
        loeschenSchaltungButton = rootSchaltungen.Q<Button>("LoeschenButton");
        speichernNeuSchaltungButton = rootSchaltungen.Q<Button>("SpeichernNeuButton");
        abbrechenNeuSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenNeuButton");
        speichernBearbeitenSchaltungButton = rootSchaltungen.Q<Button>("SpeichernBearbeitenButton");
        abbrechenBearbeitenSchaltungButton = rootSchaltungen.Q<Button>("AbbrechenBearbeitenButton");

        neuSchaltungButton.clicked += NeuSchaltungButtonClick;
        ladenSchaltungButton.clicked += LadenSchaltungButtonClick;
        loeschenSchaltungButton.clicked += LoeschenSchaltungButtonClick;
        bearbeitenSchaltungButton.clicked += BearbeitenSchaltungButtonClick;
        speichernNeuSchaltungButton.clicked += SpeichernNeuSchaltungButtonClick;
        abbrechenNeuSchaltungButton.clicked += AbbrechenNeuSchaltungButtonClick;
        speichernBearbeitenSchaltungButton.clicked += SpeichernBearbeitenSchaltungButtonClick;
        abbrechenBearbeitenSchaltungButton.clicked += AbbrechenBearbeitenSchaltungButtonClick;

        ClickSchaltungListner();
    }
    /// <summary>
    /// Appends one row per database record without clearing the scroll view first; callers that
    /// refresh the list clear ScrollViewSpeichern before calling. Each row carries a
    /// GespeicherteVerbindungData holding the record key, which the click handler reads to select
    /// it.
    /// </summary>
    private void UISchaltungenLaden()
    {
        schaltungSpeicherngeklickteSchaltungId = "";
        // All rows are listed, whatever their scene or marker column holds.
        string query = "SELECT * FROM BeleuchtungswandDB";
        var results = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(query);

        var itemTemlpate = Resources.Load<VisualTreeAsset>("ui-templates/SchaltungenTemplateButton");
        var contentContainer = rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern");
        contentContainer.touchScrollBehavior = ScrollView.TouchScrollBehavior.Clamped;
        foreach (var item in results)
        {
            var it = itemTemlpate.Instantiate();

            it.Q<Label>("NameText").text = item.individual_name;
            // created_at is shown as stored, which for rows written here is the "dd.MM.yyyy HH:mm"
            // text produced on insert.
            it.Q<Label>("DatumText").text = item.created_at;

            GespeicherteVerbindungData gespeicherteVerbindungData = new GespeicherteVerbindungData();
            gespeicherteVerbindungData.verbindungId = item.individual_type_id;
            // userData is set on the inner element named SchaltungenTemplateButton, not on the
            // instance root.
            it.Q("SchaltungenTemplateButton").userData = gespeicherteVerbindungData;

            contentContainer.Add(it);
        }
    }

    /// <summary>
    /// Does nothing without a clicked row; otherwise the chosen key becomes current and
    /// SchaltplanWechseln reloads its connections, which also remembers the key in playerData.
    /// </summary>
    private void LadenSchaltungButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId != "")
        {
            aktuellerSchaltplanId = schaltungSpeicherngeklickteSchaltungId;
            SchaltplanWechseln(0);
            UISchaltungenSpeichernSchliessen();
        }
    }

    private void NeuSchaltungButtonClick()
    {
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.Flex;
    }

    /// <summary>
    /// Inserts a new row and makes it current. The name falls back to "Autospeichern" when the
    /// input is empty, and the key is a random 40-character string from VelreniaHelpers.
    /// </summary>
    private void SpeichernNeuSchaltungButtonClick()
    {
        PlayerDB playerDbResult = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();

        string name = "Autospeichern";
        if (inputSpeichernNeu.value != "")
        {
            name = inputSpeichernNeu.value;
        }
        string verbindungsId = VelreniaHelpers.CreateRandomString(40);
        // Emptied here so the new row is inserted with no connections; the old layout's plugs
        // disappear when SchaltplanWechseln rebuilds from this empty string.
        steckerIdsZumSpeichernGesamt = "";
        string query = "INSERT INTO BeleuchtungswandDB (individual_type_id, individual_name, individual_sonstiges1, scene, created_at, marker) VALUES (?, ?, ?, ?, ?, ?)";
        gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(query, verbindungsId, name, steckerIdsZumSpeichernGesamt, SceneManager.GetActiveScene().name, DateTime.Now.ToString("dd.MM.yyyy HH:mm"), Convert.ToInt32(playerDbResult.standortMarker));
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;
        aktuellerSchaltplanId = verbindungsId;

        // The list is cleared and refilled so the new row appears; the refill also clears the
        // selection.
        rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
        UISchaltungenLaden();
        SchaltplanWechseln(0);
    }
    private void AbbrechenNeuSchaltungButtonClick()
    {
        schaltungSpeichernNeuContainer.style.display = DisplayStyle.None;
        inputSpeichernNeu.value = "";
    }
    /// <summary>
    /// Shows the rename panel and fills its input with the name of the selected row. If no row
    /// matches the key, the input keeps its previous text.
    /// </summary>
    private void BearbeitenSchaltungButtonClick()
    {
        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.Flex;
        string query = "SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ? ";
        var results = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(query, schaltungSpeicherngeklickteSchaltungId);
        if (results.Count > 0)
        {
            foreach (var item in results)
            {
                inputSpeichernBearbeiten.value = item.individual_name;
            }
        }
    }
    /// <summary>
    /// Without a selection this returns at once. An empty input saves the name "Autospeichern", and
    /// the list reload afterwards clears the selection.
    /// </summary>
    private void SpeichernBearbeitenSchaltungButtonClick()
    {
        if (schaltungSpeicherngeklickteSchaltungId == "")
        {
            return;
        }

        string name = "Autospeichern";
        if (inputSpeichernBearbeiten.value != "")
        {
            name = inputSpeichernBearbeiten.value;
        }

        string query = "UPDATE BeleuchtungswandDB SET individual_name = ?WHERE individual_type_id = ?";
        gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(query,
                                        name,
                                        schaltungSpeicherngeklickteSchaltungId);

        rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
        UISchaltungenLaden();

        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;
    }
    private void AbbrechenBearbeitenSchaltungButtonClick()
    {
        schaltungSpeichernBearbeitenContainer.style.display = DisplayStyle.None;
        inputSpeichernBearbeiten.value = "";
    }
    /// <summary>
    /// One handler serves all rows. It reads userData from the event target, so only a click whose
    /// target is the row element itself selects a layout, while a click on a child without userData
    /// selects nothing. StopPropagation keeps the click from travelling further up the tree.
    /// </summary>
    private void ClickSchaltungListner()
    {
        rootSchaltungen.Q<VisualElement>("ScrollViewSpeichern").RegisterCallback<ClickEvent>(evnt =>
        {
            var data = ((VisualElement)evnt.target);

            if (data.userData != null)
            {
                GespeicherteVerbindungData gespeicherteVerbindungData = ((GespeicherteVerbindungData)data.userData);
                schaltungSpeicherngeklickteSchaltungId = gespeicherteVerbindungData.verbindungId;
                Debug.Log("geklickt ID " + schaltungSpeicherngeklickteSchaltungId);
            }

            evnt.StopPropagation();
        });
    }

    /// <summary>
    /// Acts only on a selected row, removing it from the database and then opening a layout again.
    /// </summary>
    private void LoeschenSchaltungButtonClick()
    {
        if(schaltungSpeicherngeklickteSchaltungId != "")
        {
            string query = "DELETE FROM BeleuchtungswandDB WHERE individual_type_id = ?";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(query, schaltungSpeicherngeklickteSchaltungId);

            // If the deleted layout is the remembered one, the selection is cleared so that
            // another existing or new layout is opened.
            if (playerData.schaltungAuswahl == schaltungSpeicherngeklickteSchaltungId)
            {
                playerData.schaltungAuswahl = "";
            }
            // Re-chooses the layout and resets switches and lamps even when the deleted row was
            // not the current one.
            KontrolleSchaltplanUndEventuellUmschalten();

            rootSchaltungen.Q<ScrollView>("ScrollViewSpeichern").Clear();
            UISchaltungenLaden();
        }
        
    }


    /// <summary>
    /// DefaultEinstellung calls this with false, so schaltplaeneParentGo starts hidden after every
    /// enable; activating also calls SchaltplanAktivieren.
    /// </summary>
    private void MenuUndSchaltzeichnungAktivierenDeaktivieren(bool aktivieren)
    {
        if (aktivieren)
        {
            schaltplaeneParentGo.SetActive(true);

            SchaltplanAktivieren();
        }
        else
        {
            schaltplaeneParentGo.SetActive(false);
        }
    }

    /// <summary>
    /// Picks which row to open. A remembered key in playerData wins without reading the table;
    /// otherwise the loop leaves the last returned row as current, and with an empty table a row
    /// named "Autospeichern" is inserted holding the current connection string. Every branch ends
    /// in SchaltplanWechseln(0).
    /// </summary>
    private void KontrolleSchaltplanUndEventuellUmschalten()
    {
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();

        if(playerData.schaltungAuswahl != "")
        {
            // If no row has this key any more, ServerDatenLaden finds nothing, leaves the
            // connection string empty and does not store the key again.
            aktuellerSchaltplanId = playerData.schaltungAuswahl;           
            SchaltplanWechseln(0);
            return;
        }
        string query = "SELECT * FROM BeleuchtungswandDB";
        var results = mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(query);

        if (results.Count > 0)
        {
            // The query has no ORDER BY, so the row kept is whichever one the database returns
            // last.
            foreach (var item in results)
            {
                aktuellerSchaltplanId = item.individual_type_id;
            }
            SchaltplanWechseln(0);
        }
        else
        {
            PlayerDB playerDbResult = mainCanvasManager.ResultPlayerDB();

            string verbindungsId = VelreniaHelpers.CreateRandomString(40);
            aktuellerSchaltplanId = verbindungsId;

            string query_1 = "INSERT INTO BeleuchtungswandDB (individual_type_id, individual_name, individual_sonstiges1, scene, created_at, marker) VALUES (?, ?, ?, ?, ?, ?)";

            mainCanvasManager.dbManager.Execute(query_1,
             aktuellerSchaltplanId,
             "Autospeichern",
             steckerIdsZumSpeichernGesamt,
             SceneManager.GetActiveScene().name,
             DateTime.Now.ToString("dd.MM.yyyy HH:mm"),
             Convert.ToInt32(playerDbResult.standortMarker));
            SchaltplanWechseln(0);
        }
    }

    /// <summary>
    /// Start state: harness hidden with the opaque car material, solutions hidden, lamps off, both
    /// popups closed, and the schematic parent and both footer button groups hidden.
    /// </summary>
    private void DefaultEinstellung()
    {
        KabelbaumDeaktivieren();
        AlleSchaltplaeneLoesungenDeaktivieren();
        AlleLichterAusschalten();
        PopupVerbidnungenAufloesenSchliessen();
        popupKabelLoeschen.SetActive(false);

        SchaltplanAktivieren();

        MenuUndSchaltzeichnungAktivierenDeaktivieren(false);

        GoAktivierenDeaktivieren(schaltungAbschliessenButtons, false);
        GoAktivierenDeaktivieren(zumNaechstenSchaltplanButtons, false);
    }
    /// <summary>
    /// Switches and lamps are reset and the solution view closed before the stored connections are
    /// loaded, so a loaded layout starts with editing on and every switch state reset. Schematic
    /// visibility is applied again from schaltPlanSichtbar rather than reset.
    /// </summary>
    private void SchaltplanWechseln(int id)
    {
        aktuellerSchaltplan = id;
        AlleSchaltplaeneLoesungenDeaktivieren();
        AlleLichterUndSchalterAusschalten();
        MusterloesungReset();
        musterLoesungMoeglich = false;
        bearbeitungsModus = true;
        steckerParentContainer.SetActive(true);

        if (schaltPlanSichtbar)
        {
            SchaltplanAktivieren();
        }
        else
        {
            SchaltplanDeaktivieren();
        }

        PopupSchaltungKontrollierenSchliessen();

        // Loads the row for aktuellerSchaltplanId; the cables themselves appear 0.1 seconds later.
        ServerDatenLaden();
    }

    /// <summary>
    /// Visibility must change only through this and AugePopupSchliessen, or popupOffen stops
    /// matching the popup.
    /// </summary>
    public void AugeClick()
    {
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
    /// <summary>
    /// The id argument is not read; every call only hides augeUntermenuGo.
    /// </summary>
    public void EinzelnesUnterMenuEinblenden(int id)
    {
        AlleUnterMenuesAusblenden();
    }
    void AlleUnterMenuesAusblenden()
    {
        
        augeUntermenuGo.SetActive(false);
    }

    /// <summary>
    /// With the default false the item is deactivated.
    /// </summary>
    void AugeMenuAktivierenDeaktivieren(ItemActiveDeactiveClickNavK6 nav, bool aktivierenDeaktivieren = false)
    {
        if (aktivierenDeaktivieren)
        {
            nav.Activate();
        }
        else
        {
            nav.Deactivate();
        }
    }

    void AugeMenuButtonAktivierenDeaktivieren(Button button, bool aktivierenDeaktivieren = false)
    {
        if (aktivierenDeaktivieren)
        {
            button.SetEnabled(true); ;
        }
        else
        {
            button.SetEnabled(false);            
        }
    }

    /// <summary>
    /// Toggles by schaltPlanSichtbar, which changes only inside the button-state helpers below.
    /// </summary>
    public void SchaltplanNavKlick()
    {
        
        if (schaltPlanSichtbar)
        {
            SchaltplanDeaktivieren();
        }
        else
        {
            SchaltplanAktivieren();
        }      
    }
    private void SchaltplanAktivieren()
    {
    }
    /// <summary>
    /// Shows the active eye icon, marks the entry as current through the USS class and sets
    /// schaltPlanSichtbar; without a marker nothing changes, the flag included.
    /// </summary>
    private void SchaltplanButtonAktiviert()
    {
        if (schaltplanNavigationMarker != null)
        {
            schaltplanNavigationMarker.Q("Auge").style.backgroundImage = new StyleBackground(imageAugeAktiv);
            schaltPlanSichtbar = true;
            schaltplanNavigationMarker.Q("NavigationMarkerMitAuge").AddToClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
    }
    /// <summary>
    /// Hides every schematic object, then shows the inactive eye and clears the flag.
    /// </summary>
    private void SchaltplanDeaktivieren()
    {
        AlleSchaltplaeneDeaktivieren();
        SchaltplanButtonDeaktiviert();
    }
    private void SchaltplanButtonDeaktiviert()
    {
        if (schaltplanNavigationMarker != null)
        {
            schaltplanNavigationMarker.Q("Auge").style.backgroundImage = new StyleBackground(imageAugeInaktiv);
            schaltPlanSichtbar = false;
            schaltplanNavigationMarker.Q("NavigationMarkerMitAuge").RemoveFromClassList("navigation-popup-fenster-untermenu-button-container-current");
        }
    }
    private void AlleSchaltplaeneDeaktivieren()
    {
        GoAktivierenDeaktivieren(schaltplaeneGo, false);
    }
    private void AlleSchaltplaeneLoesungenDeaktivieren()
    {
        GoAktivierenDeaktivieren(schaltplaeneLoesungenGo, false);
    }

    /// <summary>
    /// Toggles by kabelbaumSichtbar, which is set only when the harness marker exists.
    /// </summary>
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
    /// Shows only the harness and plus boxes at aktuellerSchaltplan and gives the car the
    /// transparent material. Both arrays need an entry at that index, which OnEnable sets to 0
    /// before the navigation buttons are wired.
    /// </summary>
    private void KabelbaumAktivieren()
    {
        AlleKabelbaeumeDeaktivieren();

        kabelbaeumeGo[aktuellerSchaltplan].SetActive(true);
        schaltplaenePlusboxenGo[aktuellerSchaltplan].SetActive(true);
        KabelbaumButtonAktiviert();
        GolfMaterialAendern(golfMaterialTrans);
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
    /// Hides harnesses and plus boxes of all layouts, not only the current one, and restores the
    /// opaque material.
    /// </summary>
    private void KabelbaumDeaktivieren()
    {
        AlleKabelbaeumeDeaktivieren();
        AlleSchaltplaenePlusboxenDeaktivieren();
        KabelbaumButtonDeaktiviert();
        GolfMaterialAendern(golfMaterialOpaq);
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
    private void AlleKabelbaeumeDeaktivieren()
    {
        GoAktivierenDeaktivieren(kabelbaeumeGo, false);
    }
    private void AlleSchaltplaenePlusboxenDeaktivieren()
    {
        GoAktivierenDeaktivieren(schaltplaenePlusboxenGo, false);
    }

    /// <summary>
    /// Renderer.material assigns the material to this renderer alone.
    /// </summary>
    private void GolfMaterialAendern(Material material)
    {
        golfSkinnedMeshRenderer.material = material;
    }

    /// <summary>
    /// Returns false at the first object whose PlusTextBoxExtendedObenStandardHide has firstTime
    /// false, and true otherwise, including for an empty array; each object needs that component.
    /// </summary>
    private bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {       
        bool aktiv = true;
        foreach (var item in gameObjects)
        {
            if (!item.GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime)
            {
                return false;
            }
        }

        return aktiv;
    }

    /// <summary>
    /// Full reset run before each plug click, on a layout switch and when a connection is removed:
    /// Batterie and Zundung go back to 0, lamp states are cleared, then the wall manager's consumer
    /// lamps are switched off.
    /// </summary>
    private void AlleLichterUndSchalterAusschalten()
    {
        BatterieReseten();
        ZundungReseten();

        AlleLichterAusschalten();

        beleuchtungswandManager.AlleVerbraucherLampenDeaktivieren();
    }
    /// <summary>
    /// AbblendlichtReset calls StopAllCoroutines first, which also ends any blink chain;
    /// WarnblinkanlageReset then switches all four blinker materials off, so no lamp stays lit
    /// mid-blink.
    /// </summary>
    private void AlleLichterAusschalten()
    {
        AbblendlichtReset();
        BremslichtReset();
        WarnblinkanlageReset();
        BlinkerReset();
    }

    /// <summary>
    /// Toggles by asking the Zundung object itself rather than a local flag; the on state writes
    /// zustand 2 and the reset writes 0.
    /// </summary>
    public void ZundungKlick()
    {
        if (zundung.IstAktiv())
        {
            ZundungReseten();
        }
        else
        {
            ZundungAktivieren();
        }
    }
    private void ZundungAktivieren()
    {
        animator.SetTrigger("Zundung");
        zundung.zustand = 2;
    }

    private void ZundungReseten()
    {
        animator.SetTrigger("Zundung_reset");
        zundung.zustand = 0;
    }

    /// <summary>
    /// Toggles by asking the Batterie object; the on state writes zustand 1 and the reset writes 0.
    /// </summary>
    public void BatterieKlick()
    {
        if (batterie.IstAktiv())
        {
            BatterieReseten();
        }
        else
        {
            BatterieAktivieren();
        }
    }
    private void BatterieAktivieren()
    {
        animator.SetTrigger("Batterie");
        batterie.zustand = 1;
    }

    private void BatterieReseten()
    {
        animator.SetTrigger("Batterie_reset");
        batterie.zustand = 0;
    }

    /// <summary>
    /// Toggles through abblendlichtAn, then has BeleuchtungswandManager run its connection test
    /// after the flag has changed.
    /// </summary>
    public void AbblendLichtKlick()
    {
        if (abblendlichtAn)
        {
            AbblendlichtDeaktivieren(); 
        }
        else
        {
            AbblendlichtAktivieren();           
        }
        beleuchtungswandManager.VerbindungTestenMitErgebniss();
    }
    private void AbblendlichtAktivieren()
    {
        animator.SetTrigger("Lichtschalter_ein");
        soundManager.PlaySound("Lichtschalter_ein");
        abblendlichtAn = true;
    }

    private void AbblendlichtDeaktivieren()
    {
        animator.SetTrigger("Lichtschalter_aus");
        soundManager.PlaySound("Lichtschalter_aus");
        abblendlichtAn = false;
    }
    /// <summary>
    /// Besides the animator reset it stops every coroutine on this component, blink chains
    /// included, and switches both Abblendlicht materials off directly.
    /// </summary>
    private void AbblendlichtReset()
    {
        animator.SetTrigger("Lichtschalter_reset");

        StopAllCoroutines();
        matAbblendlichtVL.DisableKeyword("_EMISSION");
        matAbblendlichtVR.DisableKeyword("_EMISSION");
        abblendlichtAn = false;
    }
    /// <summary>
    /// Switches both Abblendlicht materials on 0.6 seconds after it starts; it must be started with
    /// StartCoroutine, and any StopAllCoroutines in this class before then cancels it.
    /// </summary>
    public IEnumerator CoroutineAbblendlichtAn()
    {
        yield return new WaitForSeconds(0.6f);
        matAbblendlichtVL.EnableKeyword("_EMISSION");
        matAbblendlichtVR.EnableKeyword("_EMISSION");
        yield return null;
    }
    /// <summary>
    /// Switches both Abblendlicht materials off after 0.7 seconds, with the same cancellation rule.
    /// </summary>
    public IEnumerator CoroutineAbblendlichtAus()
    {
        yield return new WaitForSeconds(0.7f);
        matAbblendlichtVL.DisableKeyword("_EMISSION");
        matAbblendlichtVR.DisableKeyword("_EMISSION");
        yield return null;
    }

    /// <summary>
    /// Ignored while layout 1, 2 or 3 is current. The state is read from and written to the shared
    /// Schalter object (Aktivieren writes 1, Deaktivieren and reset write 0), and the connection
    /// test runs afterwards.
    /// </summary>
    public void BremslichtKlick()
    {
        if(aktuellerSchaltplan == 1 || aktuellerSchaltplan == 2 || aktuellerSchaltplan == 3)
        {
            return;
        }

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
    /// Switches the three Bremslicht materials on 0.4 seconds after it starts.
    /// </summary>
    public IEnumerator CoroutineBremslichtAn()
    {
        yield return new WaitForSeconds(0.4f);
        matBremslichtHL.EnableKeyword("_EMISSION");
        matBremslichtHR.EnableKeyword("_EMISSION");
        matBremslichtM.EnableKeyword("_EMISSION");

        yield return null;
    }

    /// <summary>
    /// Any Blinker state is cancelled first, with the lever-back sound only when one was on.
    /// BlinkerReset also stops every coroutine before the Warnblinkanlage state flips.
    /// </summary>
    public void WarnblinkanlageKlick()
    {
        if (blinkerLinksAn || blinkerRechtsAn)
        {
            soundManager.PlaySound("Blinkerhebel_zuruck");
        }
        BlinkerReset();

        if (warnblinkanlageAn)
        {            
            WarnblinkanlageDeaktivieren();
        }
        else
        {
            WarnblinkanlageAktivieren();
        }
    }
    /// <summary>
    /// StopAllCoroutines before the start leaves a single blink chain; the chain opens with a
    /// 0.7-second wait, so the lamps first change 0.7 seconds after the click.
    /// </summary>
    private void WarnblinkanlageAktivieren()
    {
        animator.SetTrigger("Warnblinkschalter");
        soundManager.PlaySound("Warnblinkschalter_ein");

        StopAllCoroutines();
        warnblinkanlageAn = true;

        StartCoroutine(CoroutineWarnblinkanlage());
    }

    private void WarnblinkanlageDeaktivieren()
    {
        animator.SetTrigger("Warnblinkschalter_zuruck");
        soundManager.PlaySound("Warnblinkschalter_aus");

        StopAllCoroutines();
        matBlinkerVL.DisableKeyword("_EMISSION");
        matBlinkerHL.DisableKeyword("_EMISSION");
        matBlinkerVR.DisableKeyword("_EMISSION");
        matBlinkerHR.DisableKeyword("_EMISSION");
        warnblinkanlageAn = false;
    }
    /// <summary>
    /// Same lamp and flag reset as the deactivation, but with the reset trigger and no sound.
    /// </summary>
    private void WarnblinkanlageReset()
    {
        animator.SetTrigger("Warnblinkschalter_reset");

        StopAllCoroutines();
        matBlinkerVL.DisableKeyword("_EMISSION");
        matBlinkerHL.DisableKeyword("_EMISSION");
        matBlinkerVR.DisableKeyword("_EMISSION");
        matBlinkerHR.DisableKeyword("_EMISSION");
        warnblinkanlageAn = false;
    }
    /// <summary>
    /// Every 0.7 seconds it flips all four blinker materials, deciding by VL alone so the four stay
    /// in step; e.g. VL lit at a tick turns all four off, which gives a 1.4-second on and off
    /// cycle. Instead of looping it starts a new copy of itself, so only StopAllCoroutines ends the
    /// chain, not a stored coroutine handle.
    /// </summary>
    public IEnumerator CoroutineWarnblinkanlage()
    {
        yield return new WaitForSeconds(0.7f);
        if (matBlinkerVL.IsKeywordEnabled("_EMISSION"))
        {
            matBlinkerVL.DisableKeyword("_EMISSION");
            matBlinkerHL.DisableKeyword("_EMISSION");
            matBlinkerVR.DisableKeyword("_EMISSION");
            matBlinkerHR.DisableKeyword("_EMISSION");
        }
        else
        {
            matBlinkerVL.EnableKeyword("_EMISSION");
            matBlinkerHL.EnableKeyword("_EMISSION");
            matBlinkerVR.EnableKeyword("_EMISSION");
            matBlinkerHR.EnableKeyword("_EMISSION");
        }

        StartCoroutine(CoroutineWarnblinkanlage());
    }

    /// <summary>
    /// Cycles none, Links, Rechts and back to none: with neither flag set Links starts, with only
    /// Links set Rechts starts, and otherwise both are switched off. An active Warnblinkanlage is
    /// switched off first.
    /// </summary>
    public void BlinkerKlick()
    {
        if (warnblinkanlageAn)
        {
            WarnblinkanlageDeaktivieren();
        }
        if (!blinkerLinksAn && !blinkerRechtsAn)
        {
            BlinkerLinksAktivieren();
        }else if(blinkerLinksAn && !blinkerRechtsAn)
        {
            BlinkerRechtsAktivieren();
        }
        else
        {
            BlinkerRechtsDeaktivieren();
        }
    }

    /// <summary>
    /// StopAllCoroutines can halt the Rechts chain or the Warnblinkanlage chain while their lamps
    /// are lit, so VR and HR are switched off explicitly here.
    /// </summary>
    private void BlinkerLinksAktivieren()
    {
        animator.SetTrigger("Blinkhebel_runter");
        soundManager.PlaySound("Blinkerhebel_kurz");

        StopAllCoroutines();

        blinkerLinksAn = true;
        blinkerRechtsAn = false;
        StartCoroutine(CoroutineBlinkerLinks());

        matBlinkerVR.DisableKeyword("_EMISSION");
        matBlinkerHR.DisableKeyword("_EMISSION");
    }

    private void BlinkerLinksDeaktivieren()
    {

    }

    /// <summary>
    /// Same as the Links case with sides swapped; VL and HL are switched off because a halted chain
    /// may have left them lit.
    /// </summary>
    private void BlinkerRechtsAktivieren()
    {
        animator.SetTrigger("Blinkhebel_links_rechts");
        soundManager.PlaySound("Blinkerhebel_kurz");

        StopAllCoroutines();

        blinkerLinksAn = false;
        blinkerRechtsAn = true;
        StartCoroutine(CoroutineBlinkerRechts());

        matBlinkerVL.DisableKeyword("_EMISSION");
        matBlinkerHL.DisableKeyword("_EMISSION");
    }
    /// <summary>
    /// Reached from the Rechts state, so only VR and HR are switched off; both flags are cleared.
    /// </summary>
    private void BlinkerRechtsDeaktivieren()
    {
        animator.SetTrigger("Blinkhebel_reset");
        soundManager.PlaySound("Blinkerhebel_zuruck");

        StopAllCoroutines();
        matBlinkerVR.DisableKeyword("_EMISSION");
        matBlinkerHR.DisableKeyword("_EMISSION");
        blinkerLinksAn = false;
        blinkerRechtsAn = false;
    }

    /// <summary>
    /// Clears both flags and stops every coroutine, but leaves the blinker materials as they are.
    /// </summary>
    private void BlinkerReset()
    {
        animator.SetTrigger("Blinkhebel_reset");
        

        StopAllCoroutines();
        blinkerLinksAn = false;
        blinkerRechtsAn = false;
    }

    /// <summary>
    /// Same self-restarting 0.7-second flip as the Warnblinkanlage chain, for VL and HL only.
    /// </summary>
    public IEnumerator CoroutineBlinkerLinks()
    {
        yield return new WaitForSeconds(0.7f);
        if (matBlinkerVL.IsKeywordEnabled("_EMISSION"))
        {
            matBlinkerVL.DisableKeyword("_EMISSION");
            matBlinkerHL.DisableKeyword("_EMISSION");
        }else
        {
            matBlinkerVL.EnableKeyword("_EMISSION");
            matBlinkerHL.EnableKeyword("_EMISSION");
        }
        StartCoroutine(CoroutineBlinkerLinks());
    }
    /// <summary>
    /// Same self-restarting 0.7-second flip for VR and HR only.
    /// </summary>
    public IEnumerator CoroutineBlinkerRechts()
    {
        yield return new WaitForSeconds(0.7f);
        if (matBlinkerVR.IsKeywordEnabled("_EMISSION"))
        {
            matBlinkerVR.DisableKeyword("_EMISSION");
            matBlinkerHR.DisableKeyword("_EMISSION");
        }else
        {
            matBlinkerVR.EnableKeyword("_EMISSION");

            matBlinkerHR.EnableKeyword("_EMISSION");
        }
        StartCoroutine(CoroutineBlinkerRechts());
    }
    /// <summary>
    /// Called once per collider click with that collider and its id; two calls make one cable. The
    /// first call creates a plug of the current colour under steckerParentContainer and moves its
    /// child 2 onto the collider; the second moves child 3 onto the second collider, appends the
    /// entry and saves. The prefabs need child 2 and child 3 as the two ends.
    /// </summary>
    public void SetzteStecker(GameObject go, int steckerId)
    {
        // Every click, first or second, resets switches and lamps.
        AlleLichterUndSchalterAusschalten();
        Debug.Log("prefabSteckerZumSetzen " + prefabSteckerZumSetzen);
        GameObject prefb = AktuellenPrefbSteckerFarbe();

        if (prefabSteckerZumSetzen == null)
        {
            Vector3 vector3 = new Vector3(0, 10, 0.1f);
            prefabSteckerZumSetzen = Instantiate(prefb, vector3, steckerParentContainer.transform.rotation, steckerParentContainer.transform);
            prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position = go.transform.position;
            // Example: a click on collider 5 stores "5-"; a later click on collider 12 with colour
            // 1 appends "5-12:1;" to the full string.
            steckerIdsZumSpeichern = steckerId.ToString() + "-";
        }
        else {
            
            prefabSteckerZumSetzen.transform.GetChild(3).gameObject.transform.position = go.transform.position;
            string idAdden = steckerIdsZumSpeichern + steckerId.ToString() + ":" + ausgewaehlteSteckerFarbe.ToString() + ";";
            // The plug's id is the entry without the trailing ';', the same text
            // GespeicherteSteckerSetzten gives rebuilt plugs, so
            // SteckerverbindungLoeschenByVerbindungId can match it.
            string verbindungsId = steckerIdsZumSpeichern + steckerId.ToString() + ":" + ausgewaehlteSteckerFarbe.ToString();

            steckerIdsZumSpeichernGesamt += idAdden;
            prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().steckerVerbindungIdentId = verbindungsId;

            // Überprüfe die Distanz zwischen den Positionen
            if (Vector3.Distance(prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position, go.transform.position) < 0.03f)
            {
                // Ends closer than 0.03 units get the short cable and others the long one; the
                // distance is measured from child 2 to the second collider.
                prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelKurzAktivieren();
            }else
            {
                prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelLangAktivieren();
            }

            steckerIdsZumSpeichern = "";

            prefabSteckerZumSetzen = null;

            // Saved right after each finished cable; a half-placed cable is never written.
            ServerDatenSpeichern();
        }
    }


    /// <summary>
    /// Destroys every plug under steckerParentContainer and builds one per complete entry of
    /// steckerIdsZumSpeichernGesamt. Entries missing a second id or naming an unknown collider are
    /// skipped; a colour other than "0" gives the black prefab, and a missing colour counts as "0".
    /// Example: "5-12:1" splits into "5-12" and "1", then into 5 and 12, and yields a black-prefab
    /// plug between those colliders.
    /// </summary>
    private void GespeicherteSteckerSetzten()
    {
        AlleKindelementeLoeschen(steckerParentContainer);

        char[] separators = { ';' };
        string[] verbindungen = steckerIdsZumSpeichernGesamt.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);

        

        foreach (var item in verbindungen)
        {
            string verbindungString = "";
            string verbindung1 = "";
            string verbindung2 = "";
            string farbe = "0"; // Standardfarbe

            // Teile Verbindungstext in Verbindungs-ID und Farb-ID
            char[] dppChar = { ':' };
            int i = 0;
            // Any part after a second ':' is ignored.
            foreach (var item2 in item.Split(dppChar, System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (i == 0)
                    verbindungString = item2;
                else if (i == 1)
                    farbe = item2;
                i++;
            }

            // Teile Verbindungs-ID in zwei Steckerpositionen
            char[] minChar = { '-' };
            i = 0;
            // Any part after a second '-' is ignored.
            foreach (var item2 in verbindungString.Split(minChar, System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (i == 0)
                    verbindung1 = item2;
                else if (i == 1)
                    verbindung2 = item2;
                i++;
            }

            // Stelle sicher, dass beide Verbindungspunkte vorhanden sind
            if (!string.IsNullOrEmpty(verbindung1) && !string.IsNullOrEmpty(verbindung2))
            {
                // Convert.ToInt32 throws on an id that is not a number, which ends the whole
                // rebuild at that entry.
                GameObject colliderZumSetzen1 = FindeSteckerColliderById(Convert.ToInt32(verbindung1));
                GameObject colliderZumSetzen2 = FindeSteckerColliderById(Convert.ToInt32(verbindung2));

                if (colliderZumSetzen1 != null && colliderZumSetzen2 != null)
                {
                    GameObject prefb = (farbe == "0") ? prefabSteckerRot : prefabSteckerSchwarz;

                    // Instanziiere den Stecker
                    prefabSteckerZumSetzen = Instantiate(prefb, steckerParentContainer.transform.position, steckerParentContainer.transform.rotation, steckerParentContainer.transform);
                    // The plug gets the entry text as saved, without the ';'.
                    prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().steckerVerbindungIdentId = item;
                    prefabSteckerZumSetzen.transform.GetChild(2).gameObject.transform.position = colliderZumSetzen1.transform.position;
                    prefabSteckerZumSetzen.transform.GetChild(3).gameObject.transform.position = colliderZumSetzen2.transform.position;

                    if (Vector3.Distance(colliderZumSetzen1.transform.position, colliderZumSetzen2.transform.position) < 0.03f)
                    {
                        prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelKurzAktivieren();
                    }
                    else
                    {
                        prefabSteckerZumSetzen.GetComponent<SteckerVerbindungIdent>().KabelLangAktivieren();
                    }

                    // The shared field is cleared after each entry, so the next SetzteStecker
                    // starts a new cable.
                    prefabSteckerZumSetzen = null;
                }
            }
        }
    }
    /// <summary>
    /// Resets switches and lamps, then edits only the string; destroying the plug and saving are
    /// left to the caller. Example: removing "5-12:1" from "3-4:0;5-12:1;" turns ";3-4:0;5-12:1;"
    /// into ";3-4:0;" and, after dropping the added ';', into "3-4:0;".
    /// </summary>
    private void SteckerverbindungLoeschenByVerbindungId(string verbindungId)
    {
        AlleLichterUndSchalterAusschalten();

        // This removes only a whole "id;" entry. A leading ';' is added for matching, so an entry
        // whose text also ends another entry is not matched.
        steckerIdsZumSpeichernGesamt = (";" + steckerIdsZumSpeichernGesamt).Replace(";" + verbindungId + ";", ";").Substring(1);
    }
    /// <summary>
    /// Linear search that returns the first collider with that steckerId, or null when none
    /// matches.
    /// </summary>
    GameObject FindeSteckerColliderById(int colliderId)
    {
        GameObject go = null;
        foreach (var item in alleSteckerColliders)
        {
            if(item.GetComponent<K1L2CollisonStecker>().steckerId == colliderId)
            {
                return item;
            }
        }
        return go;
    }

    GameObject AktuellenPrefbSteckerFarbe()
    {
        if (ausgewaehlteSteckerFarbe == 0)
        {
            return prefabSteckerRot;
        }
        else
        {
            return prefabSteckerSchwarz;
        }

    }

    /// <summary>
    /// Changes only the colour of the next cable and the cable button icon; placed cables keep
    /// theirs.
    /// </summary>
    public void FarbeSteckerWecheselnKlick()
    {
        if (ausgewaehlteSteckerFarbe == 0)
        {
            kabelButton.style.backgroundImage = new StyleBackground(imageFarbeSteckerSchwarz);

            ausgewaehlteSteckerFarbe = 1;           
        }else
        {
            kabelButton.style.backgroundImage = new StyleBackground(imageFarbeSteckerRot);
            ausgewaehlteSteckerFarbe = 0;          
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
    /// Clears both the pending and the full connection string, destroys every plug and writes the
    /// empty string to the current row.
    /// </summary>
    public void ResetSteckerVerbindungen()
    {
        AlleLichterUndSchalterAusschalten();
        steckerIdsZumSpeichern = "";
        steckerIdsZumSpeichernGesamt = "";
        AlleKindelementeLoeschen(steckerParentContainer);
        ServerDatenSpeichern();
        PopupVerbidnungenAufloesenSchliessen();
    }

    /// <summary>
    /// Reads the current row; the loop keeps the last and, with LIMIT 1, the only result. The
    /// string is emptied first, so without a row the old connections are dropped from memory while
    /// plugs already in the scene stay.
    /// </summary>
    private void ServerDatenLaden()
    {
        MainCanvasManager mainCanvasManager = FindObjectOfType<MainCanvasManager>();

        string query = "SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ? LIMIT 1";
        var results = mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(query, aktuellerSchaltplanId);
        
        BeleuchtungswandDB beleuchtungswandDBresult = null;

        foreach (var item in results)
        {
            beleuchtungswandDBresult = item;
        }
        steckerIdsZumSpeichernGesamt = "";

        if (beleuchtungswandDBresult != null)
        {
            steckerIdsZumSpeichernGesamt = beleuchtungswandDBresult.individual_sonstiges1;
            // Invoke calls the method by name after 0.1 seconds, so renaming
            // GespeicherteSteckerSetzten stops the rebuild without a compile error.
            Invoke("GespeicherteSteckerSetzten", 0.1f);
            // Remembering the key here lets the next OnEnable reopen this layout.
            playerData.schaltungAuswahl = aktuellerSchaltplanId;
            musterloesungUeberschriftGo.GetComponentInChildren<TextMeshProUGUI>().text = beleuchtungswandDBresult.individual_name;
        }
    }

    /// <summary>
    /// Writes the connection string, the active scene name and the player's marker into the current
    /// row. It only updates, so without a row for aktuellerSchaltplanId, or without a PlayerDB
    /// result, nothing is stored.
    /// </summary>
    private void ServerDatenSpeichern()
    {
        PlayerDB playerDbResult = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        if (playerDbResult == null)
        {
            return;
        }
        string query = "SELECT * FROM BeleuchtungswandDB WHERE individual_type_id = ?  LIMIT 1";
        var results = gameManagerModuleExtended.mainCanvasManager.dbManager.Query<BeleuchtungswandDB>(query, aktuellerSchaltplanId);
              
        if (results.Count > 0)
        {           
            string query_2 = "UPDATE BeleuchtungswandDB SET individual_sonstiges1 = ?,scene = ?, marker = ? WHERE individual_type_id = ?";
            gameManagerModuleExtended.mainCanvasManager.dbManager.Execute(query_2, 
                steckerIdsZumSpeichernGesamt, 
                SceneManager.GetActiveScene().name,
                Convert.ToInt32(playerDbResult.standortMarker), 
                aktuellerSchaltplanId);
        }
    }

    /// <summary>
    /// Only sets musterLoesungMoeglich; SchaltplanWechseln clears it again.
    /// </summary>
    public void MusterloesungButtonAktivieren()
    {
        musterLoesungMoeglich = true;
    }
    public void MusterloesungKlick()
    {
    }

    /// <summary>
    /// Shows the solution object for the current layout, hides the player's plugs and turns editing
    /// off.
    /// </summary>
    private void MusterloesungAktivieren()
    {
        AlleSchaltplaeneLoesungenDeaktivieren();
        schaltplaeneLoesungenGo[aktuellerSchaltplan].SetActive(true);
        steckerParentContainer.SetActive(false);

        animator.SetTrigger("Zundung_Batterie");

        bearbeitungsModus = false; 

    }
    /// <summary>
    /// Hides the solutions, shows the plugs again, switches the lamps off and turns editing back
    /// on.
    /// </summary>
    private void MusterloesungenDeaktivieren()
    {
        AlleSchaltplaeneLoesungenDeaktivieren();
        steckerParentContainer.SetActive(true);

        AlleLichterAusschalten();

        animator.SetTrigger("Zundung_Batterie_zuruck");

        bearbeitungsModus = true;

    }
    /// <summary>
    /// Differs from MusterloesungenDeaktivieren only by its animator trigger and by leaving the
    /// lamps alone.
    /// </summary>
    private void MusterloesungReset()
    {
        AlleSchaltplaeneLoesungenDeaktivieren();
        steckerParentContainer.SetActive(true);

        animator.SetTrigger("Zundung_Batterie_reset");

        bearbeitungsModus = true;

    }

    /// <summary>
    /// First step of removing one cable: it remembers the cable, clears any earlier highlight,
    /// highlights this plug, then waits for DiesesKabelLoeschen or DiesesKabelNichtLoeschen from
    /// the popup.
    /// </summary>
    public void DiesesKabelLoeschenKlick(string verbindungId, GameObject goLoeschen)
    {
        loeschenVerbindungsId = verbindungId;
        loeschenGo = goLoeschen;

        MaterialVerbindungenReseten();
        MaterialWechselnAngeklickt(goLoeschen);

        popupKabelLoeschen.SetActive(true);
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the material reset below still reaches this
    /// plug; the string is edited and saved before that reset.
    /// </summary>
    public void DiesesKabelLoeschen()
    {
        // Sicheres Löschen des Verbindungsobjekts
        if (loeschenGo != null)
        {
            Destroy(loeschenGo);
        }

        // Löschen der Verbindung basierend auf der ID
        if (!string.IsNullOrEmpty(loeschenVerbindungsId))
        {
            SteckerverbindungLoeschenByVerbindungId(loeschenVerbindungsId);
        }

        // UI schließen und Serverdaten speichern
        popupKabelLoeschen.SetActive(false);
        ServerDatenSpeichern();

        // Material zurücksetzen und Referenzen bereinigen
        MaterialVerbindungenReseten();
        MaterialWechselnNormal();

        loeschenVerbindungsId = "";
        loeschenGo = null;
    }
    /// <summary>
    /// Only the highlight is undone; the connection and its plug stay.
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
    /// Every child of steckerParentContainer needs a SteckerVerbindungIdent, including a plug whose
    /// second end is not yet placed.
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
    /// podestLinks records which of the two animator triggers was sent last.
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
    /// Sets every entry of the array to the same state.
    /// </summary>
    private void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {      
        foreach (var item in gameObjects)
        {
            item.SetActive(aktivieren);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same during the loop
    /// and indexing forward reaches each child; the children remain present until then.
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
