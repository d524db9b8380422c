/*
 * Keeps an open flag for the stack interior and switches the interior material through
 * AendernMaterialManuel, with index 1 to open and 0 to close. OnEnable eases a blend shape that
 * was left above 80 back to 0 and clears the flag. KlickPlusbotton toggles the state, and
 * Brennstoffzelleschliessen only closes it.
 */
using Hydrogen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FCStackBrennstoffzelle : MonoBehaviour {
    private float duration = 0.5f; // Animationsdauer
    public SkinnedMeshRenderer skinnedMeshRenderer; // Referenz zum SkinnedMeshRenderer
    public int blendShapeIndex;   // Index des Blendshapes
    public MaterialAendern materialAendernInnenleben;
    /// <summary>
    /// Not read before OnEnable resets it, so every enable starts closed.
    /// </summary>
    private bool offen;
    private void OnEnable()
    {
        // Weights above 80 count as still open; they are eased to 0 over duration with no delay.
        if (skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex) > 80)
        {
            StartCoroutine(AnimateBlendShapeWithDelay(0,duration,0));
        }
        offen = false;

    }
    void OnDisable()
    {
        // On disable the housing is told to close, and blend shape 0 and the material of the interior are reset.
        FCStackGehaeuseAnimation fCStackGehaeuseAnimation = FindAnyObjectByType<FCStackGehaeuseAnimation>();
        if (fCStackGehaeuseAnimation)
            fCStackGehaeuseAnimation.StartBlendShapeAnimation(0);
        materialAendernInnenleben.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, 0);
        BrennstoffzelleDeakvivieren();
    }

    /// <summary>
    /// A closed stack opens and an open one closes; the flag and the material index always change
    /// together.
    /// </summary>
    public void KlickPlusbotton()
    {
        if(offen)
        {
            BrennstoffzelleDeakvivieren();
            offen = false;
        }
        else
        {
            offen = true;
            BrennstoffzelleAkvivieren();
        }
    }
    /// <summary>
    /// Acts only when open, so repeated calls have no further effect.
    /// </summary>
    public void Brennstoffzelleschliessen()
    {
        if (offen)
        {
            offen = false;
            BrennstoffzelleDeakvivieren();
        }
    }

    void BrennstoffzelleAkvivieren()
    {
        materialAendernInnenleben.AendernMaterialManuel(1);

    }

    void BrennstoffzelleDeakvivieren()
    {
        materialAendernInnenleben.AendernMaterialManuel(0);
    }

    IEnumerator AnimateBlendShapeWithDelay(float targetValue, float duration,float delay)
    {
        yield return new WaitForSeconds(delay);
        float startValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);

        float elapsedTime = 0f;
        // If duration is 0 the loop is skipped and only the final assignment below applies.
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // Example: from 100 to 0 over 0.5 s, the weight is 50 after 0.25 s.
            float value = Mathf.Lerp(startValue, targetValue, elapsedTime / duration);
            skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, value);
            yield return null;
        }
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }
}
