/*
 * Awards plus-box points on click, once per uuid unless repeats are allowed. PlusClick records a
 * result through MainCanvasManager, plays the point animation and sound, and shows the formatted
 * point label. OnEnable restores the plus icon object and hides the label. IconGrauOderBlau then
 * shows the grey sprite if a result for the uuid already exists, and the plus sprite otherwise.
 * Awake caches the Animator and MainCanvasManager and builds the label text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//This script is used on the plus box for collecting points for main progress and extra progress in the back
//Detail: This is the version for the plus button without localization for the text
public class PlusTextBoxExtendedNurPlusMitAnimation : MonoBehaviour
{
    [Header("UUID der Auszeichnung")]
    public string uuid;

    [Header("Die Punkte können mehrmals vergeben können")]
    public bool mehrmalsBenutzenMoeglich;

    [Header("Name der Plusbox, welche in der DB gespeichert wird")]
    public string namePlusbox;

    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    public GameObject textPunkteGameobjectMain;

    [Header("Text für die Punkte")]
    public TMP_Text textPunkteMain;

    [Header("Image mit dem Icon")]
    public Image imageIcon;

    [Header("Icon Plus Gameobject")]
    public GameObject iconPlusGO;
    public Sprite plusIcon;
    public Sprite minusIcon;
    public Sprite grauIcon;

    [Header("Marker")]
    public string marker;

    private Animator animator;
    /// <summary>
    /// Set by the first click that passes the guard; afterwards clicks are ignored unless
    /// mehrmalsBenutzenMoeglich is true.
    /// </summary>
    public bool firstTime = false;

    private MainCanvasManager mainCanvasManager;

    void Awake()
    {
        animator = GetComponent<Animator>();
        // The label is built once here, so later changes to AppSettings.punktePlusboxen are not
        // shown until the next Awake.
        textPunkteMain.text = "+" + VelreniaHelpers.NummerRichtigAnzeigen(AppSettings.punktePlusboxen.ToString());
        textPunkteMain.gameObject.SetActive(false);

        // If none is found, clicks only hide the plus icon and set firstTime, and the icon falls
        // back to plusIcon.
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }

    private void OnEnable()
    {
        iconPlusGO.SetActive(true);
        textPunkteMain.gameObject.SetActive(false);

        IconGrauOderBlau();
    }

    public void PlusClick()
    {
        if (!firstTime || mehrmalsBenutzenMoeglich)
        {
            firstTime = true;

            // Hidden before any save check, so it also disappears when nothing gets saved.
            iconPlusGO.SetActive(false);

            if (mainCanvasManager)
            {
                // Saves only when no result exists for this uuid yet or repeats are allowed;
                // otherwise the point label is hidden.
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null || mehrmalsBenutzenMoeglich)
                {                       
                    // The two calls differ only in the eleventh argument, which repeats
                    // mehrmalsBenutzenMoeglich.
                    if (mehrmalsBenutzenMoeglich)
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", true, marker);
                    }
                    else
                    {
                        mainCanvasManager.ResultSpeichern(0, true, 1, uuid, namePlusbox, 0, 0, "", "", "", false, marker);
                    }
                    animator.SetTrigger("StartPointAniMain");
                    if (FindObjectOfType<SoundManager>())
                    {
                        FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
                    }                                    
                    textPunkteMain.gameObject.SetActive(true);

                    return;
                }
                else
                {
                    textPunkteMain.gameObject.SetActive(false);
                }
            }                
        }
    }

    void IconGrauOderBlau()
    {
        if (mainCanvasManager)
        {
            if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null)
            {
                // Null checks let the icon update run with unset sprite or image fields.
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
