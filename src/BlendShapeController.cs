using System.Collections;
using UnityEngine;

//Bei Zünden im Wave wird der BlendShape animiert als Position vorwärts
public class BlendShapeController : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer; 
    public int blendShapeIndex; 
    public float duration = 1f;
    public float verzoegerungDerAnimation = 2f;

    void OnEnable()
    {
        // Setzt den Blendshape-Wert sofort auf 0 und animiert auf 100
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0f);
        StartBlendShapeAnimation(100f);
    }

    /// <summary>
    /// A coroutine still waiting when disabled is stopped by Unity, so the weight stays at 0.
    /// </summary>
    void OnDisable()
    {  // Setzt den Blendshape-Wert sofort auf 0
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0f);
    }

    public void StartBlendShapeAnimation(float targetValue)
    {
        StartCoroutine(AnimateBlendShapeWithDelay(targetValue, duration, verzoegerungDerAnimation));
    }

    private IEnumerator AnimateBlendShapeWithDelay(float targetValue, float duration, float delay)
    {
        // Waits first, so the start weight is read after the delay, which is 0 when started from
        // OnEnable.
        yield return new WaitForSeconds(delay); 
        
        float startValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
        float elapsedTime = 0f;

        // Lerp factor can pass 1 on the last frame; Mathf.Lerp clamps it, and the final set below
        // fixes the exact target.
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float newValue = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, newValue);
            yield return null; // Wartet bis zum nächsten Frame
        }

        // Setzt den Blendshape-Wert am Ende der Animation auf den Zielwert
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }
}
