/*
 * On the first click after each enable, shows two warning signs and fires the
 * Warnhinweis_setzten_start trigger with its layer at full weight. Later clicks do nothing;
 * re-enabling hides the signs and allows the click again.
 */
using UnityEngine;

public class FreischaltenHinweise : MonoBehaviour
{
    public Animator animator;
    public GameObject warnhinweis1;
    public GameObject warnhinweis2;
    private bool warnhinweisWurdeGeklickt;
    
    void OnEnable()
    {
        warnhinweisWurdeGeklickt = false;
        warnhinweis1.SetActive(false);
        warnhinweis2.SetActive(false);
    }

    public void KlickWarnhinweiseDach()
    {
        if (!warnhinweisWurdeGeklickt)
        {
            warnhinweis1.SetActive(true);
            warnhinweis2.SetActive(true);
            
            var layerIndex = animator.GetLayerIndex("Warnhinweis_setzten");
            animator.SetLayerWeight(layerIndex, 1f);
            animator.SetTrigger("Warnhinweis_setzten_start");
            
            warnhinweisWurdeGeklickt = true;
        }
    }
}
