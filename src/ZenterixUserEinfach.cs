/*
 * Fills a clickable tile for one learner in a session. Start reads the public fields once, writes
 * name, marker position, points, awards and error rate as text, and turns each pair of current and
 * maximum values into a 0 to 1 fraction for three radial chart images. Each chart either grows
 * through its own coroutine, all three running side by side, or is set at once. A click passes the
 * learner and session ids to the UserManager found at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ZenterixUserEinfach : MonoBehaviour
{
    [Header("Informationen des Users")]
    public string user_id;
    public string zenterix_id;
    public string client_id;
    public string section_id;
    public string module_id;
    public string first_name;
    public string last_name;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string pos_now_marker;
    public string maxPosUserMarker;
    /// <summary>
    /// Current and maximum values for the three measures. Start divides current by maximum only
    /// when the current value is above zero, so a zero shows as an empty chart and 0 %.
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
    /// <summary>
    /// When false, Start sets each chart's fill directly instead of animating it.
    /// </summary>
    public bool chartAnimationAktiv = true;

    [Header("Text GO")]
    public TextMeshProUGUI textNameBenutzer;
    public TextMeshProUGUI textPosition;
    public TextMeshProUGUI textPunkteAuswertung;
    public TextMeshProUGUI textAuszeichnungenAuswertung;
    public TextMeshProUGUI textFehlerquoteAuswertung;

    private UserManager userManager;
    private DozentenManager dozentenManager;
    /// <summary>
    /// Fill added to a chart on each frame while it animates.
    /// </summary>
    private float speedFaktor = 0.05f;

    private void Start()
    {
        // Both managers are looked up in the scene here. dozentenManager is used right away for
        // the marker name, userManager only on click.
        userManager = FindObjectOfType<UserManager>();
        dozentenManager = FindObjectOfType<DozentenManager>();

        // Needs a Button on the same GameObject; the listener is added once, when Start runs.
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked); //Buttonclick abfrage

        int fehlerquoteAuswertungProzent = 0;
        if (fehlerquoteAuswertung > 0)
        {
            // Error rate as a rounded percent, e.g. 2 of 7 gives 2 / 7 * 100 = 28.57, shown as 29
            // %.
            fehlerquoteAuswertungProzent = (Mathf.RoundToInt((float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax * 100)); //Prozent berechnen
        }
        
        textNameBenutzer.text = first_name + " " + last_name; //Namen anzeigen
        textPosition.text = dozentenManager.GetNameMarkerByMarkerId(pos_now_marker,0);  //Position Anzeigen
        textPunkteAuswertung.text = punkteAuswertung.ToString() + " / " + punkteAuswertungMax.ToString(); //Punkte Anzeigen
        textAuszeichnungenAuswertung.text = auszeichnungenAuswertung.ToString() + " / " + auszeichnungenAuswertungMax.ToString(); //Auszeichnungen Anzeigen
        textFehlerquoteAuswertung.text = fehlerquoteAuswertungProzent.ToString() + " %"; //Fehlerquote Anzeigen

        //Circle Punkte
        float punkteInZahlenBearbeitet = 0;
        if (punkteAuswertung > 0)
        {
            // Fraction for the fill, e.g. 15 of 20 points gives 0.75.
            punkteInZahlenBearbeitet = (float)punkteAuswertung / (float)punkteAuswertungMax;
        }

        if (chartAnimationAktiv)
        {
            // The animation starts from the image's current fill, so a chart already at or past
            // the target is left as it is.
            StartCoroutine(CoroutineChartPunkte(punkteInZahlenBearbeitet));
        }
        else
        {
            chartUebersichtPunkte.fillAmount = punkteInZahlenBearbeitet;
        }

        //Circle Auszeichnung
        float auszeichnungInZahlenBearbeitet = 0;
        if (auszeichnungenAuswertung > 0)
        {
            auszeichnungInZahlenBearbeitet = (float)auszeichnungenAuswertung / (float)auszeichnungenAuswertungMax;
        }

        if (chartAnimationAktiv)
        {
            StartCoroutine(CoroutineChartAuszeichnungen(auszeichnungInZahlenBearbeitet));
        }
        else
        {
            chartUebersichtAuszeichnungen.fillAmount = auszeichnungInZahlenBearbeitet;
        }

        //Circle Fehlerquote
        float fehlerquoteInZahlenBearbeitet = 0;
        if (fehlerquoteAuswertung > 0)
        {
            fehlerquoteInZahlenBearbeitet = (float)fehlerquoteAuswertung / (float)fehlerquoteAuswertungMax;
        }

        if (chartAnimationAktiv)
        {
            StartCoroutine(CoroutineChartFehlerquote(fehlerquoteInZahlenBearbeitet));
        }
        else
        {
            chartUebersichtFehlerquote.fillAmount = fehlerquoteInZahlenBearbeitet;
        }        
    }

    private void ButtonClicked()
    {
        // Opens the detail popup for this learner in this session.
        userManager.LadeUserDetailansichtPopup(user_id, zenterix_id);
    }

    /// <summary>
    /// Adds speedFaktor to the fill once per frame until it reaches the target; a target of 0.75
    /// takes about 15 frames, and a target of 0 ends the loop at once.
    /// </summary>
    public IEnumerator CoroutineChartPunkte(float punkteZwischen0Und1)
    {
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
