/*
 * Fills one overview row and animates its charts; all work happens in Start, so the inspector
 * fields must be set before the first frame. The three ratios are computed only when the numerator
 * is above zero, so a zero count leaves its chart empty and shows "0". Each ratio drives its own
 * coroutine, and the three run side by side on the same speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fills one course overview row from its inspector fields and animates three radial charts;
/// clicking the row opens the detail view for zenterix_id.
/// </summary>
public class KursDetailuebersichtButton : MonoBehaviour
{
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

    [Header("Charts Übersicht")]
    public Image chartUebersichtPunkte;
    public Image chartUebersichtAuszeichnungen;
    public Image chartUebersichtFehlerquote;

    [Header("Text GO")]
    public TextMeshProUGUI textDatum;
    public TextMeshProUGUI textNameZenterix;
    public TextMeshProUGUI textCodeZenterix;
    public TextMeshProUGUI textTeilnemherAnzahl;
    public TextMeshProUGUI textPunkteAuswertung;
    public TextMeshProUGUI textAuszeichnungenAuswertung;
    public TextMeshProUGUI textFehlerquoteAuswertung;

    private ZenterixManager zenterixManager;
    /// <summary>
    /// Fill added to a chart per frame; with 0.05 a full chart (1.0) needs 20 frames and half a
    /// chart needs 10.
    /// </summary>
    private float speedFaktor = 0.05f;
	
	//Start
    void Start()
    {
        // Cached once here because ButtonClicked, registered on the next line, uses it on every
        // click.
        zenterixManager = FindObjectOfType<ZenterixManager>();
		//Button clicked
		gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked); 
		
		// Only the error rate is shown as a percent, e.g. 3 errors of 12 give 3/12*100 = 25, shown
		// as "25 %"; points and awards are shown as "n / max".
		int fehlerquoteProzent = 0;
        if (fehlerquoteAuswertung > 0)
        {
            //Umrechnung in Prozent
            fehlerquoteProzent = Mathf.RoundToInt((float)fehlerquoteAuswertung/fehlerquoteAuswertungMax*100);
        }

		//Name der ZENTERIX einsetzen
		textDatum.text = datumText;
		textNameZenterix.text = nameZenterixText;
		textCodeZenterix.text = "<b>Code: "+codeZenterixText+"</b>";
		
		textTeilnemherAnzahl.text = teilnehmerAnzahl+" Teilnehmer";
		textPunkteAuswertung.text = punkteAuswertung+" / "+punkteAuswertungMax;
		textAuszeichnungenAuswertung.text = auszeichnungenAuswertung+" / "+auszeichnungenAuswertungMax;
		textFehlerquoteAuswertung.text = fehlerquoteProzent+" %";
		
		//Zeile Punkte
        float punkteCalc = 0;
		if (punkteAuswertung > 0)
        {
            // The cast to float keeps the division from truncating: 7 of 10 gives 0.7 instead of
            // 0.
            punkteCalc = (float)punkteAuswertung / punkteAuswertungMax;
        }
        StartCoroutine(CoroutineChartPunkte(punkteCalc));
		
	    //Zeile Auszeichnungen
        float auszeichnungenCalc = 0;
        if(auszeichnungenAuswertung > 0)
        {
            auszeichnungenCalc = (float)auszeichnungenAuswertung / auszeichnungenAuswertungMax;
        }
        StartCoroutine(CoroutineChartAuszeichnungen(auszeichnungenCalc));

		//Zeile Fehlerquote
        float fehlerquote = 0;
        if (fehlerquoteAuswertung > 0)
        {
            fehlerquote = (float)fehlerquoteAuswertung / fehlerquoteAuswertungMax;
        }
        StartCoroutine(CoroutineChartFehlerquote(fehlerquote));
        
    }

    private void ButtonClicked()
    {
        zenterixManager.LadeZenterixDetailansicht(zenterix_id);
    }

    /// <summary>
    /// Raises fillAmount by speedFaktor each frame until it reaches the target, so the last step
    /// can overshoot by up to one step: a target of 0.42 from an empty chart stops at about 0.45
    /// after 9 frames. A target of 0 never enters the loop, and Unity clamps fillAmount to 0..1, so
    /// the bar never draws past full.
    /// </summary>
    public IEnumerator CoroutineChartPunkte(float punkteZwischen0Und1)
    {
        while (chartUebersichtPunkte.fillAmount < punkteZwischen0Und1)
        {
            chartUebersichtPunkte.fillAmount = chartUebersichtPunkte.fillAmount + speedFaktor;
            yield return null;
        }
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Same stepping as CoroutineChartPunkte, applied to the awards chart.
    /// </summary>
    public IEnumerator CoroutineChartAuszeichnungen(float auszeichnungenZwischen0Und1)
    {
        while (chartUebersichtAuszeichnungen.fillAmount < auszeichnungenZwischen0Und1)
        {
            chartUebersichtAuszeichnungen.fillAmount = chartUebersichtAuszeichnungen.fillAmount + speedFaktor;
            yield return null;
        }
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Same stepping as CoroutineChartPunkte, applied to the error-rate chart, with the ratio
    /// rather than the rounded percent.
    /// </summary>
    public IEnumerator CoroutineChartFehlerquote(float fehlerquoteZwischen0Und1)
    {
        while (chartUebersichtFehlerquote.fillAmount < fehlerquoteZwischen0Und1)
        {
            chartUebersichtFehlerquote.fillAmount = chartUebersichtFehlerquote.fillAmount + speedFaktor;
            yield return null;
        }
        yield return new WaitForSeconds(0.01f);
    }
}
