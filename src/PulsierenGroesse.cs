/*
 * Makes the object pulse around the scale it had when enabled, and puts that scale back on
 * disable.
 */
using UnityEngine;

public class PulsierenGroesse : MonoBehaviour
{

    private Vector3 originalScale;
    private float pulseSpeed = 4.5f;
    private float minScale = 0.9f;
    private float maxScale = 1.1f;

    private void OnEnable()
    {
        originalScale = transform.localScale;
    }

    private void OnDisable()
    {
        transform.localScale = originalScale;
    }

    void Update()
    {
        // Berechnet die aktuelle Skalierung mithilfe einer Sinusfunktion
        float scale = Mathf.Lerp(minScale, maxScale, (Mathf.Sin(Time.time * pulseSpeed) + 1) / 2);
        // The sine is mapped from -1..1 to 0..1, so the factor swings between 0.9 and 1.1 of the
        // captured scale. At speed 4.5 one full pulse takes about 1.4 s.
        transform.localScale = originalScale * scale;
    }
}
