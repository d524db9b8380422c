/*
 * Shows one help request as a clickable list entry. Start copies the public message fields into
 * the text elements, so those fields must be filled before the object's first frame. It also
 * colours the priority strip and routes clicks to HelpManager.PopupOeffnen together with this
 * entry's help_id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HilfeNachricht : MonoBehaviour
{
    // Hilfe Information
    [Header("Informationen der Nachricht")]
    public string help_id;
    public string nameUser;
    public int priority;
    public string markerPosition;
    public string help_nachricht;
    public string help_datum;

    // Priorität
    [Header("Priorität Streifen")]
    public Image imagePrioStreifen;
    [Header("Farben für die Priorität")]
    public Color colorPrioGelb;
    public Color colorPrioRot;

    // Text GO
    [Header("Text GO")]
    public TextMeshProUGUI textNameUser;
    public TextMeshProUGUI textMarkerPosition;
    public TextMeshProUGUI textHelpNachricht;
    public TextMeshProUGUI textHelpDatum;

    // Manager
    private HelpManager helpManager;

    void Start()
    {
        helpManager = FindObjectOfType<HelpManager>();
        // The click listener is registered on the Button of this same object, using the
        // HelpManager reference found just before.
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked);

        // Infos Nachricht einstellen
        textNameUser.text = nameUser;
        textMarkerPosition.text = markerPosition;
        textHelpNachricht.text = help_nachricht;
        textHelpDatum.text = help_datum;

        // Priorität
        if (priority == 1)
        {
            // Only priority 1 gets the red strip; 0, 2 or any other value falls through to yellow.
            imagePrioStreifen.color = colorPrioRot;
        }
        else
        {
            imagePrioStreifen.color = colorPrioGelb;
        }
    }

    void ButtonClicked()
    {
        helpManager.PopupOeffnen(help_id);
    }
}
