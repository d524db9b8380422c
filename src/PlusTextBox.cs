using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info box with a main text and an expandable extra text. The first opening of each awards points
/// once per instance, with a sound and a point animation.
/// </summary>
public class PlusTextBox : MonoBehaviour
{

    // variables textbox
    [Header("Gameobject mit dem Text")]
    public GameObject textGameObject;
    private Animator animator;

    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    public GameObject textPunkteGameobjectMain;
    public GameObject textPunkteGameobjectExtra;

    // text for the label
    [Header("Text für die Bezeichnung")]
    public TMP_Text textBezeichnung;

    // text for the points main
    [Header("Text für die Punkte")]
    public TMP_Text textPunkteMain;

    // text for the points extra
    public TMP_Text textPunkteExtra;

    // button for the +-
    [Header("Plus Minus Button Extra")]
    public Button plusMinusButtonExtra;

    // gameobject with the plusIconMain for deactivation
    [Header("Plus Icon Main Gameobject")]
    public GameObject plusIconMainGO;

    // image for the icon
    [Header("Image mit dem Icon")]
    public Image imageIcon;

    // icon for active inactive text in the button
    [Header("Bilder für das Icon")]
    public Sprite plusIcon;
    public Sprite minusIcon;

    // variables
    private bool textHidden;
    private bool firstTimeMain;
    private bool firstTimeExtra;

    // how many points will you get
    [Header("Punkte für das Aktivieren des Buttons")]
    private int pointsMain = 10;
    private int pointsExtra = 5;

    // after how many time off text will be hidden
    private float secHidden = 30;

    // var for count points
    private MainCanvasManager mainCanvasManager;

    void Awake()
    {
        animator = GetComponent<Animator>();

        // point text hidden
        textPunkteGameobjectMain.SetActive(false);
        textPunkteGameobjectExtra.SetActive(false);

        // Punkte-Text setzen
        textPunkteMain.text = "+" + pointsMain.ToString();
        textPunkteExtra.text = "+" + pointsExtra.ToString();

        textBezeichnung.gameObject.SetActive(false);
        // The extra button only appears once the main text has been opened.
        plusMinusButtonExtra.gameObject.SetActive(false);

        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }

    public void ShowTextMain()
    {
        textBezeichnung.gameObject.SetActive(true);
        plusIconMainGO.SetActive(false);

        plusMinusButtonExtra.gameObject.SetActive(true);

        // animator to show and disapear the points
        if (!firstTimeMain)
        {
            animator.SetTrigger("StartPointAniMain");
            firstTimeMain = true;

            // play sound PunkteErhalten
            FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");


            // Punkte erhöhen
            mainCanvasManager.ChangePoints(pointsMain);


        }

    }

    public void ShowHideTextExtra()
    {
        if (!textHidden)
        {
            // textHidden is true while the extra text is visible, so this toggle reads it
            // inverted.
            ShowTextExtra();
        }
        else
        {
            HiddeTextExtra();
        }
    }

    private void ShowTextExtra()
    {
        textPunkteGameobjectMain.SetActive(false);

        textGameObject.SetActive(true);
        // Each opening schedules an automatic close after secHidden, which is 30 s.
        textHidden = true;

        // change icon
        imageIcon.sprite = minusIcon;

        // hide autpomatic after 30 Sek
        Invoke("HiddeTextExtra", secHidden);


        // animator to show and disapear the points
        if (!firstTimeExtra)
        {
            // The points are granted only on the first opening of the extra text.
            animator.SetTrigger("StartPointAniExtra");
            firstTimeExtra = true;


            // play sound PunkteErhalten
            FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");

            // Punkte erhöhen
            mainCanvasManager.ChangePoints(pointsExtra);

        }

    }
    /// <summary>
    /// Runs from the button or from the timer. CancelInvoke drops any pending close, so a reopen
    /// starts a fresh 30 s.
    /// </summary>
    private void HiddeTextExtra()
    {
        textGameObject.SetActive(false);
        textHidden = false;

        // change icon
        imageIcon.sprite = plusIcon;

        // cancel if still active
        CancelInvoke("HiddeTextExtra");

        // punkte
        textPunkteGameobjectExtra.SetActive(false);
    }


}
