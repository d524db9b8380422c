using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same blend-shape open and close as the ion filter, here for the air filter; state starts closed
/// on every enable.
/// </summary>
public class LuftfilterKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex;

    private float duration = 0.5f; // Dauer der Animation in Sekunden
    public float verzoegerungDerAnimation = 2f; // Hier kannst du die gewünschte Verzögerung eingeben

    private bool luftfilterOffen;
    private void OnEnable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        luftfilterOffen = false;
    }

    private void OnDisable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
    }

    /// <summary>
    /// The flag changes immediately while the animation waits for the delay, so fast double clicks
    /// queue opposite animations.
    /// </summary>
    public void KlickPlusbotton()
    {
        if (luftfilterOffen) // Bedingung zum schließen des LuftFilter
        {
            StartBlendShapeAnimation(0);
            luftfilterOffen = false;
            return;

        }
        else
        {
            luftfilterOffen = true;
            StartBlendShapeAnimation(100);
        }
    }

    /// <summary>
    /// Only closes when open, so an animation event on an already closed filter starts no
    /// animation.
    /// </summary>
    public void Luftfilterschliessen() // Methode die durch ein Animation Event aufgerufen wird wenn der LuftFilter geschlossen werden soll
    {
        if (luftfilterOffen)
        {
            luftfilterOffen = false;
            StartBlendShapeAnimation(0);
        }
    }


    public void StartBlendShapeAnimation(float targetValue) //Methode die das ausführen der Lerp Funktion verzögert
    {
        StartCoroutine(AnimateBlendShapeWithDelay(targetValue, duration, verzoegerungDerAnimation));
    }

    /// <summary>
    /// Lerp from the current weight, so a later coroutine starts where an earlier one left off.
    /// </summary>
    private IEnumerator AnimateBlendShapeWithDelay(float targetValue, float duration, float delay) // Methode mit einer lerp Funktion, um das SkinnedMeshRenderer Objekt zu animieren 
    {
        yield return new WaitForSeconds(delay); // Verzögere den Start der Animation

        float startValue = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
        float elapsedTime = 0f;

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
