/*
 * Expands a plus box to reveal its text. Only the first reveal plays the point animation and sound
 * and adds pointsMain through MainCanvasManager.ChangePoints. Awake hides everything and sets the
 * label to "+10". ZeigePlus and ZeigeMinus swap the sprite of the first Image found under
 * plusMinusGameobject.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlusTextBoxExtendedObenStandard : MonoBehaviour
{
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

    private Animator animator;
    public bool firstTime;

    [Header("Punkte für das Aktivieren des Buttons")]
    private int pointsMain = 10;
    private MainCanvasManager mainCanvasManager;

    void Awake()
    {
        animator = GetComponent<Animator>();
        textPunkteGameobjectMain.SetActive(false);
        textGameObject.SetActive(false);
        textPunkteMain.text = "+" + pointsMain;
        textPunkteMain.gameObject.SetActive(false);

        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }

    public void ShowTextMain()
    {
        textPunkteGameobjectMain.SetActive(true);
        textGameObject.SetActive(true);
        // The plus/minus icon is hidden while the text is shown.
        plusMinusGameobject.SetActive(false);

        // firstTime lives only on this instance and nothing resets it, so later calls just re-show
        // the text without awarding again.
        if (!firstTime)
        {
            animator.SetTrigger("StartPointAniMain");
            firstTime = true;
            if (FindObjectOfType<SoundManager>())
            {
                FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
            }

            textPunkteMain.gameObject.SetActive(true);

            mainCanvasManager.ChangePoints(pointsMain);
        }

    }
    public void ZeigeMinus()
    {
        // GetComponentInChildren checks plusMinusGameobject itself before its children.
        plusMinusGameobject.GetComponentInChildren<Image>().sprite = minusIcon;
    }

    public void ZeigePlus()
    {
        plusMinusGameobject.GetComponentInChildren<Image>().sprite = plusIcon;
    }
}
