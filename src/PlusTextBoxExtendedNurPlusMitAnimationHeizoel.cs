/*
 * Plus point toggle that switches between plus and minus icons and awards points the first time it
 * is opened. ZeigeMinus handles the first opening with an animation, a sound, the points label and
 * a call to MainCanvasManager.ChangePoints. ZeigePlus only restores the plus icon, so points are
 * never awarded twice. IH6L2Manager reads firstTime to detect when every plus point has been
 * opened.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlusTextBoxExtendedNurPlusMitAnimationHeizoel : MonoBehaviour
{
    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    public GameObject textPunkteGameobjectMain;

    [Header("Punkte für das Aktivieren des Buttons")]
    public int pointsMain = 10;
    [Header("Text für die Punkte")]
    public TMP_Text textPunkteMain;

    [Header("Icon Plus Gameobject")]
    public GameObject iconPlusGO;

    [Header("Bilder für das Icon")]
    public Sprite plusIcon;
    public Sprite minusIcon;

    [Header("Image mit dem Icon")]
    public Image imageIcon;

    private Animator animator;

    /// <summary>
    /// Becomes true on the first ZeigeMinus and is never reset in this class.
    /// </summary>
    public bool firstTime;
    bool textHidden;

    MainCanvasManager mainCanvasManager;

    void Awake()
    {
        animator = GetComponent<Animator>();

        // Builds the label from the value set in the Inspector. For example, pointsMain 10 gives
        // "+10".
        textPunkteMain.text = "+" + pointsMain.ToString();

        textPunkteMain.gameObject.SetActive(false);

        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }

    /// <summary>
    /// Runs each time the manager reactivates the plus point. It hides the points label but leaves
    /// the icon and textHidden as they were.
    /// </summary>
    void OnEnable()
    {
        //Main
        iconPlusGO.SetActive(true);

        textPunkteMain.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles on textHidden: false shows minus and true shows plus.
    /// </summary>
    public void ShowHidePlusMinus()
    {
        if (textHidden == false)
        {
            ZeigeMinus();
        }
        else
        {
            ZeigePlus();
        }
    }

    public void ZeigeMinus()
    {
        textPunkteGameobjectMain.SetActive(true);

        imageIcon.sprite = minusIcon;
        textHidden = true;

        // Only the first opening plays the animation and sound, shows the label and adds
        // pointsMain through MainCanvasManager. Without a MainCanvasManager no points are added,
        // but firstTime is still set.
        if (firstTime == false)
        {
            animator.SetTrigger("StartPointAniMain");
            firstTime = true;

            if (FindObjectOfType<SoundManager>())
            {
                FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
            }

            textPunkteMain.gameObject.SetActive(true);

            if (mainCanvasManager)
            {
                mainCanvasManager.ChangePoints(pointsMain);
            }
        }
    }

    public void ZeigePlus()
    {
        imageIcon.sprite = plusIcon;
        textHidden = false;
    }
}
