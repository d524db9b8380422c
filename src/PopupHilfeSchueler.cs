/*
 * Drives a help-request popup. Each time it opens it shows the input view, writes the current
 * location name from MainCanvasManager and selects the yellow feedback option. ClickRueckmeldung
 * switches between two feedback buttons by recoloring their images and setting priority. The done
 * button switches to the success view and clears the input and message texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupHilfeSchueler : MonoBehaviour
{
    [Header("Text GO")]
    [SerializeField] public TextMeshProUGUI textMarkerPosition;
    [SerializeField] public TextMeshProUGUI textHelpNachricht;
    [SerializeField] public TMP_InputField textHelpInputField;

    [Header("Erledigt Button")]
    [SerializeField] public Button erledigtButton;

    [Header("MainCanvasManager")]
    [SerializeField] public MainCanvasManager mainCanvasManager;


    [Header("Content mit TextFeld und Erfolgreich gesendet")]
    [SerializeField] public GameObject textfeldGo;
    [SerializeField] public GameObject erfolreichGesendetGo;


    [Header("Rückmeldung Button Images")]
    [SerializeField] public Image imageRueckmeldungGelb;
    [SerializeField] public Image imageRueckmeldungRot;

    [Header("Rückmeldung")]
    private int priority;
    public Color rueckmeldungColorAktiv;
    public Color rueckmeldungColorInaktiv;

    private void Awake()
    {
        // Added once in Awake, so reopening the popup never stacks listeners.
        erledigtButton.onClick.AddListener(ButtonClicked);
    }

    private void OnEnable()
    {

        textfeldGo.SetActive(true);
        erfolreichGesendetGo.SetActive(false);

        textMarkerPosition.text = mainCanvasManager.AktuellenStandortNamen();
        // Each opening starts again from the yellow option with priority 0.
        RueckmeldungButtonsAendern(0);
    }
    public void ClickRueckmeldung(int id)
    {
        // Any id other than 1, such as 0 or 2, selects yellow.
        if (id == 1)
        {
            RueckmeldungButtonsAendern(1);
        }
        else
        {
            RueckmeldungButtonsAendern(0);
        }
    }
    private void ButtonClicked()
    {
        textfeldGo.SetActive(false);
        erfolreichGesendetGo.SetActive(true);
        textHelpInputField.text = "";
        textHelpNachricht.text = "";

    }
    private void RueckmeldungButtonsAendern(int id)
    {
        if (id == 1)
        {
            imageRueckmeldungRot.color = rueckmeldungColorAktiv;
            imageRueckmeldungGelb.color = rueckmeldungColorInaktiv;

            priority = 1;
        }
        else
        {
            imageRueckmeldungGelb.color = rueckmeldungColorAktiv;
            imageRueckmeldungRot.color = rueckmeldungColorInaktiv;
            priority = 0;
        }
    }
}
