/*
 * Drives a circuit scene with a lever, a light bulb, three plus boxes and three multimeters, and
 * only one multimeter is shown at a time. The lever toggles the circuit: switching on lights the
 * bulb and reveals the plus boxes after a delay, and switching off resets the scene through
 * DefaultEinstellung. Each plus box click shows or hides its multimeter and closes the other two.
 * The multimeterActive flags link the multimeters to the bulb, which Update keeps dark while the
 * second multimeter is active. The timeline starts ten seconds after every plus box has been
 * clicked while the control object is active, and only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class K1L1S2Manager : MonoBehaviour
{
    [Header("PlayerData")]
    public PlayerData playerData;

    [Header("GameManagerModuleExtended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Animator")]
    public Animator animator;

    [Header("Licht Glühbirne")]
    public GameObject lichtGluehbirne;
    public Material materialDraht;

    [Header("Multimeter GO")]
    public GameObject[] multimeterGo;

    [Header("Multimeter Bool Active")]
    public bool[] multimeterActive;

    [Header("Plusboxen GO")]
    public GameObject[] plusboxenGo;

    [Header("Plusboxen Kontrolle")]
    public GameObject kontrollObjektTimelinePlusboxenStart;

    public GameObject budgetGo;

    private bool plusboxClickAlleBool;
    /// <summary>
    /// True while the circuit is switched on; KopfEinschaltenDruecken flips it and Update reads it
    /// for the bulb logic.
    /// </summary>
    private bool eingeschlatet;

    void Awake()
    {
        DefaultEinstellung();
    }

    /// <summary>
    /// Puts the scene back into its switched-off look and closes any open multimeter through the
    /// Extern hide methods, which also reset the matching plus box. This runs in Awake and on every
    /// switch-off.
    /// </summary>
    void DefaultEinstellung()
    {
        lichtGluehbirne.SetActive(false);
        materialDraht.DisableKeyword("_EMISSION");

        GoAktivierenDeaktivieren(plusboxenGo, false);
        GoAktivierenDeaktivieren(multimeterGo, false);

        if (multimeterActive[0] == true)
        {
            Plus1AusblendenExtern();
        }

        if (multimeterActive[1] == true)
        {
            Plus2AusblendenExtern();
        }

        if (multimeterActive[2] == true)
        {
            Plus3AusblendenExtern();
        }

    }

    void Update()
    {
        // plusboxClickAlleBool lets this fire only once, and the control object must be active in
        // the hierarchy, so clicks made earlier take effect only once it appears.
        if (CheckAllPlusboxenClicked(plusboxenGo) && plusboxClickAlleBool == false && kontrollObjektTimelinePlusboxenStart.activeInHierarchy == true)
        {
            //Timeline Beginnt
            
            Invoke("AllePlusboxenWurdenAngeklickt", 10f);
            plusboxClickAlleBool = true;
        }

        //Bei Klick auf Hebel
        if (eingeschlatet == true && !IsInvoking("GluebirneAktivieren"))
        {
            //Glühbirne schaltet um
            if (multimeterActive[1] == true && lichtGluehbirne.activeInHierarchy == true)
            {
                // While switched on, and once the delayed GluebirneAktivieren has run, the bulb
                // follows the second multimeter: an active flag with a lit bulb turns it off, and
                // an inactive flag with a dark bulb turns it on. The activeInHierarchy checks make
                // each branch act only on a change.
                GluebirneDeaktivierenEinfach();
            }
            else if (multimeterActive[1] == false && lichtGluehbirne.activeInHierarchy == false)
            {
                GluebirneAktivierenEinfach();
            }
        }
    }

    /// <summary>
    /// Returns false at the first box whose PlusTextBoxExtendedObenStandardHide.firstTime is false,
    /// so a box counts as clicked once that field is true. An empty array yields true. Every
    /// element must carry that component.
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

    public void BudgetSchliessen()
    {
        budgetGo.SetActive(false);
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
        animator.SetTrigger("Eletronen_starten");

        // The bulb and plus boxes appear 0.7 s later, and until then the IsInvoking check in
        // Update holds back the bulb logic.
        Invoke("GluebirneAktivieren", 0.7f);
        eingeschlatet = true;
    }

    void SchaltungAusschalten()
    {
        animator.SetTrigger("Schalter_aus");
        animator.SetTrigger("Eletronen_stoppen");

        // Cancelling the pending activation stops a quick on-then-off press from lighting the bulb
        // after the circuit is already off.
        CancelInvoke("GluebirneAktivieren");
        Invoke("GluebirneDeaktivieren", 0.4f);
        eingeschlatet = false;

        DefaultEinstellung();
    }

    void GluebirneAktivieren()
    {
        materialDraht.EnableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(true);

        GoAktivierenDeaktivieren(plusboxenGo, true);
    }

    /// <summary>
    /// The Einfach variants change only the bulb and the wire emission and leave the plus boxes
    /// alone; Update uses them for the toggling driven by the multimeter.
    /// </summary>
    void GluebirneAktivierenEinfach()
    {
        materialDraht.EnableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(true);
    }

    void GluebirneDeaktivieren()
    {
        materialDraht.DisableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(false);

        GoAktivierenDeaktivieren(plusboxenGo, false);
    }

    void GluebirneDeaktivierenEinfach() 
    {
        materialDraht.DisableKeyword("_EMISSION");
        lichtGluehbirne.SetActive(false);
    }

    //Plus 1 Button Funktion
    public void ClickPlus1() 
    {
        // textHidden being true opens the multimeter, otherwise it closes; the other two plus
        // boxes use the same test.
        if(plusboxenGo[0].GetComponent<PlusTextBoxExtendedObenStandardHide>().textHidden == true) {
            Plus1Einblenden();
        }
        else 
        {
            Plus1Ausblenden();
        }
    }

    void Plus1Einblenden() 
    {
        multimeterGo[0].SetActive(true);
        AndereMultimeterAusblenden(0);
        multimeterActive[0] = true;
    }

    void Plus1Ausblenden() 
    {
        multimeterGo[0].SetActive(false);
        multimeterActive[0] = false;
    }

    /// <summary>
    /// Used when another multimeter opens or on reset. It acts only if multimeter 0 is active, and
    /// besides hiding it, it calls ShowHideText on plus box 0 when that box's textHidden is true.
    /// </summary>
    void Plus1AusblendenExtern()
    {
        if (multimeterActive[0] == true)
        {
            multimeterGo[0].SetActive(false);
            var plus1Script1 = plusboxenGo[0].GetComponent<PlusTextBoxExtendedObenStandardHide>();
            if(plus1Script1.textHidden == true) 
            {
                plus1Script1.ShowHideText();
            }
            multimeterActive[0] = false;
        }
    }

    //Plus 2 Button Funktion
    public void ClickPlus2() 
    {
        if(plusboxenGo[1].GetComponent<PlusTextBoxExtendedObenStandardHide>().textHidden == true) {
            Plus2Einblenden();
        }
        else 
        {
            Plus2Ausblenden();
        }
    }

    void Plus2Einblenden() 
    {
        animator.SetTrigger("Widerstand_1_an");
        // The multimeter object appears 0.5 s after the resistor trigger, but multimeterActive[1]
        // is set at once, so Update darkens the bulb right away.
        Invoke("Plus2EinblendenZeitverzoegert", 0.5f);
        AndereMultimeterAusblenden(1);
        multimeterActive[1] = true;
    }

    void Plus2Ausblenden() 
    {
        animator.SetTrigger("Widerstand_1_aus");
        multimeterGo[1].SetActive(false);
        // The flag clears 0.5 s after the hide, so Update relights the bulb only after that delay.
        Invoke("MultimeterActive1DeaktivierenZeitverzoegert", 0.5f);
    }

    void Plus2EinblendenZeitverzoegert() {
        multimeterGo[1].SetActive(true);
    }

    void Plus2AusblendenExtern()
    {
        if (multimeterActive[1] == true)
        {
            animator.SetTrigger("Widerstand_1_aus");
            multimeterGo[1].SetActive(false);
            var plus2Script1 = plusboxenGo[1].GetComponent<PlusTextBoxExtendedObenStandardHide>();
            if(plus2Script1.textHidden == true) 
            {
                plus2Script1.ShowHideText();
            }
            Invoke("MultimeterActive1DeaktivierenZeitverzoegert", 0.5f);
        }
    }

    void MultimeterActive1DeaktivierenZeitverzoegert() {
        multimeterActive[1] = false;
    }


    //Plus 3 Button Funktion
    public void ClickPlus3() 
    {
        if(plusboxenGo[2].GetComponent<PlusTextBoxExtendedObenStandardHide>().textHidden == true) {
            Plus3Einblenden();
        }
        else 
        {
            Plus3Ausblenden();
        }
    }

    void Plus3Einblenden() 
    {
        // A zero delay still sends the show through the Invoke scheduler, the same way as the
        // delayed show of multimeter 1, instead of running it inline.
        Invoke("Plus3EinblendenZeitverzoegert", 0f);
        AndereMultimeterAusblenden(2);
        multimeterActive[2] = true;
    }

    void Plus3Ausblenden() 
    {
        multimeterGo[2].SetActive(false);
        Invoke("MultimeterActive2DeaktivierenZeitverzoegert", 0f);
    }

    void Plus3EinblendenZeitverzoegert() {
        multimeterGo[2].SetActive(true);
    }

    void Plus3AusblendenExtern()
    {
        if (multimeterActive[2] == true)
        {
            multimeterGo[2].SetActive(false);
            var plus3Script1 = plusboxenGo[2].GetComponent<PlusTextBoxExtendedObenStandardHide>();
            if(plus3Script1.textHidden == true) 
            {
                plus3Script1.ShowHideText();
            }
            Invoke("MultimeterActive2DeaktivierenZeitverzoegert", 0f);
        }
    }

    void MultimeterActive2DeaktivierenZeitverzoegert() {
        multimeterActive[2] = false;
    }



    /// <summary>
    /// Accepts 0, 1 or 2, and any other id does nothing. Only multimeters whose flag is set are
    /// closed. Example: id 1 with flags [true,false,true] closes multimeters 0 and 2.
    /// </summary>
    void AndereMultimeterAusblenden(int id) 
    {
        if(id == 0) 
        {
            if(multimeterActive[1] == true) 
            {
                Plus2AusblendenExtern();
            }
            if(multimeterActive[2] == true) 
            {
                Plus3AusblendenExtern();
            }
        }
        else if(id == 1) 
        {
            if(multimeterActive[0] == true) 
            {
                Plus1AusblendenExtern();
            }
            if(multimeterActive[2] == true) 
            {
                Plus3AusblendenExtern();
            }
        }
        else if(id == 2) 
        {
            if(multimeterActive[0] == true) 
            {
                Plus1AusblendenExtern();
            }
            if(multimeterActive[1] == true) 
            {
                Plus2AusblendenExtern();
            }
        }
    }

    /// <summary>
    /// Gives every object in the array the same active state.
    /// </summary>
    void GoAktivierenDeaktivieren(GameObject[] gameObjects, bool aktivieren)
    {
        foreach (GameObject go in gameObjects)
        {
            go.SetActive(aktivieren);
        }
    }
}
