/*
 * Performs the same show/hide step and animation trigger as AnimationManuellAusloesen, but only
 * when another component calls the public AnimationAusloesen, for example a UI Button's onClick.
 * No timer is involved.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationPerButtonAusloesen : MonoBehaviour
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
        // The manager is looked up on enable, so AnimationAusloesen must not be called before this
        // object has been enabled at least once.
        k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();
    }
    public void AnimationAusloesen()
    {
        ElementeEinAusblenden(elementeEinblenden, true);
        ElementeEinAusblenden(elementeAusblenden, false);

        // With an empty layer or trigger name, only the elements are shown and hidden.
        if (nameAnimation != "" && nameLayer != "")
        {
            int layerIndexUI = k1SprungManager.animator.GetLayerIndex(nameLayer);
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
