/*
 * Help popup that, on each enable, finds HelpManager, hooks the done button and colours the
 * priority stripe. Pressing done reports help_id to HelpManager.HilfeErledigt.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PopupHilfe : MonoBehaviour
{
	public string help_id;

    [Header("Text GO")]
    public TextMeshProUGUI textNameUser;
    public TextMeshProUGUI textMarkerPosition;
    public TextMeshProUGUI textHelpDatum;
    public TextMeshProUGUI textHelpNachricht;

    public int priority;

    [Header("Priorität Streifen")]
    public Image imagePrioStreifen;

    [Header("Farben für die Priorität")]
    public Color colorPrioGelb;
    public Color colorPrioRot;

    [Header("Erledigt Button")]
    public Button erledigtButton;

    private HelpManager helpManager;

    private void OnEnable()
    {
        helpManager = FindObjectOfType<HelpManager>();

        //OnClick-Action aktivieren
        erledigtButton.onClick.AddListener(ButtonClicked);

        // Only priority 1 is red; every other value, including 0, is yellow.
        if (priority == 1)
        {
            imagePrioStreifen.color = colorPrioRot;
        }
        else
        {
            imagePrioStreifen.color = colorPrioGelb;
        }
    }

    /// <summary>
    /// help_id is read at click time, so it may be set after the popup is enabled.
    /// </summary>
    private void ButtonClicked()
    {
        helpManager.HilfeErledigt(help_id);
    }
}
