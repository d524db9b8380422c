/*
 * Shows one help message row: Start copies the four strings into their texts and hooks the row's
 * Button. A click then passes help_id to HelpManager.PopupOeffnen. The fields must be set before
 * Start runs, because nothing refreshes the texts later.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MessageHilfeButton : MonoBehaviour
{
    [Header("Informationen der Nachricht")]
    public string help_id;
    public string nameUser;
    public string markerPosition;
    public string help_nachricht;
    public string help_datum;

    [Header("Text GO")]
    public TextMeshProUGUI textNameUser;
    public TextMeshProUGUI textMarkerPosition;
    public TextMeshProUGUI textHelpNachricht;
    public TextMeshProUGUI textHelpDatum;

    private HelpManager helpManager;

    void Start()
    {
        // Found once at Start; every click uses this instance.
        helpManager = FindObjectOfType<HelpManager>();

        //Button clicked
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked); 

        textNameUser.text = nameUser;
        textMarkerPosition.text = markerPosition;
        textHelpNachricht.text = help_nachricht;
        textHelpDatum.text = help_datum;
    }

    private void ButtonClicked()
    {
        helpManager.PopupOeffnen(help_id);
    }
}
