/*
 * Drives the profile and results panel of a UI Toolkit document, which is shown and hidden by
 * toggling its GameObject. Opening it fetches `root`, wires the buttons, restores the saved
 * profile picture and builds the awards and question lists from the ResultsDB table. It then
 * rearranges three columns to fit the current screen size class. While the panel is open, screen
 * size changes rebuild the lists and layout, and closing a quiz rebuilds the question list and
 * points. `root` is only set by OeffneContentUserResult, so every helper that queries elements by
 * name relies on the panel having been opened first. Deleting all data or changing the language
 * ends by loading another scene through MainCanvasManager.
 */
using NativeGalleryNamespace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.Networking;
using UnityEngine.Localization.Settings;
using SimpleSQL;
using UnityEngine.Localization;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Purchasing;

/// <summary>
/// Scene component that owns the panel's state, its button handlers and the event subscriptions
/// that exist only while the panel is open.
/// </summary>
public class CanvasUserResults : MonoBehaviour
{
    /// <summary>
    /// Activating or deactivating this document's GameObject is how the panel is shown or hidden;
    /// its rootVisualElement is read again on every open.
    /// </summary>
    [SerializeField] UIDocument uiUserResult;

    /// <summary>
    /// Stays null until the first OeffneContentUserResult call; every Q lookup below goes through
    /// it.
    /// </summary>
    private VisualElement root;
    private Button schliesseButton;
    private Button allesLoeschenButton;

    private Button bildHochladenButton;

    private VisualElement profilBild;

    private VisualElement uploadButtonContainer;
    private Button bildLadenButton;

    private VisualElement loeschenButtonContainer;
    private Button bildLoeschenButton;

    private Button nutzungsbedingungenButton;
    private Button datenschutzerklaerungButton;
    
    private Button feedbackButton;

    private DropdownField dropdownSprachen;
    private Button spracheAendernButton;

    [Header("URL Nutzungebedingungen Apple")]
    public string nutzungebedingungenUrl;
    [Header("URL Datenschutz")] 
    public string datenschutzUrl;
    [Header("URL Datenschutz Englisch")] 
    public string datenschutzUrlEnglish;

    [Header("Maximale Größe des Bildes in Pixeln")] 
    public int maxImageSizeInPixel = 1024;
    /// <summary>
    /// File name under Application.persistentDataPath. The "BildPfad" pref stores this name, not
    /// the full path, and together with the file's existence it marks that a picture is saved.
    /// </summary>
    private string nameBild = "profilbild.png";

    private VisualElement allesLoeschenContainer;
    private Button jaLoeschen;
    private Button neinLoeschen;
    
    [Header("Gesamte Punkte der App")]
    public int gesamtPunkte;
    /// <summary>
    /// Guards the desktop bonus so it is added once per component instance, however often the panel
    /// is opened.
    /// </summary>
    private bool gesamtPunktePCAufruf = false;
    
    [Header("Default Profil Bild")]
    public Sprite defaultProfilBild;
    [Header("Default Profil Bild für PC und Mac")]
    public Sprite defaultProfilBildPCMac;


    [Header("PlayerData")] 
    public PlayerData playerData;

    [Header("LevelData")] 
    public LevelData levelData;
    
    [Header("MainCanvasManager")] 
    public MainCanvasManager mainCanvasManager;
    
    [Header("Content User Result")]
    public GameObject contentUserResult;

    [Header("Meine Auszeichnungen")]
    public GameObject auszeichnungenContainerGo;
    public GameObject prefabAuszeichnungenContainer;
    public GameObject prefabNochKeineAuszeichnungen;
    public Sprite auszeichnungGelb0;
    public Sprite auszeichnungBlau1;
    public Sprite auszeichnungGruen2;
    public Sprite auszeichnungMagenta3;
    public SimpleSQLManager dbManager;

    private LanguageManager languageManager;
    /// <summary>
    /// Handle of a running SetLocale coroutine, so a second language change can stop the first
    /// before starting its own.
    /// </summary>
    private Coroutine corountineSetLocal;
    
    /// <summary>
    /// Used to look up question texts by id and to start a quiz for a marker.
    /// </summary>
    private QuizManager quizManagerExtern;

    /// <summary>
    /// mainCanvasManager must be assigned in the inspector before Awake, because its dbManager is
    /// copied here. The panel then starts hidden and without the quiz handler.
    /// </summary>
    private void Awake()
    {
        dbManager = mainCanvasManager.dbManager;
        quizManagerExtern = FindFirstObjectByType<QuizManager>();
        languageManager = FindFirstObjectByType<LanguageManager>();
        SchliesseContentUserResult();
    }

    /// <summary>
    /// The GameObject is activated before any query so that rootVisualElement holds the panel's
    /// elements; all element fields below are looked up fresh from it.
    /// </summary>
    public void OeffneContentUserResult()
    {
        uiUserResult.gameObject.SetActive(true);
        
        root = uiUserResult.rootVisualElement;

        profilBild = root.Q("ProfilImage");

        allesLoeschenContainer = root.Q("AllesLoeschenContainer");
        jaLoeschen = root.Q<Button>("JaLoeschen");
        neinLoeschen = root.Q<Button>("NeinLoeschen");
        jaLoeschen.clicked += JaAllesLoeschenClick;
        neinLoeschen.clicked += NeinAllesLoeschenClick;
        
        schliesseButton = root.Q<Button>("Schliessen");
        schliesseButton.clicked += SchliesseContentUserResult;
        allesLoeschenButton = root.Q<Button>("AllesLoeschen");
        allesLoeschenButton.clicked += AllesLoeschenLayerAktivieren;
        uploadButtonContainer = root.Q("UploadButtonContainer");

        
        feedbackButton = root.Q<Button>("FeedbackButton");
        feedbackButton.clicked += FeedbackButtonClicked;
        
        dropdownSprachen = root.Q<DropdownField>("DropdownSprachen");
        spracheAendernButton = root.Q<Button>("SpracheAendernButton");
        spracheAendernButton.clicked += SpracheAendernButtonClicked;

        bildLadenButton = root.Q<Button>("BildLadenButton");
        bildLadenButton.clicked += BildHochladen;

        loeschenButtonContainer = root.Q("LoeschenButtonContainer");
        bildLoeschenButton = root.Q<Button>("BildLoeschenButton");
        bildLoeschenButton.clicked += ProfilbildLoeschen;

        nutzungsbedingungenButton = root.Q<Button>("NutzungsbedingungenButton");
        nutzungsbedingungenButton.clicked += NutzungsbedingungenClicked;

        // The terms button is hidden on WebGL and when the "OS" pref is "windows" or "mac".
        if (Application.platform == RuntimePlatform.WebGLPlayer || PlayerPrefs.GetString("OS") == "windows" ||
            PlayerPrefs.GetString("OS") == "mac")
        {
            nutzungsbedingungenButton.style.display = DisplayStyle.None;
        }
        
        
        
        datenschutzerklaerungButton = root.Q<Button>("DatenschutzerklaerungButton");
        datenschutzerklaerungButton.clicked += DatenschutzerklaerungClicked;

        Label versionLabel = root.Q<Label>("VersionLabel");


        // The label is filled asynchronously once the localized "txt_version" string arrives; the
        // lambda captures the local label reference.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_version").Completed += (AsyncOperationHandle<string> result) =>
        {
            versionLabel.text = result.Result + ": " + Application.version.Reverse();
        };

        Label freischaltcodeLabel = root.Q<Label>("FreischaltcodeLabel");

        // The code label appears only for a stored code longer than 2 characters. A missing key
        // returns an empty string of length 0, so the label is hidden.
        if (PlayerPrefs.GetString("code").Length > 2)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_code").Completed += (AsyncOperationHandle<string> result) =>
            {
                freischaltcodeLabel.text = result.Result +": " + PlayerPrefs.GetString("code");
            };
        }
        else
        {
            freischaltcodeLabel.style.display = DisplayStyle.None;
        }

        // The saved picture is loaded before the desktop check below, which can replace it with
        // the PC/Mac default and hide both picture buttons. OffenerZustand builds the lists and
        // subscribes the rebuild handlers.
        BildLadenWennVorhanden();
        AllesLoeschenLayerDeaktivieren();
        OffenerZustand();
        SpracheAendernInit();

        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            ProfilBildFuerPCUndMac();
        }
    }

    /// <summary>
    /// Hides the panel and drops the open-state subscriptions. Removing a delegate that is not
    /// attached has no effect, so this can also run from Awake before `root` exists.
    /// </summary>
    public void SchliesseContentUserResult()
    {
        uiUserResult.gameObject.SetActive(false);
        GeschlossenerZustand();
        QuizManager.QuizGeschlossen -= GetFrageFalschBeatwortetNeuAufbauen;
    }

    /// <summary>
    /// For as long as this component is enabled, LayoutKorrektur is bound to screen size changes.
    /// </summary>
    void OnEnable()
    {
        ScreenSizeManager.ScreenSizeChanged += LayoutKorrektur;
    }

    void OnDisable()
    {
        ScreenSizeManager.ScreenSizeChanged -= LayoutKorrektur;
        QuizManager.QuizGeschlossen -= GetFrageFalschBeatwortetNeuAufbauen;
    }

    /// <summary>
    /// Returns at once while the document's GameObject is not active in the hierarchy.
    /// </summary>
    void LayoutKorrektur()
    {
        if (!uiUserResult.gameObject.activeInHierarchy)
        {
            return;
        }
    }

    /// <summary>
    /// Sets the main scroll view to lay its children out in a row.
    /// </summary>
    private void LayoutTablet()
    {
        var _scrollView = root.Q<ScrollView>("ScrollViewContent");
        _scrollView.ScrollGeschwindigkeitSetzen();
        if (_scrollView != null)
        {
            _scrollView.style.flexDirection = FlexDirection.Row;
        }
    }

    /// <summary>
    /// Sets the main scroll view to stack its children in a column.
    /// </summary>
    private void LayoutMobile()
    {
        var _scrollView = root.Q<ScrollView>("ScrollViewContent");
        _scrollView.ScrollGeschwindigkeitSetzen();
        if (_scrollView != null)
        {
            _scrollView.style.flexDirection = FlexDirection.Column;
        }
    }

    /// <summary>
    /// Reverses the subscriptions made in OffenerZustand.
    /// </summary>
    void GeschlossenerZustand()
    {
        ScreenSizeManager.ScreenSizeChanged -= PopupResultsResponsiveMachen;
        QuizManager.QuizGeschlossen -= GetFrageFalschBeatwortetNeuAufbauen;
    }

    /// <summary>
    /// The layout is built once right away and then again on each ScreenSizeChanged event.
    /// QuizGeschlossen triggers a rebuild of the question list and the points.
    /// </summary>
    void OffenerZustand()
    {
        PopupResultsResponsiveMachen();
        ScreenSizeManager.ScreenSizeChanged += PopupResultsResponsiveMachen;
        QuizManager.QuizGeschlossen += GetFrageFalschBeatwortetNeuAufbauen;
        UserPunkte();
    }

    /// <summary>
    /// Rebuilds the awards and question lists and then moves the Left, Middle and Right columns.
    /// For lg, xl and xxl they go into "Content" at 33% width each, with no bottom margin, and the
    /// main scroll view is hidden. For any other class they go into the visible scroll view at 100%
    /// width, stacked with a 120 bottom margin. For example, "md" gives three full-width stacked
    /// columns. Add reparents an element, so calling this repeatedly moves the same three columns
    /// back and forth.
    /// </summary>
    void PopupResultsResponsiveMachen()
    {
        GetAuszeichnungenTeilnehmer(auszeichnungenContainerGo,prefabAuszeichnungenContainer);
        GetFrageFalschBeatwortet();

        var _content = root.Q("Content");
        var _scrollViewMain = root.Q<ScrollView>("ScrollViewContent");
        _scrollViewMain.ScrollGeschwindigkeitSetzen();
        var _mein_profil = root.Q("Left");
        var _fortschritt = root.Q("Middle");
        var _fragen = root.Q("Right");

        ScreenSizeManager screenSizeManager = FindObjectOfType<ScreenSizeManager>();
        if (screenSizeManager.GetScreenSizeApp() == "lg" || screenSizeManager.GetScreenSizeApp() == "xl" || screenSizeManager.GetScreenSizeApp() == "xxl")
        {
            _content.Add(_mein_profil);
            _content.Add(_fortschritt);
            _content.Add(_fragen);
            _mein_profil.style.width = Length.Percent(33);
            _fortschritt.style.width = Length.Percent(33);
            _fragen.style.width = Length.Percent(33);
            
            _mein_profil.style.marginBottom = 0;
            _fortschritt.style.marginBottom = 0;
            _fortschritt.style.right = 0;
            _fragen.style.marginBottom = 0;
            _scrollViewMain.style.visibility = Visibility.Hidden;
        }
        else
        {
            
            _scrollViewMain.style.visibility = Visibility.Visible;
            _scrollViewMain.Add(_mein_profil);
            _scrollViewMain.Add(_fortschritt);
            _scrollViewMain.Add(_fragen);
            _mein_profil.style.width = Length.Percent(100);
            _fortschritt.style.width = Length.Percent(100);
            _fragen.style.width = Length.Percent(100);
            
            _mein_profil.style.marginBottom = 120;
            _fortschritt.style.marginBottom = 120;
            _fortschritt.style.right = 0;
            _fragen.style.marginBottom = 120;
        }
    }

    /// <summary>
    /// The earned points come from MainCanvasManager. On desktop the total grows by 10 once: an
    /// inspector value of 90 shows "n / 100" from the first open on. The text is composed inside
    /// the localization callback and passed through NummerRichtigAnzeigen.
    /// </summary>
    void UserPunkte()
    {
        var anzahlPunkte = mainCanvasManager.ResultAnzahlPunkte();

        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            if (!gesamtPunktePCAufruf)
            {
                gesamtPunkte += 10;
                gesamtPunktePCAufruf = true;
            }
        }
        
        Label textAnzahlPunkte = root.Q<Label>("PunktestandLabel");

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "txt_meine_punkte").Completed += (AsyncOperationHandle<string> result) =>
        {
            textAnzahlPunkte.text = $"{result.Result}: {anzahlPunkte} / {gesamtPunkte}".NummerRichtigAnzeigen();
        };
    }

    /// <summary>
    /// The confirming "yes" of the delete overlay runs the full data wipe.
    /// </summary>
    void JaAllesLoeschenClick()
    {
        AlleDatenLoeschen();
    }
    
    void NeinAllesLoeschenClick()
    {
        AllesLoeschenLayerDeaktivieren();
    }

    /// <summary>
    /// The confirm overlay is shown and hidden only through its display style.
    /// </summary>
    void AllesLoeschenLayerAktivieren()
    {
        allesLoeschenContainer.style.display = DisplayStyle.Flex;
    }

    void AllesLoeschenLayerDeaktivieren()
    {
        allesLoeschenContainer.style.display = DisplayStyle.None;
    }
    
    /// <summary>
    /// The order matters: the result and player tables are cleared, CheckPlayerDB runs, the
    /// "schaltungen" scene is loaded, the stored selection is emptied and the panel is closed.
    /// </summary>
    void AlleDatenLoeschen()
    {
       mainCanvasManager.NurResultDBUndPlayerDBTabellenLoeschen();
       mainCanvasManager.CheckPlayerDB();
       mainCanvasManager.LoadNewSceneWithoutMarker("schaltungen");
       playerData.schaltungAuswahl = "";
       SchliesseContentUserResult();
    }

    /// <summary>
    /// Builds a mailto URL whose subject and body are escaped separately, then hands it to the OS
    /// mail handler.
    /// </summary>
    private void FeedbackButtonClicked()
    {
        // Betreff und Text encodieren
        string subject = $"Feedback {Application.productName} - App";
        string body = "Hello Velrenia-Team,\n\n...";
        Application.OpenURL("mailto:feedback@velrenia.de?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
    }
    
    /// <summary>
    /// EscapeURL encodes spaces as "+", which a mail client would show literally, so they become
    /// "%20"; "Feedback X - App" turns into "Feedback%20X%20-%20App".
    /// </summary>
    private string MyEscapeURL (string url)
    {
        return UnityWebRequest.EscapeURL(url).Replace("+","%20"); 
    }

    /// <summary>
    /// Starts the gallery picker with the inspector size limit.
    /// </summary>
    private void BildHochladen()
    {
        PickImage(maxImageSizeInPixel);
    }

    /// <summary>
    /// The callback runs after the user picks or cancels; a null path leaves everything unchanged.
    /// The texture is loaded readable (false for markTextureNonReadable) because EncodeToPNG in
    /// Save_Texture2D needs readable pixels. The image is shown first, then the pref is set and the
    /// PNG is written, overwriting any earlier picture.
    /// </summary>
    private void PickImage(int maxSize)
    {
        NativeGallery.GetImageFromGallery((path) =>
        {

            if (path != null)
            {
                // Create Texture from selected image
                Texture2D texture = NativeGallery.LoadImageAtPath(path, maxSize, false);
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }
                
                LoeschenButtonAnzeigen();
                profilBild.style.backgroundImage = new StyleBackground(texture);
                PlayerPrefs.SetString("BildPfad", nameBild);
                Save_Texture2D(texture, Application.persistentDataPath + "/" + nameBild);
                
            }
        });
    }
    
    /// <summary>
    /// Encodes the texture as PNG and writes it to the path, replacing an existing file.
    /// </summary>
    void Save_Texture2D(in Texture2D tex, string path)
    {
        byte[] bytes = UnityEngine.ImageConversion.EncodeToPNG(tex);
        File.WriteAllBytes(path, bytes);
    }
    
    /// <summary>
    /// A picture is restored only when both the "BildPfad" pref and the file exist; it can be
    /// loaded non-readable because it is only displayed. If either is missing, the pref is deleted
    /// so the two stay in step, and the upload button is shown. If loading fails, the method
    /// returns and leaves the image and buttons as they were.
    /// </summary>
    private void BildLadenWennVorhanden()
    {
        string path = Application.persistentDataPath + "/" + nameBild;
        if (PlayerPrefs.GetString("BildPfad") != "" && File.Exists(path))
        {
            Texture2D texture = NativeGallery.LoadImageAtPath(path, maxImageSizeInPixel, true);
            if (texture == null)
            {
                Debug.Log("Couldn't load texture from " + PlayerPrefs.GetString("BildPfad"));
                return;
            }
            LoeschenButtonAnzeigen();
            profilBild.style.backgroundImage = new StyleBackground(texture);
        }
        else
        {
            PlayerPrefs.DeleteKey("BildPfad");
            UploadButtonAnzeigen();
        }
    }

    /// <summary>
    /// The file is removed only when the pref and the file both exist, but the pref is always
    /// deleted. The mobile default sprite is shown, not the PC/Mac one.
    /// </summary>
    private void ProfilbildLoeschen()
    {
        // wenn Bild vorhanden, wieder löschen und Upload Button anzeigen
        string path = Application.persistentDataPath + "/" + nameBild;
        
        if (PlayerPrefs.GetString("BildPfad") != "" && File.Exists(path))
        {
            File.Delete(path);
        }
        
        PlayerPrefs.DeleteKey("BildPfad");
        profilBild.style.backgroundImage = new StyleBackground(defaultProfilBild);
        UploadButtonAnzeigen();
    }

    private void NutzungsbedingungenClicked()
    {
        Application.OpenURL(nutzungebedingungenUrl);
    }
    
    /// <summary>
    /// Only a "lang" pref of "de" opens the German policy; every other value, a missing pref
    /// included, opens the English URL.
    /// </summary>
    private void DatenschutzerklaerungClicked()
    {
        if (PlayerPrefs.GetString("lang") == "de")
        {
            Application.OpenURL(datenschutzUrl);
        }
        else
        {
            Application.OpenURL(datenschutzUrlEnglish);
        }
    }

    /// <summary>
    /// Exactly one of the two picture-button containers is visible at a time, except in
    /// ProfilBildFuerPCUndMac.
    /// </summary>
    void UploadButtonAnzeigen()
    {
        uploadButtonContainer.style.display = DisplayStyle.Flex;
        loeschenButtonContainer.style.display = DisplayStyle.None;
    }

    void LoeschenButtonAnzeigen()
    {
        uploadButtonContainer.style.display = DisplayStyle.None;
        loeschenButtonContainer.style.display = DisplayStyle.Flex;
    }

    /// <summary>
    /// On desktop both picture actions are hidden and the PC/Mac default sprite replaces any saved
    /// picture.
    /// </summary>
    void ProfilBildFuerPCUndMac()
    {
        uploadButtonContainer.style.display = DisplayStyle.None;
        loeschenButtonContainer.style.display = DisplayStyle.None;
        // hier setzen wir das Standard Profilbild
        profilBild.style.backgroundImage = new StyleBackground(defaultProfilBildPCMac);
    }

    /// <summary>
    /// Handler for QuizGeschlossen. It empties both question hosts, rebuilds the list and refreshes
    /// the points label so new answers show up.
    /// </summary>
    void GetFrageFalschBeatwortetNeuAufbauen()
    {
        root.Q<ScrollView>("ScrollViewFragen").Clear();
        root.Q("FragenContainer").Clear();
        GetFrageFalschBeatwortet();
        UserPunkte();
        
    }

    /// <summary>
    /// Reads every "Fragen" result row sorted by marker, so rows of one marker are contiguous. A
    /// new group with a header starts whenever the marker differs from the previous one. For
    /// example, markers 3, 3, 5 give a group for 3 with two rows and a group for 5 with one row.
    /// </summary>
    void GetFrageFalschBeatwortet()
    {
        var query = $"SELECT * FROM ResultsDB WHERE type_name = 'Fragen' ORDER BY marker ASC";
        var resultsFalscheFragen = dbManager.Query<ResultsDB>(query);
        
        var _scrollViewFragen = root.Q<ScrollView>("ScrollViewFragen");
        _scrollViewFragen.ScrollGeschwindigkeitSetzen();
        var _fragenContainer = root.Q("FragenContainer");
        _scrollViewFragen.Clear();
        _fragenContainer.Clear();
        
        ScreenSizeManager screenSizeManager = FindObjectOfType<ScreenSizeManager>();
        // Size classes "s" and "sm" use the plain FragenContainer; all others use
        // ScrollViewFragen. The unused host is hidden, and groups are added to the same host
        // chosen here.
        if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
        {
            _scrollViewFragen.style.display = DisplayStyle.None;
            _fragenContainer.style.display = DisplayStyle.Flex;
        }
        else
        {
            _scrollViewFragen.style.display = DisplayStyle.Flex;
            _fragenContainer.style.display = DisplayStyle.None;
        }
            
        if (resultsFalscheFragen.Count > 0)
        {
            var template = Resources.Load<VisualTreeAsset>("ui-templates/FalschBeantworteteFragen");
            var templateGruppeDivLeeer = Resources.Load<VisualTreeAsset>("ui-templates/FalscheBeantworteteFragenGruppeContainer");
            var templateGruppeUeberschrift = Resources.Load<VisualTreeAsset>("ui-templates/FalschBeantworteteFragenUeberschrift");
            var i = 0;
            var group = templateGruppeDivLeeer.Instantiate();
            var currentContainer = group.Q("Gruppe");
            foreach (ResultsDB fragenObject in resultsFalscheFragen)
            {
                if (i != fragenObject.marker)
                {
                    group = templateGruppeDivLeeer.Instantiate();
                    if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
                    {
                        _fragenContainer.Add(group);
                    }
                    else
                    {
                        _scrollViewFragen.Add(group);
                    }
                    
                    currentContainer = group.Q("Gruppe");
                    i = fragenObject.marker;
                    
                    var templateGruppeUeberschriftFinal = templateGruppeUeberschrift.Instantiate();
                    Label gruppeText = templateGruppeUeberschriftFinal.Q<Label>("Text");
                    // The group header text comes from MainCanvasManager for the marker number
                    // passed as a string.
                    gruppeText.text = mainCanvasManager.AktuellenStandort($"{fragenObject.marker}");
                    
                    Button quizStartenButton = templateGruppeUeberschriftFinal.Q<Button>("QuizStartenButton");
                    QuizStartenData quizStartenData = new QuizStartenData();
                    quizStartenData.markerIdent = $"{fragenObject.marker}";
                    quizStartenData.markerScene = fragenObject.scene;
                    // The marker id and scene are stored in the button's userData; the click
                    // listener on the host reads it to start the quiz.
                    quizStartenButton.userData = quizStartenData;

                    currentContainer.Add(templateGruppeUeberschriftFinal);
                }
                
                var templateFragenObjekt = template.Instantiate();
                
                Label text = templateFragenObjekt.Q<Label>("Text");
                 // falls eine alte Frage in den Resultaten als falsch markiert ist

                Frage falscheFrage = quizManagerExtern.GetFrageByFrageId(fragenObject.individual_type_id);

                
                
                if (falscheFrage != null)
                {
                    text.text = falscheFrage.frageText;
                }
                else
                {
                    text.text = fragenObject.individual_name;
                }

                var imageFalsch = templateFragenObjekt.Q("ImageFalsch");
                var imageRichtig = templateFragenObjekt.Q("ImageRichtig");
                
                // An is_correct of 1 shows the tick image; any other value shows the cross.
                if (fragenObject.is_correct == 1)
                {
                    imageFalsch.style.display = DisplayStyle.None;
                    imageRichtig.style.display = DisplayStyle.Flex;
                }
                else
                {
                    imageFalsch.style.display = DisplayStyle.Flex;
                    imageRichtig.style.display = DisplayStyle.None;
                }
                
                currentContainer.Add(templateFragenObjekt);
                
            }
            // The click listener goes on the same host that received the groups.
            if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
            {
                ActivateQuizStartenListner(_fragenContainer);
            }
            else
            {
                ActivateQuizStartenListner(_scrollViewFragen);
            }
            
        }
        else
        {
            // With no rows, a single placeholder entry is added to the host for the current size
            // class.
            var template = Resources.Load<VisualTreeAsset>("ui-templates/KeineFalschBeantworteteFragen");
            
            var TemplateFragenKeinObjekt = template.Instantiate();
            var text = TemplateFragenKeinObjekt.Q<Label>("Text");
            text.text = "Noch keine beantworteten Fragen.";
            
            
            if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
            {
                _fragenContainer.Add(TemplateFragenKeinObjekt);
            }
            else
            {
                _scrollViewFragen.Add(TemplateFragenKeinObjekt);
            }
            
            
        }
    }

    /// <summary>
    /// A single callback on the container handles every button inside it. evnt.target is the
    /// element that was clicked, and only elements carrying userData, i.e. the quiz start buttons,
    /// start a quiz. The marker string is parsed back to an int and passed with 20. StopPropagation
    /// keeps the click from bubbling further.
    /// </summary>
    void ActivateQuizStartenListner(VisualElement scrollViewMain)
    {
        scrollViewMain.RegisterCallback<ClickEvent>((evnt) =>
        {
            var panel = evnt.target as VisualElement;
            
            if (panel.userData != null)
            {
                QuizStartenData data = panel.userData as QuizStartenData;
                quizManagerExtern.GetQuistionsBySingleMarker(Convert.ToInt32(data.markerIdent), 20);
            }

            evnt.StopPropagation();
        });
    }
    
    
    /// <summary>
    /// Lists every row with type 2 in creation order. Each entry's title is fetched asynchronously,
    /// using individual_name as the localization key. The same s/sm rule as the question list picks
    /// the host.
    /// </summary>
    void GetAuszeichnungenTeilnehmer(GameObject parentGo, GameObject prefabAuszechnung)
    {
        var query = $"SELECT * FROM ResultsDB WHERE type = 2 ORDER BY created_at ASC";
        var result = mainCanvasManager.dbManager.Query<ResultsDB>(query);
        
        var _scrollView = root.Q<ScrollView>("ScrollViewAuszeichnungen");
        _scrollView.ScrollGeschwindigkeitSetzen();
        VisualElement _panel = root.Q("AuszeichnungenContainer");
        
        _scrollView.Clear();
        _panel.Clear();
        
        ScreenSizeManager screenSizeManager = FindObjectOfType<ScreenSizeManager>();
        if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
        {
            _scrollView.style.display = DisplayStyle.None;
            _panel.style.display = DisplayStyle.Flex;
        }
        else
        {
            _scrollView.style.display = DisplayStyle.Flex;
            _panel.style.display = DisplayStyle.None;
        }
            
            
        if (result.Count > 0)
        {
            var template = Resources.Load<VisualTreeAsset>("ui-templates/NavigationBudget");

            foreach (ResultsDB playerResultsEntry in result)
            {
                var navigationBudgetText = template.Instantiate();
                Label labelBudget = navigationBudgetText.Q<Label>("Text");
                
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, playerResultsEntry.individual_name).Completed += (AsyncOperationHandle<string> result) =>
                {
                    labelBudget.text = result.Result;
                };
                
                Label labelDatum = navigationBudgetText.Q<Label>("DatumText");
                // created_at is split at spaces. With at least two parts, the first is formatted
                // as a date and the second as a time, joined by "<br>"; "A B" yields
                // date(A)<br>time(B). A value without a space leaves the date label empty.
                var zeit = playerResultsEntry.created_at.Split(char.Parse(" "));
                if (zeit.Length > 1)
                {
                    labelDatum.text = (VelreniaHelpers.CovertDateLanguage(zeit[0]) + "<br>" + VelreniaHelpers.CovertTimeLanguage(zeit[1])).NummerRichtigAnzeigen();;
                }
                else
                {
                    labelDatum.text = "";
                }
                
               
                if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
                {
                    _panel.Add(navigationBudgetText);
                }
                else
                {
                    _scrollView.Add(navigationBudgetText);
                }
            }

        }
        else
        {
            var template = Resources.Load<VisualTreeAsset>("ui-templates/NavigationKeinBudget");
            
            var navigationKeinBudgetText = template.Instantiate();
            var text = navigationKeinBudgetText.Q<Label>("Text");
            text.text = "Noch keine Auszeichnungen verfügbar.";
            
            
            if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
            {
                _panel.Add(navigationKeinBudgetText);
            }
            else
            {
                _scrollView.Add(navigationKeinBudgetText);
            }
        } 
    }

    /// <summary>
    /// Walks levelData's modules, then learning modules, then markers, and appends one row per
    /// module and per learning module. Markers get a row only when markerNavigation is 1. The
    /// ImageUnfertig icon of markers not yet visited is tinted half grey at half alpha.
    /// </summary>
    void GetPositionenDerZenterix()
    {
        var templateModul = Resources.Load<VisualTreeAsset>("ui-templates/NavigationModul");
        var templateLernmodul = Resources.Load<VisualTreeAsset>("ui-templates/NavigationLernmodul");
        var templateMarker = Resources.Load<VisualTreeAsset>("ui-templates/NavigationMarker");
        
        var scrollView = root.Q<ScrollView>("ScrollViewFortschritt");
        scrollView.ScrollGeschwindigkeitSetzen();
        
        foreach (LevelModule levelModule in levelData.module)
        {
            var navFortschrittModul = templateModul.Instantiate();
            Label labelModul = navFortschrittModul.Q<Label>("Text");
            labelModul.text = levelModule.moduleName;
            scrollView.Add(navFortschrittModul);
            
            
            foreach (LevelLernmodule levelLernmodul in levelModule.lernmodule)
            {
                var navFortschrittLernmodul = templateLernmodul.Instantiate();
                Label labelLernmodul = navFortschrittLernmodul.Q<Label>("Text");
                labelLernmodul.text = levelLernmodul.lernmoduleName;
                scrollView.Add(navFortschrittLernmodul);
                
                foreach (LevelMarker levelMarker in levelLernmodul.marker)
                {
                    if (levelMarker.markerNavigation == 1)
                    {
                        var navFortschrittMarker = templateMarker.Instantiate();
                        Label labelMarker = navFortschrittMarker.Q<Label>("Text");
                        labelMarker.text = levelMarker.markerName;
                        scrollView.Add(navFortschrittMarker);

                        if (!mainCanvasManager.MarkerSchonBesucht(levelMarker.markerIdent))
                        {
                            VisualElement imageMarker = navFortschrittMarker.Q("ImageUnfertig");
                            imageMarker.style.unityBackgroundImageTintColor= new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                    }
                }
            }
        }

        LayoutKorrektur();
    }


    /// <summary>
    /// Fills the language dropdown each time the panel opens.
    /// </summary>
    void SpracheAendernInit()
    {
        PopulateDropdown(dropdownSprachen);
    }
    
    void SpracheAendernButtonClicked()
    {
        ChangeLanguage(dropdownSprachen.value);
    }
        
        
    /// <summary>
    /// Adds every available locale's name as a choice. The current locale is preselected when it is
    /// among them, otherwise the first choice. With no locales, the value is left untouched.
    /// </summary>
    void PopulateDropdown(DropdownField dropdown)
    {
        foreach (var locale in LocalizationSettings.AvailableLocales.Locales)
        {

            dropdown.choices.Add(locale.LocaleName);
        }
            

        // Aktuelle Sprache als Standardwert setzen
        var currentLocale = LocalizationSettings.SelectedLocale;
        if (currentLocale != null && dropdown.choices.Contains(currentLocale.LocaleName))
        {
            dropdown.value = currentLocale.LocaleName;
        }
        else if (dropdown.choices.Count > 0)
        {
            dropdown.value = dropdown.choices[0];
        }
    }

    /// <summary>
    /// Locales are matched by display name, as in the dropdown. A running switch is stopped so only
    /// the latest choice proceeds. An unknown name only logs a warning.
    /// </summary>
    void ChangeLanguage(string selectedLanguage)
    {
        Locale newLocale = LocalizationSettings.AvailableLocales.Locales.Find(l => l.LocaleName == selectedLanguage);
        if (newLocale != null)
        {
            if (corountineSetLocal != null)
            {
                StopCoroutine(corountineSetLocal);
                corountineSetLocal = null;
            }
            corountineSetLocal = StartCoroutine(SetLocale(newLocale));
        }
        else
        {
            Debug.LogWarning($"Sprache '{selectedLanguage}' nicht gefunden.");
        }
    }
        
    /// <summary>
    /// Waits for localization to initialize before selecting the locale. The locale's code is
    /// stored in the "lang" pref, which DatenschutzerklaerungClicked reads. Then it destroys every
    /// object carrying DontDestroyOnLoad, inactive ones included, and the IAPListener's GameObject,
    /// so the "Intro" scene loaded last starts without those persisted objects.
    /// </summary>
    IEnumerator SetLocale(Locale locale)
    { 
        yield return LocalizationSettings.InitializationOperation;
        LocalizationSettings.SelectedLocale = locale;
        PlayerPrefs.SetString("lang", locale.Identifier.Code);
        
        Debug.Log($"Sprache geändert zu: {locale.Identifier.Code}");
        
        foreach (var gameObject in FindObjectsByType<DontDestroyOnLoad>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            Destroy(gameObject.gameObject);
        }

        var iApListener = FindFirstObjectByType<IAPListener>();
        if (iApListener)
        {
            Destroy(iApListener.gameObject);
        }
        
        mainCanvasManager.LoadNewSceneWithoutMarker("Intro");
    }
    
}
