/*
 * Awards points for a plus box, once per stored uuid or on every click when
 * mehrmalsBenutzenMoeglich is set. PlusClick checks firstTime and a result looked up through
 * MainCanvasManager. When the award goes through, it saves a result, triggers the point animation,
 * plays a sound if a SoundManager exists, and shows the "+points" label built in Awake from
 * AppSettings.punktePlusboxen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PlusTextBoxExtendedNurPlusMitAnimationPunkteImmerZaehlen : MonoBehaviour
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

    [Header("Icon Plus Gameobject")]
    public GameObject iconPlusGO;

    private Animator animator;
    /// <summary>
    /// Set by the first PlusClick; once true, later clicks hide the points text unless repeated
    /// awards are allowed.
    /// </summary>
    public bool firstTime;

    [Header("Punkte für das Aktivieren des Buttons")]
    private int pointsMain = 10;
    private MainCanvasManager mainCanvasManager;

    void Awake()
    {
        animator = GetComponent<Animator>();
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();

        //Wenn hier Punkte vergeben werden
        textPunkteMain.text = "+" + AppSettings.punktePlusboxen;
        textPunkteMain.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Every enable resets the box to the plus icon with the points text hidden.
        iconPlusGO.SetActive(true);
        textPunkteMain.gameObject.SetActive(false);
    }

    public void PlusClick()
    {
        textPunkteGameobjectMain.SetActive(true);

        // Trace with repeats off: the first click finds firstTime false and enters; the second
        // finds it true and falls to the else branch.
        if (!firstTime || mehrmalsBenutzenMoeglich)
        {
            firstTime = true;
            if (mainCanvasManager)
            {
                //Prüfe ob es den Eintrag in der DB schon gibt
                if (mainCanvasManager.ResultSuchenByIndividualTypeId(uuid) == null || mehrmalsBenutzenMoeglich)
                {
                    // The two calls below differ only in the eleventh argument, which ends up
                    // equal to mehrmalsBenutzenMoeglich.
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
            }

        }
        else
        {
            textPunkteMain.gameObject.SetActive(false);
        }
    }
}
