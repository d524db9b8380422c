/*
 * Drives one clickable plus box. A toggle shows or hides its text and points text. Showing it also
 * closes or resets other scene helpers, records a result for the box's uuid through
 * MainCanvasManager, and can start a timeline and an animator layer. ShowHideText switches between
 * ShowTextMain and HiddeText using textHidden. Every show schedules HiddeText after secHidden
 * seconds, and every hide cancels that pending call. After each hide the icon turns grey once
 * MainCanvasManager holds a result for the uuid.
 */
using UnityEngine;
using TMPro;
using Hydrogen;
using UnityEngine.UI;
using System;
using HighlightPlus;

public class PlusTextBoxExtendedObenStandardHideZahn5 : MonoBehaviour
{
    #region Felder
    [Header("UUID der Auszeichnung")]
    public string uuid;
    [Header("Die Punkte können mehrmals vergeben können")]
    public bool mehrmalsBenutzenMoeglich;
    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;
    [Header("Animator für das Abspielen der Animation")]
    public Animator animatorAnmation;

    [Header("Animation abspielen bei Öffnen der Plusbox")]
    public string nameAnimation;
    /// <summary>
    /// Reset in OnEnable, so the animator trigger at the end of ShowTextMain fires at most once per
    /// enable even if the text is shown repeatedly.
    /// </summary>
    private bool animationWurdeSchonabgespielt;
    [Header("Name der Plusbox, welche in der DB gespeichert wird")]
    public string namePlusbox;
    [Header("Nummer in der Plusbox")]
    public string nummerPlusbox = "1";
    [Header("Icon GO Ausblenden")]
    public GameObject iconGOAusblenden;
    [Header("Hightlight über Klick aktivieren und deaktivieren")]
    public HighlightEffect[] highlightEffects;
    [Header("Gameobject mit dem Text")]
    public GameObject textGameObject;
    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    public GameObject textPunkteGameobjectMain;
    [Header("Text für die Punkte")]
    public TMP_Text textPunkteMain;
    [Header("Bilder für das Icon")]
    public Color plusIconColor;
    public Color minusIconColor;
    public Color grauIconColor;
    public TMP_Text textPlusbox;
    [Header("Image mit dem Icon")]
    public Image imageIcon;
    [Header("Timeline starten, nur beim ersten Klick")]
    public bool timelineStartenActive;
    /// <summary>
    /// 0 starts the timeline on any marker. A positive value starts it only when
    /// playerData.standortMarker converts to that number, so 3 starts it only at marker 3. A
    /// negative value never starts it.
    /// </summary>
    public int nurBeiDiesenMarkerStart;

    [Header("Erster Start")]
    public bool firstTime;

    /// <summary>
    /// Seconds from a show until HiddeText runs on its own; with the default, the text closes 30 s
    /// after the click.
    /// </summary>
    public float secHidden = 30f;
    [Header("Ziel Linien")]
    public MultiLineRenderer multiLineRenderer;
    public GameObject zielLinieGoUnten;
    public GameObject zielLinieGoOben;
    private Animator animator;
    private MainCanvasManager mainCanvasManager;
    /// <summary>
    /// True while the text is shown, because ShowTextMain sets it true and HiddeText sets it false.
    /// ShowHideText reads it to pick the direction of the toggle.
    /// </summary>
    private bool textHidden;
    public PlayerData playerData;
    private CameraUntenTrigger cameraUntenTrigger;
    #endregion

    #region Methoden
    /// <summary>
    /// Puts the box back into its collapsed state on each activation. HiddeText also cancels any
    /// HiddeText call that is still scheduled.
    /// </summary>
    private void OnEnable()
    {
        mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        cameraUntenTrigger = FindFirstObjectByType<CameraUntenTrigger>();
        animator = GetComponent<Animator>();
        textPunkteGameobjectMain.SetActive(false);
        textGameObject.SetActive(false);
        HiddeText();
        // With AppSettings.punktePlusboxen at 10 the label reads "+10". It stays hidden until
        // ShowTextMain actually records points.
        textPunkteMain.text = "+" + AppSettings.punktePlusboxen.ToString();
        textPunkteMain.gameObject.SetActive(false);
        iconGOAusblenden.SetActive(true);
        textPlusbox.text = nummerPlusbox;
        animationWurdeSchonabgespielt = false;
        ZielLinieUnten();
    }
    public void ShowHideText()
    {
        if (!textHidden)
        {
            ShowTextMain();
        }
        else
        {
            HiddeText();
        }
    }
    /// <summary>
    /// Before showing, each optional scene helper that is found is told to close or reset its own
    /// state. For TankgurteKlickPlusbox, GurteEinfahren animates both belt blend shapes back to 0
    /// over 0.5 s.
    /// </summary>
    public void ShowTextMain()
    {
        FreischaltenWartungssteckerEinbauen freischaltenWartungssteckerEinbauen = FindFirstObjectByType<FreischaltenWartungssteckerEinbauen>();
        if (freischaltenWartungssteckerEinbauen)
        {
            freischaltenWartungssteckerEinbauen.PlusboxenSchliessen();
        }
        FreischaltenSchritte freischaltenSchritte = FindFirstObjectByType<FreischaltenSchritte>();
        if (freischaltenSchritte)
        {
            freischaltenSchritte.PlusboxenSchliessen();
        }
        BrennstoffzelleKlickPlusbox b = FindFirstObjectByType<BrennstoffzelleKlickPlusbox>();
        if (b)
        {
            b.GehaeusOpaq();
        }
        TankgurteKlickPlusbox t = FindFirstObjectByType<TankgurteKlickPlusbox>();
        if (t)
        {
            t.GurteEinfahren();
        }
       
        textPunkteGameobjectMain.SetActive(true);
        textGameObject.SetActive(true);
        imageIcon.color = minusIconColor;
        textHidden = true;
        // Schedules the automatic hide. A second click through ShowHideText reaches HiddeText
        // first, which cancels this call.
        Invoke("HiddeText", secHidden);
        if (highlightEffects != null && highlightEffects.Length > 0)
        {
            HightlightsAktivierenDeaktivieren(true);
        }

        // firstTime is set before the result check. A first show that finds a stored result (or no
        // MainCanvasManager) therefore uses up the chance without awarding anything, unless the
        // box is repeatable.
        if (!firstTime || mehrmalsBenutzenMoeglich)
        {
            firstTime = true;
            if (mainCanvasManager)
            {
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null || mehrmalsBenutzenMoeglich)
                {
                    // The two calls differ only in the second-last argument, which follows
                    // mehrmalsBenutzenMoeglich.
                    if (mehrmalsBenutzenMoeglich)
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", true, "");

                    }
                    else
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", false, "");
                    }
                    // The points animation, sound and "+N" label run only when a result was just
                    // stored here.
                    animator.SetTrigger("StartPointAniMain");
                    if (FindFirstObjectByType<SoundManager>())
                    {
                        FindFirstObjectByType<SoundManager>().PlaySound("PunkteErhalten");
                    }
                    textPunkteMain.gameObject.SetActive(true);
                }
            }
        }
        if (timelineStartenActive && FindFirstObjectByType<GameManagerModuleExtended>())
        {
            // The && keeps Convert.ToInt32 from running unless a positive marker number is
            // configured.
            if ((nurBeiDiesenMarkerStart > 0 && Convert.ToInt32(playerData.standortMarker) == nurBeiDiesenMarkerStart))
            {
                FindFirstObjectByType<GameManagerModuleExtended>().V_StartTimeline();
            }
            else if (nurBeiDiesenMarkerStart == 0)
            {
                FindFirstObjectByType<GameManagerModuleExtended>().V_StartTimeline();
            }
        }
         K1SprungManagerHydrogen k1Sprung = FindFirstObjectByType<K1SprungManagerHydrogen>();
        if (k1Sprung)
        {
            k1Sprung.PlusboxenAktivieren(uuid);
            k1Sprung.NachrichtImFooterAusblenden();
        }
        // Needs the animator and both names set; the flag limits this to one play per enable.
        if (animatorAnmation != null && nameAnimation != "" && nameLayer != "" && !animationWurdeSchonabgespielt)
        {
            int layerIndex = animatorAnmation.GetLayerIndex(nameLayer);
            // The layer weight is raised to 1 before the trigger so the state on that layer takes
            // effect.
            animatorAnmation.SetLayerWeight(layerIndex, 1);
            animatorAnmation.SetTrigger(nameAnimation);
            animationWurdeSchonabgespielt = true;
        }
    }
    /// <summary>
    /// Every step here can run again without changing anything, so calls from OnEnable, the toggle
    /// and the scheduled Invoke behave the same when the box is already hidden.
    /// </summary>
    public void HiddeText()
    {
        textPunkteGameobjectMain.SetActive(false);
        textGameObject.SetActive(false);
        textHidden = false;
        iconGOAusblenden.SetActive(true);
        // Recolours after each hide, so the icon turns grey once ShowTextMain has stored a result
        // for uuid.
        IconGrauOderBlau();
        CancelInvoke("HiddeText");
        ZielLinieUnten();
        if (highlightEffects != null && highlightEffects.Length > 0)
        {
            HightlightsAktivierenDeaktivieren(false);
        }
    }
    #region SONSTIGES

    /// <summary>
    /// Blue for boxes that still give points, which also points the TargetIndicator at this box's
    /// target child (a hidden box has none, so the arrow stays); grey once a result exists.
    /// </summary>
    private void IconGrauOderBlau()
    {
        if (mainCanvasManager)
        {
            if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null)
            {                
                imageIcon.color = plusIconColor;

                Transform t = GetComponentInChildren<PlusMinusButtonZiel>()?.transform;
                TargetIndicator targetIndicator = FindFirstObjectByType<TargetIndicator>();

                if (t && targetIndicator)
                {
                    targetIndicator.targetObject = t;
                }
            }
            else
            {
                imageIcon.color = grauIconColor;

            }
        }
        else
        {
            imageIcon.color = plusIconColor;

        }
    }

    private void ZielLinieUnten()
    {
    }
    private void ZielLinieOben()
    {
    }
    /// <summary>
    /// Enables each non-null effect and turns its highlight on, or turns the highlight off and
    /// disables the effect; null entries are skipped.
    /// </summary>
    private void HightlightsAktivierenDeaktivieren(bool aktivieren) {
        foreach (HighlightEffect effect in highlightEffects)
        {
            if (effect) {
                if (aktivieren)
                {
                    effect.enabled = true;
                    effect.SetHighlighted(true);
                }
                else
                {
                    effect.enabled = false;
                    effect.SetHighlighted(false);
                }
            }
        }
    }
    #endregion

    #endregion
}
