/*
 * Waits a configurable delay after being enabled, then shows one set of GameObjects and hides
 * another. It can also fire a trigger on the animator of the scene's K1SprungManagerHydrogen.
 * OnEnable finds that manager and schedules AnimationAusloesen with Invoke. The trigger fires only
 * when both a layer name and a trigger name are given, and it comes after that layer's weight is
 * set to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationManuellAusloesen : MonoBehaviour
{
    K1SprungManagerHydrogen k1SprungManager;

    [Header("Name des Layers zum aktivieren")]
    public string nameLayer;
    [Header("Name der Animation")]
    public string nameAnimation;
    [Header("Verzögerung der Animation")]
    public float verzoegerungInSec;
    [Header("Elemente einblenden")]
    public GameObject[] elementeEinblenden;
    [Header("Elemente ausblenden")]
    public GameObject[] elementeAusblenden;

    private void OnEnable()
    {
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
        // The Invoke is scheduled again on every enable, so re-enabling the object repeats the
        // show/hide step and the trigger after the same delay.
        Invoke("AnimationAusloesen", verzoegerungInSec);
    }
    void AnimationAusloesen()
    {
        ElementeEinAusblenden(elementeEinblenden, true);
        ElementeEinAusblenden(elementeAusblenden, false);

        if (nameAnimation != "" && nameLayer != "")
        {
            int layerIndexUI = k1SprungManager.animator.GetLayerIndex(nameLayer);
            // Weight 1 gives the named layer full influence, so the triggered animation on it
            // plays at full strength.
            k1SprungManager.animator.SetLayerWeight(layerIndexUI, 1);
            k1SprungManager.animator.SetTrigger(nameAnimation);
        }
    }
    void ElementeEinAusblenden(GameObject[] elemente, bool aktivieren)
    {
        foreach (GameObject go in elemente)
        {
            go.SetActive(aktivieren);
        }
    }
}
