/*
 * Drives the unlock sequence through popup-box click handlers. Each handler runs once per enable
 * thanks to its own flag, drives animator layers, disables the button in the box that led to it
 * and, except the last, shows the next box. OnEnable clears all flags, shows only popupbox5, puts
 * the Wartungssteckergriff_gross and _klein layers at their start, switches the lock layer off and
 * makes every box button interactable again. Update shows or hides the two warning signs every
 * frame. No handler checks another's flag, so the order comes only from which buttons are visible
 * and interactable.
 */
using Hydrogen;
using UnityEngine;
using UnityEngine.UI;

public class FreischaltenSchritte : MonoBehaviour
{
    public Animator animator;
    public GameObject dupolGo;
    public GameObject schlossGo;
    public GameObject warnungSchild1Go;
    public GameObject warnungSchild2Go;

    [Header("Popupboxen")] 
    public GameObject popupbox5;
    public GameObject popupbox6;
    public GameObject popupbox7;
    public GameObject popupbox8;
    public GameObject popupbox9;
    public GameObject popupbox10;
    
    /// <summary>
    /// Per-step guards: each is set on the first click of its step and cleared only in OnEnable.
    /// </summary>
    private bool AnschlussklemmeGeklickt;
    private bool Wartungssteckergriff_grossGeklickt;
    private bool Wartungssteckergriff_kleinGeklickt;
    private bool Messgaraet_DipolpGeklickt;
    private bool Klemmenabdeckung_abnehmenGeklickt;
    private bool Wartungssteckergriff_zum_schlossGeklickt;
    
    /// <summary>
    /// Found on each enable; either may be null, which Update and KlickMessgaraet_Dipolp check
    /// before use.
    /// </summary>
    private K1SprungManagerHydrogen k1SprungManager;
    private AR3DManagerHydrogen aR3DManager;
    
    void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        aR3DManager = FindFirstObjectByType<AR3DManagerHydrogen>();
        
        dupolGo.SetActive(false);
        schlossGo.SetActive(false);
        AnschlussklemmeGeklickt = false;
        Wartungssteckergriff_grossGeklickt = false;
        Wartungssteckergriff_kleinGeklickt = false;
        Messgaraet_DipolpGeklickt = false;
        Klemmenabdeckung_abnehmenGeklickt = false;
        Wartungssteckergriff_zum_schlossGeklickt = false;

        popupbox5.SetActive(true);
        popupbox6.SetActive(false);
        popupbox7.SetActive(false);
        popupbox8.SetActive(false);
        popupbox9.SetActive(false);
        popupbox10.SetActive(false);

        // The lock layer goes to weight 0 so that a zum_schloss pose from an earlier run no longer
        // shows after re-enabling.
        int layerWartungssteckergriffZumSchloss = animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
        animator.SetLayerWeight(layerWartungssteckergriffZumSchloss, 0f);
          
        int layerWartungssteckergriffGross = animator.GetLayerIndex("Wartungssteckergriff_gross");
        animator.SetLayerWeight(layerWartungssteckergriffGross, 1f);
        // Play at normalized time 0.01 jumps straight to just past the start of the clip instead
        // of waiting for a transition.
        animator.Play("Wartungssteckergriff_gross_start", layerWartungssteckergriffGross, 0.01f);
        
        int layerWartungssteckergriffKlein = animator.GetLayerIndex("Wartungssteckergriff_klein");
        animator.SetLayerWeight(layerWartungssteckergriffKlein, 1f);
        animator.Play("Wartungssteckergriff_klein_start", layerWartungssteckergriffKlein, 0.01f);

        // Undoes the interactable = false that the click handlers leave on the buttons of earlier
        // boxes.
        AlleButtonsAktivieren();
    }

    public void KlickAnschlussklemme()
    {
        if (!AnschlussklemmeGeklickt)
        {
            int layerKlemmeLoesen = animator.GetLayerIndex("Klemme_loesen");
            animator.SetLayerWeight(layerKlemmeLoesen, 1f);
            // Unlike the trigger-based steps, Play starts the Klemme_loesen state directly at 1%
            // of its clip.
            animator.Play("Klemme_loesen", layerKlemmeLoesen, 0.01f);
            AnschlussklemmeGeklickt = true;
            popupbox6.SetActive(true);
            // This lookup skips inactive children, and a null result throws on the property write.
            popupbox5.GetComponentInChildren<Button>().interactable = false;
        }
        
    }
    
    public void KlickWartungssteckergriff_gross()
    {
        if (!Wartungssteckergriff_grossGeklickt)
        {
            int layerWartungssteckergriffGross = animator.GetLayerIndex("Wartungssteckergriff_gross");
            animator.SetLayerWeight(layerWartungssteckergriffGross, 1f);
            // SetTrigger only sets a parameter; the layer moves through whatever transition the
            // controller defines for it.
            animator.SetTrigger("Wartungssteckergriff_gross_start");
            Wartungssteckergriff_grossGeklickt = true;
            popupbox7.SetActive(true);
            popupbox6.GetComponentInChildren<Button>().interactable = false;
        }
    }

    public void KlickWartungssteckergriff_klein()
    {
        if (!Wartungssteckergriff_kleinGeklickt)
        {
            int layerWartungssteckergriffKlein = animator.GetLayerIndex("Wartungssteckergriff_klein");
            animator.SetLayerWeight(layerWartungssteckergriffKlein, 1f);
            animator.SetTrigger("Wartungssteckergriff_klein_start");
            Wartungssteckergriff_kleinGeklickt = true;
            popupbox8.SetActive(true);
            popupbox7.GetComponentInChildren<Button>().interactable = false;
        }
    }

    public void KlickWartungssteckergriff_zum_schloss()
    {
        if (!Wartungssteckergriff_zum_schlossGeklickt)
        {
            schlossGo.SetActive(true); 
            
            // Both grip layers drop to weight 0 and the lock layer rises to 1, so the zum_schloss
            // clip replaces the grip poses set in OnEnable.
            int layerWartungssteckergriffGross = animator.GetLayerIndex("Wartungssteckergriff_gross");
            animator.SetLayerWeight(layerWartungssteckergriffGross, 0f);
               
            int layerWartungssteckergriffWartungssteckergriff_klein = animator.GetLayerIndex("Wartungssteckergriff_klein");
            animator.SetLayerWeight(layerWartungssteckergriffWartungssteckergriff_klein, 0f);
                
            int layerWartungssteckergriffZumSchloss = animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
            animator.SetLayerWeight(layerWartungssteckergriffZumSchloss, 1f);
            animator.Play("Wartungssteckergriff_zum_schloss_start",
                layerWartungssteckergriffZumSchloss, 0.01f);
            
            Wartungssteckergriff_zum_schlossGeklickt = true;
            popupbox9.SetActive(true);
            popupbox8.GetComponentInChildren<Button>().interactable = false;
        }
    }

    public void KlickKlemmenabdeckung_abnehmen()
    {
        if (!Klemmenabdeckung_abnehmenGeklickt)
        {
            // Despite its name, this local holds the Klemmenabdeckung_abnehmen layer index.
            int layerWartungssteckergriffZumSchloss = animator.GetLayerIndex("Klemmenabdeckung_abnehmen");
            animator.SetLayerWeight(layerWartungssteckergriffZumSchloss, 1f);
            animator.SetTrigger("Klemmenabdeckung_abnehmen_start");
            Klemmenabdeckung_abnehmenGeklickt = true;
            popupbox10.SetActive(true);
            popupbox9.GetComponentInChildren<Button>().interactable = false;
        }
    }
    
    public void KlickMessgaraet_Dipolp()
    {
        if (!Messgaraet_DipolpGeklickt)
        {
            dupolGo.SetActive(true);
            int layerMessgaraet_DipolpZumSchloss = animator.GetLayerIndex("Messgaraet_Dipolp");
            animator.SetLayerWeight(layerMessgaraet_DipolpZumSchloss, 1f);
            animator.SetTrigger("Messgaraet_Dipolp_start");
            Messgaraet_DipolpGeklickt = true;
            // The last step shows no further box; it only locks the button in its own box.
            popupbox10.GetComponentInChildren<Button>().interactable = false;
            if (k1SprungManager)
            {
                // Only reached when the manager was found; it passes an empty text, 4 and true to
                // the footer display.
                k1SprungManager.NachrichtImFooterAnzeigen("", 4, true);
            }
        }
    }

    /// <summary>
    /// Runs every frame, so while the condition holds the signs and layer 16 are forced on again
    /// each frame, overriding any other change to them.
    /// </summary>
    private void Update()
    {
        
        //WarnhinweisAufDenPanelnAnbringen
        if ((k1SprungManager && (k1SprungManager.autoTranparent == 0 || k1SprungManager.autoTranparent == 1)) || (aR3DManager != null &&  aR3DManager.IstARAktiv() && !aR3DManager.arAufEbene))
        {
            
            // Condition: the manager's autoTranparent is 0 or 1, or AR is active but arAufEbene is
            // false; either manager may be missing.
            warnungSchild1Go.SetActive(true);
            warnungSchild2Go.SetActive(true);
            // Layer 16 is addressed by index, not by name; the manager's animator replays
            // Warnhinweise_setzen_start at 0.99, holding that state near its end each frame.
            this.animator.SetLayerWeight(16, 1f);
            if (k1SprungManager)
            {
                k1SprungManager.animator.Play("Warnhinweise_setzen_start",16,0.99f);
            }
          
        }
        else
        {
            // Otherwise only the sign objects are hidden; the weight of layer 16 is left as it
            // was.
            warnungSchild1Go.SetActive(false);
            warnungSchild2Go.SetActive(false);
            
        }
        
    }

    public void PlusboxenSchliessen()
    {
        // The true argument also searches inactive children, so boxes not yet shown are reached; a
        // box without the component throws.
        popupbox5.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox6.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox7.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox8.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox9.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox10.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
    }
    
    public void AlleButtonsAktivieren()
    {
        // Unlike the click handlers, these lookups include inactive children and skip the write
        // when no Button exists.
        var buttonInactiv = popupbox5.GetComponentInChildren<Button>(true);
        if(buttonInactiv) buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox6.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox7.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox8.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox9.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox10.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
    }
}
