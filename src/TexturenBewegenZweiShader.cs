/*
 * While enabled, a coroutine jumps the y offset of the named texture property to a random value
 * every delayInSec seconds instead of scrolling smoothly. Disabling stops the coroutine, and
 * enabling starts a new one.
 */
using UnityEngine;
using System.Collections;

public class TexturenBewegenZweiShader : MonoBehaviour
{
    public string texturePropertyName = "_H2";
    public float delayInSec = 0.1f;
    private Material material;
    private Coroutine floatCoroutine;

    private void OnEnable()
    {
        material = GetComponent<SkinnedMeshRenderer>().material;
        floatCoroutine = StartCoroutine(FloatInterpolationInfinite());
    }


    private void OnDisable()
    {
        if (floatCoroutine != null)
        {
            // Clearing the handle keeps a repeated disable from stopping a coroutine that is
            // already gone.
            StopCoroutine(floatCoroutine);
            floatCoroutine = null;
        }
    }

    IEnumerator FloatInterpolationInfinite()
    {
        while (true)
        {
            // Rounds to two decimals: 0.4567 becomes 45.67, then 46, then 0.46, and the result
            // stays between 0 and 1.
            float myFloat = Mathf.Round(Random.Range(0.0f,1.0f)*100 ) / 100;
            Vector2 currentOffset = material.GetTextureOffset(texturePropertyName);
            currentOffset.y = myFloat;
            material.SetTextureOffset(texturePropertyName, currentOffset);
            yield return new WaitForSeconds(delayInSec);
        }

    }
}
