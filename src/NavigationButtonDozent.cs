/*
 * Marker entry in the lecturer navigation. A click asks DozentenManager to load the marker scene,
 * or MainCanvasDozentManager when the first is absent. It then records the marker's module id and
 * closes the navigation 0.05 s later. The last four methods switch among three overlay states; of
 * these, only locking and activating also change whether the button can be clicked.
 */
using UnityEngine;

public class NavigationButtonDozent : MonoBehaviour
{
    [Header("Dozent Manager")]
    private DozentenManager dozentenManager;

    [Header("Main Canvas Dozent Manager")]
    private MainCanvasDozentManager mainCanvasDozentManager;

    [Header("Dozent Navigation Manager")]
    private DozentNavigationManager dozentNavigationManager;

    [Header("Informationen des Markers")]
    public string markerId;
    public string markerName;
    public string markerScene;
    public string markerModuleId;

    [Header("GameObject Button gespeert")]
    public GameObject buttonGesperrtGo;

    [Header("GameObject Button ich bin hier")]
    public GameObject buttonIchBinHierGo;

    [Header("GameObject Button Quader")]
    public GameObject buttonQuaderGo;
	
	private void Start()
    {
        dozentenManager = FindObjectOfType<DozentenManager>();
        mainCanvasDozentManager = FindObjectOfType<MainCanvasDozentManager>();
        dozentNavigationManager = FindObjectOfType<DozentNavigationManager>();

        //Button clicked
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ButtonClicked);
    }

    private void ButtonClicked()
    {
        // Only one manager gets the load: DozentenManager takes priority and the canvas manager is
        // the fallback.
        if (dozentenManager)
        {
            dozentenManager.LoadNewScene(markerId, markerName, markerScene);
        }
        else if (mainCanvasDozentManager)
        {
            mainCanvasDozentManager.LoadNewScene(markerId, markerName, markerScene);
        }
		
        // This still runs after LoadNewScene, since a non-async LoadScene only takes effect once
        // the current frame ends.
        if (dozentNavigationManager)
        {
            dozentNavigationManager.aktuellModuleId = markerModuleId;
        }
		
		//Navigation schließen ist zeitversetzt
        Invoke("NavigationsLayerZeitversetztSchliessen", 0.05f);
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it breaks the delayed close without a
    /// compile error.
    /// </summary>
    private void NavigationsLayerZeitversetztSchliessen()
    {
        if (dozentNavigationManager)
        {
            dozentNavigationManager.SchliesseNavigation();
        }
    }



    /// <summary>
    /// Hides all overlays but leaves interactable as it was, e.g. still false after ButtonSperren.
    /// </summary>
    public void ButtonClear()
    {
        buttonIchBinHierGo.SetActive(false);
        buttonGesperrtGo.SetActive(false);
        buttonQuaderGo.SetActive(false);
    }

    public void ButtonSperren()
    {
        buttonGesperrtGo.SetActive(true);
        buttonIchBinHierGo.SetActive(false);
        buttonQuaderGo.SetActive(false);
        gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    public void ButtonAktivieren()
    {
        buttonGesperrtGo.SetActive(false);
        buttonIchBinHierGo.SetActive(false);
        buttonQuaderGo.SetActive(true);
        gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }

    public void ButtonDaBinIch()
    {
        buttonIchBinHierGo.SetActive(true);
        buttonQuaderGo.SetActive(false);
        buttonGesperrtGo.SetActive(false);
    }
}
