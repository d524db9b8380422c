/*
 * Turns the settings of one KameraPositionNeu into a complete camera sequence: which car parts
 * show, their material mode, highlights, animator layers, the delayed camera move, quiz state,
 * footer text and the bottom navigation with progress bars. A sequence starts with
 * SquenzAufrufenVerzoegert, which stores the position and later invokes SquenzAufrufen, which then
 * calls Sequenzktivieren. During a sequence, objects to hide are only collected in
 * objekteAusblenden and switched off together at the end. Update runs every frame: it applies the
 * transparency mode once each time umschaltenTransStarten is set, and it keeps the floor, shadow,
 * terrain and plato objects in line with AR mode, uphill driving and the car-up flag. OnEnable
 * must run before any sequence, because it looks up the UI elements that every later step uses.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
using UnityEngine.UIElements;
using UnityEngine.Playables;
using UnityEngine.Localization;
using Button = UnityEngine.UIElements.Button;
using Hydrogen;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

#endregion

/// <summary>
/// Managed die Kamerasquenzen
/// </summary>
public class K1SprungManagerHydrogen : MonoBehaviour
{
	/// <summary>
	/// Only LetzteDialogboxSchliessen uses this, and only to deactivate it.
	/// </summary>
	public GameObject letzteDialogboxGo;

	/// <summary>
	/// While this object is active in the hierarchy, CheckAnimatorLayersUndAnimationenAnspielen
	/// also sets the weight of non-idle layers to 0 before it resets them.
	/// </summary>
	public GameObject kontrollobjektDynamic;

	/// <summary>
	/// BodenschattenMaterialAuf100 forces this material's alpha to 1 and copies the resulting color
	/// onto the material below.
	/// </summary>
	public Material targetMaterialBoden;
	public Material targetMaterialBodenSchattenFahrwerk;
	/// <summary>
	/// Blend shapes 0 and 1 of this renderer are set back to 0 at the start of each animator check.
	/// </summary>
	public SkinnedMeshRenderer skinnedMeshRendererTankhalterung;
	/// <summary>
	/// Blend shape 0 of this renderer is set back to 0 at the start of each animator check.
	/// </summary>
	public SkinnedMeshRenderer skinnedMeshRendererLuftfilter;
	public SkinnedMeshRenderer skinnedMeshRendererIonenfilter;

	/// <summary>
	/// Chooses the material state for goAnzeigen in AR without a plane: true passes 0 to
	/// AendernMaterialManuel, false passes 1.
	/// </summary>
	[Header("Soll die AR Teile opaq oder transparent sein. Was sieht besser aus?")]
	public bool arTeileOpaq;

	/// <summary>
	/// Update switches this object every frame. In AR without a plane it shows only for uphill
	/// control or car-up positions, in AR on a plane it is hidden, and outside AR it is shown.
	/// </summary>
	[Header("Boden nur in 3D zeigen und nicht in AR")]
	public GameObject plato;
	[Header("Gelände anzeigen")]
	public GameObject gelaende;
	[Header("Unterboden aussen")]
	public GameObject unterbodenAussen;
	[Header("Bergauf Sequenz")]
	public GameObject bergaufKontrolle;
	/// <summary>
	/// In opaque mode away from uphill, Update sets this material to white with alpha 1. In opaque
	/// uphill mode it goes into material slot 2 of the uphill road renderer.
	/// </summary>
	[Header("Bodenschatten Material, opaq = 100%, transparent= 50%, nur Technik = 0")]
	public Material materialBodenschatten;
	public Material materialBodenschattenFahrwerk;
	public Material materialBodenschattenFahrwerkBergauf;
	/// <summary>
	/// Update places this material in slot 2 of the uphill road renderer whenever the current
	/// position is not uphill.
	/// </summary>
	public Material materialBlank;
	public GameObject bodenGO;
	public GameObject bodenSchattenTechnikGO;
	/// <summary>
	/// Only material slot 2 of this renderer is swapped, so it needs at least three materials.
	/// </summary>
	public SkinnedMeshRenderer skinnedMeshRendererUmgebungStrasseBergauf;
	/// <summary>
	/// After each transparency change exactly one of the two cockpit display objects is active,
	/// chosen by istDasAutGeradeAn.
	/// </summary>
	[Header("Cockpit Display an")]
	public GameObject cockpitDisplayAn;
	[Header("Cockpit Display aus")]
	public GameObject cockpitDisplayAus;

	/// <summary>
	/// Layer names are compared with animationLayerName. The reset branch fires a trigger named
	/// after the layer with the suffix _reset, so the controller needs such a trigger for each
	/// layer that can leave Idle.
	/// </summary>
	[Header("Animator")]
	public Animator animator;
	[Header("Aktuelle Szene")]
	public string aktuelleSzene;

	[Header("GameManagerModuleExtended")]
	public GameManagerModuleExtended gameManagerModuleExtended;

	[Header("PlayerData")]
	public PlayerData playerData;

	/// <summary>
	/// Awake deactivates these once. Null entries are skipped.
	/// </summary>
	[Header("Elemente deaktivieren")]
	public GameObject[] elementeDeaktivieren;
	[Header("Eletern-Element deaktivieren")]
	public GameObject[] elternElementeDeaktivieren;

	/// <summary>
	/// All of these are deactivated just before the camera move starts.
	/// </summary>
	[Header("Drepunkte")]
	[SerializeField] private GameObject[] drehpunkteGos;

	#region Navigation über Kameraposition
	public UIDocument uIDocument;
	private VisualElement root;
	private VisualElement weiterButtonContainer;
	private Button weiterButton;
	private VisualElement zuruckButtonContainer;
	private Button zuruckButton;
	private Button quizStartenButton;
	private VisualElement quizLinieUnten;
	/// <summary>
	/// One-shot flag that Update consumes. It starts as true so the first Update applies the
	/// initial autoTranparent mode to the body parts.
	/// </summary>
	private bool umschaltenTransStarten = true;
	List<int> aufgabenblaetterFrei = new List<int>();
	private Button buttonNavUnten1;
	private Button buttonNavUnten2;
	private Button buttonNavUnten3;
	private VisualElement trennlinieUnten;
	/// <summary>
	/// Set by the orientation layout. When false, NavigationUntenAufbauen fills the bottom buttons
	/// with data but keeps them hidden.
	/// </summary>
	private bool unterNavigatonspunkteAnzeigen;

	[Header("Aufgabenblätter Buttons")] 
	[SerializeField] private Color colorButtonInaktiv;
	[SerializeField] private Color colorButtonAktiv;

	private Button tranparentButton;
	private Button opaqButton;
	private Button hiddenButton;

	private VisualElement gelaendeButtonContainer;
	private Button gelaendeButton;
	/// <summary>
	/// Toggled by the terrain button. In AR without a plane, Update overwrites it every frame with
	/// whether plato is active.
	/// </summary>
	private bool istGelaendeAktiv;

	private Button plusButton;
	/// <summary>
	/// True means the bottom navigation is expanded. PlusButtonClick flips it together with the
	/// display and the plus icon rotation.
	/// </summary>
	private bool plusButtonAusklappContainer;
	private VisualElement mainUntenNavigation;

	private Label footerNachrichtText;
	/// <summary>
	/// An empty string means there is no previous marker. Both neighbour IDs are fetched from
	/// MainCanvasManager in SquenzAufrufen.
	/// </summary>
	string markerIdentDavor = "";
	string markerIdentDanach = "";

	private MainCanvasManager mainCanvasManager;
	private QuizManager quizManager;
	/// <summary>
	/// ID of the quiz marker last opened from the footer. An empty string means none, which makes
	/// QuizButtonEinblenden reset the button.
	/// </summary>
	private string aktuellerGeoeffneterQuizMarkerId = "";

	private Hydrogen.AR3DManagerHydrogen aR3DManager;

	[Header("Alle Elemente des Autos")]
	[SerializeField] private GameObject[] alleGosAutos;
	
	[Header("Alle Elemente des Autos für 3D")]
	[SerializeField] private GameObject[] alleGosAutos3D;
	
	[Header("Alle Elemente der Technik")]
	[SerializeField] private GameObject[] alleGosTechnik;
	/// <summary>
	/// Transparency mode of the body parts: 0 opaque, 1 transparent, 2 technology only, where the
	/// body parts are hidden. Changing it takes effect in Update only together with
	/// umschaltenTransStarten.
	/// </summary>
	public int autoTranparent;

	[Header("Elemente für die Tranparenz des Autos")]
	public GameObject[] karosserieteileOpaq;

	[Header("Plusboxen")]
	public GameObject[] plusboxenSequenz;

	/// <summary>
	/// Stays null until the first sequence is set. Update checks for null before reading it, while
	/// the sequence and navigation methods assume it is set.
	/// </summary>
	public KameraPositionNeu aktuelleKameraPositionNeu;
	private AnimatedWeiterButton animatedWeiterButton;
	private AnimatedQuizButton animatedQuizButton;
	/// <summary>
	/// These three lists are parallel: the same index holds a bottom button, its shortened headline
	/// and its marker ID, in the order previous, current, next.
	/// </summary>
	List<VisualElement> visualElementsNavigation = new List<VisualElement>();
	List<string> visualElementsNavigationHeadline = new List<string>();
	List<string> visualElementsNavigationMarkerIdent = new List<string>();

	/// <summary>
	/// Recomputed at the start of each sequence. It is false when the last plusbox of the position
	/// had no stored result at that moment.
	/// </summary>
	private bool sindAllePlusboxenDurchgearbeitet = true;
	public bool istAutoOben;
	public bool istBergauf;
	private ScreenSizeManager screenSizeManager;
	private LanguageManager languageManager;

	#endregion

	#region Unity Messagess
	/// <summary>
	/// Deactivates the configured elements and caches scene managers. The rest of the class uses
	/// these references without checking them for null.
	/// </summary>
	void Awake()
	{
		ElementeDeaktivieren(elementeDeaktivieren);

		mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
		quizManager = FindFirstObjectByType<QuizManager>();

		aR3DManager = FindFirstObjectByType<AR3DManagerHydrogen>();
		screenSizeManager = FindFirstObjectByType<ScreenSizeManager>();
		languageManager = FindFirstObjectByType<LanguageManager>();
	}

	/// <summary>
	/// Needs AnimatedWeiterButton and AnimatedQuizButton on the same GameObject, and UXML elements
	/// with exactly these names. Both animations start disabled.
	/// </summary>
	void OnEnable()
	{
		animatedWeiterButton = GetComponent<AnimatedWeiterButton>();
		animatedQuizButton = GetComponent<AnimatedQuizButton>();
		animatedWeiterButton.enabled = false;
		animatedQuizButton.enabled = false;

		root = uIDocument.rootVisualElement;

		mainUntenNavigation = root.Q("MainUntenNavigation");
		weiterButtonContainer = root.Q("WeiterButtonContainer");
		zuruckButtonContainer = root.Q("ZuruckButtonContainer");
		plusButton = root.Q<Button>("PlusButton");
		plusButton.clicked += PlusButtonClick;

		footerNachrichtText = root.Q<Label>("FooterNachrichtText");
		footerNachrichtText.text = "";
		buttonNavUnten1 = root.Q<Button>("Aufgabenblatt1Button");
		buttonNavUnten1.clicked += KlickButtonUnten1;
		buttonNavUnten2 = root.Q<Button>("Aufgabenblatt2Button");
		buttonNavUnten2.clicked += KlickButtonUnten2;
		buttonNavUnten3 = root.Q<Button>("Aufgabenblatt3Button");
		buttonNavUnten3.clicked += KlickButtonUnten3;

		trennlinieUnten = root.Q<VisualElement>("Trennlinie");

		weiterButton = root.Q<Button>("WeiterButton");
		weiterButton.clicked += KlickWeiterButton;
		zuruckButton = root.Q<Button>("ZuruckButton");
		zuruckButton.clicked += KlickZuruckButton;

		tranparentButton = root.Q<Button>("TranparentButton");
		tranparentButton.clicked += KlickTransparentButton;
		opaqButton = root.Q<Button>("OpaqButton");
		opaqButton.clicked += KlickOpaqButton;
		hiddenButton = root.Q<Button>("HiddenButton");
		hiddenButton.clicked += KlickHiddenButton;

		quizStartenButton = root.Q<Button>("QuizStartenButton");
		quizStartenButton.clicked += KlickQuizStartenButton;
		quizLinieUnten = root.Q<VisualElement>("QuizLinieUnten");

		gelaendeButtonContainer = root.Q<VisualElement>("GelaendeButtonContainer");
		// The terrain button container starts hidden. Update hides it again in AR without a plane
		// and never shows it.
		gelaendeButtonContainer.style.display = DisplayStyle.None;
		gelaendeButton = root.Q<Button>("GelaendeButton");
		gelaendeButton.clicked += GelaendeButtonButton;
		istGelaendeAktiv = false;

		mainUntenNavigation.style.display = DisplayStyle.Flex;
		plusButtonAusklappContainer = true;

		AlleButtonAufgabenblaetterReset();

		// Applies the layout for the current orientation right away, then again each time the
		// static ScreenSizeRotation event fires. OnDisable removes that subscription.
		LayouScreenOrientationtKorrektur();
		ScreenSizeManager.ScreenSizeRotation += LayouScreenOrientationtKorrektur;
	}

	/// <summary>
	/// Three layouts, picked from orientation and size class. In portrait s or sm, the bottom
	/// buttons and the back button are hidden. In portrait md or lg, the bottom buttons are hidden,
	/// and the back button is shown only when a previous marker exists. Otherwise each bottom
	/// button shows when its marker exists, the current one always. The back button is never hidden
	/// in the md or lg and other branches, only left as it was.
	/// </summary>
	private void LayouScreenOrientationtKorrektur()
	{
		if (screenSizeManager.GetScreenOrientationApp() == ScreenOrientation.Portrait && (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm"))
		{
			buttonNavUnten1.style.display = DisplayStyle.None;
			buttonNavUnten2.style.display = DisplayStyle.None;
			buttonNavUnten3.style.display = DisplayStyle.None;
			trennlinieUnten.style.display = DisplayStyle.None;
			unterNavigatonspunkteAnzeigen = false;
			zuruckButtonContainer.style.display = DisplayStyle.None;
		}
		else if (screenSizeManager.GetScreenOrientationApp() == ScreenOrientation.Portrait && (screenSizeManager.GetScreenSizeApp() == "md" || screenSizeManager.GetScreenSizeApp() == "lg"))
		{
			buttonNavUnten1.style.display = DisplayStyle.None;
			buttonNavUnten2.style.display = DisplayStyle.None;
			buttonNavUnten3.style.display = DisplayStyle.None;
			trennlinieUnten.style.display = DisplayStyle.None;
			unterNavigatonspunkteAnzeigen = false;
			
			if(markerIdentDavor != "")
			{
				zuruckButtonContainer.style.display = DisplayStyle.Flex;
			}
		}
		else
		{
			if(markerIdentDavor != "")
			{
				buttonNavUnten1.style.display = DisplayStyle.Flex;
			}
			buttonNavUnten2.style.display = DisplayStyle.Flex;
			
			if(markerIdentDanach != "")
			{
				buttonNavUnten3.style.display = DisplayStyle.Flex;
			}
			trennlinieUnten.style.display = DisplayStyle.Flex;
			unterNavigatonspunkteAnzeigen = true;
			
			if(markerIdentDavor != "")
			{
				zuruckButtonContainer.style.display = DisplayStyle.Flex;
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes the handlers that OnEnable registered, including the static rotation event, so
	/// a disabled component no longer receives callbacks.
	/// </summary>
	void OnDisable()
	{
		plusButton.clicked -= PlusButtonClick;

		zuruckButton.clicked -= KlickZuruckButton;
		weiterButton.clicked -= KlickWeiterButton;
		tranparentButton.clicked -= KlickTransparentButton;
		opaqButton.clicked -= KlickOpaqButton;
		tranparentButton.clicked -= KlickOpaqButton;
		hiddenButton.clicked -= KlickHiddenButton;
		quizStartenButton.clicked -= KlickQuizStartenButton;
		gelaendeButton.clicked -= GelaendeButtonButton;

		buttonNavUnten1.clicked -= KlickButtonUnten1;
		buttonNavUnten2.clicked -= KlickButtonUnten2;
		buttonNavUnten3.clicked -= KlickButtonUnten3;
		ScreenSizeManager.ScreenSizeRotation -= LayouScreenOrientationtKorrektur;
	}

	/// <summary>
	/// Collapses or expands the bottom navigation. The plus icon turns by 45 degrees while
	/// collapsed and returns to 0 when expanded.
	/// </summary>
	private void PlusButtonClick()
	{
		if (!plusButtonAusklappContainer)
		{
			mainUntenNavigation.style.display = DisplayStyle.Flex;
			plusButtonAusklappContainer = true;
			plusButton.style.rotate = new Rotate(new Angle(0, AngleUnit.Degree));
		}
		else
		{
			mainUntenNavigation.style.display = DisplayStyle.None;
			plusButtonAusklappContainer = false;
			plusButton.style.rotate = new Rotate(new Angle(45, AngleUnit.Degree));
		}
	}
	#endregion

	/// <summary>
	/// Die Kamerasquenz auslösen
	/// </summary>
	public void SquenzAufrufenVerzoegert(KameraPositionNeu kameraPositionNeu, float verzoegert)
	{
		// The position is stored before the delay because SquenzAufrufen takes no arguments and
		// reads this field when the Invoke fires. A pending delayed footer message is cancelled so
		// it does not appear during the new sequence.
		aktuelleKameraPositionNeu = kameraPositionNeu;
		CancelInvoke("NachrichtAnzeigenVerzoegert");
		Invoke("SquenzAufrufen", verzoegert);
	}

	/// <summary>
	/// Objects to switch off at the end of Sequenzktivieren. Hiding adds entries, and activating
	/// through AlleGosAktivierenDeaktivierenMitMaterialWechsel removes them. A part that is both
	/// hidden by default and shown by the position therefore stays active instead of being switched
	/// off and back on.
	/// </summary>
	List<GameObject> objekteAusblenden = new ();

	/// <summary>
	/// Die Kamerasquenz auslösen
	/// </summary>
	public void SquenzAufrufen()
	{
		// A new sequence starts its hide list from scratch.
		objekteAusblenden.Clear();
		animatedWeiterButton.enabled = false;
		animatedQuizButton.enabled = false;

		sindAllePlusboxenDurchgearbeitet = true;
		// Only the last plusbox is checked. A null result from MainCanvasManager means it has not
		// been completed yet.
		if(aktuelleKameraPositionNeu.goPlusboxen != null && aktuelleKameraPositionNeu.goPlusboxen.Length > 0)
		{
			PlusTextBoxExtendedObenStandardHideZahn5 plusTextBoxExtendedObenStandardHideZahn5 = aktuelleKameraPositionNeu.goPlusboxen[aktuelleKameraPositionNeu.goPlusboxen.Length - 1].GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true);
			if (plusTextBoxExtendedObenStandardHideZahn5 != null)
			{
				if (mainCanvasManager.ResultSuchenByIndividualTypeId(plusTextBoxExtendedObenStandardHideZahn5.uuid) == null)
				{
					sindAllePlusboxenDurchgearbeitet = false;
				}
			}
		}

		NachrichtAnzeigen(aktuelleKameraPositionNeu.footerNachrichtText, aktuelleKameraPositionNeu.footerNachrichtTextAnzeigenNachSekunden);
		// Marks every car part for hiding; the parts the position wants shown are taken off the
		// list in Sequenzktivieren.
		AlleGosAktivierenDeaktivierenInListeMarkieren(alleGosAutos, false);

		// Plusboxes are switched off immediately. PlusboxenAktivieren with an empty uuid then
		// reactivates them in order and hides all their texts.
		AlleGosAktivierenDeaktivieren(aktuelleKameraPositionNeu.goPlusboxen, false);
		PlusboxenAktivieren("");

		// The neighbour markers must be known before Sequenzktivieren, because the navigation
		// built at its end depends on them.
		markerIdentDavor = mainCanvasManager.MarkerDavor(aktuelleKameraPositionNeu.markerId);
		markerIdentDanach = mainCanvasManager.MarkerDanach(aktuelleKameraPositionNeu.markerId);
		
		Sequenzktivieren();
	}

	/// <summary>
	/// Applies the stored position in a fixed order. Parts and materials come first, followed by
	/// the body mode, highlights, quiz and material overrides. The goNichtAnzeigen entries are
	/// marked last, so they win over any earlier show, and only then is the hide list applied.
	/// </summary>
	void Sequenzktivieren()
	{
		// Die Kamerasquenz auslösen
		if (aR3DManager.IstARAktiv() && aR3DManager.arAufEbene == false)
		{
			// AR without a plane: the parts use 1, transparent, unless arTeileOpaq selects 0. The
			// body mode is always set to 2 by KlickHiddenButton, and Update also forces it every
			// frame.
			int transparent = 1;
			if (arTeileOpaq)
			{
				transparent = 0;
			}
			// AR
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(aktuelleKameraPositionNeu.goAnzeigen, true, true, transparent);

			if (aktuelleKameraPositionNeu.goAnzeigenTechnikAR)
			{
				AlleGosAktivierenDeaktivierenMitMaterialWechsel(alleGosTechnik, true, true, transparent);
			}

			// AR-only objects are activated without a material change.
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(aktuelleKameraPositionNeu.goAnzeigenAR, true);


			KlickHiddenButton();
		}
		else
		{
			// Nicht AR-Anzeigen
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(aktuelleKameraPositionNeu.goAnzeigen, true, true);

			if (aktuelleKameraPositionNeu.goAnzeigenTechnik3D)
			{
				AlleGosAktivierenDeaktivierenMitMaterialWechsel(alleGosTechnik, true, true);
			}

			// Filterbereich ein oder ausblenden, wenn Transformation nötig ist
			if (autoTranparent != aktuelleKameraPositionNeu.autoTransparenz)
			{
				umschaltenTransStarten = true;
				autoTranparent = aktuelleKameraPositionNeu.autoTransparenz;
			}
		}

		// Autoteile transparent schalten oder nicht
		if (autoTranparent == 0)
		{
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(karosserieteileOpaq, true,true);
		}
		else if (autoTranparent == 1)
		{
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(karosserieteileOpaq, true,true, 1);
		}
		else
		{
			AlleGosAktivierenDeaktivierenInListeMarkieren(karosserieteileOpaq, false);
		}
		
		istAutoOben = aktuelleKameraPositionNeu.istAutoObenJetzt;
		istBergauf = aktuelleKameraPositionNeu.autoFaehrtBergauf;

		// Status GUI
		AlleButtonAufgabenblaetterReset();
		// NavigationUntenAufbauen at the end recolours the bottom buttons again, leaving button 2
		// as the active one.
		buttonNavUnten1.style.backgroundColor = colorButtonAktiv;
		
		// The camera move is called by name after the position's delay in seconds, so the method
		// name must stay FahrtMitDerKameraVerzoegert.
		Invoke("FahrtMitDerKameraVerzoegert", aktuelleKameraPositionNeu.verzoegerungKamerInSek);
		HightlightsDeaktivierenAktivieren(alleGosAutos);

		// An empty quiz marker ID hides the quiz button and closes any open quiz.
		if (aktuelleKameraPositionNeu.quizMarkerId != "")
		{
			QuizButtonEinblenden();
		}
		else
		{
			QuizButtonAusblenden();
		}

		// Opening the quiz at once parses quizMarkerId with int.Parse, so this flag needs a
		// numeric quiz marker ID.
		if (aktuelleKameraPositionNeu.quizSofortOeffnen)
		{
			KlickQuizStartenButton();
		}

		// Materialwechel von Opaq und Trasparent
		AlleGosAktivierenDeaktivierenMitMaterialWechsel(aktuelleKameraPositionNeu.materialAendernOpaq, true, true);
		AlleGosAktivierenDeaktivierenMitMaterialWechsel(aktuelleKameraPositionNeu.materialAendernTranparent, true, true, 1);

		AlleGosAktivierenDeaktivierenInListeMarkieren(aktuelleKameraPositionNeu.goNichtAnzeigen, false);

		// Cameradistanz
		float newScale = aktuelleKameraPositionNeu.cameraDistanz/5.5f;
		aktuelleKameraPositionNeu.cameraDrehpunkt.transform.localScale = new Vector3(newScale, newScale, newScale);
		// Only now are the collected objects switched off, after every show step had the chance to
		// remove them from the list.
		foreach (GameObject objekt in objekteAusblenden) {
			objekt.SetActive(false);
		}
		CheckAnimatorLayersUndAnimationenAnspielen();
		BodenschattenMaterialAuf100();
		NavigationUntenAufbauen();
	}

	void BodenschattenMaterialAuf100()
	{
		// The alpha of the floor material is raised to fully opaque. The chassis shadow material
		// takes the same color, including the floor's RGB.
		Color color = targetMaterialBoden.color;
		color.a = 1f;
		
		targetMaterialBoden.color = color;
		targetMaterialBodenSchattenFahrwerk.color = color;
	}

	void FahrtMitDerKameraVerzoegert()
	{
		// All pivots are switched off before the move, then the first Camera3DBewegungHydrogen
		// found is asked to drive to the position. If none exists, the camera does not move.
		KameraPositioneSettingsReset();

		Hydrogen.Camera3DBewegungHydrogen camera3DBewegung = FindAnyObjectByType<Hydrogen.Camera3DBewegungHydrogen>();
		if (camera3DBewegung != null)
		{
			camera3DBewegung.ZurPositionFahren(aktuelleKameraPositionNeu);
		}
	}

	/// <summary>
	/// Checks each animator layer that is not in a transition. A layer already in the requested
	/// state is left alone. An idle layer whose name matches animationLayerName gets weight 1 and
	/// the requested trigger. A non-idle layer gets its _reset trigger. Any other idle layer gets
	/// weight 0. A requested layer that is still playing something else is only reset in this call
	/// and does not start the new animation.
	/// </summary>
	public void CheckAnimatorLayersUndAnimationenAnspielen()
	{
		skinnedMeshRendererTankhalterung.SetBlendShapeWeight(0, 0);
		skinnedMeshRendererTankhalterung.SetBlendShapeWeight(1, 0);
		skinnedMeshRendererLuftfilter.SetBlendShapeWeight(0, 0);
		
		int anzahlLayers = animator.layerCount;

		for (int i = 0; i < anzahlLayers; i++)
		{
			string animatorLayerName = animator.GetLayerName(i);
			
			if (!animator.IsInTransition(i))
			{
				var currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(i);

				if (!currentAnimatorStateInfo.IsName(aktuelleKameraPositionNeu.animationAbspielen))
				{
					if (currentAnimatorStateInfo.IsName("Idle") && animatorLayerName == aktuelleKameraPositionNeu.animationLayerName)
					{
						// Zuständigen Layer auf 1 setzen
						// Animation anspielen
						int layerIndex = animator.GetLayerIndex(animatorLayerName);
						animator.SetLayerWeight(layerIndex, 1);
						animator.SetTrigger(aktuelleKameraPositionNeu.animationAbspielen);

					}
					else if (!currentAnimatorStateInfo.IsName("Idle"))
					{
						// Single Layers auf 0 setzen
						// eigentlich nur bei normaler Sequenz
						// hier muss es auffangen, falls der Kontrollmodus durch Bergaufsequenz aktiv ist, da sie die Layers der Kamerapositionen auf zurückstellt
						if (kontrollobjektDynamic.activeInHierarchy)
						{
							animator.SetLayerWeight(i, 0);
						}

						// Layer zurücksetzen auf Reset
						animator.SetTrigger(animatorLayerName + "_reset");
					}
					else
					{
						// Layer auf 0 setzen
						animator.SetLayerWeight(i, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// The bottom buttons jump the timeline to the previous, current or next marker. With no
	/// neighbour an empty ID is passed, but then the button is hidden.
	/// </summary>
	public void KlickButtonUnten1()
	{
		gameManagerModuleExtended.V_SpringAnMarkerTimeline(markerIdentDavor);
	}

	public void KlickButtonUnten2()
	{
		gameManagerModuleExtended.V_SpringAnMarkerTimeline(aktuelleKameraPositionNeu.markerId);
	}

	public void KlickButtonUnten3()
	{
		gameManagerModuleExtended.V_SpringAnMarkerTimeline(markerIdentDanach);
	}

	private void KameraPositioneSettingsReset()
	{
		foreach (GameObject drehpunkt in drehpunkteGos)
		{
			drehpunkt.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// For parts with a HighlightEffect, the ones listed in the position's highlightEffects are
	/// enabled and highlighted, and all others are unhighlighted and disabled. Parts without the
	/// component are skipped.
	/// </summary>
	private void HightlightsDeaktivierenAktivieren(GameObject[] teileAuto)
	{
		// für jedes Teil des Autos generell Highlighteffect deaktivieren
		foreach (GameObject teil in teileAuto)
		{
			HighlightEffect teilHighlight = teil.GetComponent<HighlightEffect>();
			if (teilHighlight != null)
			{
				// falls es in der Kamerasequenz eingetragen wird, Aktiveren
				if (FindEffectInList(aktuelleKameraPositionNeu.highlightEffects, teilHighlight))
				{
					teilHighlight.enabled = true;
					teilHighlight.SetHighlighted(true);
				}
				else
				{
					teilHighlight.SetHighlighted(false);
					teilHighlight.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Linear search by reference using Unity's equality. It returns false for an empty array.
	/// </summary>
	bool FindEffectInList(HighlightPlus.HighlightEffect[] highlightEffects, HighlightPlus.HighlightEffect findEffect)
	{
		// Enthält eine Liste einen bestimmte HighlightEffect, dann true zurück
		foreach (var effect in highlightEffects)
		{
			if (effect == findEffect)
			{
				return true;
			}
		}

		return false;
	}

	private void AlleButtonAufgabenblaetterReset()
	{
		// Status der Aufgabenblätter
		buttonNavUnten1.style.backgroundColor = colorButtonInaktiv;
		buttonNavUnten2.style.backgroundColor = colorButtonInaktiv;
		buttonNavUnten3.style.backgroundColor = colorButtonInaktiv;
	}

	/// <summary>
	/// Liste mit den Plusboxen an den Aufgabenblättern, nur eine einblenden wenn noch keine Punkte zu der Plusbox
	/// vergeben wurde
	/// </summary>
	public void PlusboxenAktivieren(string uuidPlusbox)
	{
		PlusboxenAufgabenblattAktivieren(aktuelleKameraPositionNeu.goPlusboxen, uuidPlusbox);
	}

	/// <summary>
	/// Plusboxen am Aufgabenblatt aktivieren
	/// </summary>
	/// <param name="plusboxenAufgabenblatt"></param>
	private void PlusboxenAufgabenblattAktivieren(GameObject[] plusboxenAufgabenblatt, string uuidPlusbox)
	{
		// The target indicator is cleared first and only set again if an open plusbox with a
		// target is found, so it never points at a box from the previous state.
		TargetIndicator targetIndicator = FindFirstObjectByType<TargetIndicator>();
		targetIndicator.targetObject = null;

		foreach (GameObject t in plusboxenAufgabenblatt)
		{
			PlusTextBoxExtendedObenStandardHideZahn5 plusTextBoxExtendedObenStandardHideZahn5 = t.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true);
			if (plusTextBoxExtendedObenStandardHideZahn5 != null)
			{
				if (uuidPlusbox != plusTextBoxExtendedObenStandardHideZahn5.uuid)
				{
					plusTextBoxExtendedObenStandardHideZahn5.HiddeText();
				}
			}
		}

		// zaehler counts only entries that have the plusbox component, so it reaches
		// plusboxenAufgabenblatt.Length on the last entry only when every entry has one.
		int zaehler = 1;
		foreach (GameObject t in plusboxenAufgabenblatt)
		{
			PlusTextBoxExtendedObenStandardHideZahn5 plusTextBoxExtendedObenStandardHideZahn5 = t.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true);

			if (plusTextBoxExtendedObenStandardHideZahn5 != null)
			{
				// falls Kamerasequenz beendet, die letzte Plusbox aufploppen lassen, da die letzte ja nicht angeklickt worden ist
				if (mainCanvasManager.ResultSuchenByIndividualTypeId(plusTextBoxExtendedObenStandardHideZahn5.uuid) == null)
				{
					t.SetActive(true);

					// GetComponentInChildren without includeInactive only finds active children;
					// that works here because t was just activated.
					if (t.GetComponentInChildren<PlusMinusButtonZiel>())
					{
						Transform targetPlusmosus = t.GetComponentInChildren<PlusMinusButtonZiel>().transform;
						if (targetPlusmosus != null)
						{
							targetIndicator.targetObject = targetPlusmosus;
						}
					}

					return;
				}
				else
				{
					// Only true when the last box had no result at sequence start but has one now.
					// In that case letztePlusboxAngeklickt 1 animates the next button, 2 starts
					// the timeline, and a non-empty footer text is shown after its delay. If
					// everything was already done at sequence start, the last box is simply
					// activated.
					if (!sindAllePlusboxenDurchgearbeitet && zaehler == plusboxenAufgabenblatt.Length)
					{
						t.SetActive(true);

						// Animation für Weiter-Button starten
						if (aktuelleKameraPositionNeu.letztePlusboxAngeklickt > 0)
						{
							if (aktuelleKameraPositionNeu.letztePlusboxAngeklickt == 1)
							{
								// normale Weiteranimation starten
								animatedWeiterButton.enabled = true;                                
							}

							if (aktuelleKameraPositionNeu.letztePlusboxAngeklickt == 2)
							{
								// Timeline starten
								gameManagerModuleExtended.V_StartTimeline();
							}

							if (aktuelleKameraPositionNeu.letztePlusboxAngeklicktFooterText != "")
							{
								NachrichtAnzeigen(aktuelleKameraPositionNeu.letztePlusboxAngeklicktFooterText, aktuelleKameraPositionNeu.letztePlusboxAngeklicktFooterTextZeit);
							}
						}
					}
					else
					{
						t.SetActive(true);
					}
				}

				zaehler++;
			}
		}
	}

	public void PlusboxenUnterhalObderhalb(bool unterhalb)
	{
		PlusboxenAufgabenblattUnterhalb(unterhalb);
	}

	private void PlusboxenAufgabenblattUnterhalb(bool unterhalb)
	{
		if(aktuelleKameraPositionNeu == null)
		{
			return;
		}

		var scalePlatzhalter = GameObject.FindGameObjectWithTag("ARPlaceholder").transform.GetChild(0).gameObject.transform.localScale;
	}
	
	/// <summary>
	/// The next and back buttons reuse the handlers of the third and first bottom buttons.
	/// </summary>
	private void KlickWeiterButton()
	{
		KlickButtonUnten3();
	}

	private void KlickZuruckButton()
	{
		KlickButtonUnten1();
	}

	#region Audoteile aktivieren / Deaktivieren 
	/// <summary>
	/// Switches objects immediately rather than deferring, and can also unhighlight and disable
	/// their HighlightEffect. Null entries are skipped.
	/// </summary>
	private void AlleGosAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren, bool heighlightDeaktiviren = false)
	{
		foreach (GameObject gameObject in gameObjects)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(aktivieren);
				if (heighlightDeaktiviren)
				{
					HighlightEffect teilHighlight = gameObject.GetComponent<HighlightEffect>();
					if (teilHighlight != null)
					{
						teilHighlight.SetHighlighted(false);
						teilHighlight.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Records objects for the deferred hide and switches nothing itself. With aktivieren true
	/// nothing is added. The list is rebuilt from a copy, and duplicates are kept, which is
	/// harmless because SetActive(false) runs once per entry.
	/// </summary>
	private void AlleGosAktivierenDeaktivierenInListeMarkieren(GameObject[] gameObjects, bool aktivieren)
	{
		List<GameObject> allGos = new List<GameObject>();
		
		foreach (var go in objekteAusblenden)
		{
			allGos.Add(go);
		}
		
		foreach (GameObject gameObject in gameObjects)
		{
			if (gameObject != null)
			{
				if (!aktivieren)
				{
					allGos.Add(gameObject);
				}
			}
		}
		
		objekteAusblenden.Clear();
		foreach (GameObject deGo in allGos)
		{
			objekteAusblenden.Add(deGo);
		}
		
	}
	
	/// <summary>
	/// Sets the active state at once, and when activating removes every occurrence of that object
	/// from the pending hide list. Each match adds one removal, and each Remove deletes one entry.
	/// With materialAendern, each object's MaterialAendern component gets zustand, where 0 is
	/// opaque and 1 is transparent.
	/// </summary>
	public void AlleGosAktivierenDeaktivierenMitMaterialWechsel(GameObject[] gameObjects, bool aktivieren, bool materialAendern = false, int zustand = 0)
	{
		List<GameObject> allGos = new List<GameObject>();
		
		foreach (var go in objekteAusblenden)
		{
			allGos.Add(go);
		}
		
		List<GameObject> allGosLoeschen = new List<GameObject>();
		
		foreach (GameObject gameObject in gameObjects)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(aktivieren);

				if (aktivieren)
				{
					foreach (GameObject del in allGos)
					{
						if (del == gameObject)
						{
							allGosLoeschen.Add(gameObject);
						}
					}
				}

				if (materialAendern)
				{
					MaterialAendern materialAendernLuftfilter = gameObject.GetComponent<MaterialAendern>();
					if (materialAendernLuftfilter != null)
					{
						materialAendernLuftfilter.AendernMaterialManuel(zustand);
					}
				}
			}
		}
		
		foreach (GameObject deGo in allGosLoeschen)
		{
			allGos.Remove(deGo);
		}
		
		objekteAusblenden.Clear();
		foreach (GameObject deGo in allGos)
		{
			objekteAusblenden.Add(deGo);
		}
	}

	/// <summary>
	/// Changes the body mode from outside. Update applies it on the next frame, but in AR without a
	/// plane Update overrides it with 2.
	/// </summary>
	public void TransparentAutoExtern(int zustand)
	{
		umschaltenTransStarten = true;
		autoTranparent = zustand;
	}

	private void KlickTransparentButton()
	{
		umschaltenTransStarten = true;
		autoTranparent = 1; // 0 = opaq, 1 = transparent, 2 = nur Technik

	}

	private void KlickOpaqButton()
	{
		umschaltenTransStarten = true;
		autoTranparent = 0; // 0 = opaq, 1 = transparent, 2 = nur Technik
	}

	/// <summary>
	/// Only flips the flag. Update shows the terrain and colours the button accordingly on every
	/// frame.
	/// </summary>
	private void GelaendeButtonButton()
	{
		if (istGelaendeAktiv)
		{
			istGelaendeAktiv = false;
		}
		else
		{
			istGelaendeAktiv = true;
		}
	}

	private void KlickHiddenButton()
	{
		umschaltenTransStarten = true;
		autoTranparent = 2; // 0 = opaq, 1 = transparent, 2 = nur Technik
	}

	/// <summary>
	/// Clears the highlight of all three mode buttons before Update colours the active one.
	/// </summary>
	private void AutoTransReseten()
	{
		opaqButton.style.backgroundColor = colorButtonInaktiv;
		tranparentButton.style.backgroundColor = colorButtonInaktiv;
		hiddenButton.style.backgroundColor = colorButtonInaktiv;
	}

	private void Update()
	{
		// The terrain follows istGelaendeAktiv here, before the AR block below may change it, so a
		// change made there shows one frame later.
		if (istGelaendeAktiv)
		{
			gelaendeButton.style.backgroundColor = colorButtonAktiv;
			gelaende.SetActive(true);
		}
		else
		{
			// Status der Aufgabenblätter
			gelaendeButton.style.backgroundColor = colorButtonInaktiv;
			gelaende.SetActive(false);
		}
		
		// AR without a plane: technology-only mode is forced every frame, and the opaque,
		// transparent and terrain controls are hidden. This alone does not set
		// umschaltenTransStarten, so the body parts are switched only when that flag is set
		// elsewhere.
		if (aR3DManager.IstARAktiv() && aR3DManager.arAufEbene == false)
		{
			autoTranparent = 2;
			hiddenButton.style.backgroundColor = colorButtonAktiv;
			opaqButton.style.display = DisplayStyle.None;
			tranparentButton.style.display = DisplayStyle.None;
			gelaendeButtonContainer.style.display = DisplayStyle.None;

			// The null-safe property pattern treats a missing position as not car-up, so plato is
			// then shown only during the uphill control.
			if (bergaufKontrolle.activeInHierarchy || aktuelleKameraPositionNeu is { istAutoObenJetzt: true })
			{
				if (!plato.activeInHierarchy)
				{
					plato.SetActive(true);
				}
			}
			else if (!bergaufKontrolle.activeInHierarchy && aktuelleKameraPositionNeu != null && aktuelleKameraPositionNeu.istAutoObenJetzt == false && plato.activeInHierarchy)
			{
				plato.SetActive(false);
			}

			if (plato.activeInHierarchy)
			{
				istGelaendeAktiv = true;
			}
			else
			{
				istGelaendeAktiv = false;
			}
		}
		else if (!aR3DManager.IstARAktiv() || aR3DManager.arAufEbene)
		{
			opaqButton.style.display = DisplayStyle.Flex;
			tranparentButton.style.display = DisplayStyle.Flex;

			if (aR3DManager.IstARAktiv())
			{
				plato.SetActive(false);
			}
			else
			{
				if (!plato.activeInHierarchy)
				{
					plato.SetActive(true);
				}
			}
		}
		
		// Each mode change is applied exactly once, because the flag is cleared here. Modes 0 and
		// 1 reactivate the body parts with the matching material and refresh the cockpit display.
		// Mode 2 deactivates them immediately, and the technology floor shadow then shows only
		// outside AR.
		if (umschaltenTransStarten && autoTranparent == 0)
		{
			AutoTransReseten();
			opaqButton.style.backgroundColor = colorButtonAktiv;

			umschaltenTransStarten = false;
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(karosserieteileOpaq, true, true);

			IstDasAutoGeradeAnDannDisplayAnzeigen();

		}
		else if (umschaltenTransStarten && autoTranparent == 1)
		{
			AutoTransReseten();
			tranparentButton.style.backgroundColor = colorButtonAktiv;

			umschaltenTransStarten = false;
			AlleGosAktivierenDeaktivierenMitMaterialWechsel(karosserieteileOpaq, true,true, 1);

			IstDasAutoGeradeAnDannDisplayAnzeigen();
		}
		else if (umschaltenTransStarten && autoTranparent == 2)
		{
			AutoTransReseten();
			hiddenButton.style.backgroundColor = colorButtonAktiv;

			umschaltenTransStarten = false;
			ElementeAktivierenDeaktivieren(karosserieteileOpaq, false);

			if (aR3DManager.IstARAktiv())
			{
                bodenSchattenTechnikGO.SetActive(false);

            }
            else
            {
				bodenSchattenTechnikGO.SetActive(true);
			}
			
		}

		// Picks floor objects and material slot 2 of the uphill road every frame. When driving
		// uphill, both floor objects are off and the road gets the uphill shadow material, or
		// materialBodenschatten in opaque mode. Away from uphill, the road gets materialBlank.
		// Mode 0 then shows bodenGO, and modes 1 and 2 show the technology shadow instead.
		if (autoTranparent == 0)
		{	// Material auswählen, wir brauchen mehrere, wegen der zu startenden Animationen
			if (aktuelleKameraPositionNeu != null && aktuelleKameraPositionNeu.autoFaehrtBergauf)
			{
				// Renderer.materials hands out a copy of the array, so the changed array is
				// assigned back. The comparison avoids reassigning on every frame.
				Material[] covsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (covsm[2] != materialBodenschatten)
				{
					covsm[2] = materialBodenschatten;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = covsm;
				}
				
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}

			}
			else
			{
				if (!bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(true);
				}

				// Bodenschatten Material, opaq = 100%, transparent= 50%, nur Technik = 0
				Color colorBoden = new Color(1f, 1f, 1f);
				colorBoden.a = 1f;
				materialBodenschatten.color = colorBoden;

				
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}

				Material[] untbsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (untbsm[2] != materialBlank)
				{
					untbsm[2] = materialBlank;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = untbsm;
				}

			}
		}
		else if (autoTranparent == 1)
		{
			if (aktuelleKameraPositionNeu != null && aktuelleKameraPositionNeu.autoFaehrtBergauf)
			{
				Material[] covsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (covsm[2] != materialBodenschattenFahrwerkBergauf)
				{
					covsm[2] = materialBodenschattenFahrwerkBergauf;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = covsm;
				}
				
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}
			}
			else
			{
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}
				if (!bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(true);
				}

				Material[] untbsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (untbsm[2] != materialBlank)
				{
					untbsm[2] = materialBlank;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = untbsm;
				}

			}
		} else if (autoTranparent == 2)
		{
			if (aktuelleKameraPositionNeu != null && aktuelleKameraPositionNeu.autoFaehrtBergauf)
			{
				Material[] covsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (covsm[2] != materialBodenschattenFahrwerkBergauf)
				{
					covsm[2] = materialBodenschattenFahrwerkBergauf;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = covsm;
				}
				
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}

			}
			else
			{
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}

				if (!bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(true);
				}

				Material[] untbsm = skinnedMeshRendererUmgebungStrasseBergauf.materials;
				if (untbsm[2] != materialBlank)
				{
					untbsm[2] = materialBlank;
					skinnedMeshRendererUmgebungStrasseBergauf.materials = untbsm;
				}

			}
		}

		// nur Boden ausblenden in der 3D
		if (aR3DManager.IstARAktiv() && aR3DManager.arAufEbene == false)
		{
            if (aktuelleKameraPositionNeu != null && aktuelleKameraPositionNeu.goAnzeigenTechnikAR)
            {
				if(!bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(true);
				}
            }
            else
            {
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}
            }
        }

		// Boden im Innenraum von Auto ausstellen
		if (aktuelleKameraPositionNeu != null)
		{
			if (aktuelleKameraPositionNeu.istAutoObenJetzt)
			{
				if(bodenGO.activeInHierarchy)
				{
					bodenGO.SetActive(false);
				}
				if(bodenSchattenTechnikGO.activeInHierarchy)
				{
					bodenSchattenTechnikGO.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Does nothing without a position. Otherwise exactly one of the two cockpit displays is left
	/// active.
	/// </summary>
	private void IstDasAutoGeradeAnDannDisplayAnzeigen()
	{
		// Display Auto an
		if (aktuelleKameraPositionNeu != null)
		{
			if (aktuelleKameraPositionNeu.istDasAutGeradeAn)
			{
				cockpitDisplayAn.SetActive(true);
				cockpitDisplayAus.SetActive(false);
			}
			else
			{
				cockpitDisplayAn.SetActive(false);
				cockpitDisplayAus.SetActive(true);
			}
		}
	}
	#endregion

	#region Überflüssige GO's deaktivieren
	private void ElementeDeaktivieren(GameObject[] elemente)
	{
		foreach (GameObject element in elemente)
		{
			if (element != null)
			{
				element.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unlike ElementeDeaktivieren, the target state is a parameter. Null entries are skipped.
	/// </summary>
	private void ElementeAktivierenDeaktivieren(GameObject[] elemente, bool aktivieren)
	{
		foreach (GameObject element in elemente)
		{
			if (element != null)
			{
				element.SetActive(aktivieren);
			}
		}
	}
	#endregion

	/// <summary>
	/// Cuts text longer than 12 characters to 12 plus an ellipsis. A 15-character title becomes 13
	/// characters, and a 12-character title stays unchanged. The input must not be null.
	/// </summary>
	private string TruncateString(string input)
	{
		if (input.Length > 12)
		{
			return input.Substring(0, 12) + "…"; // Unicode-Zeichen für die drei Punkte
		}
		return input;
	}
	
	/// <summary>
	///  Untere Navigation im Header aufbauen anhand der Daten aus der Kamerasequenz
	/// </summary>
	public void NavigationUntenAufbauen()
	{
		// Without a marker ID, an error is logged and the previous navigation stays as it was.
		if (aktuelleKameraPositionNeu.markerId == "")
		{
			Debug.LogError("Bei der Sequenz wurde kein MarkerID eingetragen");
			return;
		}

		// Get markerMainTitel
		string markerMainTitel = mainCanvasManager.AktuellenStandort(aktuelleKameraPositionNeu.markerId);
		mainCanvasManager.UeberschriftAendernMainMenu(markerMainTitel);

		// The three parallel lists are cleared before being refilled in the order previous,
		// current, next, so their indices stay aligned for the coroutine.
		visualElementsNavigation.Clear();
		visualElementsNavigationHeadline.Clear();
		visualElementsNavigationMarkerIdent.Clear();
		
		// Alle Navigationspunkte ausblenden
		buttonNavUnten1.style.display = DisplayStyle.None;
		buttonNavUnten2.style.display = DisplayStyle.None;
		buttonNavUnten3.style.display = DisplayStyle.None;

		// Status der Aufgabenblätter
		buttonNavUnten1.style.backgroundColor = colorButtonInaktiv;
		
		// The previous marker is parsed with int.Parse and must be numeric. It counts only from
		// 70000000 up. For example, 70000005 shows the back entry, while 123 is handled like no
		// previous marker.
		if (markerIdentDavor != "" && int.Parse(markerIdentDavor) >= 70000000)
		{
			if (unterNavigatonspunkteAnzeigen)
			{
				zuruckButtonContainer.style.display = DisplayStyle.Flex;
			}
			
			visualElementsNavigation.Add(buttonNavUnten1);
			if (unterNavigatonspunkteAnzeigen)
			{
				buttonNavUnten1.style.display = DisplayStyle.Flex;
			}

			string markerMainTitelDavor = mainCanvasManager.AktuellenStandort(markerIdentDavor);
			// Headlines are cleared here and filled in one by one by the coroutine.
			buttonNavUnten1.Q<Label>("Headline").text = "";
			visualElementsNavigationHeadline.Add(TruncateString(markerMainTitelDavor));
			visualElementsNavigationMarkerIdent.Add(markerIdentDavor);
		}
		else
		{
			zuruckButtonContainer.style.display = DisplayStyle.None;
			buttonNavUnten1.style.display = DisplayStyle.None;
		}

		// Status der Aufgabenblätter
		visualElementsNavigation.Add(buttonNavUnten2);
		if (unterNavigatonspunkteAnzeigen)
		{
			buttonNavUnten2.style.display = DisplayStyle.Flex;
		}
		// The current marker's button always takes part and is coloured as the active one.
		buttonNavUnten2.style.backgroundColor = colorButtonAktiv;
		string markerMainTitelDiese = markerMainTitel;
		buttonNavUnten2.Q<Label>("Headline").text = "";
		visualElementsNavigationHeadline.Add(TruncateString(markerMainTitelDiese));
		visualElementsNavigationMarkerIdent.Add(aktuelleKameraPositionNeu.markerId);

		// Status der Aufgabenblätter
		buttonNavUnten3.style.backgroundColor = colorButtonInaktiv;

		
		// With no next marker, both the next button container and the third bottom button are
		// hidden.
		if (markerIdentDanach != "")
		{
			weiterButtonContainer.style.display = DisplayStyle.Flex;
			visualElementsNavigation.Add(buttonNavUnten3);
			if (unterNavigatonspunkteAnzeigen)
			{
				buttonNavUnten3.style.display = DisplayStyle.Flex;
			}
			string markerMainTitelDanach = mainCanvasManager.AktuellenStandort(markerIdentDanach);
			buttonNavUnten3.Q<Label>("Headline").text = "";
			visualElementsNavigationHeadline.Add(TruncateString(markerMainTitelDanach));
			visualElementsNavigationMarkerIdent.Add(markerIdentDanach);
		}
		else
		{
			weiterButtonContainer.style.display = DisplayStyle.None;
			buttonNavUnten3.style.display = DisplayStyle.None;
		}

		// The field lists themselves are passed, not copies, so the coroutine sees whatever they
		// contain at each step.
		StartCoroutine(CoroutineUntereNavigationEinbelenden(visualElementsNavigation, visualElementsNavigationHeadline, visualElementsNavigationMarkerIdent));
	}

	public IEnumerator CoroutineUntereNavigationEinbelenden(List<VisualElement> visualElementsNavigation, List<string> headlines, List<string> markerIds)
	{
		for (int i = 0; i < visualElementsNavigation.Count; i++)
		{
			// Each entry appears 0.08 seconds after the previous one, so three entries are
			// complete after about 0.24 seconds.
			yield return new WaitForSeconds(0.08f);
			visualElementsNavigation[i].Q<Label>("Headline").text = headlines[i];
			PunkteNeuBerechnenUndAnzeigen(visualElementsNavigation[i], markerIds[i]);
		}
	}

	/// <summary>
	/// Refreshes the progress bars of the current entries at once, without the delay or any
	/// headline change.
	/// </summary>
	public void PunkteNeuBerechnenUntereNavigationExtern()
	{
		for (int i = 0; i < visualElementsNavigation.Count; i++)
		{
			PunkteNeuBerechnenUndAnzeigen(visualElementsNavigation[i], visualElementsNavigationMarkerIdent[i]);
		}
	}
	
	public void PunkteNeuBerechnenUndAnzeigen(VisualElement visualElementNavigation, string markerId)
	{
		string progressBarName = "ProgressBar";
		var progressBar = visualElementNavigation.Q<UnityEngine.UIElements.ProgressBar>(progressBarName);

		// Keine progressBar gefunden, dann return.
		if (progressBar == null) return;
		
		int maxPunkte = mainCanvasManager.MarkerMaxPunkte(markerId);

		VisualElement platzhalter = visualElementNavigation.Q("PlatzhalterProgressBar");
		// A marker worth 0 points shows the placeholder instead of a bar, which also avoids a bar
		// with a zero maximum.
		if (maxPunkte == 0)
		{
			progressBar.style.display = DisplayStyle.None;
			platzhalter.style.display = DisplayStyle.Flex;
			return;
		}
		else
		{
			progressBar.style.display = DisplayStyle.Flex;
			platzhalter.style.display = DisplayStyle.None;
		}

		int pastPoints = mainCanvasManager.ResultAnzahlPunkteAnDiesenMarker(markerId);

		// The bar shows earned points out of the maximum. For example, 4 of 10 fills it to 40
		// percent.
		progressBar.highValue = maxPunkte;
		progressBar.value = pastPoints;
	}


	#region Quiz
	/// <summary>
	/// Button um das Quiz zu starten aus dem Footer
	/// </summary>
	private void KlickQuizStartenButton()
	{
        if (aktuellerGeoeffneterQuizMarkerId == aktuelleKameraPositionNeu.quizMarkerId)
        {
            // The quiz marker ID is parsed with int.Parse and passed with the value 100. The
            // opened ID is stored so that QuizButtonEinblenden keeps this state while the same
            // marker stays current.
            quizManager.GetQuistionsBySingleMarker(int.Parse(aktuelleKameraPositionNeu.quizMarkerId), 100);
        }
        else
        {
            quizManager.GetQuistionsBySingleMarker(int.Parse(aktuelleKameraPositionNeu.quizMarkerId), 100);
        }
        aktuellerGeoeffneterQuizMarkerId = aktuelleKameraPositionNeu.quizMarkerId;

        // Button einfärben
        quizStartenButton.style.backgroundColor = colorButtonAktiv;

        // Fortschrittsbalken ausblenden
        quizLinieUnten.style.display = DisplayStyle.None;
    }

    /// <summary>
    /// Button um das Quiz zu starten ein und ausblenden aus dem Footer
    /// </summary>
    private void QuizButtonEinblenden()
	{
		quizStartenButton.style.display = DisplayStyle.Flex;

		// When the position has a different quiz than the one last opened, the stored ID is
		// cleared, the button turns inactive and the progress line is hidden. For the same quiz,
		// the current look is kept.
		if (aktuellerGeoeffneterQuizMarkerId != aktuelleKameraPositionNeu.quizMarkerId)
		{
			aktuellerGeoeffneterQuizMarkerId = "";

			// Button einfärben
			quizStartenButton.style.backgroundColor = colorButtonInaktiv;

			// Fortschrittsbalken ausblenden
			quizLinieUnten.style.display = DisplayStyle.None;
		}

	}
	
	/// <summary>
	/// Button um das Quiz zu starten ein und ausblenden aus dem Footer
	/// </summary>
	private void QuizButtonAusblenden()
	{
		// Unity's bool conversion also treats a destroyed QuizManager as missing, so no quiz is
		// closed then.
		if (quizManager)
		{
			quizManager.CloseQuiz();
		}
		quizStartenButton.style.display = DisplayStyle.None;
	}

	/// <summary>
	/// Called when the quiz is minimised. The progress line shows again and the button turns
	/// inactive.
	/// </summary>
	public void QuizMinimieren()
	{
		// Aus dem Quizsystem heraus, wenn der Footer minimiert wird
		// Fortschrittsbalken anzeigen
		quizLinieUnten.style.display = DisplayStyle.Flex;

		// Button einfärben
		quizStartenButton.style.backgroundColor = colorButtonInaktiv;
	}

	/// <summary>
	/// Clears the stored quiz ID, so the next QuizButtonEinblenden treats any quiz as new.
	/// </summary>
	public void QuizErgebnisseZurucksetzten()
	{
		// History des letzten Quizes löschen
		aktuellerGeoeffneterQuizMarkerId = "";

		// Fortschrittsbalken ausblenden
		quizLinieUnten.style.display = DisplayStyle.None;

		// Button einfärben
		quizStartenButton.style.backgroundColor = colorButtonInaktiv;
	}

	public void QuizAmEndeWasSollPassieren()
	{
		// Was soll passieren, wenn das Quiz zu ende ist
		// Highlight Weiter Button
		if (aktuelleKameraPositionNeu.quizEndeWeiterButtonHighlighten)
		{
			WeiterAnimiertAnzeigen(true);
		}
	}
	#endregion

	#region Footer-Nachricht

	/// <summary>
	/// Nachricht im Fotter anzeigen oder ausblenden
	/// </summary>
	/// <param name="nachricht"></param>
	/// <param name="zeit"></param>
	/// <param name="weiterButtonAnzeigen"></param>
	public void NachrichtImFooterAnzeigen(string nachricht, float zeit, bool weiterButtonAnzeigen)
	{
		// Shows the message after its delay and turns the next-button animation on or off.
		NachrichtAnzeigen(nachricht, zeit);
		WeiterAnimiertAnzeigen(weiterButtonAnzeigen);
	}

	public void NachrichtImFooterAusblenden()
	{
		footerNachrichtText.style.display = DisplayStyle.None;
	}

	/// <summary>
	/// Nachricht im Fotter anzeigen oder ausblenden
	/// </summary>
	/// <param name="nachricht"></param>
	/// <param name="zeit"></param>
	private void NachrichtAnzeigen(string nachricht, float zeit)
	{
		// Animatopr läuft evlt.
		footerNachrichtText.style.display = DisplayStyle.None;

		var asyncHandle =
			LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameHydrogen, nachricht);
		asyncHandle.Completed += result =>
		{
			footerNachrichtText.text = result.Result;
		};
		
		// Only the newest timer may show the label. An empty message keeps it hidden.
		CancelInvoke("NachrichtAnzeigenVerzoegert");
		if (nachricht != "")
		{
			Invoke("NachrichtAnzeigenVerzoegert", zeit);
		}
	}

	/// <summary>
	/// Nachricht im Footer verzögert einblenden
	/// </summary>
	private void NachrichtAnzeigenVerzoegert()
	{
		footerNachrichtText.style.display = DisplayStyle.Flex;
	}

	/// <summary>
	/// Weiter-Button unten einblenden und animiert anspielen
	/// </summary>
	public void WeiterAnimiertAnzeigen(bool weiterButtonAnzeigen)
	{
		// Turning the component on or off starts or stops the next button's animation.
		animatedWeiterButton.enabled = weiterButtonAnzeigen;
	}
	
	public void QuizAnimiertAnzeigen(bool quizButtonAnzeigen)
	{
		// Turning the component on or off starts or stops the quiz button's animation.
		animatedQuizButton.enabled = quizButtonAnzeigen;
	}
	#endregion

	public void LetzteDialogboxSchliessen()
	{
		letzteDialogboxGo.SetActive(false);
	}
	
}
