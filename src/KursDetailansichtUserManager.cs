/*
 * Fills the detail view for one user in a course from public fields set before Start. It shows the
 * name and course texts, three animated fill charts, the user's help messages and the questions
 * answered wrongly. Start derives the error percentage and three fill ratios and starts one
 * coroutine per chart. It then clears and rebuilds the help and question containers, adding a
 * placeholder when an array is empty. All values are read once, when Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class KursDetailansichtUserManager : MonoBehaviour
{
    // zenterix Information
    [Header("Informationen der ÜBA eines Users")]
    public string zenterix_id;
    public string datumText;
    public string nameUserText;
    public string nameZenterixText;
    public string codeZenterixText;
    public int teilnehmerAnzahl;
    public int punkteAuswertung;
    public int punkteAuswertungMax;
    public int auszeichnungenAuswertung;
    public int auszeichnungenAuswertungMax;
    public int fehlerquoteAuswertung;
    public int fehlerquoteAuswertungMax;

    public DozentUserData[] dozentUserData;
    /// <summary>
    /// helpUsers and falscheFragenData must be assigned, even if empty, because Start iterates them
    /// and reads their Length.
    /// </summary>
    public HelpUsers[] helpUsers;
    public FalscheFragenData[] falscheFragenData;

    //Charts
    [Header("Charts Übersicht")]
    public Image chartUebersichtPunkte;
    public Image chartUebersichtAuszeichnungen;
    public Image chartUebersichtFehlerquote;

    // Text GO
    [Header("Text GO")]
    public TextMeshProUGUI textDatum;
    public TextMeshProUGUI textNameUser;
    public TextMeshProUGUI textNameZenterix;
    public TextMeshProUGUI textCodeZenterix;
    public TextMeshProUGUI textPunkteAuswertung;
    public TextMeshProUGUI textAuszeichnungenAuswertung;
    public TextMeshProUGUI textFehlerquoteAuswertung;


    // Prefabs Hilfe Nachrichten
    [Header("Prefabs Hilfe Nachrichten")]
    public GameObject prefabHilfe;
    public GameObject prefabKeineHilfe;
    public GameObject prefabHilfeContainer;

    // Prefabs Fragen
    [Header("Prefabs Fragen")]
    public GameObject prefabFrage;
    public GameObject prefabKeineFrage;
    public GameObject prefabFrageParent;


    // Manager
    private ZenterixManager zenterixManager;

    /// <summary>
    /// Fill step per frame for the chart coroutines; 0.05 fills a whole chart from 0 in 20 frames.
    /// </summary>
    private float speedFaktor = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        zenterixManager = FindObjectOfType<ZenterixManager>();

        // Fehlerquote umrechnen in Prozent
        int fehlerquotePro = 0;
        if (fehlerquoteAuswertung > 0)
        {
            // 3 of 7 gives 42.857, rounded to 43 %; a count of 0 or less shows 0 % without
            // dividing.
            fehlerquotePro = Mathf.RoundToInt((float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax * 100f);
        }


        // Textinformationen einstellen
        textDatum.text = datumText;
        // Start writes no text to textCodeZenterix, so codeZenterixText is not displayed by this
        // method.
        textNameUser.text = nameUserText;
        textNameZenterix.text = nameZenterixText;
        textPunkteAuswertung.text = punkteAuswertung.ToString() + " / " + punkteAuswertungMax.ToString();
        textAuszeichnungenAuswertung.text = auszeichnungenAuswertung.ToString() + " / " + auszeichnungenAuswertungMax.ToString();
        textFehlerquoteAuswertung.text = fehlerquotePro.ToString() + " %";


        // Alle Charts einstellen von 0 bis Wert auf die Zahl ausfüllen
        float chartFaktorPunkte = 0;

        if (punkteAuswertung > 0)
        {
            // 12 of 20 points gives a target fill of 0.6; with 0 points the guard keeps 0 and
            // skips the division.
            chartFaktorPunkte = (float)punkteAuswertung / punkteAuswertungMax;
        }
        // Start der Coroutine Chart Punkte
        StartCoroutine(CoroutineChartPunkte(chartFaktorPunkte));


        float chartFaktorAuszeichnungen = 0;

        if (auszeichnungenAuswertung > 0)
        {
            chartFaktorAuszeichnungen = (float)auszeichnungenAuswertung / auszeichnungenAuswertungMax;
        }
        // Start der Coroutine Chart Auszeichnungen
        StartCoroutine(CoroutineChartAuszeichnungen(chartFaktorAuszeichnungen));


        float chartFaktorFehlerquote = 0;

        if (fehlerquoteAuswertung > 0)
        {
            chartFaktorFehlerquote = (float)fehlerquoteAuswertung / fehlerquoteAuswertungMax;
        }
        // Start der Coroutine Chart Fehlerquote
        StartCoroutine(CoroutineChartFehlerquote(chartFaktorFehlerquote));


        // hilfeNachrichten einstellen
        if (prefabHilfeContainer.transform.childCount > 0)
        {
            for (int i = 0; i < prefabHilfeContainer.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so the child count stays fixed and
                // every old entry is visited.
                Destroy(prefabHilfeContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (HelpUsers helpUser in helpUsers)
        {
            // Name and values are written onto prefabHilfe itself, and that object is then cloned,
            // so each clone takes the values of its own iteration.
            prefabHilfe.name = "Hilfe-" + helpUser.first_name + "-" + helpUser.last_name;
            ZenterixHilfeNachricht zenterixHilfeNachricht = prefabHilfe.GetComponentInChildren<ZenterixHilfeNachricht>();

            // Infos Hilfenachricht einstellen
            zenterixHilfeNachricht.zenterix_id = helpUser.zenterix_id;
            zenterixHilfeNachricht.user_id = helpUser.user_id;
            zenterixHilfeNachricht.pos_marker = helpUser.pos_marker;
            zenterixHilfeNachricht.first_name = helpUser.first_name;
            zenterixHilfeNachricht.last_name = helpUser.last_name;
            zenterixHilfeNachricht.nachricht = helpUser.nachricht;
            zenterixHilfeNachricht.geloest = helpUser.geloest;
            zenterixHilfeNachricht.priority = helpUser.priority;
            zenterixHilfeNachricht.created = helpUser.created;

            // Prefab instanziieren
            Instantiate(prefabHilfe, prefabHilfeContainer.transform.position, prefabHilfeContainer.transform.rotation, prefabHilfeContainer.transform);
        }

        // Wenn keine Hilfenachricht einstellen
        if (helpUsers.Length == 0)
        {
            // The placeholder is added only for an empty helpUsers array.
            Instantiate(prefabKeineHilfe, prefabHilfeContainer.transform.position, prefabHilfeContainer.transform.rotation, prefabHilfeContainer.transform);
        }


        // Falsche Fragen einstellen
        if (prefabFrageParent.transform.childCount > 0)
        {
            for (int i = 0; i < prefabFrageParent.transform.childCount; i++)
            {
                Destroy(prefabFrageParent.transform.GetChild(i).gameObject);
            }
        }

        foreach (FalscheFragenData frage in falscheFragenData)
        {
            // Question entries are cloned first and configured afterwards, so prefabFrage itself
            // is not written to.
            GameObject uberPrefabGo = Instantiate(prefabFrage, prefabFrageParent.transform.position, prefabFrageParent.transform.rotation, prefabFrageParent.transform);
            uberPrefabGo.name = "Frage-" + frage.question_id;

            ZenterixFalscheFrage zenterixFalscheFrage = uberPrefabGo.GetComponentInChildren<ZenterixFalscheFrage>();

            // Infos der Fragen einstellen
            zenterixFalscheFrage.question_id = frage.question_id;
            zenterixFalscheFrage.frage_text = frage.question_text;
            zenterixFalscheFrage.falscheAntwortenDatas = frage.falscheAntwortenData;
        }


        // Wenn keine falsche Fragen einstellen
        if (falscheFragenData.Length == 0)
        {
            Instantiate(prefabKeineFrage, prefabFrageParent.transform.position, prefabFrageParent.transform.rotation, prefabFrageParent.transform);
        }
    }

    // Punkte Verlauf
    public IEnumerator CoroutineChartPunkte(float punkteZwischen0Und1)
    {

        // Fill rises by speedFaktor per frame from the image's current value until it reaches or
        // passes the target, overshooting by up to 0.05.
        while (chartUebersichtPunkte.fillAmount < punkteZwischen0Und1)
        {
            chartUebersichtPunkte.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }


    // Auszeichnungen Verlauf
    public IEnumerator CoroutineChartAuszeichnungen(float auszeichnungenZwischen0Und1)
    {

        while (chartUebersichtAuszeichnungen.fillAmount < auszeichnungenZwischen0Und1)
        {
            chartUebersichtAuszeichnungen.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }


    // Fehlerquote Verlauf
    public IEnumerator CoroutineChartFehlerquote(float fehlerquoteZwischen0Und1)
    {

        // A fill already above the target is left as it is, since the loop never runs.
        while (chartUebersichtFehlerquote.fillAmount < fehlerquoteZwischen0Und1)
        {
            chartUebersichtFehlerquote.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }
}
