/*
 * Places AR content on physically tracked objects and lets a tester tune a per-object offset and
 * uniform scale at runtime. OnEnable subscribes to ARTrackedObjectManager, and each added or
 * updated tracked object is routed by its reference object name to ARObjecktVerzogertPositionieren
 * with that name's stored correction pair. The first placement of a name copies its correction
 * into the UI fields. ButtonSubmitClick writes the edited fields back into the pair of whichever
 * name was placed last, so the next tracking update uses them. SetObjectNew undoes the placement,
 * resets the AR session and reloads the location scene through a manager found in the scene.
 */
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.XR.ARFoundation;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using Hydrogen;
using UnityEngine.XR.ARFoundation.Samples;

public class ARObjectTrackingVelrenia : MonoBehaviour
{
    /// <summary>
    /// When false, Start hides the Menu element that holds the position and scale editor; tracking
    /// and placement still run either way.
    /// </summary>
    [Header("TESTBOX anzeigen")]
    [SerializeField]
    private bool testBoxAnzeigen;
    /// <summary>
    /// Source of every UI element queried in Start; the element names used there must exist in its
    /// tree, or the queries return null.
    /// </summary>
    [Header("UI Document zum Einstellen der richtigen Position")]
    [SerializeField]
    private UIDocument uiIDocument;
    private VisualElement root;
    /// <summary>
    /// Editable offset along arPositionGo's right, up and forward axes, filled from the stored
    /// correction when a new object is placed.
    /// </summary>
    private Vector3Field v3Position;
    /// <summary>
    /// Uniform scale edited together with v3Position; Start sets it to 1.
    /// </summary>
    private FloatField v3Skalierung;
    private Label posGesetzt;
    private Label posNeuGesetzt;
    private Label objektAuswahlTitel;
    private VisualElement siluetteAuto;
    private VisualElement menu;
    private Label neuPositioniertAnzahl;
    private Button buttonSubmit;
    private Toggle aROpaq;


    /// <summary>
    /// Both are found in OnEnable and may be null; every use checks them first.
    /// </summary>
    private ARTrackedObjectManager aRTrackedObjectManager;
    private ARKitCoachingOverlay aRKitCoachingOverlay;

    [SerializeField]
    private PlayerData playerData;

    [SerializeField]
    private AR3DManagerHydrogen aR3DManager;
    /// <summary>
    /// Receives the tracked pose and is kept inactive until the first placement.
    /// </summary>
    [SerializeField]
    private GameObject arFirstChild; // AR CHILD
    /// <summary>
    /// Gets the per-object correction: its world position is the tracked position plus the offset,
    /// and its local scale is the correction scale.
    /// </summary>
    [SerializeField]
    private GameObject arPositionGo; //Verschieberahmen

    /// <summary>
    /// Each header group is one correction pair: an offset along the arPositionGo axes and a
    /// uniform scale. The pair is chosen by the exact reference object name in
    /// WelchesObjectTrackingIstEs and written back in ButtonSubmitClick.
    /// </summary>
    [Header("Wanderschuh: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektWanderschuh;
    [SerializeField]
    private float skalierungARKorrektWanderschuh;

    [Header("Clio Vorderansicht: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektClioVorderansicht;
    [SerializeField]
    private float skalierungARKorrektClioVorderansicht;

    [Header("Clio Motor: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektClioMotor;
    [SerializeField]
    private float skalierungARKorrektClioMotor;

    [Header("Clio Tanken: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektClioTanken;
    [SerializeField]
    private float skalierungARKorrektClioTanken;

    [Header("Mirai Vorderansicht: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiVorderansicht;
    [SerializeField]
    private float skalierungARKorrektMiraiVorderansicht;

    [Header("Mirai Motor: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiMotor;
    [SerializeField]
    private float skalierungARKorrektMiraiMotor;

    [Header("Mirai Tanken: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiTanken;
    [SerializeField]
    private float skalierungARKorrektMiraiTanken;

    [Header("Mirai Drunter: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiDrunter;
    [SerializeField]
    private float skalierungARKorrektMiraiDrunter;

    [Header("Mirai Hinten: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiHinten;
    [SerializeField]
    private float skalierungARKorrektMiraiHinten;

    [Header("Mirai Ganz: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiGanz;
    [SerializeField]
    private float skalierungARKorrektMiraiGanz;

    [Header("Mirai Modell mittel: AR Objeckt Position Korrektur")]
    [SerializeField]
    private Vector3 positionARKorrektMiraiModelMittel;
    [SerializeField]
    private float skalierungARKorrektMiraiModelMittel;

    /// <summary>
    /// Name of the last placed reference object; it is empty until the first placement, so
    /// ButtonSubmitClick stores nothing before that.
    /// </summary>
    private string aktuellesObjectTrackingName = "";


    /// <summary>
    /// False until a placement; SetObjectNew sets it back so the next tracked object counts as new
    /// even if it has the same name.
    /// </summary>
    private bool objectGesetzt = false;

    /// <summary>
    /// Counts every placement call, including each tracking update, and is shown in
    /// NeuPositioniertAnzahl; SetObjectNew does not reset it.
    /// </summary>
    private int anzahlNeuPositioniert;

    /// <summary>
    /// Runs after OnEnable, so aRKitCoachingOverlay is already looked up when coaching is switched
    /// on at the end.
    /// </summary>
    void Start()
    {
        root = uiIDocument.rootVisualElement;

        v3Position = root.Q<Vector3Field>("Position");
        v3Skalierung = root.Q<FloatField>("Skalierung");
        buttonSubmit = root.Q<Button>("SubmitButton");
        buttonSubmit.clicked += ButtonSubmitClick;

        posGesetzt = root.Q<Label>("PosGesetzt");
        posNeuGesetzt = root.Q<Label>("PosNeuGesetzt");
        neuPositioniertAnzahl = root.Q<Label>("NeuPositioniertAnzahl");
        objektAuswahlTitel = root.Q<Label>("ObjektAuswahlTitel");

        siluetteAuto = root.Q<VisualElement>("SiluetteAuto");
        siluetteAuto.style.display = DisplayStyle.Flex;

        // No name is given, so this takes the first Toggle in the document.
        aROpaq = root.Q<Toggle>();

        // The manager is looked up on every change, so it only needs to exist when the toggle is
        // used; without one the value stays on the toggle only.
        aROpaq.RegisterCallback<ChangeEvent<bool>>(evt =>
        {
            aROpaq.value = evt.newValue;
            Debug.Log("evt.newValue "+ evt.newValue);
            var k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
            if (k1SprungManager)
            {
                k1SprungManager.arTeileOpaq = evt.newValue;
            }
        });

        menu = root.Q<VisualElement>("Menu");
        if(!testBoxAnzeigen)
            menu.style.display = DisplayStyle.None;

        // Neutral start values, zero offset and scale 1, until a tracked object loads its stored
        // pair.
        v3Position.value = new Vector3(0, 0, 0);
        v3Skalierung.value = 1;

        // Content stays hidden until tracking places and activates it in
        // ARObjecktVerzogertPositionieren.
        if (aR3DManager.IstARAktiv())
        {
            arFirstChild.SetActive(false);
        }

        if ((bool)aRKitCoachingOverlay)
        {
            aRKitCoachingOverlay.ActivateCoaching(true);
        }
    }

    /// <summary>
    /// Stores the edited values for the name placed last; an empty or unmatched name stores
    /// nothing. The compared strings must match those in WelchesObjectTrackingIstEs, or edits never
    /// reach the pair used for placement.
    /// </summary>
    void ButtonSubmitClick()
    {
        if (aktuellesObjectTrackingName == "Wanderschuh")
        {
            positionARKorrektWanderschuh = v3Position.value;
            skalierungARKorrektWanderschuh = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Clio_Vorderansicht")
        {
            positionARKorrektClioVorderansicht = v3Position.value;
            skalierungARKorrektClioVorderansicht = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Clio_Motor")
        {
            positionARKorrektClioMotor = v3Position.value;
            skalierungARKorrektClioMotor = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Clio_Tanken")
        {
            positionARKorrektClioTanken = v3Position.value;
            skalierungARKorrektClioTanken = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Vorderansicht")
        {
            positionARKorrektMiraiVorderansicht = v3Position.value;
            skalierungARKorrektMiraiVorderansicht = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Motor")
        {
            positionARKorrektMiraiMotor = v3Position.value;
            skalierungARKorrektMiraiMotor = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Tanken")
        {
            positionARKorrektMiraiTanken = v3Position.value;
            skalierungARKorrektMiraiTanken = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Drunter")
        {
            positionARKorrektMiraiDrunter = v3Position.value;
            skalierungARKorrektMiraiDrunter = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Hinten")
        {
            positionARKorrektMiraiHinten = v3Position.value;
            skalierungARKorrektMiraiHinten = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Ganz")
        {
            positionARKorrektMiraiGanz = v3Position.value;
            skalierungARKorrektMiraiGanz = v3Skalierung.value;
        }
        else if (aktuellesObjectTrackingName == "Mirai_Model_Mittel")
        {
            positionARKorrektMiraiModelMittel = v3Position.value;
            skalierungARKorrektMiraiModelMittel = v3Skalierung.value;
        }
    }

    /// <summary>
    /// Runs on every enable, so the subscription exists as soon as the component is active; a
    /// manager created while this stays enabled is not picked up.
    /// </summary>
    void OnEnable()
    {
        // Attempt to find an existing ARTrackedObjectManager instance
        aRTrackedObjectManager = FindAnyObjectByType<ARTrackedObjectManager>();

        aRKitCoachingOverlay = FindAnyObjectByType<ARKitCoachingOverlay>();

        // Subscribe to the trackedObjectsChanged event if the manager is found
        if (aRTrackedObjectManager)
        {
            aRTrackedObjectManager.trackedObjectsChanged += OnTrackedObjectsChanged;
        }
    }
    /// <summary>
    /// Unsubscribing on disable keeps the manager from calling into a disabled or destroyed
    /// component.
    /// </summary>
    void OnDisable()
    {
        // Unsubscribe from the event if the manager is found
        if (aRTrackedObjectManager)
        {
            aRTrackedObjectManager.trackedObjectsChanged -= OnTrackedObjectsChanged;
        }
    }

    /// <summary>
    /// Added and updated objects are handled alike, so every tracking update repositions the
    /// content. Removed objects are not processed, and the content keeps its last placement.
    /// </summary>
    private void OnTrackedObjectsChanged(ARTrackedObjectsChangedEventArgs eventArgs)
    {
        foreach (ARTrackedObject trackedObject in eventArgs.added)
        {
            WelchesObjectTrackingIstEs(trackedObject);
        }

        foreach (ARTrackedObject trackedObject in eventArgs.updated)
        {
            WelchesObjectTrackingIstEs(trackedObject);
        }
    }

    /// <summary>
    /// Uses exact, case-sensitive comparison on the reference object name; a name with no branch is
    /// ignored and nothing is placed.
    /// </summary>
    private void WelchesObjectTrackingIstEs(ARTrackedObject trackedObject)
    {
        if (trackedObject.referenceObject.name == "Wanderschuh")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektWanderschuh, skalierungARKorrektWanderschuh);
        }
        else if (trackedObject.referenceObject.name == "Clio_Vorderansicht")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektClioVorderansicht, skalierungARKorrektClioVorderansicht);
        }
        else if (trackedObject.referenceObject.name == "Clio_Motor")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektClioMotor, skalierungARKorrektClioMotor);
        }
        else if (trackedObject.referenceObject.name == "Clio_Tanken")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektClioTanken, skalierungARKorrektClioTanken);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Vorderansicht")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiVorderansicht, skalierungARKorrektMiraiVorderansicht);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Motor")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiMotor, skalierungARKorrektMiraiMotor);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Tanken")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiTanken, skalierungARKorrektMiraiTanken);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Drunter")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiDrunter, skalierungARKorrektMiraiDrunter);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Hinten")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiHinten, skalierungARKorrektMiraiHinten);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Ganz")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiGanz, skalierungARKorrektMiraiGanz);
        }
        else if (trackedObject.referenceObject.name == "Mirai_Model_Mittel")
        {
            ARObjecktVerzogertPositionieren(trackedObject, positionARKorrektMiraiModelMittel, skalierungARKorrektMiraiModelMittel);
        }

    }

    /// <summary>
    /// Loads a correction pair into the editor and titles it with the object name; it is called for
    /// every object type.
    /// </summary>
    private void WerteAendern(string objectTrackingName, Vector3 positionARKorrektTanken, float skalierungARKorrektTanken)
    {
        v3Position.value = positionARKorrektTanken;
        v3Skalierung.value = skalierungARKorrektTanken;
        objektAuswahlTitel.text = objectTrackingName;        
    }

    /// <summary>
    /// Public entry point to start over: it clears tracking and placement, shows the silhouette
    /// again and reloads the location scene.
    /// </summary>
    public void SetObjectNew()
    {
        ARSession aRSession = FindFirstObjectByType<ARSession>();
        if (aRSession)
        {
            // Resetting the session drops current trackables, so the object must be detected again
            // before the content reappears.
            aRSession.Reset();
        }

        if ((bool)aRKitCoachingOverlay)
        {
            aRKitCoachingOverlay.ActivateCoaching(true);
        }
        
        siluetteAuto.style.display = DisplayStyle.Flex;
        
        arPositionGo.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
        arPositionGo.transform.localScale = new Vector3(1, 1, 1);


        arFirstChild.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
        arFirstChild.transform.localScale = new Vector3(1, 1, 1);

        // Clearing both flags makes the next detection count as new, so its stored correction is
        // loaded into the editor again.
        playerData.arObjektGesetzt = false;
        objectGesetzt = false;
        arFirstChild.SetActive(false);


        var dozentenManager = FindFirstObjectByType<DozentenManager>();
       
        var mainCanvasDozent = FindFirstObjectByType<MainCanvasDozentManager>();
        // DozentenManager is preferred, and MainCanvasDozentManager is used only if none exists;
        // with neither, no scene is loaded. Both get the marker and scene stored in playerData,
        // with an empty string in between.
        if (dozentenManager)
        {
            dozentenManager.LoadNewScene(playerData.standortMarker, "", playerData.standortSzene);
        }
        else if (mainCanvasDozent)
        {
            mainCanvasDozent.LoadNewScene(playerData.standortMarker, "", playerData.standortSzene);
        }
    }

    /// <summary>
    /// Places arFirstChild on the tracked pose and arPositionGo at that pose plus the per-object
    /// offset, scaled uniformly.
    /// </summary>
    private void ARObjecktVerzogertPositionieren(ARTrackedObject trackedObject, Vector3 positionKorrekt, float skalierungKorrekt)
    {
        // Counts as new when nothing is placed yet or the detected name differs from the last one.
        // Only then are the editor fields overwritten, so values typed while the same object keeps
        // updating survive.
        bool neuesObjekt = !objectGesetzt || aktuellesObjectTrackingName != trackedObject.referenceObject.name;
        objectGesetzt = true;
        aktuellesObjectTrackingName = trackedObject.referenceObject.name;
        if (neuesObjekt)
        {
            WerteAendern(trackedObject.referenceObject.name, positionKorrekt, skalierungKorrekt);
        }
        if (!arFirstChild.activeInHierarchy)
        {
            arFirstChild.SetActive(true);
        }
        // Incremented for updates too, so it climbs quickly while an object stays tracked.
        anzahlNeuPositioniert++;

        // Both transforms are reset to origin, identity rotation and scale 1 before the new pose
        // is applied, so nothing from the previous placement carries over.
        arFirstChild.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
        arFirstChild.transform.localScale = new Vector3(1, 1, 1);

        arPositionGo.transform.SetPositionAndRotation(new Vector3(0, 0, 0), Quaternion.identity);
        arPositionGo.transform.localScale = new Vector3(1, 1, 1);
        arPositionGo.transform.localPosition = Vector3.zero;
        arPositionGo.transform.localRotation = Quaternion.identity;
        // The scale affects only arPositionGo and what it holds; the offset below is not
        // multiplied by it.
        arPositionGo.transform.localScale = new Vector3(skalierungKorrekt, skalierungKorrekt, skalierungKorrekt);
        arFirstChild.transform.position = new Vector3(trackedObject.transform.position.x, trackedObject.transform.position.y, trackedObject.transform.position.z);
        arFirstChild.transform.rotation = trackedObject.transform.rotation;
        // The axes are read after the local rotation reset and after arFirstChild took the tracked
        // rotation, so they are arPositionGo's world axes at this moment. They are unit vectors,
        // so the offset is in world units whatever the scale.
        Vector3 right = arPositionGo.transform.right; // X-Achse
        Vector3 up = arPositionGo.transform.up;       // Y-Achse
        Vector3 forward = arPositionGo.transform.forward; // Z-Achse
        // Example: tracked at (1, 0, 2) with world-aligned axes and positionKorrekt (0.1, -0.05,
        // 0.3) gives (1.1, -0.05, 2.3); a scale of 2 leaves this result unchanged.
        arPositionGo.transform.position = trackedObject.transform.position
            + right * positionKorrekt.x
            + up * positionKorrekt.y
            + forward * positionKorrekt.z;
        // Readout of the raw tracked position next to the corrected one, for comparing both while
        // tuning.
        posGesetzt.text = "Original X: " + trackedObject.transform.position.x + ", Y: " + trackedObject.transform.position.y + ", Z: " + trackedObject.transform.position.z;
        posNeuGesetzt.text = "Korrektur X: " + arPositionGo.transform.position.x + ", Y: " + arPositionGo.transform.position.y + ", Z: " + arPositionGo.transform.position.z;
        neuPositioniertAnzahl.text =anzahlNeuPositioniert.ToString();

        // Coaching is switched off and the silhouette hidden on every placement; SetObjectNew
        // turns both back on.
        if ((bool)aRKitCoachingOverlay)
        {
            aRKitCoachingOverlay.DisableCoaching(true);
        }
        
        
        siluetteAuto.style.display = DisplayStyle.None;
    }
}
