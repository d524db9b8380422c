/*
 * Hands out a one-time point reward and toggles an extra text panel. Awake hides the text and the
 * points label and writes "+10" into the label. ShowTextMain and ShowTextExtra run the same award:
 * the animator trigger, a sound, showing the label and adding pointsMain through
 * MainCanvasManager. firstTimeMain guards the award, so it happens once whichever method runs
 * first. ShowHideTextExtra toggles the extra text: showing it swaps the icon to minus and
 * schedules HiddeTextExtra after secHidden seconds, and hiding restores the plus icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlusTextBoxUnten : MonoBehaviour
{
    [Header("Punkte für das Aktivieren des Buttons")]
    private int pointsMain = 10;

    [Header("Gameobject mit dem Text")]
    [SerializeField] public GameObject textGameObject;

    [Header("Gameobject mit dem Punkte-Text Main und Extra")]
    [SerializeField] public GameObject textPunkteGameobjectMain;

    [Header("Text für die Punkte")]
    [SerializeField] public TMP_Text textPunkteMain;

    [Header("Plus Icon Main Gameobject")]
    [SerializeField] public GameObject plusIconMainGO;

    [Header("Image mit dem Icon")]
    [SerializeField] public Image imageIcon;

    [Header("Bilder für das Icon")]
    [SerializeField] public Sprite plusIcon;
    [SerializeField] public Sprite minusIcon;

    private Animator animator;

    /// <summary>
    /// True while the extra text is visible, so ShowHideTextExtra hides it on the next call.
    /// </summary>
    private bool textHidden;
    private float secHidden = 30f;

    /// <summary>
    /// Set by the first award so that points, sound and animation are not repeated for this
    /// instance.
    /// </summary>
    bool firstTimeMain;

    private MainCanvasManager mainCanvasManager;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        textPunkteGameobjectMain.SetActive(false);

        textGameObject.SetActive(false);

        textPunkteMain.text = "+" + pointsMain.ToString();
        textPunkteMain.gameObject.SetActive(false);
        // Cached here because both award paths call ChangePoints on it.
        mainCanvasManager = FindObjectOfType<MainCanvasManager>();
    }

    public void ShowTextMain()
    {
        plusIconMainGO.SetActive(false);
        if (!firstTimeMain)
        {
            animator.SetTrigger("StartPointAniMain");
            firstTimeMain = true;
            FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
            textPunkteMain.gameObject.SetActive(true);
            mainCanvasManager.ChangePoints(pointsMain);
        }
    }

    public void ShowHideTextExtra()
    {
        if (!textHidden)
        {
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
        textHidden = true;
        imageIcon.sprite = minusIcon;
        // After 30 seconds the text hides itself unless the user hid it first.
        Invoke("HiddeTextExtra", secHidden);

        if (!firstTimeMain)
        {
            animator.SetTrigger("StartPointAniMain");
            firstTimeMain = true;
            FindObjectOfType<SoundManager>().PlaySound("PunkteErhalten");
            textPunkteMain.gameObject.SetActive(true);
            mainCanvasManager.ChangePoints(pointsMain);
        }
    }

    private void HiddeTextExtra()
    {
        textGameObject.SetActive(false);

        textHidden = false;
        imageIcon.sprite = plusIcon;
        // Drops a pending auto-hide, so an old timer cannot close text that was hidden and then
        // shown again before it ran out.
        CancelInvoke("HiddeTextExtra");
    }

}
