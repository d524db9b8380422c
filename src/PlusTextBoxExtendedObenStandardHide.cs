/*
 * A plus box that toggles its text, hides it again after secHidden seconds, awards points and can
 * start a timeline. Points go once per stored uuid, or on every opening when
 * mehrmalsBenutzenMoeglich is set. OnEnable resets to the hidden state and picks the icon: plus
 * when no result exists for uuid, grey when one does. ShowHideText switches between ShowTextMain
 * and HiddeText based on textHidden. ShowTextMain schedules HiddeText, which cancels any pending
 * call and restores the plus or grey icon.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlusTextBoxExtendedObenStandardHide : MonoBehaviour
{
    [Header("UUID der Auszeichnung")]
    public string uuid;

    [Header("Die Punkte können mehrmals vergeben können")]
    public bool mehrmalsBenutzenMoeglich;

    [Header("Name der Plusbox, welche in der DB gespeichert wird")]
    public string namePlusbox;

    [Header("Gameobject mit dem Text")]
    public GameObject textGameObject;

    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    public GameObject textPunkteGameobjectMain;

    [Header("Text für die Punkte")]
    public TMP_Text textPunkteMain;

    [Header("Bilder für das Icon")]
    public GameObject plusMinusGameobject;
    public Sprite plusIcon;
    public Sprite minusIcon;
    public Sprite grauIcon;

    [Header("Image mit dem Icon")]
    public Image imageIcon;

    [Header("Verbirg Text nach Sekunden")]
    public float secHidden = 30;

    [Header("Timeline starten, nur beim ersten Klick")]
    public bool timelineStartenActive;
    /// <summary>
    /// Zero starts the timeline at any marker, a positive value only at the marker that converts to
    /// that number, and a negative value never.
    /// </summary>
    public int nurBeiDiesenMarkerStart;

    [Header("Erster Start")]
    public bool firstTime;

    private MainCanvasManager mainCanvasManager;
    private Animator animator;
    /// <summary>
    /// True while the text is visible; ShowTextMain sets it and HiddeText clears it.
    /// </summary>
    public bool textHidden;

    public PlayerData playerData;

    void OnEnable()
    {
        animator = GetComponent<Animator>();
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();

        textPunkteGameobjectMain.SetActive(false);
        textGameObject.SetActive(false);
        // Also cancels any hide still pending and settles the icon before the label is written.
        HiddeText();
        textPunkteMain.text = "+" + VelreniaHelpers.NummerRichtigAnzeigen(AppSettings.punktePlusboxen.ToString());
        textPunkteMain.gameObject.SetActive(false);

        IconGrauOderBlau();
    }

    public void ShowHideText()
    {
        if (textHidden == false)
        {
            ShowTextMain();
        }
        else
        {
            HiddeText();
        }
    }

    public void ShowTextMain()
    {
        textPunkteGameobjectMain.SetActive(true);
        textGameObject.SetActive(true);
        imageIcon.sprite = minusIcon;
        textHidden = true;
        // If ShowTextMain runs again while open, the earliest scheduled HiddeText fires and
        // cancels the later ones.
        Invoke("HiddeText", secHidden);

        // With repeats off, the first opening enters and sets firstTime; later openings skip the
        // award block entirely.
        if (!firstTime || mehrmalsBenutzenMoeglich)
        {
            firstTime = true;
            if (mainCanvasManager)
            {
                //Prüfe ob es den Eintrag in der DB schon gibt
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null || mehrmalsBenutzenMoeglich)
                {
                    if (mehrmalsBenutzenMoeglich)
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", true, "");
                    }
                    else
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", false, "");
                    }

                    animator.SetTrigger("StartPointAniMain");

                    if (FindObjectOfType<SoundManager>())
                    {
                        FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
                    }

                    textPunkteMain.gameObject.SetActive(true);
                }
                else
                {
                    // Reached when a stored entry exists and repeats are off, so no points are
                    // shown.
                    textPunkteMain.gameObject.SetActive(false);
                }
            }
        }

        // Checked on every ShowTextMain call, independent of firstTime.
        if (timelineStartenActive && FindObjectOfType<GameManagerModuleExtended>())
        {
            if (nurBeiDiesenMarkerStart > 0)
            {
                // Example: a standortMarker that converts to 3 starts the timeline when
                // nurBeiDiesenMarkerStart is 3.
                if (Convert.ToInt32(playerData.standortMarker) == nurBeiDiesenMarkerStart)
                {
                    FindObjectOfType<GameManagerModuleExtended>().V_StartTimeline();
                }
            }
            else if (nurBeiDiesenMarkerStart == 0)
            {
                FindObjectOfType<GameManagerModuleExtended>().V_StartTimeline();
            }
        }
    }

    public void HiddeText()
    {
        textPunkteGameobjectMain.SetActive(false);
        textGameObject.SetActive(false);
        textHidden = false;
        IconGrauOderBlau();

        CancelInvoke("HiddeText");
    }

    /// <summary>
    /// Without a MainCanvasManager the plus icon is always used, because no stored result can be
    /// checked.
    /// </summary>
    void IconGrauOderBlau()
    {
        if (mainCanvasManager)
        {
            if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null)
            {
                if (plusIcon && imageIcon)
                {
                    imageIcon.sprite = plusIcon;
                }
            }
            else
            {
                if (grauIcon && imageIcon)
                {
                    imageIcon.sprite = grauIcon;
                    // firstTime is set here only when both grauIcon and imageIcon are assigned.
                    // The stored-entry check in ShowTextMain still blocks a second award.
                    firstTime = true;
                }
            }
        }
        else
        {
            if (plusIcon && imageIcon)
            {
                imageIcon.sprite = plusIcon;
            }
        }
    }
}
