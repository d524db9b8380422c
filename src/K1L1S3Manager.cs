/*
 * Controls a circuit scene in which a switch toggles the circuit and the plus boxes are shown
 * while it is on. KopfEinschaltenDruecken flips eingeschlatet and plays the switch animation.
 * Switching on reveals the boxes 0.7 s later, and switching off hides them 0.4 s later. Update
 * watches the boxes, and once all have been clicked while the control object is active, it starts
 * the timeline ten seconds later, only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class K1L1S3Manager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("Plusboxen GO")]
    public GameObject[] plusboxenGo;

    [Header("Plusboxen Kontrolle")]
    public GameObject kontrollObjektTimelinePlusboxenStart;

    private bool plusboxClickAlleBool;
    private bool eingeschlatet;

    void Awake()
    {
        GoAktivierenDeaktivieren(plusboxenGo, false);
    }

    void Update()
    {
        if (CheckAllPlusboxenClicked(plusboxenGo) == true && plusboxClickAlleBool == false && kontrollObjektTimelinePlusboxenStart.activeInHierarchy == true)
        {
            //Timeline Beginnt  

            Invoke("AllePlusboxenWurdenAngeklickt", 10f);
            plusboxClickAlleBool = true;
        }
    }

    /// <summary>
    /// Stops at the first box whose firstTime is false; an empty array counts as all clicked.
    /// </summary>
    bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool valueToReturn = true;
        foreach (GameObject go in gameObjects)
        {
            if (go.GetComponent<PlusTextBoxExtendedObenStandardHide>().firstTime == false)
            {
                return false;
            }
        }
        return valueToReturn;
    }

    void AllePlusboxenWurdenAngeklickt()
    {
        gameManagerModuleExtended.V_StartTimeline();
    }

    public void KopfEinschaltenDruecken()
    {
        if (eingeschlatet == false)
        {
            SchaltungEinschalten();
        }
        else
        {
            SchaltungAusschalten();
        }
    }

    void SchaltungEinschalten()
    {
        animator.SetTrigger("Schalter_ein");

        // The boxes are revealed through Invoke, so they appear only after the switch animation
        // has begun.
        Invoke("PlusboxenAktivieren", 0.7f);
        eingeschlatet = true;
    }

    void SchaltungAusschalten()
    {
        animator.SetTrigger("Schalter_aus");

        Invoke("PlusboxenDeaktivieren", 0.4f);
        eingeschlatet = false;
    }

    void PlusboxenAktivieren()
    {
        GoAktivierenDeaktivieren(plusboxenGo, true);
    }

    void PlusboxenDeaktivieren()
    {
        GoAktivierenDeaktivieren(plusboxenGo, false);
    }

    void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (GameObject go in gameObjects)
        {
            go.SetActive(aktivieren);
        }
    }
}
