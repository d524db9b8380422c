/*
 * Fills the course detail view from public fields set before Start: header texts, three fill
 * charts, and lists of participants, help messages and wrongly answered questions. Start animates
 * the charts with coroutines that raise each fill by speedFaktor per frame. DatenAktualisieren
 * repeats the same derivations and sets the fills at once. Both clear each list container, rebuild
 * it from dozentUserData, helpUsers and falscheFragenData, and add a placeholder prefab when the
 * help or question array is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KursDetailansichtManager : MonoBehaviour
{
    // zenterix Information
    [Header("Informationen der ÜBA")]
    public string zenterix_id;
    public string datumText;
    public string nameZenterixText;
    public string codeZenterixText;
    public int teilnehmerAnzahl;
    public int punkteAuswertung;
    public int punkteAuswertungMax;
    public int auszeichnungenAuswertung;
    public int auszeichnungenAuswertungMax;
    public int fehlerquoteAuswertung;
    public int fehlerquoteAuswertungMax;

    /// <summary>
    /// These arrays are read on every Start and DatenAktualisieren call, so new data must be
    /// written here before a refresh. They must be assigned, even if empty, because foreach and
    /// Length are used on them.
    /// </summary>
    public DozentUserData[] dozentUserData;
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
    public TextMeshProUGUI textNameZenterix;
    public TextMeshProUGUI textCodeZenterix;
    public TextMeshProUGUI textPunkteAuswertung;
    public TextMeshProUGUI textAuszeichnungenAuswertung;
    public TextMeshProUGUI textFehlerquoteAuswertung;

    // Prefabs User
    [Header("Prefabs User")]
    public GameObject prefabUser;
    public GameObject prefabUserContainer;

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
    /// Fill added per frame by the chart coroutines, so filling a whole chart from 0 takes 20
    /// frames.
    /// </summary>
    private float speedFaktor = 0.05f;


    void Start()
    {
        zenterixManager = FindObjectOfType<ZenterixManager>();

        // Fehlerquote umrechnen in Prozent
        int fehlerquotePro = 0;
        if (fehlerquoteAuswertung > 0)
        {
            // Error share as a whole-number percentage: 3 of 7 gives 42.857 and is shown as 43 %.
            // A count of 0 or less skips the division and shows 0 %.
            fehlerquotePro = Mathf.RoundToInt((float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax * 100f);
        }


        // Textinformationen einstellen
        textDatum.text = datumText;
        textNameZenterix.text = nameZenterixText;
        // The code is shown bold, behind a fixed label, using rich-text tags.
        textCodeZenterix.text = "<b>Code: " + codeZenterixText+"</b>";
        // Points and awards are shown as raw counts such as 12 / 20, while the error rate uses the
        // rounded percentage computed above.
        textPunkteAuswertung.text = punkteAuswertung.ToString() + " / " + punkteAuswertungMax.ToString();
        textAuszeichnungenAuswertung.text = auszeichnungenAuswertung.ToString() + " / " + auszeichnungenAuswertungMax.ToString();
        textFehlerquoteAuswertung.text = fehlerquotePro.ToString() + " %";


        // Alle Charts einstellen von 0 bis Wert auf die Zahl ausfüllen
        float chartFaktorPunkte = 0;

        if(punkteAuswertung > 0)
        {
            // Fill ratio for the points chart: 12 of 20 gives 0.6. When there are no points the
            // guard keeps 0 and skips the division.
            chartFaktorPunkte = (float)punkteAuswertung / punkteAuswertungMax;
        }
        // Start der Coroutine Chart Punkte
        StartCoroutine(CoroutineChartPunkte(chartFaktorPunkte));



        // Each chart coroutine starts right after its ratio is computed, and all three run side by
        // side from each image's current fill.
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
            // The chart uses the unrounded ratio, unlike the text: 3 of 7 gives a target of about
            // 0.4286.
            chartFaktorFehlerquote = (float)fehlerquoteAuswertung / fehlerquoteAuswertungMax;
        }
        // Start der Coroutine Chart Fehlerquote
        StartCoroutine(CoroutineChartFehlerquote(chartFaktorFehlerquote));




        // User einstellen
        if (prefabUserContainer.transform.childCount > 0)
        {
            // Old user entries are destroyed first. Destroy takes effect at the end of the frame,
            // so the count read by the loop stays fixed and every child is visited.
            for (int i = 0; i < prefabUserContainer.transform.childCount; i++)
            {
                Destroy(prefabUserContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (DozentUserData user in dozentUserData)
        {
            // In Start the name and values are written onto prefabUser itself, and that object is
            // then cloned into the container. Each clone therefore takes the values set in its own
            // iteration.
            prefabUser.name = "User-" + user.first_name + "-" + user.last_name;
            ZenterixUserEinfach zenterixUserEinfach = prefabUser.GetComponentInChildren<ZenterixUserEinfach>();
            // Infos User einstellen
            zenterixUserEinfach.user_id = user.user_id;
            // Every user entry gets this view's zenterix_id, not one taken from the user record.
            zenterixUserEinfach.zenterix_id = zenterix_id;
            zenterixUserEinfach.first_name = user.first_name;
            zenterixUserEinfach.last_name = user.last_name;
            zenterixUserEinfach.pos_now_marker = user.pos_now_marker;
            zenterixUserEinfach.maxPosUserMarker = user.maxPosUserMarker;

            // Each user's Aktuell and Max pairs map onto the entry's Auswertung fields, the same
            // naming this view uses for its own totals.
            zenterixUserEinfach.punkteAuswertung = user.punkteUserAktuell;
            zenterixUserEinfach.punkteAuswertungMax = user.punkteUserMax;
            zenterixUserEinfach.auszeichnungenAuswertung = user.auszeichnungenUserAktuell;
            zenterixUserEinfach.auszeichnungenAuswertungMax = user.auszeichnungenUserMax;
            zenterixUserEinfach.fehlerquoteAuswertung = user.fehlerquoteUserAktuell;
            zenterixUserEinfach.fehlerquoteAuswertungMax = user.fehlerquoteUserMax;
            // Prefab instanziieren
            Instantiate(prefabUser, prefabUserContainer.transform.position, prefabUserContainer.transform.rotation, prefabUserContainer.transform);
        }

        // hilfeNachrichten einstellen
        if (prefabHilfeContainer.transform.childCount > 0)
        {
            for (int i = 0; i < prefabHilfeContainer.transform.childCount; i++)
            {
                Destroy(prefabHilfeContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (HelpUsers helpUser in helpUsers)
        {
            // Help entries follow the same configure-then-clone pattern, using prefabHilfe as the
            // object that is written to and then copied.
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
        if(helpUsers.Length == 0)
        {
            // With an empty helpUsers array the container shows only this placeholder; when
            // entries exist, no placeholder is added.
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
            // Questions are cloned first and the clone's ZenterixFalscheFrage is configured
            // afterwards, so prefabFrage itself is not written to.
            GameObject uberPrefabGo = Instantiate(prefabFrage, prefabFrageParent.transform.position, prefabFrageParent.transform.rotation, prefabFrageParent.transform);
            // Each entry is named after its question_id.
            uberPrefabGo.name = "Frage-" + frage.question_id;

            ZenterixFalscheFrage zenterixFalscheFrage = uberPrefabGo.GetComponentInChildren<ZenterixFalscheFrage>();

            // Infos der Fragen einstellen
            zenterixFalscheFrage.question_id = frage.question_id;
            zenterixFalscheFrage.frage_text = frage.question_text;
            // The answer array is assigned by reference, so the entry and the source record share
            // the same array.
            zenterixFalscheFrage.falscheAntwortenDatas = frage.falscheAntwortenData;
        }


        // Wenn keine falsche Fragen einstellen
        if (falscheFragenData.Length == 0)
        {
            // The question placeholder appears only when falscheFragenData is empty.
            Instantiate(prefabKeineFrage, prefabFrageParent.transform.position, prefabFrageParent.transform.rotation, prefabFrageParent.transform);
        }
    }


    // Punkte Verlauf
    public IEnumerator CoroutineChartPunkte(float punkteZwischen0Und1)
    {

        // Raises the fill by speedFaktor each frame until it reaches or passes the target,
        // starting from the image's current fill. A target of 0.62 from 0 takes 13 frames and ends
        // near 0.65, so the drawn bar can exceed the value by up to 0.05.
        while (chartUebersichtPunkte.fillAmount < punkteZwischen0Und1)
        {
            chartUebersichtPunkte.fillAmount += speedFaktor;
            yield return null;
        }

        // After the loop, one short wait precedes the end of the coroutine; nothing follows it.
        yield return new WaitForSeconds(0.01f);
    }


    // Auszeichnungen Verlauf
    public IEnumerator CoroutineChartAuszeichnungen(float auszeichnungenZwischen0Und1)
    {

        // Same stepping as the points chart; a target of 0 ends at once without changing an empty
        // fill.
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

        // If the image already shows more than the target, the loop does not run and the fill is
        // not lowered.
        while (chartUebersichtFehlerquote.fillAmount < fehlerquoteZwischen0Und1)
        {
            chartUebersichtFehlerquote.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }


    // Update
    public void DatenAktualisieren()
    {
        // Fehlerquote umrechnen in Prozent
        int fehlerquotePro = 0;
        // Refresh path that repeats Start's derivations from the current field values, so the
        // caller must update fields and arrays before calling it.
        if (fehlerquoteAuswertung > 0)
        {
            fehlerquotePro = Mathf.RoundToInt((float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax * 100f);
        }


        // Textinformationen einstellen
        textDatum.text = datumText;
        textNameZenterix.text = nameZenterixText;
        textCodeZenterix.text = "<b>Code: " + codeZenterixText + "</b>";
        textPunkteAuswertung.text = punkteAuswertung.ToString() + " / " + punkteAuswertungMax.ToString();
        textAuszeichnungenAuswertung.text = auszeichnungenAuswertung.ToString() + " / " + auszeichnungenAuswertungMax.ToString();
        textFehlerquoteAuswertung.text = fehlerquotePro.ToString() + " %";

        //Charts
        // Alle Charts einstellen von 0 bis Wert auf die Zahl ausfüllen
        float chartFaktorPunkte = 0;

        if (punkteAuswertung > 0)
        {
            chartFaktorPunkte = (float)punkteAuswertung / punkteAuswertungMax;
        }
        // Fills are set directly here without a coroutine, so a lower value replaces a higher one
        // at once.
        chartUebersichtPunkte.fillAmount = chartFaktorPunkte;


        float chartFaktorAuszeichnungen = 0;

        if (auszeichnungenAuswertung > 0)
        {
            chartFaktorAuszeichnungen = (float)auszeichnungenAuswertung / auszeichnungenAuswertungMax;
        }
        chartUebersichtAuszeichnungen.fillAmount = chartFaktorAuszeichnungen;


        float chartFaktorFehlerquote = 0;

        if (fehlerquoteAuswertung > 0)
        {
            chartFaktorFehlerquote = (float)fehlerquoteAuswertung / fehlerquoteAuswertungMax;
        }
        chartUebersichtFehlerquote.fillAmount = chartFaktorFehlerquote;

        // User einstellen
        if (prefabUserContainer.transform.childCount > 0)
        {
            // The same deferred-Destroy clearing as in Start; the new entries are added while the
            // old ones still exist until the end of the frame.
            for (int i = 0; i < prefabUserContainer.transform.childCount; i++)
            {
                Destroy(prefabUserContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (DozentUserData user in dozentUserData)
        {

            // Prefab instanziieren
            GameObject uberPrefabGo = Instantiate(prefabUser, prefabUserContainer.transform.position, prefabUserContainer.transform.rotation, prefabUserContainer.transform);
            uberPrefabGo.name = "User-" + user.first_name + "-" + user.last_name;

            ZenterixUserEinfach zenterixUserEinfach = uberPrefabGo.GetComponentInChildren<ZenterixUserEinfach>();
            // Chart animation is switched off on each rebuilt user entry before its values are
            // set.
            zenterixUserEinfach.chartAnimationAktiv = false;

            // Infos User einstellen
            zenterixUserEinfach.user_id = user.user_id;
            zenterixUserEinfach.zenterix_id = zenterix_id;
            zenterixUserEinfach.first_name = user.first_name;
            zenterixUserEinfach.last_name = user.last_name;
            zenterixUserEinfach.pos_now_marker = user.pos_now_marker;
            zenterixUserEinfach.maxPosUserMarker = user.maxPosUserMarker;

            zenterixUserEinfach.punkteAuswertung = user.punkteUserAktuell;
            zenterixUserEinfach.punkteAuswertungMax = user.punkteUserMax;
            zenterixUserEinfach.auszeichnungenAuswertung = user.auszeichnungenUserAktuell;
            zenterixUserEinfach.auszeichnungenAuswertungMax = user.auszeichnungenUserMax;
            zenterixUserEinfach.fehlerquoteAuswertung = user.fehlerquoteUserAktuell;
            zenterixUserEinfach.fehlerquoteAuswertungMax = user.fehlerquoteUserMax;
        }


        // hilfeNachrichten einstellen
        if (prefabHilfeContainer.transform.childCount > 0)
        {
            for (int i = 0; i < prefabHilfeContainer.transform.childCount; i++)
            {
                Destroy(prefabHilfeContainer.transform.GetChild(i).gameObject);
            }
        }

        foreach (HelpUsers helpUser in helpUsers)
        {
            // The help list still writes to prefabHilfe before cloning, as Start does.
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
            // The placeholder rule is the same as in Start: it is added only for an empty
            // helpUsers array.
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
            // Question entries are rebuilt the same way as in Start, each clone configured after
            // it is created.
            GameObject uberPrefabonGo= Instantiate(prefabFrage, prefabFrageParent.transform.position, prefabFrageParent.transform.rotation, prefabFrageParent.transform);
            uberPrefabonGo.name = "Frage-" + frage.question_id;

            ZenterixFalscheFrage zenterixFalscheFrage = uberPrefabonGo.GetComponentInChildren<ZenterixFalscheFrage>();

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
}
