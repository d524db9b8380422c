/*
 * Toggles an Ionenfilter blend shape between 0 and 100 on each click, animating over 0.4 s after a
 * delay of 2 s by default, and tracks the state in ionenfilterOffen. Luftfilterschliessen closes
 * only when the filter is open, so calling it while closed does nothing.
 */
using System.Collections;
using UnityEngine;

public class IonenfilterKennenlernenKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex = 0;
    private float duration = 0.4f;
    public float verzoegerungDerAnimation = 2;
    
    private bool ionenfilterOffen;

    public void KlickPlusbotton()
    {
        //Wenn geöfnet
        if (ionenfilterOffen)
        {
            // The flag changes at click time, not when the delayed animation finishes.
            StartBlendShapeAnimation(0f);
            ionenfilterOffen = false;
        }
        else
        {
            ionenfilterOffen = true;
            StartBlendShapeAnimation(100f); 
        }
    }

    public void Luftfilterschliessen()
    {
        if (ionenfilterOffen)
        {
            ionenfilterOffen = false;
            StartBlendShapeAnimation(0f);
           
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
            // Example: closing from 100 over 0.4 s gives a weight of 75 at 0.1 s elapsed and 0
            // once elapsed reaches 0.4 s, since Lerp clamps the fraction at 1.
            float newValue = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, newValue);

            yield return null;
        }

        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }
    
}
