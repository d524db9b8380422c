/*
 * Shows one help request in the lecturer view. Start fills the full name, the converted creation
 * date and the marker name, resolved by DozentenManager from pos_marker. It then sets the state
 * icon from geloest and the stripe colour from priority.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ZenterixHilfeNachricht : MonoBehaviour
{
    [Header("Informationen der hilfe")]
    public string help_id;
    public string zenterix_id;
    public string user_id;
    public string pos_marker;
    public string first_name;
    public string last_name;
    public string nachricht;
    public int geloest;
    public int priority;
    public string created;

    [Header("Text GO")]
    public TextMeshProUGUI textNameBenutzer;
    public TextMeshProUGUI textDatum;
    public TextMeshProUGUI textPosition;
    public TextMeshProUGUI textNachricht;

    [Header("Priorität Streifen")]
    public Image imagePrioStreifen;

    [Header("Farben für die Priorität")]
    public Color colorPrioGelb;
    public Color colorPrioRot;

    [Header("Zusant Image")]
    public Image imageZustand;
    public Sprite spriteErledigt;
    public Sprite spriteOffen;
    public Color colorErledigt;
    public Color colorOffen;

    private DozentenManager dozentenManager;

    private void Start()
    {
        // DozentenManager must exist in the scene, since the marker name lookup below uses it.
        dozentenManager = FindObjectOfType<DozentenManager>();

        textNameBenutzer.text = first_name + " " + last_name;
        // created is converted by DateTool before display rather than shown raw.
        textDatum.text = DateTool.DateConvertEnglishToGerman(created);
        textPosition.text = dozentenManager.GetNameMarkerByMarkerId(pos_marker, 0);
        textNachricht.text = nachricht;
        // Only 1 means solved; any other value shows the open icon and colour.
        if (geloest == 1)
        {
            imageZustand.sprite = spriteErledigt;
            imageZustand.color = colorErledigt;
        }
        else
        {
            imageZustand.sprite = spriteOffen;
            imageZustand.color = colorOffen;
        }

        // As in PopupHilfe, priority 1 gives red and any other value gives yellow.
        if (priority == 1)
        {
            imagePrioStreifen.color = colorPrioRot;
        }
        else
        {
            imagePrioStreifen.color = colorPrioGelb;
        }        
    }
}
