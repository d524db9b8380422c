/*
 * Start reads the public fields once: it converts the session's start and end dates for display,
 * writes points and awards as current / max and the error rate as a rounded percent, then starts
 * one fill coroutine per chart so all three grow side by side. The two managers are found in the
 * scene when Start runs, and only userManager is used, on click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A tile for one of a learner's sessions in search results. It shows the date range, session name
/// and the three charts, always animated, and opens the same detail popup as ZenterixUserEinfach.
/// </summary>
public class ZenterixUserSucheEinfach : MonoBehaviour
{
    [Header("Informationen des Users")]
    public string zenterix_id;
    public string user_id;
    public string zenterix_name;
    public string zenterix_from;
    public string zenterix_to;
    /// <summary>
    /// Current and maximum values; a current value of zero skips the division and leaves its chart
    /// empty and its text at 0.
    /// </summary>
    public int punkteAuswertung = 0;
    public int punkteAuswertungMax = 0;
    public int auszeichnungenAuswertung = 0;
    public int auszeichnungenAuswertungMax = 0;
    public int fehlerquoteAuswertung = 0;
    public int fehlerquoteAuswertungMax = 0;


    [Header("Charts Übersicht")]
    public Image chartUebersichtPunkte;
    public Image chartUebersichtAuszeichnungen;
    public Image chartUebersichtFehlerquote;

    [Header("Text GO")]
    public TextMeshProUGUI textDatum;
    public TextMeshProUGUI textZenterixName;
    public TextMeshProUGUI textPunkteAuswertung;
    public TextMeshProUGUI textAuszeichnungenAuswertung;
    public TextMeshProUGUI textFehlerquoteAuswertung;

    private UserManager userManager;
    private DozentenManager dozentenManager;
    /// <summary>
    /// Fill step per frame; at 0.05 a full chart takes about 20 frames.
    /// </summary>
    private float speedFaktor = 0.05f;

    private void Start()
    {
        userManager = FindObjectOfType<UserManager>();
        dozentenManager = FindObjectOfType<DozentenManager>();

        // Needs a Button on the same GameObject for the click to reach ButtonClicked.
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked); //Buttonclick abfrage

        int fehlerquoteAuswertungProzent = 0;
        if (fehlerquoteAuswertung > 0)
        {
            // Rounded percent, e.g. 2 errors of 7 gives 28.57, shown as 29 %.
            fehlerquoteAuswertungProzent = (Mathf.RoundToInt((float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax * 100)); //Prozent berechnen
        }

        // zenterix_from and zenterix_to are expected in the format DateTool converts from.
        textDatum.text = DateTool.DateConvertEnglishToGerman(zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(zenterix_to); //Datum Anzeigen
        textZenterixName.text = zenterix_name; //ÜBA Name Anzeigen
        textPunkteAuswertung.text = punkteAuswertung.ToString() + " / " + punkteAuswertungMax.ToString(); //Punkte Anzeigen
        textAuszeichnungenAuswertung.text = auszeichnungenAuswertung.ToString() + " / " + auszeichnungenAuswertungMax.ToString(); //Auszeichnungen Anzeigen
        textFehlerquoteAuswertung.text = fehlerquoteAuswertungProzent.ToString() + " %"; //Fehlerquote Anzeigen

        //Circle Punkte
        float punkteInZahlenBearbeitet = 0;
        if (punkteAuswertung > 0)
        {
            // Fraction for the chart, e.g. 15 of 20 points gives 0.75.
            punkteInZahlenBearbeitet = (float)punkteAuswertung / (float)punkteAuswertungMax;
        }

        // There is no switch to skip the animation here; each chart always grows from its current
        // fill.
        StartCoroutine(CoroutineChartPunkte(punkteInZahlenBearbeitet));

        //Circle Auszeichnung
        float auszeichnungInZahlenBearbeitet = 0;
        if (auszeichnungenAuswertung > 0)
        {
            auszeichnungInZahlenBearbeitet = (float)auszeichnungenAuswertung / (float)auszeichnungenAuswertungMax;
        }

        StartCoroutine(CoroutineChartAuszeichnungen(auszeichnungInZahlenBearbeitet));

        //Circle Fehlerquote
        float fehlerquoteInZahlenBearbeitet = 0;
        if (fehlerquoteAuswertung > 0)
        {
            fehlerquoteInZahlenBearbeitet = (float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax;
        }
        StartCoroutine(CoroutineChartFehlerquote(fehlerquoteInZahlenBearbeitet));
    }

    private void ButtonClicked()
    {
        // Passes both ids so the popup shows this learner's result for this one session.
        userManager.LadeUserDetailansichtPopup(user_id, zenterix_id);
    }

    public IEnumerator CoroutineChartPunkte(float punkteZwischen0Und1)
    {
        // Loops while the fill is below the target, adding speedFaktor once per frame; a target of
        // 0.5 takes about 10 frames, and a target of 0 ends at once.
        while (chartUebersichtPunkte.fillAmount < punkteZwischen0Und1)
        {
            chartUebersichtPunkte.fillAmount = chartUebersichtPunkte.fillAmount + speedFaktor;
            yield return null;
        }

        // The short closing wait yields no result, and Start does not wait on the coroutine.
        yield return new WaitForSeconds(0.01f);
    }

    public IEnumerator CoroutineChartAuszeichnungen(float auszeichnungenZwischen0Und1)
    {
        while (chartUebersichtAuszeichnungen.fillAmount < auszeichnungenZwischen0Und1)
        {
            // Same stepping as the points chart, here for awards.
            chartUebersichtAuszeichnungen.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }

    public IEnumerator CoroutineChartFehlerquote(float fehlerquoteZwischen0Und1)
    {
        while (chartUebersichtFehlerquote.fillAmount < fehlerquoteZwischen0Und1)
        {
            // Same stepping as the points chart, here for the error rate.
            chartUebersichtFehlerquote.fillAmount += speedFaktor;
            yield return null;
        }

        yield return new WaitForSeconds(0.01f);
    }
} //Ende Main
