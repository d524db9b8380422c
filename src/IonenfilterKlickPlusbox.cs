using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes a part by animating one blend shape of the renderer between weight 0 and 100 on
/// each click.
/// </summary>
public class IonenfilterKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public int blendShapeIndex;

    private float duration = 0.5f; // Dauer der Animation in Sekunden
    public float verzoegerungDerAnimation = 2f; // Hier kannst du die gewünschte Verzögerung eingeben

    private bool ionenfilterOffen;
    /// <summary>
    /// Every enable starts closed, with the weight reset to 0, so a re-enabled object never keeps a
    /// half-open pose.
    /// </summary>
    private void OnEnable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
        ionenfilterOffen = false;
    }

    private void OnDisable()
    {
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0);
    }

    /// <summary>
    /// Toggles the state at once, but the animation only starts after the delay, so the flag
    /// already holds the new state while the mesh still shows the old one.
    /// </summary>
    public void KlickPlusbotton()
    {
        if (ionenfilterOffen) // Bedingung zum schließen des IonenFilter
        {
            StartBlendShapeAnimation(0);
            ionenfilterOffen = false;
            return;

        }
        else
        {
            ionenfilterOffen = true;
            StartBlendShapeAnimation(100);
        }
    }

    public void Luftfilterschliessen() // Methode die durch ein Animation Event aufgerufen wird wenn der LuftFilter geschlossen werden soll
    {
        if (ionenfilterOffen)
        {
            ionenfilterOffen = false;
            StartBlendShapeAnimation(0);
        }
    }


    public void StartBlendShapeAnimation(float targetValue) //Methode die das ausführen der Lerp Funktion verzögert
    {
        StartCoroutine(AnimateBlendShapeWithDelay(targetValue, duration, verzoegerungDerAnimation));
    }

    /// <summary>
    /// Starts from the current weight, so a reversal mid-animation continues smoothly; overlapping
    /// coroutines are not stopped and can fight over the weight.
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

        // Sets the exact target because the last frame can overshoot or fall short of duration;
        // with 0.5 s at 60 fps about 30 steps.
        skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, targetValue);
    }
}
