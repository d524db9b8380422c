using UnityEngine;
using UnityEngine.UI;

public class NavigationButton : MonoBehaviour
{
    [Header("Informationen des Markers")]
    public string markerId;
    public string markerName;
    public string markerScene;

    [Header("GameObject Button gespeert")]
    public GameObject buttonGesperrtGo;

    [Header("GameObject Button ich bin hier")]
    public GameObject buttonIchBinHierGo;

    [Header("Haupt-Navigation")]
    private MainCanvasManager mainCanvasManager;

    void Start()
    {
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
        // The listener is added in Start, so the click handler is attached only once the component
        // has started.
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked); //dem Button, welcher dieses Skript hält zuweisen
    }

    void ButtonClicked()
    {
        mainCanvasManager.LoadNewScene(markerId,markerName,markerScene);
    }

    /// <summary>
    /// Hides both overlays but leaves interactable untouched, so a locked button stays unclickable.
    /// </summary>
    public void ButtonClear()
    {
        buttonIchBinHierGo.SetActive(false);
        buttonGesperrtGo.SetActive(false);
    }

    public void ButtonSperren()
    {
        buttonGesperrtGo.SetActive(true);
        buttonIchBinHierGo.SetActive(false);
        gameObject.GetComponent<Button>().interactable = false;
    }

    public void ButtonAktivieren()
    {
        buttonGesperrtGo.SetActive(false);
        buttonIchBinHierGo.SetActive(false);
        gameObject.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Only shows the here-overlay; the locked overlay and the interactable flag keep whatever
    /// state an earlier call gave them.
    /// </summary>
    public void ButtonDaBinIch()
    {
        buttonIchBinHierGo.SetActive(true);
    }
}
