/*
 * Shows a paged guide in which one entry of panels is visible at a time, and the arrow buttons
 * step through them while hiding the arrow that would leave the range. Enabling the object resets
 * it to the first panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasDozentenLeitfaden : MonoBehaviour
{
    [Header("Panels")]
    public GameObject[] panels;

    [Header("Video Prefabs")]
    [Header("Navigation Pfeile")]
    public Button buttonPfeilLinks;
    public Button buttonPfeilRechts;

    /// <summary>
    /// Index of the visible panel, kept between 0 and panels.Length - 1 by the click handlers.
    /// </summary>
    private int aktuellePanelPosition;

    private void OnEnable()
    {
        DefaultEinstellung();
    }

    private void DefaultEinstellung()
    {
        AllePanelsDeaktivieren();

        // Requires panels to have at least one entry.
        panels[0].SetActive(true);
        aktuellePanelPosition = 0;

        // Both arrows are set for the first panel; with a single panel both stay hidden.
        ButtonClickTranparenzSetzten();

    }

    public void ButtonRechtsClick()
    {
        // At the last panel the click changes nothing but still refreshes the arrows. Example:
        // with 3 panels, index 2 stays 2.
        if (aktuellePanelPosition < panels.Length - 1)
        {
            aktuellePanelPosition++;

            AllePanelsDeaktivieren();
            panels[aktuellePanelPosition].SetActive(true);
        }

        ButtonClickTranparenzSetzten();
    }

    public void ButtonLinksClick()
    {
        if (aktuellePanelPosition > 0)
        {
            aktuellePanelPosition--;

            AllePanelsDeaktivieren();
            panels[aktuellePanelPosition].SetActive(true);
        }

        ButtonClickTranparenzSetzten();
    }

    /// <summary>
    /// Called after every position change, so the arrows never offer a step the click handlers
    /// would ignore.
    /// </summary>
    private void ButtonClickTranparenzSetzten()
    {
        if (aktuellePanelPosition == panels.Length - 1)
        {
            // letzte Position
            buttonPfeilRechts.gameObject.SetActive(false);

        }
        else
        {
            // andere Position
            buttonPfeilRechts.gameObject.SetActive(true);
        }

        if (aktuellePanelPosition == 0)
        {
            // erste Position
            buttonPfeilLinks.gameObject.SetActive(false);
        }
        else
        {
            // andere Position
            buttonPfeilLinks.gameObject.SetActive(true);
        }
    }

    private void ButtonTransparenz(Button button)
    {
        button.GetComponent<Image>().color = new Color(1, 0.6f, 0.1960784f, 0.3f);
    }

    private void ButtonOpaq(Button button)
    {
        button.GetComponent<Image>().color = new Color(1, 0.6f, 0.1960784f, 1);
    }

    /// <summary>
    /// Hides every panel, so the caller must reactivate the current one afterwards.
    /// </summary>
    private void AllePanelsDeaktivieren()
    {
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
    }
}
