/*
 * Animates one blend shape weight of a skinned mesh from its current value to a target over 0.5 s,
 * after the delay in verzoegerungDerAnimation. StartBlendShapeAnimation starts a fresh coroutine
 * on every call and stops none, so overlapping calls both write the same weight.
 */
using System.Collections;
using UnityEngine;

public class FCStackGehaeuseAnimation : MonoBehaviour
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

        float startValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
        float elapsedTime = 0;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // Example: start 50, target 0 and 0.25 s elapsed give a fraction of 0.5 and a weight
            // of 25.
            float newValue = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, newValue);

            yield return null;
        }

        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }

}
