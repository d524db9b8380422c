/*
 * Pages through a list of panels one at a time, with at most one panel active, and mirrors the
 * position into the arrow buttons, a page counter text and an optional progress bar. OnEnable
 * resets to the first panel through DefaultEinstellung. The arrow handlers and the two external
 * entry points change aktuellePanelPosition, switch every panel off, switch on the panel at that
 * index and then call ButtonClickTranparenzSetzten, which rebuilds all navigation UI from the
 * position. Reaching the last panel calls TankvorgangBeenden on a Tankvorgangstarten object if one
 * exists and shows a footer message.
 */
using Hydrogen;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;


public class CanvasVideoErweitert : MonoBehaviour
{
    [Header("Panels")]
    public GameObject[] panels;

    [Header("Video Prefabs")]

    [Header("Navigation Pfeile")]
    public Button buttonPfeilLinks;
    public Button buttonPfeilRechts;

    [Header("Seitenanzahl Text")]
    public TextMeshProUGUI seitenanzhalText;
    /// <summary>
    /// Zero-based index of the panel on screen; the counter text shows this value plus one.
    /// </summary>
    public int aktuellePanelPosition = 0;

    public ProgressBar progressBar; // Referenz zur ProgressBar

    private K1SprungManagerHydrogen k1SprungManager;
    /// <summary>
    /// Cleared on each enable and set by the first right-arrow click, so the footer message is
    /// hidden only once per enable.
    /// </summary>
    private bool erstesMalPfeilGeklickt;

    private void OnEnable()
    {
        // Looked up again on every enable and may be null, so every use below is guarded.
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        erstesMalPfeilGeklickt = false;
        DefaultEinstellung();
    }

    private void DefaultEinstellung()
    {
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
            panels[0].SetActive(true);
        aktuellePanelPosition = 0;
        buttonPfeilLinks.gameObject.SetActive(false);

        // ProgressBar-Initialisierung
        if (panels.Length > 1 && progressBar != null)
        {
            progressBar.gameObject.SetActive(true);
            progressBar.minimum = 0;
            // The bar runs from 0 to panels.Length. Current starts at 0 here, but
            // ButtonClickTranparenzSetzten at the end of this method raises it straight to
            // position + 1, e.g. 1 of 4.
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
        // Resets first so the arrows and the progress bar are initialised, then jumps straight to
        // the given index, which must lie inside panels.
        DefaultEinstellung();
        aktuellePanelPosition = aktuellPanelIdExtern;
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
            panels[aktuellePanelPosition].SetActive(true);
        ButtonClickTranparenzSetzten();
    }

    public void VideoPanelsExternAendern(int aktuellPanelIdExtern)
    {
        // The panel after the given one is shown.
        DefaultEinstellung();
        aktuellePanelPosition = aktuellPanelIdExtern;
        // Example: passing 2 shows panels[3], so the caller's index may be at most panels.Length -
        // 2.
        aktuellePanelPosition += 1;
        AllePanelsDeaktivieren();
        if (panels.Length != 0)
            panels[aktuellePanelPosition].SetActive(true);
        ButtonClickTranparenzSetzten();
    }

    public void ButtonRechtsClick()
    {
        // On the last panel the position stays where it is, but the footer handling and the UI
        // refresh below still run.
        if (aktuellePanelPosition < panels.Length - 1) // Beschränkung hinzufügen
        {
            aktuellePanelPosition += 1;
            AllePanelsDeaktivieren();
            if (panels.Length != 0)
                panels[aktuellePanelPosition].SetActive(true);
        }

        if (!erstesMalPfeilGeklickt)
        {
            erstesMalPfeilGeklickt = true;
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
                panels[aktuellePanelPosition].SetActive(true);
        }
        ButtonClickTranparenzSetzten();
    }

    /// <summary>
    /// Hides both arrows first, then shows the right arrow unless the position is on the last panel
    /// and the left arrow unless it is on the first. Example with 4 panels at position 3: right
    /// arrow hidden, left arrow shown, text "4/4", bar current 4, and the last-panel events run.
    /// With no panels both arrows stay hidden and the text is empty.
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
            // Runs on every refresh that finds the last panel. With a single panel this happens
            // already on enable, through DefaultEinstellung.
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
        // Searched on each call. If none is found, nothing happens, and no footer message is shown
        // either.
        Tankvorgangstarten tankvorgangStarten = FindFirstObjectByType<Tankvorgangstarten>();
        if (tankvorgangStarten)
        {
            tankvorgangStarten.TankvorgangBeenden();
            if (k1SprungManager)
                k1SprungManager.NachrichtImFooterAnzeigen("", 14f, true);
        }
    }

    private void AllePanelsDeaktivieren()
    {
        foreach (var panel in panels)
        {
            panel.SetActive(false);
        }

    }
    private void OnDisable()
    {
    }
}
