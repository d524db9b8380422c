using UnityEngine;

public class NavigationButtonTeilnehmer : MonoBehaviour
{
	[Header("Main Canvas Manager")]
    private MainCanvasManager mainCanvasManager;

    [Header("Navigation Manager")]
    private NavigationManager navigationManager;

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
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        navigationManager = FindObjectOfType<NavigationManager>();

        //Button clicked
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ButtonClicked);
    }

    private void ButtonClicked()
    {
        // With no MainCanvasManager the click loads nothing, but the navigation below still
        // closes.
        if (mainCanvasManager)
        {
            mainCanvasManager.LoadNewScene (markerId, markerName, markerScene);
        }
		
	    if(navigationManager)
        {
            navigationManager.SchliesseNavigation();
        }
    }
	
    /// <summary>
    /// Hides all overlays and leaves interactable unchanged.
    /// </summary>
    public void ButtonClear()
    {
        buttonIchBinHierGo.SetActive(false);
        buttonGesperrtGo.SetActive(false);
        buttonQuaderGo.SetActive(false);
    }

    /// <summary>
    /// Locked shows only the lock overlay and also blocks clicks.
    /// </summary>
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

    /// <summary>
    /// Unlike the lock and activate methods, this does not touch interactable.
    /// </summary>
    public void ButtonDaBinIch()
    {
        buttonIchBinHierGo.SetActive(true);
        buttonQuaderGo.SetActive(false);
        buttonGesperrtGo.SetActive(false);
    }
}
