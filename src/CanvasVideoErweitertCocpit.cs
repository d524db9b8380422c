/*
 * Pages through panels the same way as the plain panel canvas, but each index also has an entry in
 * displayObjects that is switched on and off together with its panel. OnEnable resets to index 0.
 * The arrow handlers and the external entry points set the index, switch off every panel and
 * display object, then switch on the pair at that index. ButtonClickTranparenzSetzten then
 * rebuilds the arrows, the counter text and the progress bar from the position. Reaching the last
 * panel shows a footer message through K1SprungManagerHydrogen.
 */
using Hydrogen;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;

public class CanvasVideoErweitertCocpit : MonoBehaviour
{
    [Header("Panels")]
    public GameObject[] panels;
    /// <summary>
    /// Parallel to panels: entry i is switched on together with panels[i], so it needs at least as
    /// many entries as panels.
    /// </summary>
    [Header("DisplayObjects")]
    public GameObject[] displayObjects;

    [Header("Video Prefabs")]

    [Header("Navigation Pfeile")]
    public Button buttonPfeilLinks;
    public Button buttonPfeilRechts;

    [Header("Seitenanzahl Text")]
    public TextMeshProUGUI seitenanzhalText;
    /// <summary>
    /// Zero-based index into both panels and displayObjects.
    /// </summary>
    public int aktuellePanelPosition = 0;

    public ProgressBar progressBar; // Referenz zur ProgressBar

    private K1SprungManagerHydrogen k1SprungManager;
    /// <summary>
    /// Cleared on each enable, so the first right-arrow click of every enable hides the footer
    /// message.
    /// </summary>
    private bool erstesMalPfeilGeklickt;

    private void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        erstesMalPfeilGeklickt = false;
        DefaultEinstellung();
    }

    private void DefaultEinstellung()
    {
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
        {
            panels[0].SetActive(true);
            // Guarded only by panels.Length, so displayObjects must be non-empty whenever panels
            // is.
            displayObjects[0].SetActive(true);
        }
        aktuellePanelPosition = 0;
        buttonPfeilLinks.gameObject.SetActive(false);

        // ProgressBar-Initialisierung
        if (panels.Length > 1 && progressBar != null)
        {
            progressBar.gameObject.SetActive(true);
            progressBar.minimum = 0;
            // Current 0 lasts only until the refresh at the end of this method sets it to position
            // + 1.
            progressBar.maximum = panels.Length;
            progressBar.current = 0;
        }
        else if (progressBar != null)
        {
            // With zero or one panel there is nothing to page through, so the bar is hidden.
            progressBar.gameObject.SetActive(false);
        }

        ButtonClickTranparenzSetzten();
    }

    public void VideoPanelsExternAendernSzene1(int aktuellPanelIdExtern)
    {
        // Resets first so the UI is initialised, then shows the pair at the given index, which
        // must be valid for both arrays.
        DefaultEinstellung();
        aktuellePanelPosition = aktuellPanelIdExtern;
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
        {
            panels[aktuellePanelPosition].SetActive(true);
            displayObjects[aktuellePanelPosition].SetActive(true);
        }
        ButtonClickTranparenzSetzten();
    }

    public void VideoPanelsExternAendern(int aktuellPanelIdExtern)
    {
        // The panel after the given one is shown.
        DefaultEinstellung();
        aktuellePanelPosition = aktuellPanelIdExtern;
        // Example: passing 1 shows panels[2] and displayObjects[2].
        aktuellePanelPosition += 1;
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
        {
            panels[aktuellePanelPosition].SetActive(true);
            displayObjects[aktuellePanelPosition].SetActive(true);
        }
        ButtonClickTranparenzSetzten();
    }

    public void ButtonRechtsClick()
    {
        // At the last panel nothing moves, but the footer handling and the refresh still run.
        if (aktuellePanelPosition < panels.Length - 1) // Beschränkung hinzufügen
        {
            aktuellePanelPosition += 1;
            AllePanelsDeaktivieren();
            if (panels.Length != 0)
            {
                panels[aktuellePanelPosition].SetActive(true);
                displayObjects[aktuellePanelPosition].SetActive(true);
            }
        }

        if (!erstesMalPfeilGeklickt)
        {
            erstesMalPfeilGeklickt = true;
            // The manager may not exist in the scene, so the call is guarded.
            if (k1SprungManager)
                k1SprungManager.NachrichtImFooterAusblenden();
        }

        ButtonClickTranparenzSetzten();
    }

    public void ButtonLinksClick()
    {
        if (aktuellePanelPosition > 0) // Sicherstellen, dass es nicht unter 0 geht
        {
            aktuellePanelPosition -= 1;
            AllePanelsDeaktivieren();
            if (panels.Length != 0)
            {
                panels[aktuellePanelPosition].SetActive(true);
                displayObjects[aktuellePanelPosition].SetActive(true);
            }
        }
        ButtonClickTranparenzSetzten();
    }

    /// <summary>
    /// Derives all navigation UI from the position. Example with 3 panels at position 0: left arrow
    /// hidden, right arrow shown, text "1/3", bar current 1. At position 2 the right arrow is
    /// hidden and the last-panel event fires. With no panels both arrows stay hidden and the text
    /// is empty.
    /// </summary>
    private void ButtonClickTranparenzSetzten()
    {
        buttonPfeilRechts.gameObject.SetActive(false);
        buttonPfeilLinks.gameObject.SetActive(false);

        // Buttons-Logik
        if (aktuellePanelPosition == panels.Length - 1)
        {
            if (panels.Length != 0)
                buttonPfeilRechts.gameObject.SetActive(false);
            // Fires on every refresh that lands on the last panel, including on enable when there
            // is only one panel.
            SpezielleEventsFuerDenLetztenPanel();
        }
        else if (panels.Length != 0)
            buttonPfeilRechts.gameObject.SetActive(true);

        if (aktuellePanelPosition == 0)
        {
            if (panels.Length != 0)
                buttonPfeilLinks.gameObject.SetActive(false);
        }
        else if (panels.Length != 0)
            buttonPfeilLinks.gameObject.SetActive(true);

        // Seitenanzahl aktualisieren
        if (panels.Length != 0)
            seitenanzhalText.text = $"{aktuellePanelPosition + 1}/{panels.Length}";
        else
            seitenanzhalText.text = "";

        // ProgressBar synchronisieren
        if (panels.Length > 1 && progressBar != null)
        {
            progressBar.current = aktuellePanelPosition + 1;
        }
    }



    /// <summary>
    /// Uses the same RGB as ButtonOpaq but alpha 0.3; the button needs an Image component.
    /// </summary>
    private void ButtonTransparenz(Button button)
    {
        button.GetComponent<Image>().color = new Color(1f, 0.6f, 0.1960784f, 0.3f);
    }

    private void ButtonOpaq(Button button)
    {
        button.GetComponent<Image>().color = new Color(1f, 0.6f, 0.1960784f, 1f);
    }

    private void SpezielleEventsFuerDenLetztenPanel()
    {
        // Unlike the plain panel canvas, this variant only shows the footer message, with 25 and
        // true, and only if the manager was found on enable.
        if (k1SprungManager)
        {
            k1SprungManager.NachrichtImFooterAnzeigen("",25,true);
        }
    }

    /// <summary>
    /// Both loops run, so every panel and every display object is off before the caller switches on
    /// the pair for the new index.
    /// </summary>
    private void AllePanelsDeaktivieren()
    {
        foreach (var panel in panels)
        {
            panel.SetActive(false);
        }
        foreach (var obj in displayObjects)
        {
            obj.SetActive(false);
        }
    }
    private void OnDisable()
    {
    }
}
