/*
 * Drives a UI Toolkit help popup that lists help videos by category and plays them in a
 * VideoPlayer. Opening the popup looks up its buttons, subscribes their click handlers and picks a
 * starting category from the active scene name. Closing hides the popup, raises the static close
 * event and unsubscribes the same handlers. Switching category rebuilds the list from templates
 * loaded from Resources, filtered from the hilfeVideoKlasses array. Clicking a thumbnail finds its
 * entry by the videoID stored in userData, resizes the render texture, starts playback and shows
 * the companion plus box, while Update copies the playback position into the progress bar.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UIElements;
using UnityEngine.Video;

public class HilfeVideoPopupManager : MonoBehaviour
{
    //Delegates
    public delegate void HilfeVideoPopupSchliessen();
    /// <summary>
    /// Raised by HilfePopupSchliessen after the popup is hidden. Because it is static, subscribers
    /// need no reference to this instance.
    /// </summary>
    public static event HilfeVideoPopupSchliessen HilfeVideoPopupGeschlossen;

    [Header("Video Player")]
    public VideoPlayer videoPlayer;
    [Header("Audio Source")]
    public AudioSource audioSource;
    [Header("MainCanvasManager")]
    public MainCanvasManager mainCanvasManager;

    [SerializeField] private UIDocument uiHilfeCanvas;
    private VisualElement root;
    private VisualElement hilfePopup;
    private Button schliessenHilfeButton;
    private Button allgemeinButton;
    private Button grundlagenButton;
    private Button beleuchtungswandButton;
    private Button fahrwerkButton;
    private Button hydrogenkButton;
    private Button feedbackButton;
    private Button emailSendenButton;
    private VisualElement hilfeLayerAllgemein;
    private VisualElement hilfeLayerFeedback;
    private VisualElement hilfeVideosContainerGlobal;
    private VisualElement videoPlayerContent;
    private Button videoPlayerButton;
    private Button schliessenVideoButton;
    private UnityEngine.UIElements.ProgressBar progressbarCustom;
    private bool progressAktiv;
    public Color farbeButtonFontAktiv;
    public Color farbeButtonFontDeaktiviert;
    public Color farbeButtonBGAktiv;
    public Color farbeButtonBGDeaktiviert;
    public PlusTextBoxExtendedNurPlusMitAnimation plusTextBoxExtendedNurPlusMitAnimation;
    public HilfeVideoKlasse[] hilfeVideoKlasses;
    private int aktuellerLayer;
    private LanguageManager languageManager;

    private void Awake()
    {
        // Only elements needed before the popup opens are cached here, and the category buttons
        // and layers are looked up later in ClickButtonEvents. The container, popup and video
        // player start hidden, and the plus box stays inactive until a video opens.
        root = uiHilfeCanvas.rootVisualElement;
        languageManager = FindFirstObjectByType<LanguageManager>();

        hilfeVideosContainerGlobal = root.Q("HilfeVideosContainer");
        hilfeVideosContainerGlobal.style.display = DisplayStyle.None;
        hilfePopup = root.Q("HilfeElement");
        hilfePopup.style.display = DisplayStyle.None;
        schliessenVideoButton = root.Q<Button>("SchliessenVideoButton");
        videoPlayerButton = root.Q<Button>("VideoPlayerButton");
        videoPlayerContent = root.Q("VideoPlayerContent");
        videoPlayerContent.style.display = DisplayStyle.None;

        plusTextBoxExtendedNurPlusMitAnimation.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each call adds the click handlers again, so every open must be paired with
    /// HilfePopupSchliessen. Opening twice in a row would make each button run its handler twice.
    /// </summary>
    public void HilfePopupOeffnen()
    {
        hilfeVideosContainerGlobal.style.display = DisplayStyle.Flex;

        hilfePopup.style.display = DisplayStyle.Flex;
        ClickButtonEvents();
    }



    public void HilfePopupSchliessen()
    {
        hilfeVideosContainerGlobal.style.display = DisplayStyle.None;
        
        hilfePopup.style.display = DisplayStyle.None;
        // The null check avoids invoking the event when nothing has subscribed.
        if (HilfeVideoPopupGeschlossen != null)
            HilfeVideoPopupGeschlossen();
        // This relies on the button fields assigned in ClickButtonEvents, so it requires
        // HilfePopupOeffnen to have run first.
        ClickButtonEventsDeaktivieren();
    }

    private void ClickButtonEvents()
    {
        // The layers are looked up again on every open rather than cached in Awake.
        hilfeLayerAllgemein = root.Q("HilfeLayerAllgemein");
        hilfeLayerFeedback = root.Q("HilfeLayerFeedback");

        schliessenHilfeButton = root.Q<Button>("SchliessenHilfeButton");
        schliessenHilfeButton.clicked += SchliessenHilfeButtonClicked;

        allgemeinButton = root.Q<Button>("AllgemeinButton");
        allgemeinButton.clicked += AllgemeinButtonClicked;
        grundlagenButton = root.Q<Button>("GrundlagenButton");
        grundlagenButton.clicked += GrundlagenButtonClicked;
        beleuchtungswandButton = root.Q<Button>("BeleuchtungswandButton");
        beleuchtungswandButton.clicked += BeleuchtungswandButtonClicked;
        fahrwerkButton = root.Q<Button>("FahrwerkButton");
        fahrwerkButton.clicked += FahrwerkButtonClicked;
        hydrogenkButton = root.Q<Button>("HydrogenButton");
        hydrogenkButton.clicked += HydrogenkButtonClicked;
        feedbackButton = root.Q<Button>("FeedbackButton");
        feedbackButton.clicked += FeedbackButtonClicked;
        emailSendenButton = root.Q<Button>("EmailSendenButton");
        emailSendenButton.clicked += EmailSendenButtonClicked;

        // These two buttons were cached in Awake, unlike the category buttons above.
        schliessenVideoButton.clicked += SchliessenVideoPlayerButtonClicked;
        videoPlayerButton.clicked += VideoPlayerButtonClicked;



        // The active scene name chooses the starting category with exact, case-sensitive matches:
        // "schaltungen" gives 1, "beleuchtungswand" gives 2, "fahrwerk" gives 3, "hydrogen" gives
        // 4, and any other scene gives 0.
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName == "schaltungen")
        {
            LayerWechsel(1);
        }
        else if (sceneName == "beleuchtungswand")
        {
            LayerWechsel(2);
        }
        else if (sceneName == "fahrwerk")
        {
            LayerWechsel(3);
        }
        else if (sceneName == "hydrogen")
        {
            LayerWechsel(4);
        }
        else
        {
            LayerWechsel(0);
        }
    }


    /// <summary>
    /// This mirrors ClickButtonEvents. Each -= must name the same method that was added, or the
    /// handler stays subscribed.
    /// </summary>
    private void ClickButtonEventsDeaktivieren()
    {
        schliessenHilfeButton.clicked -= SchliessenHilfeButtonClicked;

        allgemeinButton.clicked -= AllgemeinButtonClicked;
        grundlagenButton.clicked -= GrundlagenButtonClicked;
        beleuchtungswandButton.clicked -= BeleuchtungswandButtonClicked;
        fahrwerkButton.clicked -= FahrwerkButtonClicked;
        hydrogenkButton.clicked -= HydrogenkButtonClicked;
        feedbackButton.clicked -= FeedbackButtonClicked;
        emailSendenButton.clicked -= EmailSendenButtonClicked;
        schliessenVideoButton.clicked -= SchliessenVideoPlayerButtonClicked;
        videoPlayerButton.clicked -= VideoPlayerButtonClicked;
    }

    private void SchliessenHilfeButtonClicked()
    {
        HilfePopupSchliessen();
    }

    private void AllgemeinButtonClicked()
    {
        LayerWechsel(0);
    }

    private void GrundlagenButtonClicked()
    {
        LayerWechsel(1);
    }

    private void BeleuchtungswandButtonClicked()
    {
        LayerWechsel(2);
    }

    private void FahrwerkButtonClicked()
    {
        LayerWechsel(3);
    }

    private void HydrogenkButtonClicked()
    {
        LayerWechsel(4);
    }

    private void SchliessenVideoPlayerButtonClicked()
    {
        PlayerSchliessen();
    }

    private void VideoPlayerButtonClicked()
    {
        PlayerPausePlay();
    }

    /// <summary>
    /// Feedback is not a LayerWechsel id. It hides the video layer, shows the feedback layer and
    /// dims all five category buttons, leaving aktuellerLayer unchanged.
    /// </summary>
    private void FeedbackButtonClicked()
    {
        //eigene Feedback-Seite aktivieren und alle Hilfelayer und dem Inhalt ausblenden
        hilfeLayerAllgemein.style.display = DisplayStyle.None;
        hilfeLayerFeedback.style.display = DisplayStyle.Flex;

        //alle Button deaktivieren
        allgemeinButton.style.color = farbeButtonFontDeaktiviert;
        grundlagenButton.style.color = farbeButtonFontDeaktiviert;
        beleuchtungswandButton.style.color = farbeButtonFontDeaktiviert;
        fahrwerkButton.style.color = farbeButtonFontDeaktiviert;
        hydrogenkButton.style.color = farbeButtonFontDeaktiviert;
        allgemeinButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        grundlagenButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        beleuchtungswandButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        fahrwerkButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        hydrogenkButton.style.backgroundColor = farbeButtonBGDeaktiviert;
    }

    private void EmailSendenButtonClicked()
    {
        // Builds a mailto link with the subject and body escaped separately, so the newlines in
        // the body survive as encoded characters.
        string subjectString = "Feedback KFZ Mechatronik - App";
        string body = "Hallo Velrenia-Team,\n\nich habe...";

        Application.OpenURL("mailto:feedback@velrenia.example?subject=" + MyEscapeURL(subjectString) + "&body=" + MyEscapeURL(body));
    }
    string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as '+', and this replaces them with %20 so mail clients show
        // real spaces. For example, "Feedback KFZ" becomes "Feedback+KFZ" and then
        // "Feedback%20KFZ".
        return UnityEngine.Networking.UnityWebRequest.EscapeURL(url).Replace("+", "%20");
    }


    /// <summary>
    /// Ids 0 to 4 select a category. It first resets the feedback layer and dims every category
    /// button, then highlights exactly one. Any other id leaves every button dimmed and the scroll
    /// view empty.
    /// </summary>
    private void LayerWechsel(int id)
    {
        //alle Hilfelayer ausblenden
        hilfeLayerFeedback.style.display = DisplayStyle.None;

        //alle TextButton deaktivieren
        allgemeinButton.style.color = farbeButtonFontDeaktiviert;
        grundlagenButton.style.color = farbeButtonFontDeaktiviert;
        beleuchtungswandButton.style.color = farbeButtonFontDeaktiviert;
        fahrwerkButton.style.color = farbeButtonFontDeaktiviert;
        hydrogenkButton.style.color = farbeButtonFontDeaktiviert;

        //alle Button deaktivieren
        allgemeinButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        grundlagenButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        beleuchtungswandButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        fahrwerkButton.style.backgroundColor = farbeButtonBGDeaktiviert;
        hydrogenkButton.style.backgroundColor = farbeButtonBGDeaktiviert;


        aktuellerLayer = id;
        hilfeLayerAllgemein.style.display = DisplayStyle.Flex;
        // Clear drops the previous scroll view and its thumbnails, so each category switch
        // rebuilds the list from scratch.
        hilfeLayerAllgemein.Clear();

        // Both templates are loaded from Resources on every switch, using paths relative to a
        // Resources folder.
        VisualTreeAsset templateVideo = Resources.Load<VisualTreeAsset>("ui-templates/HilfeVideoLayer");
        VisualTreeAsset templateScrollView = Resources.Load<VisualTreeAsset>("ui-templates/ScrollViewVideoHilfe");
        VisualElement templateRoot = templateScrollView.Instantiate();
        hilfeLayerAllgemein.Add(templateRoot);
        ScrollView scrollView = hilfeLayerAllgemein.Q<ScrollView>("ScrollViewVideo");
        // Scales the template's default wheel step by the app-wide factor. The scroll view is
        // newly created each time, so the factor is applied once and does not compound.
        scrollView.mouseWheelScrollSize = scrollView.mouseWheelScrollSize * ApiSettings.appScrollViewSpeed;

        if (id == 0)
        {
            allgemeinButton.style.color = farbeButtonFontAktiv;
            allgemeinButton.style.backgroundColor = farbeButtonBGAktiv;
            VideosThumbnailErstellen("Allgemein", templateVideo, scrollView);
        }
        else if (id == 1)
        {
            grundlagenButton.style.color = farbeButtonFontAktiv;
            grundlagenButton.style.backgroundColor = farbeButtonBGAktiv;
            VideosThumbnailErstellen("Grundlagen", templateVideo, scrollView);
        }
        else if (id == 2)
        {
            beleuchtungswandButton.style.color = farbeButtonFontAktiv;
            beleuchtungswandButton.style.backgroundColor = farbeButtonBGAktiv;
            VideosThumbnailErstellen("Beleuchtungswand", templateVideo, scrollView);
        }
        else if (id == 3)
        {
            fahrwerkButton.style.color = farbeButtonFontAktiv;
            fahrwerkButton.style.backgroundColor = farbeButtonBGAktiv;
            VideosThumbnailErstellen("Fahrwerk", templateVideo, scrollView);
        }
        else if (id == 4)
        {
            hydrogenkButton.style.color = farbeButtonFontAktiv;
            hydrogenkButton.style.backgroundColor = farbeButtonBGAktiv;
            VideosThumbnailErstellen("Hydrogen", templateVideo, scrollView);
        }


        // The listener is registered on the new scroll view after the thumbnails are added. The
        // old scroll view was removed by Clear along with its callback.
        ActivateVideoClickListner();


        // Text alignment runs after the rebuild so the new labels get it, and it is skipped when
        // the component is absent.
        AlignUITexts alignUITexts = GetComponent<AlignUITexts>();
        if (alignUITexts)
        {
            alignUITexts.SetTextAlignment();
        }
    }

    /// <summary>
    /// Walks hilfeVideoKlasses in array order and adds one card per entry whose kategorie matches
    /// exactly, so the array order sets the display order.
    /// </summary>
    private void VideosThumbnailErstellen(string kategorie, VisualTreeAsset templateVideo, ScrollView scrollView)
    {

        foreach (HilfeVideoKlasse hilfeVideoKlasse in hilfeVideoKlasses)
        {
            // When the "OS" value in PlayerPrefs is "ios", "android" or "android3D", the entry
            // with this one videoID gets no card.
            if ((PlayerPrefs.GetString("OS") == "ios" || PlayerPrefs.GetString("OS") == "android" || PlayerPrefs.GetString("OS") == "android3D") && hilfeVideoKlasse.videoID == "98wflkwjer902039")
            {
                //Video nicht anzeigen, da am iPad und iPhone nicht möglich
            }
            else
            {
                if (hilfeVideoKlasse.kategorie == kategorie)
                {
                    // A non-null result means a stored result exists for this video ID, and it
                    // decides whether the green check is shown.
                    ResultsDB resultsDBs = mainCanvasManager.ResultSuchenByIndividualTypeId(hilfeVideoKlasse.videoID);

                    VisualElement templateRootVideo = templateVideo.Instantiate();
                    Label labelUeberschrift = templateRootVideo.Q<Label>("Ueberschrift");
                    Label labelUeberschriftNr = templateRootVideo.Q<Label>("UeberschriftNr");
                    Label labelBeschreibung = templateRootVideo.Q<Label>("Beschreibung");
                    labelUeberschriftNr.text = VelreniaHelpers.NummerRichtigAnzeigen(hilfeVideoKlasse.ueberschriftNr);
                    // The localization lookups are asynchronous, so each label is filled in
                    // whenever its lookup completes. Each lambda captures the labels of this loop
                    // pass, so the text goes to the right card.
                    UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, hilfeVideoKlasse.ueberschrift).Completed += result =>
                    {
                        labelUeberschrift.text = result.Result;
                    };
                    UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, hilfeVideoKlasse.beschreibung).Completed += result =>
                    {
                        labelBeschreibung.text = result.Result;
                    };


                    VisualElement videoBild = templateRootVideo.Q("VideoBild");
                    // The background is assigned before the null check, and a missing bild hides
                    // the image element entirely.
                    videoBild.style.backgroundImage = new StyleBackground(hilfeVideoKlasse.bild);
                    if (hilfeVideoKlasse.bild == null)
                        videoBild.style.display = DisplayStyle.None;

                    VisualElement hackenGruen = templateRootVideo.Q("HackenGruen");
                    if (resultsDBs != null)
                    {
                        hackenGruen.style.display = DisplayStyle.Flex;
                    }
                    else
                    {
                        hackenGruen.style.display = DisplayStyle.None;
                    }

                    // The click listener uses userData to identify a video. Only clicks whose
                    // target is this image element carry an ID and open the player.
                    videoBild.userData = hilfeVideoKlasse.videoID;

                    scrollView.Add(templateRootVideo);
                }
            }
        }
    }

    /// <summary>
    /// A single ClickEvent callback on the scroll view serves every thumbnail. Clicks bubble up to
    /// it, and evnt.target is the innermost element that was clicked.
    /// </summary>
    private void ActivateVideoClickListner()
    {
        VisualElement videElements = root.Q("ScrollViewVideo");
        videElements.RegisterCallback<ClickEvent>(evnt =>
        {
            VisualElement ve = evnt.target as VisualElement;


            // Check if this is one of the buttons
            if (ve.userData != null)
            {
                PlayerOeffnen(ve.userData.ToString());
                // Checks the result store again after the player opens and shows the check once a
                // result exists.
                ResultsDB resultsDBs = mainCanvasManager.ResultSuchenByIndividualTypeId(ve.userData.ToString());
                VisualElement hackenGruen = ve.Q("HackenGruen");
                if (resultsDBs != null)
                {
                    hackenGruen.style.display = DisplayStyle.Flex;
                }
            }

            // Prevent the click event from propagating further up
            evnt.StopPropagation();
        });
    }


    /// <summary>
    /// Writes frame / frameCount, a value from 0 to 1 that matches the highValue of 1 set in
    /// PlayerOeffnen, so frame 150 of 600 gives 0.25. The frameCount check avoids dividing by zero
    /// before a clip is ready, and progressAktiv stops updates after the player closes.
    /// </summary>
    private void Update()
    {
        if (progressbarCustom != null && videoPlayer.frameCount > 0 && progressAktiv)
            progressbarCustom.value = (float)videoPlayer.frame / (float)videoPlayer.frameCount;
    }

    /// <summary>
    /// The player and plus box are shown even when no entry matches. The clip, texture, plus box
    /// data and playback change only when an entry is found.
    /// </summary>
    private void PlayerOeffnen(string videoID)
    {

        plusTextBoxExtendedNurPlusMitAnimation.gameObject.SetActive(true);
        videoPlayerContent.style.display = DisplayStyle.Flex;
        progressbarCustom = root.Q<UnityEngine.UIElements.ProgressBar>("ProgressBarPlayer");
        progressbarCustom.highValue = 1;
        progressAktiv = true;
        HilfeVideoKlasse hilfeVideoKlasse = FindeHilfeVideoKlasseAnhandDerId(videoID);
        if (hilfeVideoKlasse != null)
        {
            videoPlayer.clip = hilfeVideoKlasse.video;
            // Unity does not allow resizing a RenderTexture that has already been created, so it
            // is released first and the new width and height take effect when it is next used.
            videoPlayer.targetTexture.Release();
            videoPlayer.targetTexture.width = hilfeVideoKlasse.renderTextureWidth;
            videoPlayer.targetTexture.height = hilfeVideoKlasse.renderTextureHeight;

            // The plus box gets this entry's ID, name and marker before PlusClick triggers it.
            plusTextBoxExtendedNurPlusMitAnimation.firstTime = false;
            plusTextBoxExtendedNurPlusMitAnimation.uuid = hilfeVideoKlasse.videoID;
            plusTextBoxExtendedNurPlusMitAnimation.namePlusbox = "Hilfe-Video - " + hilfeVideoKlasse.ueberschrift;
            plusTextBoxExtendedNurPlusMitAnimation.marker = hilfeVideoKlasse.marker;

            // Mute is set per entry on the separate audio source.
            audioSource.mute = hilfeVideoKlasse.mute;
            videoPlayer.Play();
            plusTextBoxExtendedNurPlusMitAnimation.PlusClick();
        }

        // Registers a callback that closes the player when its content area is clicked.
        ActivatePlayerClickListner();
    }

    /// <summary>
    /// progressAktiv is cleared first so Update stops writing to the progress bar, then playback
    /// stops and the player and plus box are hidden.
    /// </summary>
    private void PlayerSchliessen()
    {
        progressAktiv = false;
        videoPlayer.Stop();
        videoPlayerContent.style.display = DisplayStyle.None;
        plusTextBoxExtendedNurPlusMitAnimation.gameObject.SetActive(false);
    }

    private void PlayerPausePlay()
    {
        // Switches between play and pause based on the player's isPaused state.
        if (videoPlayer.isPaused)
            videoPlayer.Play();
        else
            videoPlayer.Pause();
    }

    private void ActivatePlayerClickListner()
    {
        VisualElement videElements = root.Q("VideoPlayerContent");
        videElements.RegisterCallback<ClickEvent>(evnt =>
        {
            PlayerSchliessen();
            // Prevent the click event from propagating further up
            evnt.StopPropagation();
        });
    }

    /// <summary>
    /// Searches the array in order, so with duplicate IDs the first match wins. It returns null
    /// when no entry matches.
    /// </summary>
    private HilfeVideoKlasse FindeHilfeVideoKlasseAnhandDerId(string videoId)
    {
        HilfeVideoKlasse gesuchteHilfeVideoKlasse = null;
        foreach (HilfeVideoKlasse hilfeVideoKlasse in hilfeVideoKlasses)
        {
            if (hilfeVideoKlasse.videoID == videoId)
            {
                return hilfeVideoKlasse;
            }
        }

        return gesuchteHilfeVideoKlasse;
    }
}
