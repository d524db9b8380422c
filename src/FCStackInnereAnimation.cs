/*
 * Runs a delayed 0.5 s linear animation of one blend shape weight toward a given target.
 * FCStackInnerenKlickPlusbox calls it with 0 when that component is disabled while open.
 */
using System.Collections;
using UnityEngine;

public class FCStackInnereAnimation : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex = 0; 
    private float duration = 0.5f;

    public float verzoegerungDerAnimation = 0;

    public void StartBlendShapeAnimation(float targetValue)
    {
        StartCoroutine(AnimateBlendShapeWithDelay(targetValue, duration, verzoegerungDerAnimation));
    }
    
    private IEnumerator AnimateBlendShapeWithDelay(float targetValue, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        // The start value is read after the delay, so any change made during the wait becomes the
        // starting point.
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
