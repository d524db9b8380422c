/*
 * Drives a branching info tree in which plus points open and close sub-sections. Each id passed to
 * ClickPlusButton maps to one Aktivieren/Deaktivieren pair. Opening a branch swaps animator
 * triggers, marks idButtons[id] true and starts a coroutine that shows its headings, child plus
 * points or text boxes after a short delay. Closing a branch first closes its children, then hides
 * its objects and resets the plus icon on the related plus point. Update polls every plus point;
 * once each has been opened at least once while the control object is active, a call 60 seconds
 * later either resumes the timeline or shows the budget panel.
 */
using System.Collections;
using UnityEngine;

public class IH6L2Manager : MonoBehaviour
{
    [Header("Game Manager Extended")]
    public GameManagerModuleExtended gameManagerModuleExtended;

    [Header("Player Data")]
    public PlayerData playerData;

    [Header("Animator")]
    public Animator animator;

    [Header("Rohre Skinned Mesh Renderer")]
    public SkinnedMeshRenderer rohreSkinnedMeshRenderer;

    //Infosektions stuff
    [Header("Ist der Baumstrang aktivier oder nicht")]
    public bool[] idButtons;

    /// <summary>
    /// Indexed directly from 0 to 11, so it needs at least 12 entries, and each one needs a
    /// PlusTextBoxExtendedNurPlusMitAnimationHeizoel component. Otherwise GetComponent returns null
    /// and the firstTime or ZeigePlus calls throw. Roots are 0, 2 and 5; 1 belongs to 0; 3 and 4
    /// belong to 2; 6 belongs to 5; 7, 9, 10 and 11 belong to 6; 8 belongs to 7.
    /// </summary>
    [Header("Pluspunkte")]
    public GameObject[] pluspunkteGo;

    [Header("0. Weitere Informationen")]
    public GameObject punkt0WeitereInformationenUeberschriftGo;

    [Header("2. Wassergefährendend")]
    public GameObject punkt2Wassergefaehrdend1UeberschriftGo;
    public GameObject punkt2Wassergefaehrdend2UeberschriftGo;

    [Header("5. Gesundheitsgefahren")]
    public GameObject punkt5GesundheitsgefahrenUeberschriftGo;

    public GameObject punkt5GesundheitsgefahrenVerschluckenUeberschriftGo;
    public GameObject punkt5GesundheitsgefahrenAugenUeberschriftGo;
    public GameObject punkt5GesundheitsgefahrenHautkrebsUeberschriftGo;
    public GameObject punkt5GesundheitsgefahrenRissigeHautUeberschriftGo;
    public GameObject punkt5GesundheitsgefahrenDaempfeUeberschriftGo;
    public GameObject punkt5GesundheitsgefahrenDaempfeUeberschriftUeberhitzungGo;

    [Header("Plusboxen")]
    public GameObject plusboxSicherheitsdatenblatt;
    public GameObject plusboxOelbindung;
    public GameObject plusboxWassergefaehrdendKlasse2;
    public GameObject plusboxVerschlucken;
    public GameObject plusboxAugen;
    public GameObject plusboxHautkrebs;
    public GameObject plusboxDaempfe;

    //Timelinestuff
    [Header("Kontrollobjekt ob die Plusboxen kontrolliert werden sollen")]
    public GameObject kontrollObjektTimelinePlusboxenStart;
    /// <summary>
    /// Latch that keeps Update from scheduling the delayed call more than once; nothing in this
    /// class resets it.
    /// </summary>
    bool plusboxClickAlleBool;

    [Header("Budget und Quiz-Starten Button")]
    public GameObject budgetGo;
    public GameObject quizButtonGo;

    /// <summary>
    /// Resets the tree so only the root plus points 0, 2 and 5 are visible, and hides the budget
    /// panel and quiz button.
    /// </summary>
    void Awake()
    {
        // [ Komponenten-Objekt wird deaktiviert/aktiviert | gameObject.SetActive(false; true)]
        NeustartHeizoel();

        budgetGo.SetActive(false);
        quizButtonGo.SetActive(false);
    }

    private void Update()
    {
        // The check runs every frame and also inspects plus points that are currently inactive,
        // because GetComponent finds components on inactive objects. So all entries, including
        // points the player cannot see yet, must have been opened once. The control object only
        // gates the start; the scheduled call runs even if the object is deactivated afterwards.
        if (CheckAllPlusboxenClicked(pluspunkteGo) && plusboxClickAlleBool == false && kontrollObjektTimelinePlusboxenStart.activeInHierarchy)
        {
            // Invoke looks the method up by name, so renaming AllePlusboxenWurdenAngeklickt breaks
            // this without a compile error.
            Invoke("AllePlusboxenWurdenAngeklickt", 60f);
            plusboxClickAlleBool = true;
        }
    }

    /// <summary>
    /// Stops at the first plus point whose firstTime is still false and returns false. An empty
    /// array falls through and returns true.
    /// </summary>
    private bool CheckAllPlusboxenClicked(GameObject[] gameObjects)
    {
        bool check = true;

        foreach (GameObject objekt in gameObjects)
        {
            if (objekt.GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().firstTime == false)
            {
                return false;
            }
        }

        return check;
    }

    /// <summary>
    /// Both markers are converted to integers before comparing. For example, maxPosUserMarker 5 and
    /// standortMarker 3 restart the timeline, while equal values such as 4 and 4 show the budget
    /// panel instead.
    /// </summary>
    private void AllePlusboxenWurdenAngeklickt()
    {
        PlayerDB playerDB = gameManagerModuleExtended.mainCanvasManager.ResultPlayerDB();
        if (System.Convert.ToInt32(playerDB.maxPosUserMarker) > System.Convert.ToInt32(playerDB.standortMarker))
        {
            gameManagerModuleExtended.V_StartTimeline(); //reinterest
        }
        else
        {
            budgetGo.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the budget panel and resumes the timeline, ending the same way as the first branch of
    /// AllePlusboxenWurdenAngeklickt.
    /// </summary>
    public void BudgetSchliessen()
    {
        budgetGo.SetActive(false);
        gameManagerModuleExtended.V_StartTimeline(); //reinterest
    }


    //Infosektions stuff.
    public void ClickPlusButton(int id) //Punkt2.2; 2.3.2;
    {
        // Toggles on the stored state: false opens the branch and true closes it. The id must be a
        // valid index into idButtons or this line throws. Ids past 11 that are still in range
        // match no branch in the dispatchers below, so nothing happens.
        if (idButtons[id] == false)
        {
            BaumAktivieren(id);
        }
        else
        {
            BaumDeaktivieren(id);
        }
    }

    /// <summary>
    /// Maps ids to opening methods. For example, ClickPlusButton(6) with idButtons[6] false ends up
    /// here and calls Punkt6GesundheitsgefahrenAktivieren, which fires "4.1Gesundheitsgefahren".
    /// Two seconds later it shows five headings and plus points 7, 9, 10 and 11.
    /// </summary>
    private void BaumAktivieren(int id)
    {
        if (id == 0)
        {
            Punkt0WeitereInformationenAktivieren();
        }
        else if (id == 1)
        {
            Punkt1WeitereInformationenAktivieren();
        }
        else if (id == 2)
        {
            Punkt2WassergefaehrdendAktivieren();
        }
        else if (id == 3)
        {
            Punkt31OelbindungAktivieren();
        }
        else if (id == 4)
        {
            Punkt32WassergefaehrdendKlasse2Aktivieren();
        }
        else if (id == 5)
        {
            Punkt5GesundheitsgefahrenAktivieren();
        }
        else if (id == 6)
        {
            Punkt6GesundheitsgefahrenAktivieren();
        }
        else if (id == 7)
        {
            Punkt7GesundheitsgefahrenAktivieren();
        }
        else if (id == 8)
        {
            Punkt8GesundheitsgefahrenAktivieren();
        }
        else if (id == 9)
        {
            Punkt9GesundheitsgefahrenAktivieren();
        }
        else if (id == 10)
        {
            Punkt10GesundheitsgefahrenAktivieren();
        }
        else if (id == 11)
        {
            Punkt11GesundheitsgefahrenAktivieren();
        }
    }

    /// <summary>
    /// Same id mapping as BaumAktivieren, for closing. Closing a parent id also closes its child
    /// ids through the called methods.
    /// </summary>
    private void BaumDeaktivieren(int id)
    {
        if (id == 0)
        {
            Punkt0WeitereInformationenDeaktivieren();
        }
        else if (id == 1)
        {
            Punkt1WeitereInformationenDeaktivieren();
        }
        else if (id == 2)
        {
            Punkt2WassergefaehrdendDeaktivieren();
        }
        else if (id == 3)
        {
            Punkt31OelbindungDeaktivieren();
        }
        else if (id == 4)
        {
            Punkt32WassergefaehrdendKlasse2Deaktivieren();
        }
        else if (id == 5)
        {
            Punkt5GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 6)
        {
            Punkt6GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 7)
        {
            Punkt7GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 8)
        {
            Punkt8GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 9)
        {
            Punkt9GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 10)
        {
            Punkt10GesundheitsgefahrenDeaktivieren();
        }
        else if (id == 11)
        {
            Punkt11GesundheitsgefahrenDeaktivieren();
        }
    }

    /// <summary>
    /// Only activation state is reset here; idButtons and each plus point's firstTime are left
    /// untouched. If this runs after use, earlier flags and already awarded points carry over.
    /// </summary>
    private void NeustartHeizoel()
    {
        AllePluspunkteDeaktivieren();
        pluspunkteGo[0].SetActive(true); //punkt0
        pluspunkteGo[2].SetActive(true); //punkt2
        pluspunkteGo[5].SetActive(true); //punkt5

        punkt0WeitereInformationenUeberschriftGo.SetActive(false);
        punkt2Wassergefaehrdend1UeberschriftGo.SetActive(false);
        punkt2Wassergefaehrdend2UeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenVerschluckenUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenAugenUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenHautkrebsUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenRissigeHautUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenDaempfeUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenDaempfeUeberschriftUeberhitzungGo.SetActive(false);

        plusboxSicherheitsdatenblatt.SetActive(false);
        plusboxOelbindung.SetActive(false);
        plusboxWassergefaehrdendKlasse2.SetActive(false);
        plusboxVerschlucken.SetActive(false);
        plusboxAugen.SetActive(false);
        plusboxHautkrebs.SetActive(false);
        plusboxDaempfe.SetActive(false);
}

    /// <summary>
    /// Hides all plus points, including the roots, which NeustartHeizoel shows again right after
    /// this call.
    /// </summary>
    private void AllePluspunkteDeaktivieren()
    {
        foreach (GameObject pluspunkt in pluspunkteGo)
        {
            pluspunkt.SetActive(false);
        }
    }

    /// <summary>
    /// Resetting the opposite trigger first clears a trigger that has not been consumed yet.
    /// Otherwise a pending back trigger could fire after this open trigger and play the wrong
    /// direction.
    /// </summary>
    private void Punkt0WeitereInformationenAktivieren()
    {
        animator.ResetTrigger("2.Weitere-Informationen_Zuruck");
        animator.SetTrigger("2.Weitere-Informationen");

        idButtons[0] = true;
        // The heading and child plus point 1 appear only after the coroutine's 0.5 second wait,
        // not on the click frame.
        StartCoroutine(CoroutinePunkt0WeitereInformationenAktivieren());
    }

    public IEnumerator CoroutinePunkt0WeitereInformationenAktivieren()
    {
        yield return new WaitForSeconds(0.5f);
        punkt0WeitereInformationenUeberschriftGo.SetActive(true);
        pluspunkteGo[1].SetActive(true);
        yield return null; //Optional: Gibt an, dass die Coroutine hier fertig ist
    }

    /// <summary>
    /// Child branch 1 is closed before its parent, so its text box and trigger are reset along with
    /// the parent.
    /// </summary>
    private void Punkt0WeitereInformationenDeaktivieren()
    {
        Punkt1WeitereInformationenDeaktivieren();
        animator.ResetTrigger("2.Weitere-Informationen");
        animator.SetTrigger("2.Weitere-Informationen_Zuruck");

        punkt0WeitereInformationenUeberschriftGo.SetActive(false);
        pluspunkteGo[1].SetActive(false);

        idButtons[0] = false;
        // Puts point 0's icon back to plus so the next click shows minus again. firstTime stays
        // true, so no points are awarded a second time.
        pluspunkteGo[0].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
    }

    private void Punkt1WeitereInformationenAktivieren()
    {
        animator.ResetTrigger("2.1Weitere-Informationen_Zuruck");
        animator.SetTrigger("2.1Weitere-Informationen");

        idButtons[1] = true;
        StartCoroutine(CoroutinePunkt0PlusboxAktivieren());
    }

    public IEnumerator CoroutinePunkt0PlusboxAktivieren()
    {
        yield return new WaitForSeconds(0.5f);
        plusboxSicherheitsdatenblatt.SetActive(true);
        yield return null; //Optional: Gibt an, dass die Coroutine hier fertig ist
    }

    /// <summary>
    /// Leaf branch with no children to close. It hides the safety data sheet box and resets the
    /// icon of plus point 1.
    /// </summary>
    private void Punkt1WeitereInformationenDeaktivieren()
    {
        animator.ResetTrigger("2.1Weitere-Informationen");
        animator.SetTrigger("2.1Weitere-Informationen_Zuruck");

        idButtons[1] = false;
        pluspunkteGo[1].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();

        plusboxSicherheitsdatenblatt.SetActive(false);
    }



    private void Punkt2WassergefaehrdendAktivieren()
    {
        animator.ResetTrigger("3.Wassergefaehrdend-Oelbindung_Zuruck");
        animator.SetTrigger("3.Wassergefaehrdend-Oelbindung");

        idButtons[2] = true;
        StartCoroutine(CoroutinePunkt2WassergefaehrdendAktivieren());
    }

    public IEnumerator CoroutinePunkt2WassergefaehrdendAktivieren()
    {
        // Uses a longer 1.2 second delay than the other branches before the two headings and child
        // plus points 3 and 4 appear.
        yield return new WaitForSeconds(1.2f);
        punkt2Wassergefaehrdend1UeberschriftGo.SetActive(true);
        punkt2Wassergefaehrdend2UeberschriftGo.SetActive(true);
        pluspunkteGo[3].SetActive(true);
        pluspunkteGo[4].SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Both children, 3 and 4, are closed first. The two child plus points are then hidden and
    /// their icons reset, so they start in plus state when the branch is reopened.
    /// </summary>
    private void Punkt2WassergefaehrdendDeaktivieren()
    {
        Punkt31OelbindungDeaktivieren();
        Punkt32WassergefaehrdendKlasse2Deaktivieren();

        animator.ResetTrigger("3.Wassergefaehrdend-Oelbindung");
        animator.SetTrigger("3.Wassergefaehrdend-Oelbindung_Zuruck");

        idButtons[2] = false;
        punkt2Wassergefaehrdend1UeberschriftGo.SetActive(false);
        punkt2Wassergefaehrdend2UeberschriftGo.SetActive(false);
        pluspunkteGo[3].SetActive(false);
        pluspunkteGo[4].SetActive(false);
        pluspunkteGo[3].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
        pluspunkteGo[4].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
    }

    /// <summary>
    /// Child of branch 2. Its text box appears 0.7 seconds after the trigger.
    /// </summary>
    private void Punkt31OelbindungAktivieren()
    {
        animator.ResetTrigger("3.1Oelbindung_Zuruck");
        animator.SetTrigger("3.1Oelbindung");

        idButtons[3] = true;
        StartCoroutine(CoroutinePunkt31OelbindungPlusboxtexteAktivieren());
    }

    public IEnumerator CoroutinePunkt31OelbindungPlusboxtexteAktivieren()
    {
        yield return new WaitForSeconds(0.7f);
        plusboxOelbindung.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close. Unlike other leaves it does not reset the icon of plus point 3;
    /// Punkt2WassergefaehrdendDeaktivieren does that when the parent closes.
    /// </summary>
    private void Punkt31OelbindungDeaktivieren()
    {
        animator.ResetTrigger("3.1Oelbindung");
        animator.SetTrigger("3.1Oelbindung_Zuruck");

        idButtons[3] = false;
        plusboxOelbindung.SetActive(false);
    }

    /// <summary>
    /// Child of branch 2. It opens the water hazard class 2 text box after 0.5 seconds.
    /// </summary>
    private void Punkt32WassergefaehrdendKlasse2Aktivieren()
    {
        animator.ResetTrigger("3.2Wassergefaehrdend-Klasse-2_Zuruck");
        animator.SetTrigger("3.2Wassergefaehrdend-Klasse-2");

        idButtons[4] = true;
        StartCoroutine(CoroutinePunkt2WassergefaehrdendPlusboxtexteAktivieren());
    }

    public IEnumerator CoroutinePunkt2WassergefaehrdendPlusboxtexteAktivieren()
    {
        yield return new WaitForSeconds(0.5f);
        plusboxWassergefaehrdendKlasse2.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close with no icon reset. Punkt2WassergefaehrdendDeaktivieren resets plus point 4 when
    /// the parent closes.
    /// </summary>
    private void Punkt32WassergefaehrdendKlasse2Deaktivieren()
    {
        animator.ResetTrigger("3.2Wassergefaehrdend-Klasse-2");
        animator.SetTrigger("3.2Wassergefaehrdend-Klasse-2_Zuruck");

        idButtons[4] = false;
        plusboxWassergefaehrdendKlasse2.SetActive(false);
    }

    /// <summary>
    /// Root health-hazard branch. After 0.7 seconds it shows its heading and the single child plus
    /// point 6.
    /// </summary>
    private void Punkt5GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("4.Gesundheitsgefahren_Zuruck");
        animator.SetTrigger("4.Gesundheitsgefahren");

        idButtons[5] = true;
        StartCoroutine(CoroutinePunkt5GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt5GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(0.7f);
        punkt5GesundheitsgefahrenUeberschriftGo.SetActive(true);
        pluspunkteGo[6].SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Closing branch 6 cascades to 7, 8, 9, 10 and 11. This method also closes branch 1 under root
    /// 0, but idButtons[0] and point 0's heading are left as they are.
    /// </summary>
    private void Punkt5GesundheitsgefahrenDeaktivieren()
    {
        Punkt6GesundheitsgefahrenDeaktivieren();
        Punkt1WeitereInformationenDeaktivieren(); //wichtig für colliderfehler

        animator.ResetTrigger("4.Gesundheitsgefahren");
        animator.SetTrigger("4.Gesundheitsgefahren_Zuruck");

        punkt5GesundheitsgefahrenUeberschriftGo.SetActive(false);
        pluspunkteGo[6].SetActive(false);
        idButtons[5] = false;
        pluspunkteGo[5].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
    }

    private void Punkt6GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("4.1Gesundheitsgefahren_Zuruck");
        animator.SetTrigger("4.1Gesundheitsgefahren");

        idButtons[6] = true;
        StartCoroutine(CoroutinePunkt6GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt6GesundheitsgefahrenAktivieren()
    {
        // Plus point 8 is not shown here because it belongs to branch 7 and only appears when that
        // branch opens.
        yield return new WaitForSeconds(2f);
        punkt5GesundheitsgefahrenVerschluckenUeberschriftGo.SetActive(true);
        punkt5GesundheitsgefahrenAugenUeberschriftGo.SetActive(true);
        punkt5GesundheitsgefahrenHautkrebsUeberschriftGo.SetActive(true);
        punkt5GesundheitsgefahrenRissigeHautUeberschriftGo.SetActive(true);
        punkt5GesundheitsgefahrenDaempfeUeberschriftGo.SetActive(true);
        pluspunkteGo[7].SetActive(true);
        pluspunkteGo[9].SetActive(true);
        pluspunkteGo[10].SetActive(true);
        pluspunkteGo[11].SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Branch 7 already closes 8, so 8 is closed twice. The second call only repeats the same
    /// trigger, icon and visibility updates. Children close before this branch's own objects are
    /// hidden.
    /// </summary>
    private void Punkt6GesundheitsgefahrenDeaktivieren()
    {
        Punkt7GesundheitsgefahrenDeaktivieren();
        Punkt8GesundheitsgefahrenDeaktivieren();
        Punkt9GesundheitsgefahrenDeaktivieren();
        Punkt11GesundheitsgefahrenDeaktivieren();
        Punkt10GesundheitsgefahrenDeaktivieren();

        idButtons[6] = false;
        animator.ResetTrigger("4.1Gesundheitsgefahren");
        animator.SetTrigger("4.1Gesundheitsgefahren_Zuruck");
        punkt5GesundheitsgefahrenVerschluckenUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenAugenUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenHautkrebsUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenRissigeHautUeberschriftGo.SetActive(false);
        punkt5GesundheitsgefahrenDaempfeUeberschriftGo.SetActive(false);
        pluspunkteGo[7].SetActive(false);
        pluspunkteGo[9].SetActive(false);
        pluspunkteGo[10].SetActive(false);
        pluspunkteGo[11].SetActive(false);
        pluspunkteGo[6].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();

    }

    /// <summary>
    /// Opens branch 7. After 0.7 seconds it shows the overheating heading and plus point 8.
    /// </summary>
    private void Punkt7GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("5.Gesundheitsschaedliche-Daempfe_Zuruck");
        animator.SetTrigger("5.Gesundheitsschaedliche-Daempfe");

        idButtons[7] = true;
        StartCoroutine(CoroutinePunkt7GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt7GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(0.7f);
        punkt5GesundheitsgefahrenDaempfeUeberschriftUeberhitzungGo.SetActive(true);
        pluspunkteGo[8].SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Branch 8 is closed first, then branch 7's heading and plus point 8 are hidden and plus point
    /// 7's icon is reset.
    /// </summary>
    private void Punkt7GesundheitsgefahrenDeaktivieren()
    {
        Punkt8GesundheitsgefahrenDeaktivieren();
        idButtons[7] = false;
        animator.ResetTrigger("5.Gesundheitsschaedliche-Daempfe");
        animator.SetTrigger("5.Gesundheitsschaedliche-Daempfe_Zuruck");
        punkt5GesundheitsgefahrenDaempfeUeberschriftUeberhitzungGo.SetActive(false);
        pluspunkteGo[8].SetActive(false);
        pluspunkteGo[7].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
    }

    /// <summary>
    /// Child of branch 7. Its vapours text box appears after 1.2 seconds.
    /// </summary>
    private void Punkt8GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("5.1Haempfe-Durch-Ueberhitzuung_Zuruck");
        animator.SetTrigger("5.1Haempfe-Durch-Ueberhitzuung");

        idButtons[8] = true;
        StartCoroutine(CoroutinePunkt8GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt8GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(1.2f);
        plusboxDaempfe.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close. It resets plus point 8's icon and hides the vapours text box.
    /// </summary>
    private void Punkt8GesundheitsgefahrenDeaktivieren()
    {
        idButtons[8] = false;
        animator.ResetTrigger("5.1Haempfe-Durch-Ueberhitzuung");
        animator.SetTrigger("5.1Haempfe-Durch-Ueberhitzuung_Zuruck");
        pluspunkteGo[8].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
        plusboxDaempfe.SetActive(false);
    }

    /// <summary>
    /// Child of branch 6 with the longest delay, 2.5 seconds, before its text box appears.
    /// </summary>
    private void Punkt9GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("7.Verdacht-Auf-Krebserzeugende-Wirkung_Zuruck");
        animator.SetTrigger("7.Verdacht-Auf-Krebserzeugende-Wirkung");

        idButtons[9] = true;
        StartCoroutine(CoroutinePunkt9GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt9GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(2.5f);
        plusboxHautkrebs.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close for branch 9. It resets plus point 9's icon and hides its text box.
    /// </summary>
    private void Punkt9GesundheitsgefahrenDeaktivieren()
    {
        idButtons[9] = false;
        animator.ResetTrigger("7.Verdacht-Auf-Krebserzeugende-Wirkung");
        animator.SetTrigger("7.Verdacht-Auf-Krebserzeugende-Wirkung_Zuruck");
        pluspunkteGo[9].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
        plusboxHautkrebs.SetActive(false);
    }

    /// <summary>
    /// Child of branch 6. The eyes text box appears after 1.2 seconds.
    /// </summary>
    private void Punkt10GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("8.Gesundheitsschaedlich-Fuer-Augen_Zuruck");
        animator.SetTrigger("8.Gesundheitsschaedlich-Fuer-Augen");

        idButtons[10] = true;
        StartCoroutine(CoroutinePunkt10GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt10GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(1.2f);
        plusboxAugen.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close for branch 10, in the same pattern as the other leaves.
    /// </summary>
    private void Punkt10GesundheitsgefahrenDeaktivieren()
    {
        idButtons[10] = false;
        animator.ResetTrigger("8.Gesundheitsschaedlich-Fuer-Augen");
        animator.SetTrigger("8.Gesundheitsschaedlich-Fuer-Augen_Zuruck");
        pluspunkteGo[10].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
        plusboxAugen.SetActive(false);
    }

    /// <summary>
    /// Child of branch 6. The swallowing text box appears after 1.1 seconds.
    /// </summary>
    private void Punkt11GesundheitsgefahrenAktivieren()
    {
        animator.ResetTrigger("6.Gesundheitsschaedlich-Beim_Veschlucken_Zuruck");
        animator.SetTrigger("6.Gesundheitsschaedlich-Beim_Veschlucken");

        idButtons[11] = true;
        StartCoroutine(CoroutinePunkt11GesundheitsgefahrenAktivieren());
    }

    public IEnumerator CoroutinePunkt11GesundheitsgefahrenAktivieren()
    {
        yield return new WaitForSeconds(1.1f);
        plusboxVerschlucken.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Leaf close for branch 11. It resets plus point 11's icon and hides the swallowing text box.
    /// </summary>
    private void Punkt11GesundheitsgefahrenDeaktivieren()
    {
        idButtons[11] = false;
        animator.ResetTrigger("6.Gesundheitsschaedlich-Beim_Veschlucken");
        animator.SetTrigger("6.Gesundheitsschaedlich-Beim_Veschlucken_Zuruck");
        pluspunkteGo[11].GetComponent<PlusTextBoxExtendedNurPlusMitAnimationHeizoel>().ZeigePlus();
        plusboxVerschlucken.SetActive(false);
    }
}
