/*
 * After a configurable delay on enable, this either plays an uphill animation on the animator held
 * by K1SprungManagerHydrogen and reveals a child object shortly after, or reveals the child at
 * once when the manager is not in uphill mode. OnDisable hides the child, drops pending invokes
 * and clears both triggers.
 */
using UnityEngine;

public class SequenzBergauf : MonoBehaviour
{
    private K1SprungManagerHydrogen k1SprungManager;
    [Header("Verzögerung in Sekunden")]
    public float verzoegerungInSec;
    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;
    [Header("Name der Animation")]
    public string nameAnimation;
    [Header("Kindelement")]
    public GameObject kindelement;
    [Header("Kontrollobjekt Bergauf")]
    public GameObject kontrollobjektBergauf;
    private int layerIndex;

    [Header("Folgende Elemente in AR aktivieren")]
    public GameObject[] aktivierenGOAR;
    private Hydrogen.AR3DManagerHydrogen aR3DManager;

    /// <summary>
    /// CancelInvoke stops a pending child activation from an earlier run; a pending
    /// OnEnableVerzoegert is cancelled in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        CancelInvoke("KindelementAktivieren");
        Invoke("OnEnableVerzoegert", verzoegerungInSec);
    }

    /// <summary>
    /// Runs verzoegerungInSec after enable. The child is hidden first, so in uphill mode it stays
    /// hidden unless AnimationAusloesen schedules its activation.
    /// </summary>
    private void OnEnableVerzoegert()
    {
        kindelement.SetActive(false);
        aR3DManager = FindFirstObjectByType<Hydrogen.AR3DManagerHydrogen>();
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        if (k1SprungManager.istBergauf)
        {
            kindelement.SetActive(false);

            AnimationAusloesen();
        }
        else
        {
            kindelement.SetActive(true);
        }
    }
    /// <summary>
    /// k1SprungManager is only assigned once the delayed step has run, so the trigger reset is
    /// skipped if the object is disabled before the first delay ends.
    /// </summary>
    private void OnDisable()
    {
        kindelement.SetActive(false);
        CancelInvoke("KindelementAktivieren");
        CancelInvoke("OnEnableVerzoegert");
        if (k1SprungManager)
        {
            // Animator triggers stay set until a transition uses them, so both are cleared to keep
            // a leftover trigger from firing on the next enable.
            k1SprungManager.animator.ResetTrigger(nameAnimation);
            k1SprungManager.animator.ResetTrigger("Auto_bergauf_reset");

        }
    }
    public void AnimationAusloesen()
    {
        if (nameAnimation != "" && nameLayer != "")
        {
            // Plays only for the single marker id written here and while kontrollobjektBergauf is
            // inactive in the hierarchy; otherwise nothing is scheduled and the child stays
            // hidden.
            if (k1SprungManager.aktuelleKameraPositionNeu.markerId == "70020700" && !kontrollobjektBergauf.activeInHierarchy)
            {

                layerIndex = k1SprungManager.animator.GetLayerIndex(nameLayer);
                k1SprungManager.animator.SetLayerWeight(layerIndex, 1);
                k1SprungManager.animator.SetTrigger(nameAnimation);
                // In AR the extra objects are shown and the current camera position gets
                // istAutoObenJetzt before the child appears.
                if (aR3DManager.IstARAktiv())
                {
                    foreach (GameObject aktivierenGoar in aktivierenGOAR)
                    {
                        aktivierenGoar.SetActive(true);
                    }
                    k1SprungManager.aktuelleKameraPositionNeu.istAutoObenJetzt = true;
                }
                // The child appears 0.8 s after the trigger; OnEnable and OnDisable cancel this if
                // the object is toggled in between.
                Invoke("KindelementAktivieren", 0.8f);
            }
        }
    }
    private void KindelementAktivieren()
    {
        kindelement.SetActive(true);
    }
}
