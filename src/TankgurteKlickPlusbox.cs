using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends and retracts the tank straps with blend shapes 0 and 1, 0 meaning retracted and 100
/// extended, over 0.5 s.
/// </summary>
public class TankgurteKlickPlusbox : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    private float duration = 0.5f;
    private bool gurteAusgefahren;
    private Coroutine coroutineAusfahren;
    private Coroutine coroutineEinfahren;
    private void OnEnable()
    {
        gurteAusgefahren = false;
    }
    /// <summary>
    /// Retracting on disable would start a coroutine on an object that is deactivating, which Unity
    /// refuses; in that case the weights are set to retracted directly.
    /// </summary>
    private void OnDisable()
    {
        if (gameObject.activeInHierarchy)
        {
            GurteEinfahren();
            return;
        }
        if (coroutineAusfahren != null)
        {
            StopCoroutine(coroutineAusfahren);
            coroutineAusfahren = null;
        }
        if (coroutineEinfahren != null)
        {
            StopCoroutine(coroutineEinfahren);
            coroutineEinfahren = null;
        }
        skinnedMeshRenderer.SetBlendShapeWeight(0, 0f);
        skinnedMeshRenderer.SetBlendShapeWeight(1, 0f);
        gurteAusgefahren = false;
    }

    public void KlickPlusbotton()
    {
        if (gurteAusgefahren)
        {
            GurteEinfahren();
        }
        else
        {
            GurteAusfahren();
        }
    }
    public void GurteAusfahren()
    {
        // The opposite coroutine is stopped first so two coroutines never write the weights at
        // once.
        if (coroutineEinfahren != null)
        {
            StopCoroutine(coroutineEinfahren);
            coroutineEinfahren = null;
        }
        Debug.Log("Gurte ausfahren");

        // Wert interpolieren, um ihn sanft zu ändern
        coroutineAusfahren = StartCoroutine(AnimateBlendShapeAusfahren(duration));
        gurteAusgefahren = true;
    }
    public void GurteEinfahren()
    {
        if (coroutineAusfahren != null)
        {
            StopCoroutine(coroutineAusfahren);
            coroutineAusfahren = null;
        }

        // Called by every info box when it opens, so the straps retract even if they were never
        // extended.
        coroutineEinfahren = StartCoroutine(AnimateBlendShapeEinfahren(duration));
        gurteAusgefahren = false;
    }
    private IEnumerator AnimateBlendShapeAusfahren(float time)
    {
        float elapsedTime = 0f; // Zeit, die seit Beginn vergangen ist
        // The animation starts from the current weight, so a reversed move halfway through
        // continues smoothly and takes the full 0.5 s again.
        float initialValue = skinnedMeshRenderer.GetBlendShapeWeight(0); // Anfangswert der BlendShape

        // Interpoliere sanft von Anfangswert bis Zielwert
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime; // Zeit seit letztem Frame addieren
            float value = Mathf.Lerp(initialValue, 100, elapsedTime / time); // Interpolieren
            skinnedMeshRenderer.SetBlendShapeWeight(0, value); // Wert auf die BlendShape anwenden
            skinnedMeshRenderer.SetBlendShapeWeight(1, value); // Wert auf die BlendShape anwenden
            yield return null; // Warten bis zum nächsten Frame
        }

        // Sicherstellen, dass der Zielwert exakt erreicht wird
        skinnedMeshRenderer.SetBlendShapeWeight(0, 100);
        skinnedMeshRenderer.SetBlendShapeWeight(1, 100);
    }
    private IEnumerator AnimateBlendShapeEinfahren(float time)
    {
        float elapsedTime = 0f; // Zeit, die seit Beginn vergangen ist
        float initialValue = skinnedMeshRenderer.GetBlendShapeWeight(0); // Anfangswert der BlendShape

        // Interpoliere sanft von Anfangswert bis Zielwert
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime; // Zeit seit letztem Frame addieren
            float value = Mathf.Lerp(initialValue, 0f, elapsedTime / time); // Interpolieren
            skinnedMeshRenderer.SetBlendShapeWeight(0, value); // Wert auf die BlendShape anwenden
            skinnedMeshRenderer.SetBlendShapeWeight(1, value); // Wert auf die BlendShape anwenden
            yield return null; // Warten bis zum nächsten Frame
        }

        // Sicherstellen, dass der Zielwert exakt erreicht wird
        skinnedMeshRenderer.SetBlendShapeWeight(0, 0f);
        skinnedMeshRenderer.SetBlendShapeWeight(1, 0f);
    }
}
