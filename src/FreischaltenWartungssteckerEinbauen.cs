/*
 * Runs the reinstallation sequence: putting the Klemmenabdeckung back, removing the Sicherungen,
 * then returning the Wartungssteckergriff_gross and _klein grips. Each step runs once per enable
 * and, where it has one, reveals popupbox111, 12 or 13. Update holds poses every frame. It keeps
 * the lock layer at the end of zum_schloss_start and the cover layer at the end of its removal
 * clip until their hold flags clear. It keeps both grip layers at the start of their zuruck clips
 * until those grips are clicked. The Sicherungen click only sets a flag, which Update handles on
 * its next run.
 */
using Hydrogen;
using UnityEngine;
using UnityEngine.UI;

public class FreischaltenWartungssteckerEinbauen : MonoBehaviour
{
    public Animator animator;
    public GameObject schloss;

    [Header("Popupboxen")] 
    public GameObject popupbox110;
    public GameObject popupbox111;
    public GameObject popupbox12;
    public GameObject popupbox13;
    public GameObject warnungSchild1Go;
    public GameObject warnungSchild2Go;

    /// <summary>
    /// Both hold flags start true and are set true again in OnEnable; each is cleared by the step
    /// that releases its pose in Update.
    /// </summary>
    private bool sollDieAnimationGehaltenWerden = true;
    private bool sollDieAnimationKlemmabdeckungGehaltenWerden = true;
    private bool Klemmenabdeckung_abnehmenGeklickt;
    private bool sicherungsteckerGeklickt;
    private bool Wartungssteckergriff_grossGeklickt;
    private bool Wartungssteckergriff_kleinGeklickt;
    private bool KlickWartungssteckergriffWurdeAngeklickt;
    
    private K1SprungManagerHydrogen k1SprungManager;
    private AR3DManagerHydrogen aR3DManager;
    
    void OnEnable()
    {
        k1SprungManager=  FindFirstObjectByType<K1SprungManagerHydrogen>();
        aR3DManager = FindFirstObjectByType<AR3DManagerHydrogen>();
        
        sicherungsteckerGeklickt = false;
        Wartungssteckergriff_grossGeklickt = false;
        Wartungssteckergriff_kleinGeklickt = false;
        
        schloss.SetActive(true);
        sollDieAnimationGehaltenWerden = true;
      
        sollDieAnimationKlemmabdeckungGehaltenWerden = true;
        KlickWartungssteckergriffWurdeAngeklickt = false;

        Klemmenabdeckung_abnehmenGeklickt = false;

        popupbox110.SetActive(true);
        popupbox111.SetActive(false);
        popupbox12.SetActive(false);
        popupbox13.SetActive(false);

        AlleButtonsAktivieren();
        // Cancels any SchlossDeaktivieren still pending from a previous run, which would otherwise
        // hide the lock shown above.
        CancelInvoke("SchlossDeaktivieren");
    }

    public void KlickSicherungenEntfernen()
    {
        if (!sicherungsteckerGeklickt)
        {
            // Update performs this step on its next run; the flag stays set until then.
            KlickWartungssteckergriffWurdeAngeklickt = true;
        }
    }
    
    public void KlickKlemmenabdeckung_aufsetzen()
    {
        if (!Klemmenabdeckung_abnehmenGeklickt)
        {
            int layerWartungssteckergriffZumSchloss = animator.GetLayerIndex("Klemmenabdeckung_abnehmen");
            animator.SetLayerWeight(layerWartungssteckergriffZumSchloss, 1f);
            // The trigger plays the cover back through the controller's transitions; clearing the
            // cover hold flag stops Update from pinning the removal clip at 0.99.
            animator.SetTrigger("Klemmenabdeckung_abnehmen_zuruck");
            Klemmenabdeckung_abnehmenGeklickt = true;
            sollDieAnimationKlemmabdeckungGehaltenWerden = false;
            popupbox111.SetActive(true);
            popupbox110.GetComponentInChildren<Button>().interactable = false;
        }
    }

    public void KlickWartungssteckergriff_gross()
    {
        if (!Wartungssteckergriff_grossGeklickt)
        {
            // The lock layer drops to weight 0 so that the zum_schloss pose no longer blends over
            // the grip clip.
            int wartungssteckergriff_zum_schloss =
                animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
            animator.SetLayerWeight(wartungssteckergriff_zum_schloss, 0f);
            
            int layerWartungssteckergriffGross = animator.GetLayerIndex("Wartungssteckergriff_gross");
            animator.SetLayerWeight(layerWartungssteckergriffGross, 1f);
            animator.Play("Wartungssteckergriff_gross_start_zuruck",layerWartungssteckergriffGross, 0.01f);
            Wartungssteckergriff_grossGeklickt = true;
            popupbox13.SetActive(true);
        }
    }

    public void KlickWartungssteckergriff_klein()
    {
        if (!Wartungssteckergriff_kleinGeklickt)
        {
            int wartungssteckergriff_zum_schloss =
                animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
            animator.SetLayerWeight(wartungssteckergriff_zum_schloss,0f);
            
            int layerWartungssteckergriffKlein = animator.GetLayerIndex("Wartungssteckergriff_klein");
            animator.SetLayerWeight(layerWartungssteckergriffKlein, 1f);
            animator.Play("Wartungssteckergriff_klein_start_zuruck",layerWartungssteckergriffKlein, 0.01f);
            Wartungssteckergriff_kleinGeklickt = true;
            // A fresh lookup shadows the field of the same name; the footer call is skipped if no
            // manager is found.
            K1SprungManagerHydrogen k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
            if (k1SprungManager)
            {
                k1SprungManager.NachrichtImFooterAnzeigen("", 28, true);
            }
        }
    }

    /// <summary>
    /// Order matters: a pending Sicherungen click is handled first and returns, so the warning and
    /// hold blocks skip that frame.
    /// </summary>
    private void Update()
    {
        if (KlickWartungssteckergriffWurdeAngeklickt)
        {
            
            sollDieAnimationGehaltenWerden = false;
            schloss.SetActive(true);
            int layerWartungssteckergriffZumSchloss = animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
            animator.SetLayerWeight(layerWartungssteckergriffZumSchloss, 1f);
            // Play at time 0 starts zum_schloss_zuruck from its beginning; the hold flag was
            // cleared above, so later frames no longer jump this layer back to zum_schloss_start.
            animator.Play("Wartungssteckergriff_zum_schloss_zuruck", layerWartungssteckergriffZumSchloss, 0);
            sicherungsteckerGeklickt = true;
            // The lock object is hidden 0.2 s later, through Invoke by method name.
            Invoke("SchlossDeaktivieren", 0.2f);
            KlickWartungssteckergriffWurdeAngeklickt = false;
            
            sollDieAnimationGehaltenWerden = false;
            popupbox12.SetActive(true);
            popupbox111.GetComponentInChildren<Button>().interactable = false;
            return;
        }
        
        //WarnhinweisAufDenPanelnAnbringen
        if (k1SprungManager.autoTranparent == 0 || k1SprungManager.autoTranparent == 1 || (aR3DManager != null &&  aR3DManager.IstARAktiv() && !aR3DManager.arAufEbene))
        {
            
            // This condition reads k1SprungManager without a null check, so Update needs a
            // K1SprungManagerHydrogen to be found at enable time.
            warnungSchild1Go.SetActive(true);
            warnungSchild2Go.SetActive(true);
            // Layer 16 is set by index on this animator and replayed at 0.99 on the manager's
            // animator every frame the condition holds.
            this.animator.SetLayerWeight(16, 1f);
            k1SprungManager.animator.Play("Warnhinweise_setzen_start",16,0.99f);
          
        }
        else
        {
            warnungSchild1Go.SetActive(false);
            warnungSchild2Go.SetActive(false);
            
        }
        
        
        // Wenn Wartungssteckergriff_klein noch nicht gedrückt wurden immer nachstellen (wegen Interpolation)
        if (!Wartungssteckergriff_kleinGeklickt && !KlickWartungssteckergriffWurdeAngeklickt)
        {
            // Replaying the zuruck clip at 0.01 every frame keeps the grip at its start pose until
            // it is clicked; after that the clip runs freely.
            int layerWartungssteckergriffKlein = animator.GetLayerIndex("Wartungssteckergriff_klein");
            animator.SetLayerWeight(layerWartungssteckergriffKlein, 1f);
            animator.Play("Wartungssteckergriff_klein_start_zuruck",layerWartungssteckergriffKlein, 0.01f);
        }
        
        // Wenn Wartungssteckergriff_gross noch nicht gedrückt wurden dann immer nachstellen (wegen Interpolation)
        if (!Wartungssteckergriff_grossGeklickt && !KlickWartungssteckergriffWurdeAngeklickt)
        {
            int layerWartungssteckergriffGross = animator.GetLayerIndex("Wartungssteckergriff_gross");
            animator.SetLayerWeight(layerWartungssteckergriffGross, 1f);
            animator.Play("Wartungssteckergriff_gross_start_zuruck",layerWartungssteckergriffGross, 0.01f);
        }
            
        // wenn sollDieAnimationGehaltenWerden so lange wartungssteckergriff_zum_schloss auf 1 zu halten
        if (sollDieAnimationGehaltenWerden)
        {
            // Play at 0.99 each frame pins the lock layer near the end of zum_schloss_start until
            // the Sicherungen step clears the flag.
            int keyLayerZumSchloss =animator.GetLayerIndex("Wartungssteckergriff_zum_schloss");
            animator.SetLayerWeight(keyLayerZumSchloss, 1f);
            animator.Play("Wartungssteckergriff_zum_schloss_start", keyLayerZumSchloss, 0.99f);
        }
            
        // wenn sollDieAnimationKlemmabdeckungGehaltenWerden so lange Klemmenabdeckung_abnehmen auf 1 zu halten
        if (sollDieAnimationKlemmabdeckungGehaltenWerden)
        {
            // The same hold applies to the cover until KlickKlemmenabdeckung_aufsetzen clears its
            // flag.
            int keyAbdeckungAbnehmen =animator.GetLayerIndex("Klemmenabdeckung_abnehmen");
            animator.SetLayerWeight(keyAbdeckungAbnehmen, 1f);
            animator.Play("Klemmenabdeckung_abnehmen_start", keyAbdeckungAbnehmen, 0.99f);
        }
        
    }

    private void SchlossDeaktivieren()
    {
        schloss.SetActive(false);
    }

    public void PlusboxenSchliessen()
    {
        // Hides the text of each box, inactive boxes included; a box without the component throws.
        popupbox110.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox111.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox12.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
        popupbox13.GetComponentInChildren<PlusTextBoxExtendedObenStandardHideZahn5>(true).HiddeText();
    }
    
    public void AlleButtonsAktivieren()
    {
        // Only these two boxes are reset, because they are the ones whose buttons the cover and
        // Sicherungen steps disable.
        var buttonInactiv = popupbox111.GetComponentInChildren<Button>(true);
        if(buttonInactiv) buttonInactiv.interactable = true;
        
        buttonInactiv = popupbox110.GetComponentInChildren<Button>(true);
        if(buttonInactiv)buttonInactiv.interactable = true;
    }
    
}
