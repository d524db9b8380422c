/*
 * Opens a housing blend shape to weight 50 on the first plus-box click after each enable, after a
 * delay of 2 s by default, and shows a second popup. Enabling resets the weight to 0 and clears
 * the offen flag. Disabling while open hands the closing animation to an active
 * FCStackGehaeuseAnimation, which animates its own configured blend shape to 0.
 */
using System.Collections;
using UnityEngine;

public class FCStackGehaeuseKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex = 0;
    private float duration = 0.5f;
    public float verzoegerungDerAnimation = 2;
    public GameObject popupPlusbox2;
    
    private bool offen;

    void OnEnable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        offen = false;
    }
    
    /// <summary>
    /// While the object is being deactivated, a coroutine started here would not run, so the reset
    /// goes to the other component.
    /// </summary>
    private void OnDisable()
    {
        if (this.offen)
        {
            FCStackGehaeuseAnimation fcStackGehaeuseAnimation = FindAnyObjectByType<FCStackGehaeuseAnimation>();
            if (fcStackGehaeuseAnimation)
            {
                fcStackGehaeuseAnimation.StartBlendShapeAnimation(0f);
            }
        }
    }

    public void KlickPlusbotton()
    {

        if (!offen)
        {
            offen = true;
            // The popup below shows immediately, before the delayed blend shape starts moving.
            StartBlendShapeAnimation(50f);
            popupPlusbox2.SetActive(true);
        }
        
    }

    public void StartBlendShapeAnimation(float targetValue)
    {
        StartCoroutine(AnimateBlendShapeWithDelay(targetValue, duration, verzoegerungDerAnimation));
    }
    
    private IEnumerator AnimateBlendShapeWithDelay(float targetValue, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        float startValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
        float elapsedTime = 0;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float newValue = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, newValue);

            yield return null;
        }

        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }
}
