/*
 * Builds the answer breakdown for one question under prefabAntwortParent. Start clears the old
 * children, adds the question text, then adds one row per answer with its count. Each row's icon
 * and colour show whether that answer is correct.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ZenterixFalscheFrage : MonoBehaviour
{
    [Header("Informationen der Frage")]
    public string question_id;
    public string frage_text;
    public FalscheAntwortenData[] falscheAntwortenDatas;

    [Header("Prefabs")]
    public GameObject prefabFrage;
    public GameObject prefabAntwort;
    public GameObject prefabAntwortParent;

    [Header("Bilder Antwort richtig/falsch")]
    public Sprite imageAntwortRichtig;
    public Sprite imageAntwortFalsch;

    public Color colorRichtig;
    public Color colorFalsch;

    //Start
    private void Start()
    {
        //Prüft ob Children vohanden sind im Content - wenn ja, diese löschen
        if (prefabAntwortParent.transform.childCount > 0)
        {
            // Destroy only takes effect once the frame ends, so childCount and the indices stay
            // stable during this loop; the old children are still there while the new rows are
            // added.
            for (int i = 0; i < prefabAntwortParent.transform.childCount; i++)
            {
                Destroy(prefabAntwortParent.transform.GetChild(i).gameObject);
            }
        }

        //Frage eintragen
        TextMeshProUGUI textFrage = Instantiate(prefabFrage, prefabAntwortParent.transform.position, prefabAntwortParent.transform.rotation, prefabAntwortParent.transform).GetComponent<TextMeshProUGUI>();
        textFrage.text = frage_text;

        //Alle Antwortmöglichkeiten durchgehen
        foreach (FalscheAntwortenData item in falscheAntwortenDatas)
        {
            GameObject objAntwort = Instantiate(prefabAntwort, prefabAntwortParent.transform.position, prefabAntwortParent.transform.rotation, prefabAntwortParent.transform);
            TextMeshProUGUI text = objAntwort.GetComponent<TextMeshProUGUI>();
            // e.g. count 3 and text "Paris" give "(3x) <indent=4%>Paris"; the TMP indent tag lines
            // up the answer texts after counts of any width.
            text.text = "(" + item.anzahl + "x) <indent=4%>" + item.anwser_text;
            //Prüfen ob die Antwort richtig ist
            if (item.is_correct == 1)
            {
                // GetComponentInChildren returns the first Image found, checking the row object
                // itself before its children.
                objAntwort.GetComponentInChildren<Image>().sprite = imageAntwortRichtig;
                objAntwort.GetComponentInChildren<Image>().color = colorRichtig;
            }
            else
            {
                objAntwort.GetComponentInChildren<Image>().sprite = imageAntwortFalsch;
                objAntwort.GetComponentInChildren<Image>().color = colorFalsch;
            }
        }
    }
}
