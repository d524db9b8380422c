/*
 * Runs a refuelling sequence on the animator held by K1SprungManagerHydrogen, and the flag
 * wirdGeradeGetankt makes a second start or a second end do nothing. Starting shows
 * elementeEinblenden, sets the named layer's weight to 1 and fires the start trigger. After 4.7 s
 * it shows the effect objects, calls the material switch with mode 1 (marked transparent) and
 * turns on highlighting of the first shown element. Ending fires the end trigger, hides the
 * effects, calls the switch with mode 0, resets auto mode after 1.1 s if AR is off, and hides the
 * shown elements after 5 s.
 */
using UnityEngine;

public class Tankvorgangstarten : MonoBehaviour
{
    private K1SprungManagerHydrogen k1SprungManager;

    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;
    [Header("Name der Animation Start")]
    public string nameAnimationStart;
    [Header("Name der Animation Ende")]
    public string nameAnimationEnde;

    [Header("Verzögerung der Animation")]
    public float verzoegerungInSec;

    [Header("Elemente einblenden")]
    public GameObject[] elementeEinblenden;

    [Header("Elemente Effekte einblenden")]
    public GameObject[] elementeEffekteEinblenden;

    [Header("Diese Objekte sollen Material Transparent bekommen")]
    public GameObject[] materialAendernTranparent;


    private bool wirdGeradeGetankt;
    private Hydrogen.AR3DManagerHydrogen aR3DManager;


    private void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        // Every enable hides both groups and clears the flag, so the component starts idle.
        ElementeEinAusblenden(elementeEinblenden, false);
        ElementeEinAusblenden(elementeEffekteEinblenden, false);
        wirdGeradeGetankt = false;
        aR3DManager = FindFirstObjectByType<Hydrogen.AR3DManagerHydrogen>();
    }


    public void TankvorgangSwitchen()
    {
        if (wirdGeradeGetankt)
        {
            TankvorgangBeenden();
        }
        else
        {
            TankvorgangStarten();
        }
    }

    public void TankvorgangStarten()
    {
        if (wirdGeradeGetankt) {
            return;
        }

        // Cancelling first stops a delayed hide from an earlier end (5 s) from hiding the elements
        // that are about to be shown.
        CancelInvoke("TankEffektStarten");
        CancelInvoke("TankBeendenElementeAusblenden");

        // If the start trigger name is empty, nothing happens and the flag stays false.
        if (nameAnimationStart != "")
        {
            wirdGeradeGetankt = true;
            ElementeEinAusblenden(elementeEinblenden, true);
            
            var layerIndex = k1SprungManager.animator.GetLayerIndex(nameLayer);
            k1SprungManager.animator.SetLayerWeight(layerIndex, 1);
            k1SprungManager.animator.SetTrigger(nameAnimationStart);


            // The string must match the method name exactly, and the delay is fixed at 4.7 s.
            Invoke("TankEffektStarten", 4.7f);
        }
    }

    public void TankvorgangBeenden()
    {
        if (!wirdGeradeGetankt)
        {
            return;
        }

        // Ending within 4.7 s of a start cancels the pending effect start, so effects and
        // transparency never appear after the end.
        CancelInvoke("TankEffektStarten");
        CancelInvoke("TankBeendenElementeAusblenden");

        // If the end trigger name is empty, nothing changes and the flag stays true.
        if (nameAnimationEnde != "")
        {
            wirdGeradeGetankt = false;

            var layerIndex = k1SprungManager.animator.GetLayerIndex(nameLayer);
            k1SprungManager.animator.SetLayerWeight(layerIndex, 1);
            k1SprungManager.animator.SetTrigger(nameAnimationEnde);
            TankEffektBeenden();

            k1SprungManager.AlleGosAktivierenDeaktivierenMitMaterialWechsel(materialAendernTranparent, true, true, 0); //wieder auf Opaq
            // Example: ending at t=0 switches materials at once, resets auto mode at 1.1 s when
            // not in AR, and hides the elements at 5 s.
            Invoke("TankBeendenElementeAusblenden", 5);
            Invoke("AutoWiederOpaq", 1.1f);

            // Uses elementeEinblenden[0], so that array needs at least one entry.
            HighlightPlus.HighlightEffect hel = elementeEinblenden[0].GetComponent<HighlightPlus.HighlightEffect>();
            if (hel)
            {
                hel.enabled = false;
                hel.SetHighlighted(false);
            }
        }
    }



    private void TankEffektStarten()
    {
        ElementeEinAusblenden(elementeEffekteEinblenden, true);
        k1SprungManager.TransparentAutoExtern(2);
        k1SprungManager.AlleGosAktivierenDeaktivierenMitMaterialWechsel(materialAendernTranparent, true, true, 1); //auf transparent

        HighlightPlus.HighlightEffect hel = elementeEinblenden[0].GetComponent<HighlightPlus.HighlightEffect>();
        if (hel)
        {
            hel.enabled = true;
            hel.SetHighlighted(true);
        }
        
    }

    private void TankEffektBeenden()
    {
        ElementeEinAusblenden(elementeEffekteEinblenden, false);
    }

    private void TankBeendenElementeAusblenden()
    {
        ElementeEinAusblenden(elementeEinblenden, false);
    }

    private void AutoWiederOpaq()
    {
        if (!aR3DManager.IstARAktiv())
        { //Wenn nicht mehr in AR ist dann AutoMode wieder zurück auf Opaq
            k1SprungManager.TransparentAutoExtern(0);
        }
        
    }



    
    private void AnimationAusloesen()
    {
        
    }





    /// <summary>
    /// Gives every object in the array the same active state; a null entry throws.
    /// </summary>
    private void ElementeEinAusblenden(GameObject[] elemente, bool aktivieren) {

        foreach (var item in elemente)
        {
            item.SetActive(aktivieren);
        }
    }
}
