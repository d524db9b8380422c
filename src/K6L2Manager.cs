/*
 * Drives an interactive car-chassis demo by pairing UI click handlers with one Animator. The
 * handlers set triggers, bools and layer weights, and FixedUpdate reads the Animator's current
 * state names back each physics step. From those states it derives the car's side position,
 * enables or disables buttons, finishes pending stops and starts engine clips, while a scrolling
 * texture offset on the visible ground mesh fakes forward motion. The int speed level (0–3) and
 * the float seitenstreifenSpeedY move together: handlers change the level and start a coroutine
 * that ramps the scroll speed toward 1, 1.5 or 2. The ground id together with espAktiv selects
 * which Animator layer (1–5) carries full weight, and changing either crossfades from the old
 * layer to the new one. Wheel-setting groups keep a small position field so only the matching
 * from-to trigger fires, and several groups reset each other.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// One instance is expected per scene. Awake looks up K6SideNavigationManager and LanguageManager
/// by type and uses both at once, so both must exist when this component wakes. Every serialized
/// reference below must be assigned, since none of them is null-checked before use.
/// </summary>
public class K6L2Manager : MonoBehaviour
{
    [Header("Animator")]
    public Animator animator;

    [Header("SoundManager")]
    public SoundManager soundManager;

    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("PlayerData")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    /// <summary>
    /// Colour pair for goeFachrachseButton and radversatzwinkelButton. farbeButtonAktiv shows while
    /// the motion is not playing and the button offers the first text; farbeButtonInaktiv shows
    /// while the motion plays and the button offers the return text.
    /// </summary>
    [Header("Farbe Button aktiv/inaktiv")]
    public Color farbeButtonAktiv;
    public Color farbeButtonInaktiv;

    [Header("Hauptmenu")]
    public GameObject augeUntermenuGo;
    public Button startButton;
    public Button stopButton;
    public Button linksButton;
    public Button rechtsButton;
    public Button geschwingkeitsButton;
    public GameObject zweitesUntermenuGesamt;
    public GameObject zweitesUntermenFahrdynamik;
    public GameObject zweitesUntermenuFahrverhalten;
    public GameObject zweitesUntermenuRadstellungen;

    [Header("Hauptmenu Auge")]
    public GameObject fahrwerkInfoPlusContainer;
    public GameObject[] radstellungenPlusContainer;

    [Header("Fahrwerkdynamik")]
    public ItemActiveDeactiveClickNavK6 fahrwerkDynamikAlleNav;
    /// <summary>
    /// Each K6ButtonNavigation pairs a toggle (itemActiveDeactive) with the objects it shows or
    /// hides (objekteDesButtons), and the id passed from the UI is the array index. Element 0 of
    /// each array decides the direction of that group's select-all toggle. radstellungenNav needs
    /// at least seven entries because index 6 is addressed directly.
    /// </summary>
    public K6ButtonNavigation[] fahrwerkDynamikNav;

    [Header("Fahrverhalten")]
    public ItemActiveDeactiveClickNavK6 fahrverhaltenAlleNav;
    /// <summary>
    /// Index 1 of this array gates the plusboxSchraeglaufwinhkelGo logic in FixedUpdate, and index
    /// 4 is mirrored by fahrverhaltenCanvasOffen.
    /// </summary>
    public K6ButtonNavigation[] fahrverhaltenNav;
    /// <summary>
    /// true stands for the positive setting. The Nachlauf handlers fire a transition trigger only
    /// when this value actually changes, and NachlaufReset sets it back to true.
    /// </summary>
    private bool nachlaufPositiv = true;
    /// <summary>
    /// Fallback texts for the two toggle buttons. The localization requests started in Awake
    /// overwrite all four fields once they complete, so until then these literal strings are what a
    /// button receives.
    /// </summary>
    public string goeFachrachseButtonTextAktiv = "Bewegen";
    public string goeFachrachseButtonTextInAktiv = "Ausgangsstellung";
    public string radversatzwinkelButtonTextAktiv = "Bewegen";
    public string radversatzwinkelButtonTextInAktiv = "Ausgangsstellung";

    [Header("Radstellungen")]
    public ItemActiveDeactiveClickNavK6 radstellungenAlleNav;
    public K6ButtonNavigation[] radstellungenNav;

    [Header("Menu Geschwingkeit Icon")]
    public Button geschwingkeitButton;
    /// <summary>
    /// Needs at least three sprites. GeschwindigkeitIconAnpassen shows index 1 for speed 2, index 2
    /// for speed 3 and index 0 for any other value, so speed 0 and speed 1 share one icon.
    /// </summary>
    public Sprite[] geschwindigkeitIcons;

    [Header("Alle Nav Button unter Auge")]
    public ItemActiveDeactive[] augeUntermenuEinzelnButton;
    /// <summary>
    /// Parallel to augeUntermenuEinzelnButton and indexed the same way.
    /// AugeUntermenuPunkteDeaktivieren walks it using the button array's length, so it must be at
    /// least that long. What true means differs per index; see KarosserieTranparenzClick and
    /// FahrwerkClick.
    /// </summary>
    public bool[] augeUntermenuEinzelnAktiv;

    [Header("PlaceHolderFuerRichtigeDrehung")]
    public GameObject placeHolderFuerRichtigeDrehung;

    [Header("Karosserie")]
    public GameObject karosserieOpaq;
    public GameObject karosserieTrans;
    [Header("Auto Material")]
    public Material materialBremslicht;
    public Material materialBremslichtTrans;
    public Material materialHauptScheinwerfer;
    public Material materialHauptScheinwerferTrans;
    public Material materialScheinwerfer;
    public Material materialScheinwerferTrans;
    [Header("Auto Material zum Transparent")]
    public GameObject karosserieInnenGo;
    public GameObject karosserieGo;

    [Header("Seitenstreifen / Untergrunde")]
    // Seitenstreifen
    public GameObject seitestreifenGo;
    public GameObject asphaltGo;
    public GameObject eisGo;
    public GameObject unebenGo;
    /// <summary>
    /// Scroll speed of the ground texture in offset units per second, and the value every
    /// acceleration and brake coroutine ramps. The levels used are 1, 1.5 and 2 for speed 1, 2 and
    /// 3, and 0 when stopped.
    /// </summary>
    public float seitenstreifenSpeedY;
    /// <summary>
    /// Holds the scroll speed while the animator is paused. PauseAnimator writes it and
    /// StartAnimator copies it back.
    /// </summary>
    private float seitenstreifenSpeedYTempPause;
    /// <summary>
    /// Accumulated texture offset shared by all ground meshes. It starts from the side-strip
    /// material's offset read in Start and is never reset, so motion stays continuous across ground
    /// changes.
    /// </summary>
    private float seiteinstreifenCurY;
    /// <summary>
    /// Rate for every ramp between speed levels, in scroll units per second. Example: going from 1
    /// to 1.5 takes about 0.5 / 1.5 ≈ 0.33 s, and from 0 to 1 about 0.67 s.
    /// </summary>
    private float beschleunigungFaktor0Zu1 = 1.5f;
    /// <summary>
    /// Scroll speed saved when ground 4 is chosen while driving. The next UntergrundAendern call
    /// restores it; 0 means nothing is saved.
    /// </summary>
    private float seitenstreifenSpeedYVorWechselZuElchtest;
    /// <summary>
    /// Direction of the speed button at level 2: true steps up to 3, false steps down to 1. It
    /// turns false on leaving 3 and true again on reaching 1, on start or on stop, giving the cycle
    /// 1, 2, 3, 2, 1, 2, 3.
    /// </summary>
    private bool hochschalten = true;

    [Header("Spur")]

    public Color buttonColorGrau;
    public Color buttonColorBlau;
    public Button vorspurButton;
    public Button spurNullButton;
    public Button nachspurButton;

    [Header("Sturz")]
    public Button positiverSturzButton;
    public Button sturzNullButton;
    public Button negativerSturzButton;
    /// <summary>
    /// Current Sturz setting as -1, 0 or 1. The handlers compare it with the requested setting to
    /// pick the from-to trigger name, and they fire nothing when the two match.
    /// </summary>
    private int sturzPos = 0;

    [Header("Lenkrollradius")]
    public Button positiverLenkrollradiusButton;
    public Button lenkrollradiusNullButton;
    public Button negativerLenkrollradiusButton;
    /// <summary>
    /// Same -1/0/1 scheme as sturzPos, used for the Lenkrollradius triggers.
    /// </summary>
    private int lenkrollradiusPos = 0;

    [Header("Nachlauf")]
    public Button positiverNachlaufButton;
    public Button negativerNachlaufButton;

    [Header("Einlenkverhalten")]
    public Button neutralesFahrverhaltenButton;
    public Button untersteuernButton;
    public Button uebersteuernButton;
    public GameObject kontrolleFahrverhaltenDialogboxText;
    public PlusTextBoxExtendedObenStandardHide fahrverhaltenCanvas;
    public GameObject plusboxSchraeglaufwinhkelGo;
    /// <summary>
    /// Mirrors whether fahrverhaltenNav[4] was last switched on through FahrverhaltenKlick. The
    /// steering handlers call HiddeText on fahrverhaltenCanvas only while this is true.
    /// </summary>
    private bool fahrverhaltenCanvasOffen = false;

    [Header("Geometrische Fahrachse")]
    public Button goeFachrachseButton;
    /// <summary>
    /// true after the Geometrische_Fahrachse motion was triggered and before it was returned or
    /// reset; decides what the next button click does.
    /// </summary>
    private bool goeFahrachseAktiv = false;

    [Header("Radversatzwinkel")]
    public Button radversatzwinkelButton;
    /// <summary>
    /// true after the Radversatzwinkel motion was triggered and before it was returned or reset;
    /// decides what the next button click does.
    /// </summary>
    private bool radversatzwinkelAktiv = false;

    [Header("Stoßdämpfer")]
    public GameObject[] stossdaempferGos;

    [Header("Navigation im Fussbereich")]
    public Button untergrundMainButton;

    public GameObject untergrundUnterkategorieGo;
    public Button asphaltButton;
    public Button unebenButton;
    public Button eisButton;
    public Button elchtestButton;
    public Button nurSeitenstreifenButton;
    public Sprite asphaltIcon;
    public Sprite unebenIcon;
    public Sprite eisIcon;
    public Sprite elchtestIcon;
    public Sprite nurSeitenstreifenIcon;

    [Header("Play/Pause im Fussbereich")]
    public Button playPauseButton;
    public Sprite imagePlay;
    public Sprite imagePause;
    private bool pauseButtonStatus = false;

    [Header("ESP Button")]
    public Button espButton;
    public Sprite imageEspAktiv;
    public Sprite imageEspInaktiv;
    public GameObject espWarningPopup;

    // Andere Variablen/Booleans
    private bool espAktiv;
    /// <summary>
    /// true from the start click until the stop click. It gates steering, speed changes and the
    /// play/pause button. AutoAusmachen leaves it alone because it is already false by then.
    /// </summary>
    private bool autoFaehrt;
    /// <summary>
    /// Speed level 0 to 3, which is 0 before start and after stop. It selects the icon, the
    /// Einlenkverhalten highlight and which ramp each handler starts.
    /// </summary>
    private int speed;
    private int spurStatus;
    /// <summary>
    /// Side position recomputed every FixedUpdate from the layer-1 state name: -1 left, 1 right, 0
    /// otherwise.
    /// </summary>
    public int posAuto;
    /// <summary>
    /// Ground id: 0 nurSeitenstreifen, 1 asphalt, 2 eis, 3 uneben and 4 elchtest, which reuses the
    /// asphalt mesh. Together with espAktiv it selects the animator layer; see
    /// AktivenAnimatorLayerFinden.
    /// </summary>
    private int untergrund;
    /// <summary>
    /// The ground id before the latest UntergrundAendern call. LetzenAktivenAnimatorLayerFinden
    /// uses it to work out which layer to fade out.
    /// </summary>
    private int untergrundLetzte;
    /// <summary>
    /// Set by StopClick and consumed once by FixedUpdate when the animator reaches its brake state.
    /// This defers the scroll ramp-down and the stop sounds until the brake animation actually
    /// plays.
    /// </summary>
    private bool stopWurdeGeklickt = false;
    private int speedVorStop;
    /// <summary>
    /// Speed level saved when ground 4 is chosen while driving; 0 means nothing to restore.
    /// </summary>
    private int speedVorWechselZuElchtest;
    /// <summary>
    /// At most one of these is true, and both false means the Spur zero setting. They let the Spur
    /// handlers skip the trigger when the chosen setting is already shown.
    /// </summary>
    private bool vorspurAktiv, nachspurAktiv;

    [Header("Plusboxen Kontrolle")]
    public GameObject[] pluspunkteGo;
    public GameObject kontrollObjektTimelinePlusboxenStart;
    public GameObject budgetGo;
    public GameObject letzteDialogboxGo;
    /// <summary>
    /// Latch so Update schedules the timeline invoke only once, even though the plusbox check keeps
    /// returning true every frame afterwards.
    /// </summary>
    private bool plusboxClickAlleBool = false;

    // SoundKontrolle
    private bool soundPorscheAn;
    /// <summary>
    /// Latch flags, one per engine clip. FixedUpdate plays a clip only while its flag is false and
    /// then sets the flag, so a clip starts once per matching state. AlleSoundsKontrolleAufFalse
    /// clears them whenever speed, ground, ESP or start/stop changes, which lets the next matching
    /// state start a clip again.
    /// </summary>
    private bool soundPorscheErsterGang;
    private bool soundPorscheZweiterGang;
    private bool soundPorscheDritterGang;
    private bool soundPorscheDriften;
    private bool soundPorscheAus;

    //RuntimeClass
    private K6SideNavigationManager k6SideNavigationManager;

    //LanguageManager
    private LanguageManager languageManager;

    private void Awake()
    {
        // Both lookups are used later in this same method, so they must resolve. FindObjectOfType
        // returns null when no such object is found.
        k6SideNavigationManager = FindObjectOfType<K6SideNavigationManager>();
        languageManager = FindFirstObjectByType<LanguageManager>();

        placeHolderFuerRichtigeDrehung.SetActive(false);

        augeUntermenuGo.SetActive(false);
        // Every eye sub-item is switched off first, then items 0 and 1 are switched back on below.
        // That leaves item 2 (Fahrwerk) off, together with its hidden container.
        AugeUntermenuPunkteDeaktivieren();

        //Controller 
        ButtonTransAktiv(startButton, true);
        ButtonTransAktiv(stopButton, false);
        k6SideNavigationManager.StopButtonAktivierenDeaktivieren(false);

        // Mir scripts für 3D Model controll
        GeschwindigkeitIconAnpassen(0);
        // The opaque body is shown to match augeUntermenuEinzelnAktiv[0] being set true below; for
        // index 0, true means the opaque view is on screen.
        KarosserieTranparenzDeaktivieren();
        augeUntermenuEinzelnButton[0].Activate();
        augeUntermenuEinzelnButton[1].Activate();
        augeUntermenuEinzelnAktiv[0] = true;
        augeUntermenuEinzelnAktiv[1] = true;
        FahrwerkDeaktivieren();
        // All three Spur buttons go grey and then the zero button blue, which matches vorspurAktiv
        // and nachspurAktiv both starting false.
        ButtonsSpurDeaktivieren();
        spurNullButton.GetComponent<Image>().color = buttonColorBlau;

        // Trace: untergrund is still 0 here, so UntergrundDatenAendern stores untergrundLetzte = 0
        // and sets untergrund = 1. With espAktiv false the previous layer works out to 1, which
        // equals the target layer 1, so no crossfade starts.
        UntergrundAendern(1);

        // Fussbereich
        EspDeaktivieren();

        AlleUnterMenuesAusblenden();

        // All three nav groups start switched off. Element 6 of radstellungenNav, the reset entry
        // whose button StartClick re-enables, is kept off and not clickable until then.
        NavigationAlleElementeZustandAendern(fahrwerkDynamikNav, false, fahrwerkDynamikAlleNav);
        NavigationAlleElementeZustandAendern(fahrverhaltenNav, false, fahrverhaltenAlleNav);
        NavigationAlleElementeZustandAendern(radstellungenNav, false, radstellungenAlleNav);
        NavigationElementeZustandAendern(radstellungenNav, 6, false);
        radstellungenNav[6].itemActiveDeactive.GetComponentInChildren<Button>().interactable = false;

        // The lookup is asynchronous, and the Completed handlers only assign the fields. A button
        // keeps whatever text it shows until a later Geom or Radversatzwinkel call writes these
        // fields to it. Both buttons share the same two localized strings.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Bewegen")
        .Completed += result => { goeFachrachseButtonTextAktiv = result.Result; radversatzwinkelButtonTextAktiv = result.Result; };

        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Ausgangsstellung")
        .Completed += result => { goeFachrachseButtonTextInAktiv = result.Result; radversatzwinkelButtonTextInAktiv = result.Result; };        
    }

    // Start is called before the first frame update
    void Start()
    {
        // Starts the offset accumulator at the side-strip material's current offset, so the first
        // FixedUpdate continues from there instead of jumping. All head, main and brake light
        // materials then begin without emission; StartClick lights head and main lights, and the
        // brake light is lit only while braking.
        seiteinstreifenCurY = seitestreifenGo.GetComponent<Renderer>().material.mainTextureOffset.y;        

        // Light Material
        materialScheinwerfer.DisableKeyword("_EMISSION");
        materialScheinwerferTrans.DisableKeyword("_EMISSION");
        materialHauptScheinwerfer.DisableKeyword("_EMISSION");
        materialHauptScheinwerferTrans.DisableKeyword("_EMISSION");
        materialBremslicht.DisableKeyword("_EMISSION");
        materialBremslichtTrans.DisableKeyword("_EMISSION");
    }   

    // Update is called once per frame
    void Update()
    {
        // Every frame, once all plusboxes report firstTime and the timeline control object is
        // active in the hierarchy, V_StartTimeline is scheduled 5 s later. If the control object
        // is inactive, nothing is scheduled and the check repeats next frame.
        if(CheckAllPlusboxenClicked(pluspunkteGo) && plusboxClickAlleBool == false)
        {
            if(kontrollObjektTimelinePlusboxenStart.activeInHierarchy == true)
            {
                // Invoke finds the method by its name string, so renaming
                // AllePlusboxenWurdenAngeklickt silently breaks this call.
                Invoke("AllePlusboxenWurdenAngeklickt", 5.0f);
                plusboxClickAlleBool = true;
            }            
        }
    }

    /// <summary>
    /// Returns true only when every element carries a PlusTextBoxExtendedObenStandardHide whose
    /// firstTime is true, stopping with false at the first element where it is false. An empty
    /// array yields true, and an element without the component throws a NullReferenceException.
    /// </summary>
    bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool allPlusboxenGeklick = true;

        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i].GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime == false)
            {
                return false;
            }
        }
        return allPlusboxenGeklick;
    }

    void AllePlusboxenWurdenAngeklickt()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }

    /// <summary>
    /// Hides the budget object and continues the timeline through gameManagerModuleExtended.
    /// </summary>
    public void BudgetSchliessen()
    {
        budgetGo.SetActive(false);
        gameManagerModuleExtended.V_StartTimeline();
    }

    public void LetzteDialogboxSchliessen()
    {
        letzteDialogboxGo.SetActive(false);
    }

    /// <summary>
    /// The order of steps matters here. It scrolls the ground, derives posAuto from layer 1, sets
    /// button states, lets the ground-4 rule override them, completes a pending stop and finally
    /// starts engine clips. Inside FixedUpdate, Time.deltaTime returns the fixed step length.
    /// </summary>
    void FixedUpdate()
    {
        // PlayPause Aktivieren, wenn der Wagen fährt
        if (autoFaehrt == true)
        {
            // The play/pause button exists only while driving. StopClick clears autoFaehrt, so the
            // button disappears on the next step.
            playPauseButton.gameObject.SetActive(true);
        }
        else
        {
            playPauseButton.gameObject.SetActive(false);
        }


        // Seitenstreifen verschieben
        seiteinstreifenCurY += Time.deltaTime * seitenstreifenSpeedY;
        // Only the visible ground's material receives the shared offset, and ground 4 writes to
        // the asphalt mesh. Example: at scroll speed 1.5 and a 0.02 s physics step, the offset
        // grows by 0.03 per step.
        if (untergrund == 0)
        {
            seitestreifenGo.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, seiteinstreifenCurY);
        }
        else if (untergrund == 1 || untergrund == 4)
        {
            asphaltGo.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, seiteinstreifenCurY);
        }
        else if (untergrund == 2)
        {
            eisGo.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, seiteinstreifenCurY);
        }
        else if (untergrund == 3)
        {
            unebenGo.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, seiteinstreifenCurY);
        }

        // Fahrverhalten Dialogbox aktivieren / deaktivieren
        if (speed > 0 && untergrund != 4)
        {
            // The Fahrverhalten canvas appears only while the level is above 0, and never on
            // ground 4.
            fahrverhaltenCanvas.gameObject.SetActive(true);
        }
        else
        {
            fahrverhaltenCanvas.gameObject.SetActive(false);
        }

        // Only while Fahrverhalten item 1 is on does the plusbox follow posAuto, being visible
        // when the car is off-centre. When the item is off, the plusbox keeps whatever state it
        // had.
        if (fahrverhaltenNav[1].itemActiveDeactive.aktiv)
        {
            if (posAuto != 0)
            {
                plusboxSchraeglaufwinhkelGo.SetActive(true);
            }
            else
            {
                plusboxSchraeglaufwinhkelGo.SetActive(false);
            }
        }

        // Auto positionieren
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("03_01_Auto_lenks_links") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_02_Auto_faehrt_links_gruen") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_03_Auto_li_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_04_Auto_faehr_li_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_07_Auto_li_auf_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_05_Auto_beginnt_driften_li") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_06_Autor_rot_li") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_li_rot_mitESP") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_li_rot_mitESP 0") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_li_rot_mitESP 1"))
        {
            // Layer 1 is in one of the listed left-side states, which cover steering in, driving,
            // drifting and the uneven-ground ESP variants. Only layer 1 is inspected, whichever
            // layer carries the weight.
            posAuto = -1;
        }
        else if (animator.GetCurrentAnimatorStateInfo(1).IsName("04_01_Auto_lenkt_rechts") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_02_Auto_faehrt_re_gruen") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_03_Auto_re_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_04_Auto_faehrt_re_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_07_Auto_re_auf_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_05_Auto_beginnt_driften_re") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_06_Auto_rot_re") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_re_rot_mitESP") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_re_rot_mitESP 0") || animator.GetCurrentAnimatorStateInfo(1).IsName("09_03_Uneben_re_rot_mitESP 1"))
        {
            // Mirror case for the right-side states.
            posAuto = 1;
        }
        else
        {
            posAuto = 0;
        }

        // Buttonlogik in den Navbars
        if (!animator.GetCurrentAnimatorStateInfo(1).IsName("00_Auto_Startet") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("03_01_Auto_lenks_links") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("04_01_Auto_lenkt_rechts") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("03_03_Auto_li_gelb") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("04_03_Auto_re_gelb") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("03_05_Auto_beginnt_driften_li") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("04_05_Auto_beginnt_driften_re") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("03_07_Auto_li_auf_gelb") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("04_07_Auto_re_auf_gelb") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("03_07_Auto_li_auf_gelb 0") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("04_07_Auto_re_auf_gelb 0") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("01_Auto_Beschleunigt"))
        {
            // Geschwindigkeitsbutton
            if (autoFaehrt == true && untergrund != 4)
            {
                // This branch runs only when layer 1 is in none of the listed start, acceleration
                // and steering-transition states, so controls unlock once the animation settles.
                // The speed button is enabled only while driving on a ground other than 4.
                geschwingkeitsButton.interactable = true;
            }

            // ESP Button
            espButton.interactable = true;

            // Untergrund Button
            untergrundMainButton.interactable = true;

            // LinksButton und RechtsButton
            if (posAuto == -1)
            {
                // Steering toward the side the car already occupies is blocked: at -1 only right
                // is allowed, at 1 only left, and at 0 both. The side navigation manager mirrors
                // each choice.
                linksButton.interactable = false;
                rechtsButton.interactable = true;
                k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(false);
                k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(true);
            }
            else if (posAuto == 1)
            {
                linksButton.interactable = true;
                rechtsButton.interactable = false;
                k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(true);
                k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(false);
            }
            else if (posAuto == 0)
            {
                linksButton.interactable = true;
                rechtsButton.interactable = true;
                k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(true);
                k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(true);
            }

            // Einlenkverhalten Buttons
            ButtonsEigenlenkverhaltenGrau();
            // The highlighted Einlenkverhalten button follows the level: 1 neutral, 2
            // untersteuern, 3 uebersteuern. Only neighbouring choices are clickable; for example,
            // at speed 1 neutral and untersteuern are enabled and uebersteuern is disabled. At
            // speed 0 all three stay grey.
            if (speed == 1)
            {
                neutralesFahrverhaltenButton.GetComponent<Image>().color = buttonColorBlau;

                neutralesFahrverhaltenButton.interactable = true;
                untersteuernButton.interactable = true;
                uebersteuernButton.interactable = false;
            }
            else if (speed == 2)
            {
                untersteuernButton.GetComponent<Image>().color = buttonColorBlau;

                neutralesFahrverhaltenButton.interactable = true;
                untersteuernButton.interactable = true;
                uebersteuernButton.interactable = true;
            }
            else if (speed == 3)
            {
                uebersteuernButton.GetComponent<Image>().color = buttonColorBlau;

                neutralesFahrverhaltenButton.interactable = false;
                untersteuernButton.interactable = true;
                uebersteuernButton.interactable = true;
            }
        }
        else
        {
            // Geschwindigkeitsbutton
            geschwingkeitsButton.interactable = false;

            // ESP Button
            espButton.interactable = false;

            // Untergrund Button
            untergrundMainButton.interactable = false;

            // LinksButton und RechtsButton
            linksButton.interactable = false;
            rechtsButton.interactable = false;
            k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(false);
            k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(false);

            // Einlenkverhalten Buttons
            if (neutralesFahrverhaltenButton.interactable || untersteuernButton.interactable || uebersteuernButton.interactable)
            {
                // During a transition every control above is locked. The three Einlenkverhalten
                // buttons are written only when at least one is still interactable.
                neutralesFahrverhaltenButton.interactable = false;
                untersteuernButton.interactable = false;
                uebersteuernButton.interactable = false;
            }
        }

        // This runs after both branches, so a stopped car never offers Einlenkverhalten choices,
        // even when the animation has settled.
        if (speed == 0)
        {
            neutralesFahrverhaltenButton.interactable = false;
            untersteuernButton.interactable = false;
            uebersteuernButton.interactable = false;
        }

        // Elchtest
        if (speed > 0 && untergrund == 4)
        {
            // On ground 4 while moving, stossdaempferGos are hidden and steering and the speed
            // button are locked. Because this runs after the button logic, it overrides whatever
            // that logic enabled in the same step.
            GoAktivierenDeaktivieren(stossdaempferGos, false);

            linksButton.interactable = false;
            rechtsButton.interactable = false;
            k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(false);
            k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(false);

            geschwingkeitsButton.interactable = false;
        }
        else
        {
            GoAktivierenDeaktivieren(stossdaempferGos, true);
        }

        // Auto Stoppen und Brems Licht anmachen
        if (untergrund == 4)
        {
            // On ground 4 the brake state is looked for on layer 5, the layer that ground uses.
            if (stopWurdeGeklickt)
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("11_02_Elchtest_bremsen_ESP") || animator.GetCurrentAnimatorStateInfo(5).IsName("11_02_Elchtest_bremsen_ohneESP"))
                {
                    // Brake lights turn on and are switched off again 4.5 s later through
                    // BremslichtDeaktivieren.
                    materialBremslicht.EnableKeyword("_EMISSION");
                    materialBremslichtTrans.EnableKeyword("_EMISSION");
                    Invoke("BremslichtDeaktivieren", 4.5f);

                    // Both ESP cases ramp the scroll down at 0.55 per second, which takes about
                    // 2.7 s from the 1.5 that ground 4 sets. They differ only in AutoAusmachen
                    // running 6 s later without ESP and 5 s later with it.
                    if (!espAktiv)
                    {
                        StartCoroutine(CoroutineBeschleunigungBremsen(0.55f, 0));
                        stopWurdeGeklickt = false;
                        AlleSoundsStoppen();
                        soundManager.PlaySound("Porsche_Vollbremsung");
                        soundManager.PlaySound("Porsche_Erster_Gang");
                        Invoke("AutoAusmachen", 6.0f);
                    }
                    else
                    {
                        StartCoroutine(CoroutineBeschleunigungBremsen(0.55f, 0));
                        stopWurdeGeklickt = false;
                        AlleSoundsStoppen();
                        soundManager.PlaySound("Porsche_Vollbremsung");
                        soundManager.PlaySound("Porsche_Erster_Gang");
                        Invoke("AutoAusmachen", 5.0f);
                    }
                }
            }
        }
        else
        {
            if (stopWurdeGeklickt)
            {
                // On other grounds the brake state is on layer 1. Using the current scroll speed
                // as the rate makes the stop take about one second from any level; for example,
                // from 2 the rate is 2 per second.
                if (animator.GetCurrentAnimatorStateInfo(1).IsName("05_Bremsvorgang"))
                {
                    // Ground 3 brakes more slowly. At scroll speed 2 the rate is 1.5, so the stop
                    // takes about 1.33 s; at speed 1 the rate is 0.5, so it takes 2 s.
                    if (untergrund == 3)
                    {
                        StartCoroutine(CoroutineBeschleunigungBremsen(seitenstreifenSpeedY - 0.5f, 0));
                    }
                    else
                    {
                        StartCoroutine(CoroutineBeschleunigungBremsen(seitenstreifenSpeedY, 0));
                    }

                    // Clearing the flag makes the ramp, the clips and the shutdown start once per
                    // stop. AutoAusmachen follows 5 s later.
                    stopWurdeGeklickt = false;
                    AlleSoundsStoppen();
                    soundManager.PlaySound("Porsche_Vollbremsung");
                    soundManager.PlaySound("Porsche_Erster_Gang");
                    Invoke("AutoAusmachen", 5.0f);
                }
            }
        }

        // SoundKontrolle
        if (!soundPorscheAn)
        {
            // The start clip plays once when layer 1 enters 00_Auto_Startet; StartClick clears the
            // latch beforehand.
            if (animator.GetCurrentAnimatorStateInfo(1).IsName("00_Auto_Startet"))
            {
                AlleSoundsStoppen();
                soundManager.PlaySound("Porsche_An");
                soundPorscheAn = true;
            }
        }
        if(untergrund == 4)
        {
            // On ground 4 only the second-gear clip is used, and it plays when layer 5 is in
            // 11_01_Elchtest.
            if (!soundPorscheZweiterGang)
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("11_01_Elchtest"))
                {
                    AlleSoundsStoppen();
                    soundManager.PlaySound("Porsche_Zweiter_Gang");
                    soundPorscheZweiterGang = true;
                }
            }
        }
        else
        {
            // Other grounds map layer-1 states to clips. Acceleration, straight level 1 and the
            // green steering states give the first gear, the yellow states and straight level 2
            // give the second, and the level-3 states give the third. Each start stops all other
            // clips first, so the latest match wins.
            if (!soundPorscheErsterGang)
            {
                if (animator.GetCurrentAnimatorStateInfo(1).IsName("01_Auto_Beschleunigt") || animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus1") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_01_Auto_lenks_links") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_02_Auto_faehrt_links_gruen") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_01_Auto_lenkt_rechts") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_02_Auto_faehrt_re_gruen"))
                {
                    AlleSoundsStoppen();
                    soundManager.PlaySound("Porsche_Erster_Gang");
                    soundPorscheErsterGang = true;
                }
            }
            if (!soundPorscheZweiterGang)
            {
                if (animator.GetCurrentAnimatorStateInfo(1).IsName("03_03_Auto_li_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_04_Auto_faehr_li_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_07_Auto_li_auf_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus2") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_03_Auto_re_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_04_Auto_faehrt_re_gelb") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_07_Auto_re_auf_gelb"))
                {
                    AlleSoundsStoppen();
                    soundManager.PlaySound("Porsche_Zweiter_Gang");
                    soundPorscheZweiterGang = true;
                }
            }
            // The third-gear check also looks at layer 2, which carries the ESP variants of
            // grounds 0 and 1.
            if (!soundPorscheDritterGang)
            {
                if (animator.GetCurrentAnimatorStateInfo(1).IsName("03_07_Auto_li_auf_gelb 0") || animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus3") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_07_Auto_re_auf_gelb 0") || animator.GetCurrentAnimatorStateInfo(2).IsName("09_01_02_Asphalt_li_rot_mitESP 0") || animator.GetCurrentAnimatorStateInfo(2).IsName("02_Auto_faehrt_geradeaus3") || animator.GetCurrentAnimatorStateInfo(2).IsName("09_01_02_Asphalt_re_rot_mitESP 0"))
                {
                    AlleSoundsStoppen();
                    soundManager.StopSound("Porsche_Driften");
                    soundManager.PlaySound("Porsche_Dritter_Gang");
                    soundPorscheDritterGang = true;
                }
            }
            // The drift clip plays on top of the running clip without stopping others, and only
            // without ESP. With ESP the latch stays false, so the check repeats every step. The
            // steering handlers clear this latch so each new steering can drift again.
            if (!soundPorscheDriften)
            {
                if (animator.GetCurrentAnimatorStateInfo(1).IsName("03_05_Auto_beginnt_driften_li") || animator.GetCurrentAnimatorStateInfo(1).IsName("03_06_Autor_rot_li") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_05_Auto_beginnt_driften_re") || animator.GetCurrentAnimatorStateInfo(1).IsName("04_06_Auto_rot_re"))
                {
                    if (!espAktiv)
                    {
                        soundManager.PlaySound("Porsche_Driften");
                        soundPorscheDriften = true;
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Stops every engine clip by name. The latches keep their values, so nothing restarts until
    /// AlleSoundsKontrolleAufFalse clears them.
    /// </summary>
    private void AlleSoundsStoppen()
    {
        soundManager.StopSound("Porsche_An");
        soundManager.StopSound("Porsche_Erster_Gang");
        soundManager.StopSound("Porsche_Zweiter_Gang");
        soundManager.StopSound("Porsche_Dritter_Gang");
        soundManager.StopSound("Porsche_Driften");
        soundManager.StopSound("Porsche_Vollbremsung");
        soundManager.StopSound("Porsche_Aus");
    }

    private void AlleSoundsKontrolleAufFalse()
    {
        soundPorscheAn = false;
        soundPorscheErsterGang = false;
        soundPorscheZweiterGang = false;
        soundPorscheDritterGang = false;
        soundPorscheDriften = false;
        soundPorscheAus = false;
    }

    /// <summary>
    /// Runs by Invoke 5 or 6 s after the brake state is reached. It restores the start/stop look on
    /// both navigations and darkens head and main lights; the brake light has its own 4.5 s timer.
    /// </summary>
    private void AutoAusmachen()
    {
        AlleSoundsStoppen();
        ButtonTransAktiv(startButton, true);
        ButtonTransAktiv(stopButton, false);
        k6SideNavigationManager.StartButtonAktivierenDeaktivieren(true);
        k6SideNavigationManager.StopButtonAktivierenDeaktivieren(false);

        // Light Material
        materialScheinwerfer.DisableKeyword("_EMISSION");
        materialScheinwerferTrans.DisableKeyword("_EMISSION");
        materialHauptScheinwerfer.DisableKeyword("_EMISSION");
        materialHauptScheinwerferTrans.DisableKeyword("_EMISSION");
    }

    /// <summary>
    /// Toggles the eye submenu after closing the second-level menus and the ground submenu, so at
    /// most one of these menus is open.
    /// </summary>
    public void AugeClick()
    {
        AlleUnterMenuesAusblenden();

        untergrundUnterkategorieGo.SetActive(false);

        if (augeUntermenuGo.activeInHierarchy)
        {
            augeUntermenuGo.SetActive(false);
        }
        else
        {
            augeUntermenuGo.SetActive(true);
        }
    }

    /// <summary>
    /// The action runs before EinzelnenAugePunktAktivierenDeaktivieren flips the flag, so each
    /// action reads the flag's old value. Any other valid index only flips the marker and flag of
    /// that index.
    /// </summary>
    public void AugeAktivierenDeaktivieren(int id)
    {
        if (id == 0)
        {
            KarosserieTranparenzClick();
            AlleUnterMenuesAusblenden();
        }
        else if (id == 1)
        {
            RaederTranparenzClick();
            AlleUnterMenuesAusblenden();
        }
        else if (id == 2)
        {
            FahrwerkClick();
            AlleUnterMenuesAusblenden();
        }
        EinzelnenAugePunktAktivierenDeaktivieren(id);
    }

    private void AlleUnterMenuesAusblenden()
    {
        zweitesUntermenuGesamt.SetActive(false);
        zweitesUntermenFahrdynamik.SetActive(false);
        zweitesUntermenuFahrverhalten.SetActive(false);
        zweitesUntermenuRadstellungen.SetActive(false);
    }

    /// <summary>
    /// Shows the common container plus one child: 0 Fahrdynamik, 1 Fahrverhalten, 2 Radstellungen.
    /// Any other id leaves only the container itself visible.
    /// </summary>
    public void EinzelnesUnterMenuEinblenden(int id)
    {
        AlleUnterMenuesAusblenden();
        zweitesUntermenuGesamt.SetActive(true);
        if (id == 0)
        {
            zweitesUntermenFahrdynamik.SetActive(true);
        }
        else if (id == 1)
        {
            zweitesUntermenuFahrverhalten.SetActive(true);
        }
        else if (id == 2)
        {
            zweitesUntermenuRadstellungen.SetActive(true);
        }
    }

    /// <summary>
    /// Flips the marker and the stored flag together, so the two never disagree.
    /// </summary>
    private void EinzelnenAugePunktAktivierenDeaktivieren(int id)
    {
        if (augeUntermenuEinzelnAktiv[id])
        {
            augeUntermenuEinzelnButton[id].Deactivate();
            augeUntermenuEinzelnAktiv[id] = false;
        }
        else
        {
            augeUntermenuEinzelnButton[id].Activate();
            augeUntermenuEinzelnAktiv[id] = true;
        }
    }

    private void AugeUntermenuPunkteDeaktivieren()
    {
        for (int i = 0; i < augeUntermenuEinzelnButton.Length; i++)
        {
            augeUntermenuEinzelnButton[i].Deactivate();
            augeUntermenuEinzelnAktiv[i] = false;
        }
    }


    /// <summary>
    /// Runs fully even while driving: wheel-setting motions reset, the animator unpauses, stop
    /// bools and sound latches clear and sounds unmute every time. Only when the car is not driving
    /// does it fire the start trigger, set level 1, light the lamps and schedule the scroll ramp.
    /// </summary>
    public void StartClick()
    {
        // Alle Bewegungen auf default
        IndividuelleBewegungenReseten();

        // Untergrund Unterkategorien im Fussbereich schliessen
        untergrundUnterkategorieGo.SetActive(false);

        // Animator auf normal starten, falls er auf 0 steht
        animator.speed = 1;
        // The pause icon shows because the animator now runs. The true argument lets
        // GetComponentInChildren find an Image on an inactive object, which matters because the
        // play/pause button is hidden while not driving.
        playPauseButton.gameObject.GetComponentInChildren<Image>(true).sprite = imagePause;

        //Aktiviert den Reset Button
        radstellungenNav[6].itemActiveDeactive.GetComponentInChildren<Button>().interactable = true;

        // Clears both stop bools that StopClick sets, so the next stop starts from false.
        AlleAnimatorEinstellungenAufDefault();
        AlleSoundsKontrolleAufFalse();
        soundManager.AlleSoundsUnMute();

        augeUntermenuGo.SetActive(false);

        // A second start click while driving only repeats the resets above.
        if (autoFaehrt == false)
        {
            ButtonTransAktiv(startButton, false);
            ButtonTransAktiv(stopButton, true);
            k6SideNavigationManager.StartButtonAktivierenDeaktivieren(false);
            k6SideNavigationManager.StopButtonAktivierenDeaktivieren(true);
            animator.SetTrigger("Auto_Startet");

            speed = 1;
            hochschalten = true;
            autoFaehrt = true;
            // The scroll ramp to 1 begins 1.6 s after the start trigger, through Invoke by name.
            Invoke("AutoStartBeschleunigung", 1.6f);

            // Light Material
            materialScheinwerfer.EnableKeyword("_EMISSION");
            materialScheinwerferTrans.EnableKeyword("_EMISSION");
            materialHauptScheinwerfer.EnableKeyword("_EMISSION");
            materialHauptScheinwerferTrans.EnableKeyword("_EMISSION");
            materialBremslicht.DisableKeyword("_EMISSION");
            materialBremslichtTrans.DisableKeyword("_EMISSION");

            // Spurstellung auf Null zurücksetzen, damit das Auto geradeaus fährt.
            animator.SetTrigger("Spur_Reset");

            // Radstellungen Buttons ausschalten
            RadstellungBeiAutostartDeaktivieren();
        }
    }

    private void AutoStartBeschleunigung()
    {
        StartCoroutine(CoroutineBeschleunigung0Zu1());
    }

    /// <summary>
    /// Raises the scroll speed by 1.5 per second, one step per frame, until it is at least 1. The
    /// result is not clamped, so it may end slightly above 1. Example: at 60 frames per second each
    /// frame adds 0.025, about 40 frames from 0.
    /// </summary>
    public IEnumerator CoroutineBeschleunigung0Zu1()
    {
        while (seitenstreifenSpeedY < 1)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Returns every wheel-setting group to neutral and fires each group's reset trigger. The Geom
    /// and Radversatzwinkel resets also hide their buttons, which stay hidden until
    /// IndividuelleBewegungenAktivieren shows them again on stop.
    /// </summary>
    private void IndividuelleBewegungenReseten()
    {
        GeomFahrachseReset();
        RadversatzwinkelReset();
        VorspurNachspurReset();
        SturzReset();
        LenkrollradiusReset();
        NachlaufReset();                     
    }

    private void IndividuelleBewegungenAktivieren()
    {
        GeomFahrachseWiederAktivieren();
        RadversatzwinkelWiederAktivieren();
    }

    /// <summary>
    /// Closes all menus, re-arms the drift latch and steers only while driving. If Fahrverhalten
    /// item 4 is on and the canvas text is hidden, HiddeText is called on the canvas.
    /// </summary>
    public void LenkradLinksClick()
    {
        AlleUnterMenuesAusblenden();
        untergrundUnterkategorieGo.SetActive(false);
        augeUntermenuGo.SetActive(false);
        soundPorscheDriften = false;
        if (autoFaehrt)
        {
            animator.SetTrigger("Auto_Links");
            if (fahrverhaltenCanvasOffen && fahrverhaltenCanvas.textHidden)
            {
                fahrverhaltenCanvas.HiddeText();
            }
        }
    }

    public void LenkradRechtsClick()
    {
        AlleUnterMenuesAusblenden();
        augeUntermenuGo.SetActive(false);
        untergrundUnterkategorieGo.SetActive(false);
        soundPorscheDriften = false;
        if (autoFaehrt)
        {
            animator.SetTrigger("Auto_Rechts");
            if (fahrverhaltenCanvasOffen && fahrverhaltenCanvas.textHidden)
            {
                fahrverhaltenCanvas.HiddeText();
            }
        }
    }


    /// <summary>
    /// A paused animator resumes first, so the stop parameters act and the saved scroll speed
    /// returns. Here only flags, level 0 and animator parameters are set; the scroll ramp-down
    /// happens later in FixedUpdate once the brake state plays. Radstellung buttons become
    /// clickable again.
    /// </summary>
    public void StopClick()
    {
        if(animator.speed == 0)
        {
            StartAnimator();
        }

        IndividuelleBewegungenAktivieren();

        AlleUnterMenuesAusblenden();

        untergrundUnterkategorieGo.SetActive(false);

        playPauseButton.gameObject.GetComponentInChildren<Image>().sprite = imagePlay;
        AlleSoundsKontrolleAufFalse();

        augeUntermenuGo.SetActive(false);

        if (autoFaehrt == true)
        {
            stopWurdeGeklickt = true;
            // speedVorStop keeps the last level. speed drops to 0 at once and the icon shows index
            // 0, and hochschalten returns to true so the next run cycles upward.
            speedVorStop = speed;
            speed = 0;
            hochschalten = true;
            GeschwindigkeitIconAnpassen(1);

            autoFaehrt = false;
            if (animator.speed > 0)
            {
                // Ground 4 picks the ESP or non-ESP stop bool before firing Auto_Stoppen. Other
                // grounds fire the trigger, set Auto_Stoppen_Elchtest and light the brake lights
                // at once.
                if(untergrund == 4)
                {
                    if(espAktiv)
                    {
                        animator.SetBool("Auto_Stoppen_Elchtest_Esp", true);
                    }
                    else
                    {
                        animator.SetBool("Auto_Stoppen_Elchtest", true);
                    }
                    animator.SetTrigger("Auto_Stoppen");                    
                }
                else
                {
                    animator.SetTrigger("Auto_Stoppen");
                    animator.SetBool("Auto_Stoppen_Elchtest", true);
                    materialBremslicht.EnableKeyword("_EMISSION");
                    materialBremslichtTrans.EnableKeyword("_EMISSION");
                    Invoke("BremslichtDeaktivieren", 4.5f);
                }
            }

            else
            {
                // With a paused animator the scroll simply stops without a ramp.
                seitenstreifenSpeedY = 0;            
            }

            // Radstellungen Buttons wieder einschalten
            RadstellungBeiAutostopAktivieren();
        }
        // On every stop click, driving or not, Radstellungen element 6 is switched off and its
        // button made non-clickable.
        NavigationElementeZustandAendern(radstellungenNav, 6, false);
        radstellungenNav[6].itemActiveDeactive.GetComponentInChildren<Button>().interactable = false;
    }

    /// <summary>
    /// Waits verzoegerungZeit seconds, then lowers the scroll speed by beschleunigungFaktor per
    /// second each frame and finally sets exactly 0. The rate must be positive for the loop to end.
    /// Example: from 1.5 at 0.55 per second takes about 2.7 s.
    /// </summary>
    public IEnumerator CoroutineBeschleunigungBremsen(float beschleunigungFaktor, float verzoegerungZeit = 0)
    {
        yield return new WaitForSeconds(verzoegerungZeit);
        while (seitenstreifenSpeedY > 0)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor;
            yield return null;
        }
        seitenstreifenSpeedY = 0;
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Invoked by name 4.5 s after the brake lights were switched on.
    /// </summary>
    private void BremslichtDeaktivieren()
    {
        materialBremslicht.DisableKeyword("_EMISSION");
        materialBremslichtTrans.DisableKeyword("_EMISSION");
    }

    private void AlleAnimatorEinstellungenAufDefault()
    {
        animator.SetBool("Auto_Stoppen_Elchtest_Esp", false);
        animator.SetBool("Auto_Stoppen_Elchtest", false);
    }

    /// <summary>
    /// While not driving it only closes menus and re-arms sound latches. Trace: 1 → 2; 2 with
    /// hochschalten true → 3; 3 → 2 with hochschalten false; 2 again → 1 with hochschalten true.
    /// Each step fires Auto_Schneller or Auto_Langsamer, starts the matching ramp and updates the
    /// icon at once.
    /// </summary>
    public void GeschwindigkeitClick()
    {
        AlleUnterMenuesAusblenden();
        k6SideNavigationManager.AllePopupsSchliessen();
        untergrundUnterkategorieGo.SetActive(false);

        augeUntermenuGo.SetActive(false);

        AlleSoundsKontrolleAufFalse();
        if (autoFaehrt == true)
        {
            if (speed == 1)
            {
                speed = 2;
                animator.SetTrigger("Auto_Schneller");
                StartCoroutine(CoroutineBeschleunigung1Zu2());

            }
            else if (speed == 2)
            {
                if (hochschalten == true)
                {
                    speed = 3;

                    animator.SetTrigger("Auto_Schneller");
                    StartCoroutine(CoroutineBeschleunigung2Zu3());
                }
                else
                {
                    speed = 1;
                    hochschalten = true;
                    animator.SetTrigger("Auto_Langsamer");
                    StartCoroutine(CoroutineBeschleunigung2Zu1());
                }
            }
            else if (speed == 3)
            {
                speed = 2;
                hochschalten = false;
                animator.SetTrigger("Auto_Langsamer");
                StartCoroutine(CoroutineBeschleunigung3Zu2());
            }
            GeschwindigkeitIconAnpassen(speed);
        }
    }

    /// <summary>
    /// The parameter shadows the speed field, so callers decide which level the icon shows;
    /// StopClick passes 1 to get the level-0/1 icon.
    /// </summary>
    private void GeschwindigkeitIconAnpassen(int speed)
    {
        Image img = geschwingkeitButton.GetComponent<Image>();
        if (speed == 2)
        {
            img.sprite = geschwindigkeitIcons[1];
        }
        else if(speed == 3)
        {
            img.sprite = geschwindigkeitIcons[2];
        }
        else
        {
            img.sprite = geschwindigkeitIcons[0];
        }
    }

    /// <summary>
    /// Ramps up until the scroll speed is at least 1.5, about 0.33 s from 1.
    /// </summary>
    public IEnumerator CoroutineBeschleunigung1Zu2()
    {
        while (seitenstreifenSpeedY < 1.5)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Ramps up until the scroll speed is at least 2, about 0.33 s from 1.5.
    /// </summary>
    public IEnumerator CoroutineBeschleunigung2Zu3()
    {
        while (seitenstreifenSpeedY < 2)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Ramps down until the scroll speed is at most 1.5.
    /// </summary>
    public IEnumerator CoroutineBeschleunigung3Zu2()
    {
        while (seitenstreifenSpeedY > 1.5)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Ramps down until the scroll speed is at most 1.
    /// </summary>
    public IEnumerator CoroutineBeschleunigung2Zu1()
    {
        while (seitenstreifenSpeedY > 1)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// For index 0 the flag is true while the opaque body shows: true switches to the transparent
    /// body and false back to opaque. AugeAktivierenDeaktivieren and FahrdynamikNavClick flip the
    /// flag after this call, keeping it in step.
    /// </summary>
    public void KarosserieTranparenzClick()
    {
        if (augeUntermenuEinzelnAktiv[0])
        {
            KarosserieTranparenzAktivieren();
        }
        else
        {
            KarosserieTranparenzDeaktivieren();
        }
    }

    /// <summary>
    /// The interior object is hidden together with the opaque body and shown again with it.
    /// </summary>
    private void KarosserieTranparenzAktivieren()
    {
        karosserieOpaq.SetActive(false);
        karosserieTrans.SetActive(true);
        karosserieInnenGo.SetActive(false);
    }

    private void KarosserieTranparenzDeaktivieren()
    {
        karosserieOpaq.SetActive(true);
        karosserieTrans.SetActive(false);
        karosserieInnenGo.SetActive(true);
    }

    public void RaederTranparenzClick()
    {
        if (augeUntermenuEinzelnAktiv[1])
        {
            RaederTranparenzAktivieren();
        }
        else
        {
            RaederTranparenzDeaktivieren();
        }
    }

    private void RaederTranparenzAktivieren()
    {

    }

    private void RaederTranparenzDeaktivieren()
    {

    }

    /// <summary>
    /// This uses the opposite sense to index 0: the Fahrwerk flag is true while the info container
    /// is visible, so true hides the container and false shows it.
    /// </summary>
    public void FahrwerkClick()
    {
        if (augeUntermenuEinzelnAktiv[2])
        {
            FahrwerkDeaktivieren();
        }
        else
        {
            FahrwerkAktivieren();
        }
    }

    private void FahrwerkAktivieren()
    {
        fahrwerkInfoPlusContainer.SetActive(true);
    }

    private void FahrwerkDeaktivieren()
    {
        fahrwerkInfoPlusContainer.SetActive(false);
    }

    /// <summary>
    /// Runs the same steps as AugeAktivierenDeaktivieren.
    /// </summary>
    public void FahrdynamikNavClick(int id)
    {
        if (id == 0)
        {
            KarosserieTranparenzClick();
            AlleUnterMenuesAusblenden();
        }
        else if (id == 1)
        {
            RaederTranparenzClick();
            AlleUnterMenuesAusblenden();
        }
        else if (id == 2)
        {
            FahrwerkClick();
            AlleUnterMenuesAusblenden();
        }
        EinzelnenAugePunktAktivierenDeaktivieren(id);
    }

    /// <summary>
    /// Toggles one Fahrdynamik entry based on its own current state.
    /// </summary>
    public void FahrwerkdynamikKlick(int id)
    {
        if (fahrwerkDynamikNav[id].itemActiveDeactive.aktiv)
        {
            NavigationElementeZustandAendern(fahrwerkDynamikNav, id, false);
        }
        else
        {
            NavigationElementeZustandAendern(fahrwerkDynamikNav, id, true);
        }
    }

    /// <summary>
    /// Element 0's state decides the direction for the whole group, so a mixed group whose element
    /// 0 is on is switched fully off.
    /// </summary>
    public void FahrwerkdynamikAlleAktivierenDeaktivierenKlick()
    {
        if (fahrwerkDynamikNav[0].itemActiveDeactive.aktiv)
        {
            NavigationAlleElementeZustandAendern(fahrwerkDynamikNav, false, fahrwerkDynamikAlleNav);
        }
        else
        {
            NavigationAlleElementeZustandAendern(fahrwerkDynamikNav, true, fahrwerkDynamikAlleNav);
        }
    }

    /// <summary>
    /// Works like the other single toggles, with item 4 also tracked in fahrverhaltenCanvasOffen.
    /// </summary>
    public void FahrverhaltenKlick(int id)
    {
        if (fahrverhaltenNav[id].itemActiveDeactive.aktiv)
        {
            NavigationElementeZustandAendern(fahrverhaltenNav, id, false);
            // EIngelenkverhalten
            if (id == 4)
            {
                fahrverhaltenCanvasOffen = false;
            }
        }
        else
        {
            if (id == 4)
            {
                fahrverhaltenCanvasOffen = true;
            }
            NavigationElementeZustandAendern(fahrverhaltenNav, id, true);
        }
    }

    public void FahrverhaltenAlleAktivierenDeaktivierenKlick()
    {
        if (fahrverhaltenNav[0].itemActiveDeactive.aktiv)
        {
            NavigationAlleElementeZustandAendern(fahrverhaltenNav, false, fahrverhaltenAlleNav);
        }
        else
        {
            NavigationAlleElementeZustandAendern(fahrverhaltenNav, true, fahrverhaltenAlleNav);
        }
    }

    public void RadstellungenKlick(int id)
    {
        if (radstellungenNav[id].itemActiveDeactive.aktiv)
        {
            NavigationElementeZustandAendern(radstellungenNav, id, false);
        }
        else
        {
            NavigationElementeZustandAendern(radstellungenNav, id, true);
        }
    }

    /// <summary>
    /// Switching all on still leaves element 6 off and tells the side navigation to switch its
    /// entry 7 off.
    /// </summary>
    public void RadstellungenAlleAktivierenDeaktivierenKlick()
    {
        if (radstellungenNav[0].itemActiveDeactive.aktiv)
        {
            NavigationAlleElementeZustandAendern(radstellungenNav, false, radstellungenAlleNav);
        }
        else
        {
            NavigationAlleElementeZustandAendern(radstellungenNav, true, radstellungenAlleNav);
            NavigationElementeZustandAendern(radstellungenNav, 6, false);
            k6SideNavigationManager.RadstellungenButtonMitAugeAktivierenDeaktivieren(7, false);
        }
    }

    /// <summary>
    /// On start, entries flagged waehrendDerFahrDeaktivert are switched off, have their objects
    /// hidden and their buttons locked, together with the select-all toggle. Unflagged entries keep
    /// their state.
    /// </summary>
    private void RadstellungBeiAutostartDeaktivieren()
    {
        radstellungenAlleNav.Deactivate();
        radstellungenAlleNav.GetComponentInChildren<Button>().interactable = false;
        foreach (K6ButtonNavigation nav in radstellungenNav)
        {
            if (nav.waehrendDerFahrDeaktivert)
            {
                nav.itemActiveDeactive.Deactivate();
                nav.itemActiveDeactive.GetComponentInChildren<Button>().interactable = false;
                foreach (GameObject go in nav.objekteDesButtons)
                {
                    go.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Makes every entry's button and the select-all button clickable again without switching any
    /// entry back on.
    /// </summary>
    private void RadstellungBeiAutostopAktivieren()
    {
        radstellungenAlleNav.GetComponentInChildren<Button>().interactable = true;
        foreach (K6ButtonNavigation nav in radstellungenNav)
        {
            nav.itemActiveDeactive.GetComponentInChildren<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Sets one entry's toggle and shows or hides every object it controls.
    /// </summary>
    private void NavigationElementeZustandAendern(K6ButtonNavigation[] buttonNav, int id, bool zustand)
    {
        if (zustand)
        {
            buttonNav[id].itemActiveDeactive.Activate();
            foreach (GameObject go in buttonNav[id].objekteDesButtons)
            {
                go.SetActive(true);
            }
        }
        else
        {
            buttonNav[id].itemActiveDeactive.Deactivate();
            foreach (GameObject go in buttonNav[id].objekteDesButtons)
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Group version of the above. The third parameter is the select-all toggle of whichever group
    /// is passed, and it is set to the same state as the entries.
    /// </summary>
    private void NavigationAlleElementeZustandAendern(K6ButtonNavigation[] buttonNav, bool zustand, ItemActiveDeactiveClickNavK6 fahrwerkDynamikAlleNav)
    {
        if (zustand)
        {
            fahrwerkDynamikAlleNav.Activate();
        }
        else
        {
            fahrwerkDynamikAlleNav.Deactivate();
        }

        foreach (K6ButtonNavigation nav in buttonNav)
        {
            if (zustand)
            {
                nav.itemActiveDeactive.Activate();
                foreach (GameObject go in nav.objekteDesButtons)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                nav.itemActiveDeactive.Deactivate();
                foreach (GameObject go in nav.objekteDesButtons)
                {
                    go.SetActive(false);
                }
            }
        }
    }



    /// <summary>
    /// Each Einlenkverhalten choice targets a level: neutral 1, untersteuern 2, uebersteuern 3. The
    /// button turns blue at once, but speed, trigger and icon change only when the started
    /// coroutine reaches its threshold. At the target level already, nothing else happens.
    /// </summary>
    public void NeutralesFahrverhaltenAktivieren()
    {
        ButtonsEigenlenkverhaltenGrau();
        neutralesFahrverhaltenButton.GetComponent<Image>().color = buttonColorBlau;

        if (speed > 1)
        {

            if (speed == 2)
            {
                StartCoroutine(CoroutineEigenlenkverhalten2Zu1());
            }
            else if (speed == 3)
            {
                StartCoroutine(CoroutineEigenlenkverhalten3Zu1());
            }
        }
    }

    public void UntersteuernAktivieren()
    {
        ButtonsEigenlenkverhaltenGrau();
        untersteuernButton.GetComponent<Image>().color = buttonColorBlau;

        if (speed == 1 || speed == 3)
        {

            if (speed == 1)
            {
                StartCoroutine(CoroutineEigenlenkverhalten1Zu2());
            }
            else if (speed == 3)
            {
                StartCoroutine(CoroutineEigenlenkverhalten3Zu2());
            }
        }
    }

    public void UebersteuernAktivieren()
    {
        ButtonsEigenlenkverhaltenGrau();
        uebersteuernButton.GetComponent<Image>().color = buttonColorBlau;
        if (speed == 1 || speed == 2)
        {
            if (speed == 1)
            {
                StartCoroutine(CoroutineEigenlenkverhalten1Zu3());
            }
            else if (speed == 2)
            {
                StartCoroutine(CoroutineEigenlenkverhalten2Zu3());
            }
        }
    }

    /// <summary>
    /// Two-step change from 3 to 1. It ramps to 1.5, records level 2 and fires Auto_Langsamer, then
    /// chains CoroutineEigenlenkverhalten2Zu1, so the animator receives one trigger per level.
    /// </summary>
    public IEnumerator CoroutineEigenlenkverhalten3Zu1()
    {
        while (seitenstreifenSpeedY > 1.5f)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 2;
        hochschalten = false;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Langsamer");
        StartCoroutine(CoroutineEigenlenkverhalten2Zu1());
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }
    /// <summary>
    /// Two-step change from 1 to 3. It ramps to 1.5, records level 2 and fires Auto_Schneller, then
    /// chains the 2-to-3 ramp for the second trigger.
    /// </summary>
    public IEnumerator CoroutineEigenlenkverhalten1Zu3()
    {
        while (seitenstreifenSpeedY < 1.5)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 2;
        hochschalten = true;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Schneller");
        StartCoroutine(CoroutineEigenlenkverhalten2Zu3());
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Unlike the speed-button ramps, these coroutines set speed, hochschalten and the icon
    /// themselves, and fire the trigger only after the ramp, so FixedUpdate keeps showing the old
    /// level until then.
    /// </summary>
    public IEnumerator CoroutineEigenlenkverhalten2Zu1()
    {
        while (seitenstreifenSpeedY > 1)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 1;
        hochschalten = true;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Langsamer");
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }

    public IEnumerator CoroutineEigenlenkverhalten1Zu2()
    {
        while (seitenstreifenSpeedY < 1.5)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 2;
        hochschalten = true;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Schneller");
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }
    public IEnumerator CoroutineEigenlenkverhalten3Zu2()
    {
        while (seitenstreifenSpeedY > 1.5)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY - Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 2;
        hochschalten = false;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Langsamer");
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }

    public IEnumerator CoroutineEigenlenkverhalten2Zu3()
    {
        while (seitenstreifenSpeedY < 2)
        {
            seitenstreifenSpeedY = seitenstreifenSpeedY + Time.deltaTime * beschleunigungFaktor0Zu1;
            yield return null;
        }
        speed = 3;
        hochschalten = false;
        AlleSoundsKontrolleAufFalse();
        animator.SetTrigger("Auto_Schneller");
        GeschwindigkeitIconAnpassen(speed);
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Steers left only when layer 1 is in a straight-driving state and the control dialog text is
    /// visible.
    /// </summary>
    public void KontrolleEigenlenkverhaltenPlusbox()
    {
        if (animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus1") || animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus2") || animator.GetCurrentAnimatorStateInfo(1).IsName("02_Auto_faehrt_geradeaus3"))
        {
            if (kontrolleFahrverhaltenDialogboxText.activeInHierarchy)
            {
                animator.SetTrigger("Auto_Links");
                LenkradLinksClick();
            }
        }
    }

    private void ButtonsEigenlenkverhaltenGrau()
    {
        neutralesFahrverhaltenButton.GetComponent<Image>().color = buttonColorGrau;
        untersteuernButton.GetComponent<Image>().color = buttonColorGrau;
        uebersteuernButton.GetComponent<Image>().color = buttonColorGrau;
    }

    /// <summary>
    /// A Spur choice first resets Radversatzwinkel and Sturz. The Radversatzwinkel reset hides its
    /// button, so the button is shown again right away. The Vorspur trigger fires only when Vorspur
    /// is not already set.
    /// </summary>
    public void VorspurAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        SturzReset();

        ButtonsSpurDeaktivieren();
        vorspurButton.GetComponent<Image>().color = buttonColorBlau;
        if (!vorspurAktiv)
        {
            animator.SetTrigger("Vorspur");
        }
        vorspurAktiv = true;
        nachspurAktiv = false;

    }

    /// <summary>
    /// Spur_Reset fires only when moving away from Vorspur or Nachspur.
    /// </summary>
    public void SpurNullAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        SturzReset();
        ButtonsSpurDeaktivieren();
        spurNullButton.GetComponent<Image>().color = buttonColorBlau;
        if (vorspurAktiv || nachspurAktiv)
        {
            animator.SetTrigger("Spur_Reset");
        }
        vorspurAktiv = false;
        nachspurAktiv = false;
    }

    public void NachspurAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        SturzReset();
        ButtonsSpurDeaktivieren();
        nachspurButton.GetComponent<Image>().color = buttonColorBlau;
        if (!nachspurAktiv)
        {
            animator.SetTrigger("Nachspur");
        }
        nachspurAktiv = true;
        vorspurAktiv = false;
    }

    private void ButtonsSpurDeaktivieren()
    {
        vorspurButton.GetComponent<Image>().color = buttonColorGrau;
        spurNullButton.GetComponent<Image>().color = buttonColorGrau;
        nachspurButton.GetComponent<Image>().color = buttonColorGrau;
    }

    /// <summary>
    /// Unlike SpurNullAktivieren, this fires Spur_Reset unconditionally. The Sturz handlers, the
    /// Radversatzwinkel click and the start reset use it.
    /// </summary>
    private void VorspurNachspurReset()
    {
        ButtonsSpurDeaktivieren();
        spurNullButton.GetComponent<Image>().color = buttonColorBlau;
        animator.SetTrigger("Spur_Reset");
        vorspurAktiv = false;
        nachspurAktiv = false;
    }

    /// <summary>
    /// Nachlauf and Lenkrollradius exclude each other: a Nachlauf choice resets Lenkrollradius, and
    /// a Lenkrollradius choice resets Nachlauf. The transition trigger fires only when switching
    /// away from negative.
    /// </summary>
    public void PositiverNachlaufAktivieren()
    {
        LenkrollradiusReset();
        negativerNachlaufButton.GetComponent<Image>().color = buttonColorGrau;
        positiverNachlaufButton.GetComponent<Image>().color = buttonColorBlau;
        if (!nachlaufPositiv)
        {
            animator.SetTrigger("Nachlauf_Negativ_Positiv");
        }
        nachlaufPositiv = true;
    }

    public void NegativerNachlaufAktivieren()
    {
        LenkrollradiusReset();
        negativerNachlaufButton.GetComponent<Image>().color = buttonColorBlau;
        positiverNachlaufButton.GetComponent<Image>().color = buttonColorGrau;
        if (nachlaufPositiv)
        {
            animator.SetTrigger("Nachlauf_Positiv_Negativ");
        }
        nachlaufPositiv = false;
    }
    /// <summary>
    /// Always fires Nachlauf_Reset, even when the setting is already positive.
    /// </summary>
    private void NachlaufReset()
    {
        negativerNachlaufButton.GetComponent<Image>().color = buttonColorGrau;
        positiverNachlaufButton.GetComponent<Image>().color = buttonColorBlau;
        animator.SetTrigger("Nachlauf_Reset");
        nachlaufPositiv = true;
    }



    /// <summary>
    /// Trigger names encode from and to: from 0 it fires Sturz_Null_Positiv, from -1
    /// Sturz_Negativ_Positiv, and from 1 nothing. A Sturz choice also resets Spur and
    /// Radversatzwinkel.
    /// </summary>
    public void PosiverSturzAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        VorspurNachspurReset();
        ButtonsSturzDeaktivieren();
        positiverSturzButton.GetComponent<Image>().color = buttonColorBlau;
        if (sturzPos == 0)
        {
            animator.SetTrigger("Sturz_Null_Positiv");
        }
        else if (sturzPos == -1)
        {
            animator.SetTrigger("Sturz_Negativ_Positiv");
        }
        sturzPos = 1;

    }

    public void SturzNullAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        VorspurNachspurReset();
        ButtonsSturzDeaktivieren();
        sturzNullButton.GetComponent<Image>().color = buttonColorBlau;
        if (sturzPos == 1)
        {
            animator.SetTrigger("Sturz_Positiv_Null");
        }
        else if (sturzPos == -1)
        {
            animator.SetTrigger("Sturz_Negativ_Null");
        }
        sturzPos = 0;
    }
    public void NegativerSturzAktivieren()
    {
        RadversatzwinkelReset();
        radversatzwinkelButton.gameObject.SetActive(true);
        VorspurNachspurReset();
        ButtonsSturzDeaktivieren();
        negativerSturzButton.GetComponent<Image>().color = buttonColorBlau;
        if (sturzPos == 1)
        {
            animator.SetTrigger("Sturz_Positiv_Negativ");
        }
        else if (sturzPos == 0)
        {
            animator.SetTrigger("Sturz_Null_Negativ");
        }
        sturzPos = -1;
    }
    private void ButtonsSturzDeaktivieren()
    {
        positiverSturzButton.GetComponent<Image>().color = buttonColorGrau;
        sturzNullButton.GetComponent<Image>().color = buttonColorGrau;
        negativerSturzButton.GetComponent<Image>().color = buttonColorGrau;
    }

    private void SturzReset()
    {
        ButtonsSturzDeaktivieren();
        sturzNullButton.GetComponent<Image>().color = buttonColorBlau;
        animator.SetTrigger("Sturz_Reset");
        sturzPos = 0;
    }

    /// <summary>
    /// Uses the same from-to scheme as Sturz and resets Nachlauf first.
    /// </summary>
    public void PosiverLenkrollradiusAktivieren()
    {
        NachlaufReset();
        ButtonsLenkrollradiusDeaktivieren();
        positiverLenkrollradiusButton.GetComponent<Image>().color = buttonColorBlau;
        if (lenkrollradiusPos == 0)
        {
            animator.SetTrigger("Lenkrollradius_Null_Positiv");
        }
        else if (lenkrollradiusPos == -1)
        {
            animator.SetTrigger("Lenkrollradius_Negativ_Positiv");
        }
        lenkrollradiusPos = 1;
    }

    public void LenkrollradiusNullAktivieren()
    {
        NachlaufReset();
        ButtonsLenkrollradiusDeaktivieren();
        lenkrollradiusNullButton.GetComponent<Image>().color = buttonColorBlau;
        if (lenkrollradiusPos == 1)
        {
            animator.SetTrigger("Lenkrollradius_Positiv_Null");
        }
        else if (lenkrollradiusPos == -1)
        {
            animator.SetTrigger("Lenkrollradius_Negativ_Null");
        }
        lenkrollradiusPos = 0;
    }
    public void NegativerLenkrollradiusAktivieren()
    {
        NachlaufReset();
        ButtonsLenkrollradiusDeaktivieren();
        negativerLenkrollradiusButton.GetComponent<Image>().color = buttonColorBlau;
        if (lenkrollradiusPos == 1)
        {
            animator.SetTrigger("Lenkrollradius_Positiv_Negativ");
        }
        else if (lenkrollradiusPos == 0)
        {
            animator.SetTrigger("Lenkrollradius_Null_Negativ");
        }
        lenkrollradiusPos = -1;

    }
    private void ButtonsLenkrollradiusDeaktivieren()
    {
        positiverLenkrollradiusButton.GetComponent<Image>().color = buttonColorGrau;
        lenkrollradiusNullButton.GetComponent<Image>().color = buttonColorGrau;
        negativerLenkrollradiusButton.GetComponent<Image>().color = buttonColorGrau;
    }
    private void LenkrollradiusReset()
    {
        ButtonsLenkrollradiusDeaktivieren();
        lenkrollradiusNullButton.GetComponent<Image>().color = buttonColorBlau;
        animator.SetTrigger("Lenkrollradius_Reset");
        lenkrollradiusPos = 0;
    }

    /// <summary>
    /// The first click plays the Geometrische_Fahrachse motion and switches the button to
    /// farbeButtonInaktiv with the return text. The second click plays the return motion and
    /// restores colour and text.
    /// </summary>
    public void GeomFahrachseButtonKlick()
    {
        if (!goeFahrachseAktiv)
        {
            GeomFahrachseAktivieren();
        }
        else
        {
            GeomFahrachseDeaktivieren();
        }
    }

    private void GeomFahrachseAktivieren()
    {
        goeFachrachseButton.GetComponent<Image>().color = farbeButtonInaktiv;
        goeFachrachseButton.GetComponentInChildren<TextMeshProUGUI>().text = goeFachrachseButtonTextInAktiv;
        animator.SetTrigger("Geometrische_Fahrachse");
        goeFahrachseAktiv = true;

    }
    private void GeomFahrachseDeaktivieren()
    {
        goeFachrachseButton.GetComponent<Image>().color = farbeButtonAktiv;
        goeFachrachseButton.GetComponentInChildren<TextMeshProUGUI>().text = goeFachrachseButtonTextAktiv;
        animator.SetTrigger("Geometrische_Fahrachse_Zuruck");
        goeFahrachseAktiv = false;
    }
    /// <summary>
    /// Reset differs from deactivation: it fires its own reset trigger and hides the button.
    /// GeomFahrachseWiederAktivieren shows the button again.
    /// </summary>
    private void GeomFahrachseReset()
    {
        goeFachrachseButton.GetComponent<Image>().color = farbeButtonAktiv;
        goeFachrachseButton.GetComponentInChildren<TextMeshProUGUI>().text = goeFachrachseButtonTextAktiv;
        goeFachrachseButton.gameObject.SetActive(false);
        animator.SetTrigger("Geometrische_Fahrachse_Reset");
        goeFahrachseAktiv = false;
    }

    private void GeomFahrachseWiederAktivieren()
    {
        goeFachrachseButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Every click resets Spur and Sturz before toggling.
    /// </summary>
    public void RadversatzwinkelButtonKlick()
    {
        VorspurNachspurReset();
        SturzReset();

        if (!radversatzwinkelAktiv)
        {
            RadversatzwinkelAktivieren();
        }
        else
        {
            RadversatzwinkelDeaktivieren();
        }
    }

    private void RadversatzwinkelAktivieren()
    {
        radversatzwinkelButton.GetComponent<Image>().color = farbeButtonInaktiv;
        radversatzwinkelButton.GetComponentInChildren<TextMeshProUGUI>().text = radversatzwinkelButtonTextInAktiv;

        animator.SetTrigger("Radversatzwinkel");
        radversatzwinkelAktiv = true;
    }

    private void RadversatzwinkelDeaktivieren()
    {
        radversatzwinkelButton.GetComponent<Image>().color = farbeButtonAktiv;
        radversatzwinkelButton.GetComponentInChildren<TextMeshProUGUI>().text = radversatzwinkelButtonTextAktiv;

        animator.SetTrigger("Radversatzwinkel_Reset");
        radversatzwinkelAktiv = false;
    }

    /// <summary>
    /// Hides the button. The Spur and Sturz handlers show it again right after calling this.
    /// </summary>
    private void RadversatzwinkelReset()
    {
        radversatzwinkelButton.GetComponent<Image>().color = farbeButtonAktiv;
        radversatzwinkelButton.GetComponentInChildren<TextMeshProUGUI>().text = radversatzwinkelButtonTextAktiv;
        radversatzwinkelButton.gameObject.SetActive(false);
        animator.SetTrigger("Radversatzwinkel_Reset");
        radversatzwinkelAktiv = false;
    }
    private void RadversatzwinkelWiederAktivieren()
    {
        radversatzwinkelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the alpha of the button's Image changes, 1 for active and 0.5 for inactive;
    /// clickability is untouched.
    /// </summary>
    private void ButtonTransAktiv(Button button, bool aktiv)
    {
        float trans = .5f;
        if (aktiv)
        {
            trans = 1f;
        }

        Image img;
        Color curColor;

        img = button.GetComponent<Image>();
        curColor = img.color;
        curColor.a = trans;
        img.color = curColor;
    }

    /// <summary>
    /// The renderer's current material count decides how many entries are taken from neueMaterials,
    /// so that array needs at least as many; fewer throws IndexOutOfRangeException. The alpha is
    /// written into the passed Material objects themselves, so every user of those objects sees it.
    /// </summary>
    public void MaterialImGoAendernTransparent(GameObject go, Material[] neueMaterials, float alphaWert = 0f)
    {
        SkinnedMeshRenderer meshRenderer = go.GetComponent<SkinnedMeshRenderer>();
        int materialAnzahl = meshRenderer.materials.Length;
        Material[] newMaterials = new Material[materialAnzahl];

        // Jedem Material eine neue Farbe und Transparenz zuweisen
        for (int i = 0; i < materialAnzahl; i++)
        {
            newMaterials[i] = neueMaterials[i];
            newMaterials[i].color = new Color(newMaterials[i].color.r, newMaterials[i].color.g, newMaterials[i].color.b, alphaWert);
        }

        // Alle Materialien des SkinnedMeshRenderer auf null setzen
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            meshRenderer.materials[i] = null;
        }

        // Neue Materialien auf den SkinnedMeshRenderer anwenden
        meshRenderer.materials = newMaterials;
    }
    /// <summary>
    /// Same steps as the transparent variant, without touching colour.
    /// </summary>
    public void MaterialImGoAendernOpaq(GameObject go, Material[] neueMaterials)
    {
        SkinnedMeshRenderer meshRenderer = go.GetComponent<SkinnedMeshRenderer>();
        int materialAnzahl = meshRenderer.materials.Length;
        Material[] newMaterials = new Material[materialAnzahl];

        for (int i = 0; i < materialAnzahl; i++)
        {
            newMaterials[i] = neueMaterials[i];
        }

        // Alle Materialien des SkinnedMeshRenderer auf null setzen
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            meshRenderer.materials[i] = null;
        }

        // Neue Materialien auf den SkinnedMeshRenderer anwenden
        meshRenderer.materials = newMaterials;
    }

    /// <summary>
    /// Toggles the ground submenu after closing the ESP warning, the second-level menus, the side
    /// popups and the eye menu.
    /// </summary>
    public void UntergrundAendernMainClick()
    {
        k6SideNavigationManager.PlusButtonUntermenuAusblenden();

        espWarningPopup.SetActive(false);
        AlleUnterMenuesAusblenden();
        k6SideNavigationManager.AllePopupsSchliessen();
        augeUntermenuGo.SetActive(false);
        if (untergrundUnterkategorieGo.activeInHierarchy)
        {
            untergrundUnterkategorieGo.SetActive(false);
        }
        else
        {
            untergrundUnterkategorieGo.SetActive(true);
        }
    }

    /// <summary>
    /// First resets shared state: ground icons shown, meshes hidden, sound latches cleared and
    /// steering enabled. It then restores a level saved on an earlier switch to ground 4 and
    /// applies the new ground. UntergrundDatenAendern runs before LetzenAktivenAnimatorLayerFinden,
    /// so untergrundLetzte already holds the ground being left.
    /// </summary>
    public void UntergrundAendern(int id)
    {
        AlleUnterkategorienDerNavigationDeaktivieren();

        AlleUntergrundIconsAktivieren();
        AlleUntergruendeDeaktivieren();
        AlleSoundsKontrolleAufFalse();
        BeideLenksButtonsAktivierenDeaktivieren(true);

        // Restoring happens only while driving. When not driving the saved values remain, and only
        // the speed button and icon are refreshed.
        if (speedVorWechselZuElchtest != 0)
        {
            if (autoFaehrt)
            {
                speed = speedVorWechselZuElchtest;
                seitenstreifenSpeedY = seitenstreifenSpeedYVorWechselZuElchtest;
                speedVorWechselZuElchtest = 0;
                seitenstreifenSpeedYVorWechselZuElchtest = 0;
            }
            geschwingkeitsButton.interactable = true;
            GeschwindigkeitIconAnpassen(speed);
        }

        if (id == 0)
        {

            UntergrundDatenAendern(nurSeitenstreifenButton, nurSeitenstreifenIcon, seitestreifenGo, 0);
            if (espAktiv)
            {

                // Example: moving from ground 2 with ESP on (layer 3) to ground 0 gives target
                // layer 2 and previous layer 3, so layer 3 fades out while layer 2 fades in.
                if (LetzenAktivenAnimatorLayerFinden() != 2)
                {
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(2, LetzenAktivenAnimatorLayerFinden()));
                }
            }
            else
            {
                if (LetzenAktivenAnimatorLayerFinden() != 1)
                {
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(1, LetzenAktivenAnimatorLayerFinden()));
                }
            }
        }
        else if (id == 1)
        {
            UntergrundDatenAendern(asphaltButton, asphaltIcon, asphaltGo, 1);

            if (espAktiv)
            {

                if (LetzenAktivenAnimatorLayerFinden() != 2)
                {                  
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(2, LetzenAktivenAnimatorLayerFinden()));
                }

            }
            else
            {
                if (LetzenAktivenAnimatorLayerFinden() != 1)
                {                  
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(1, LetzenAktivenAnimatorLayerFinden()));
                }
            }
        }
        else if (id == 2)
        {
            UntergrundDatenAendern(eisButton, eisIcon, eisGo, 2);

            if (espAktiv)
            {
                if (LetzenAktivenAnimatorLayerFinden() != 3)
                {                   
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(3, LetzenAktivenAnimatorLayerFinden()));
                }
            }
            else
            {
                if (LetzenAktivenAnimatorLayerFinden() != 1)
                {                  
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(1, LetzenAktivenAnimatorLayerFinden()));
                }
            }
        }
        else if (id == 3)
        {
            UntergrundDatenAendern(unebenButton, unebenIcon, unebenGo, 3);

            // Ground 3 always uses layer 4 and forces ESP on. Since untergrund is already 3,
            // EspAktivieren changes no layer here, only the sprite and espAktiv.
            if (LetzenAktivenAnimatorLayerFinden() != 4)
            {               
                StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(4, LetzenAktivenAnimatorLayerFinden()));
            }
            EspAktivieren();
        }
        else if (id == 4)
        {
            // Ground 4 reuses the asphalt mesh. While driving, the current level and scroll speed
            // are saved and replaced by level 2 at 1.5, and steering is then locked.
            UntergrundDatenAendern(elchtestButton, elchtestIcon, asphaltGo, 4);
            
            if (autoFaehrt)
            {
                speedVorWechselZuElchtest = speed;
                seitenstreifenSpeedYVorWechselZuElchtest = seitenstreifenSpeedY;
                speed = 2;
                seitenstreifenSpeedY = 1.5f;
            }
            GeschwindigkeitIconAnpassen(speed);

            if (LetzenAktivenAnimatorLayerFinden() != 5)
            {              
                StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(5, LetzenAktivenAnimatorLayerFinden()));
            }
            BeideLenksButtonsAktivierenDeaktivieren(false);
        } 
    }

    /// <summary>
    /// Hides the chosen ground's own submenu button, sets the main icon, shows the mesh and shifts
    /// the old ground id into untergrundLetzte.
    /// </summary>
    private void UntergrundDatenAendern(Button button, Sprite sprite, GameObject untergrundGo, int id)
    {
        button.gameObject.SetActive(false);
        UntergrundIconMainAendern(sprite);
        untergrundGo.SetActive(true);
        untergrundLetzte = untergrund;
        untergrund = id;
    }

    private void UntergrundIconMainAendern(Sprite sprite)
    {
        untergrundMainButton.GetComponent<Image>().sprite = sprite;
    }

    private void AlleUntergrundIconsAktivieren()
    {
        // Schauen, dass alle Untergrund Icons im InnerMenu aktiv sind
        asphaltButton.gameObject.SetActive(true);
        unebenButton.gameObject.SetActive(true);
        eisButton.gameObject.SetActive(true);
        elchtestButton.gameObject.SetActive(true);
        nurSeitenstreifenButton.gameObject.SetActive(true);
    }
    private void AlleUntergruendeDeaktivieren()
    {
        seitestreifenGo.SetActive(false);
        asphaltGo.SetActive(false);
        eisGo.SetActive(false);
        unebenGo.SetActive(false);
    }

    /// <summary>
    /// Sets layers 1 to 5 to zero weight and leaves layer 0 as it is.
    /// </summary>
    private void AlleAnimatorLayersDekativieren()
    {
        animator.SetLayerWeight(1, 0);
        animator.SetLayerWeight(2, 0);
        animator.SetLayerWeight(3, 0);
        animator.SetLayerWeight(4, 0);
        animator.SetLayerWeight(5, 0);
    }

    private void BeideLenksButtonsAktivierenDeaktivieren(bool statusAktivierung)
    {
        linksButton.interactable = statusAktivierung;
        rechtsButton.interactable = statusAktivierung;
        k6SideNavigationManager.LinkButtonAktivierenDeaktivieren(statusAktivierung);
        k6SideNavigationManager.RechtsButtonAktivierenDeaktivieren(statusAktivierung);
    }


    /// <summary>
    /// Closes menus and toggles pause based on animator.speed.
    /// </summary>
    public void PlayPauseAniKlick()
    {
        AlleUnterMenuesAusblenden();
        k6SideNavigationManager.AllePopupsSchliessen();
        untergrundUnterkategorieGo.SetActive(false);

        augeUntermenuGo.SetActive(false);
        if (animator.speed > 0)
        {
            PauseAnimator();
        }
        else
        {
            StartAnimator();
        }
    }

    /// <summary>
    /// Pausing also freezes the scroll by saving its speed and setting it to 0, and mutes all
    /// sounds.
    /// </summary>
    private void PauseAnimator()
    {
        animator.speed = 0;
        playPauseButton.gameObject.GetComponentInChildren<Image>().sprite = imagePlay;

        seitenstreifenSpeedYTempPause = seitenstreifenSpeedY;
        seitenstreifenSpeedY = 0;
        soundManager.AlleSoundsMute();
    }

    /// <summary>
    /// Resumes with the saved scroll speed, so it relies on an earlier PauseAnimator call. Without
    /// one it writes the value from the last pause, or 0 if there was none.
    /// </summary>
    private void StartAnimator()
    {
        animator.speed = 1;
        playPauseButton.gameObject.GetComponentInChildren<Image>().sprite = imagePause;

        seitenstreifenSpeedY = seitenstreifenSpeedYTempPause;
        soundManager.AlleSoundsUnMute();
    }

    /// <summary>
    /// Menus close and the sound latches clear before ESP is toggled.
    /// </summary>
    public void EspAktivInaktivKlick()
    {
        AlleUnterMenuesAusblenden();
        k6SideNavigationManager.AllePopupsSchliessen();
        untergrundUnterkategorieGo.SetActive(false);

        augeUntermenuGo.SetActive(false);
        AlleSoundsKontrolleAufFalse();
        if (espAktiv)
        {
            EspDeaktivieren();
        }
        else
        {
            EspAktivieren();
        }
    }

    /// <summary>
    /// The current layer is computed while espAktiv still holds its old value, which is why
    /// espAktiv is set only at the end. Example: ground 2 without ESP gives current layer 1 and
    /// target layer 3. Grounds 3 and 4 get no layer change.
    /// </summary>
    private void EspAktivieren()
    {
        espButton.gameObject.GetComponent<Image>().sprite = imageEspAktiv;

        if (untergrund == 0)
        {
            if (AktivenAnimatorLayerFinden() != 2)
            {
                StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(2, AktivenAnimatorLayerFinden()));
            }
        }
        else if (untergrund == 1)
        {
            if (AktivenAnimatorLayerFinden() != 2)
            {
                StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(2, AktivenAnimatorLayerFinden()));
            }
        }
        else if (untergrund == 2)
        {
            if (AktivenAnimatorLayerFinden() != 3)
            {
                StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(3, AktivenAnimatorLayerFinden()));
            }
        }

        espAktiv = true;
    }

    /// <summary>
    /// On ground 3, ESP cannot be switched off: the warning popup shows for 3 s and espAktiv stays
    /// true. Elsewhere the sprite goes inactive, grounds 0–2 fade to layer 1, and espAktiv is
    /// cleared last for the same reason as in EspAktivieren.
    /// </summary>
    private void EspDeaktivieren()
    {
        if (untergrund == 3)
        {
            espWarningPopup.SetActive(true);
            k6SideNavigationManager.PlusButtonUntermenuAusblenden(); 
            untergrundUnterkategorieGo.SetActive(false);
            StartCoroutine(CoroutineEspPopupDeaktivieren());
        }
        else
        {
            espButton.gameObject.GetComponent<Image>().sprite = imageEspInaktiv;
            espWarningPopup.SetActive(false);

            if (untergrund == 0 || untergrund == 1 || untergrund == 2)
            {
                if (AktivenAnimatorLayerFinden() != 1)
                {
                    StartCoroutine(CoroutineWechselnZwischenAnimatorLayern(1, AktivenAnimatorLayerFinden()));
                }
            }
            espAktiv = false;
        }
    }

    public IEnumerator CoroutineEspPopupDeaktivieren()
    {
        yield return new WaitForSeconds(3.0f);
        espWarningPopup.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Maps ground and ESP to the weighted layer. Grounds 0 and 1 use layer 2 with ESP and layer 1
    /// without; ground 2 uses layer 3 with ESP and layer 1 without. Ground 3 uses layer 4, ground 4
    /// uses layer 5, and any other id gives 1.
    /// </summary>
    private int AktivenAnimatorLayerFinden()
    {
        int aktivierterAnimatorLayer = 1;
        if (untergrund == 0)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 2;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrund == 1)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 2;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrund == 2)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 3;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrund == 3)
        {
            aktivierterAnimatorLayer = 4;
        }
        else if (untergrund == 4)
        {
            aktivierterAnimatorLayer = 5;
        }
        return aktivierterAnimatorLayer;
    }

    /// <summary>
    /// Applies the same table to untergrundLetzte, using the current espAktiv.
    /// </summary>
    private int LetzenAktivenAnimatorLayerFinden()
    {
        int aktivierterAnimatorLayer = 1;
        if (untergrundLetzte == 0)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 2;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrundLetzte == 1)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 2;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrundLetzte == 2)
        {
            if (espAktiv)
            {
                aktivierterAnimatorLayer = 3;
            }
            else
            {
                aktivierterAnimatorLayer = 1;
            }
        }
        else if (untergrundLetzte == 3)
        {
            aktivierterAnimatorLayer = 4;
        }
        else if (untergrundLetzte == 4)
        {
            aktivierterAnimatorLayer = 5;
        }

        return aktivierterAnimatorLayer;
    }

    /// <summary>
    /// Crossfades two layers at 1.5 weight units per second. Each frame it raises the target weight
    /// and lowers the source weight; once the target reaches 1, both are set exactly to 1 and 0.
    /// From 0 to 1 takes about 0.67 s. The loop watches only the target, so target and source must
    /// be different layers.
    /// </summary>
    public IEnumerator CoroutineWechselnZwischenAnimatorLayern(int layerIdAktivieren, int layerIdDeaktivieren)
    {
        while (animator.GetLayerWeight(layerIdAktivieren) < 1)
        {
            float neuerLayerAktiveWert = animator.GetLayerWeight(layerIdAktivieren) + Time.deltaTime * 1.5f;
            float neuerLayerDeaktiveWert = animator.GetLayerWeight(layerIdDeaktivieren) - Time.deltaTime * 1.5f;

            animator.SetLayerWeight(layerIdAktivieren, neuerLayerAktiveWert);
            animator.SetLayerWeight(layerIdDeaktivieren, neuerLayerDeaktiveWert);
            yield return null;
        }

        animator.SetLayerWeight(layerIdAktivieren, 1);
        animator.SetLayerWeight(layerIdDeaktivieren, 0);
        yield return new WaitForSeconds(0.02f);
    }

    /// <summary>
    /// Reads the player's record through the main canvas manager, and does nothing when there is no
    /// record. Otherwise maxPosUserMarker is converted with Convert.ToInt32, and HilfeStarten runs
    /// when the converted value is below the constant.
    /// </summary>
    public void SollDieHilfeEingeblendetWerden()
    {
        PlayerDB resulPlayerDB = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        if (resulPlayerDB != null)
        {
            if (60020020 > System.Convert.ToInt32(resulPlayerDB.maxPosUserMarker))
            {

                gameManagerModuleExtended.HilfeStarten();
            }
        }
    }

    public void AlleUnterkategorienDerNavigationDeaktivieren()
    {
        untergrundUnterkategorieGo.SetActive(false);
    }

    private void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (GameObject item in gameObjects)
        {
            item.SetActive(aktivieren);
        }
    }
}
