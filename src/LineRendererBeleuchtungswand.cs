/*
 * Sets a fixed start width of 0.0008 on the attached LineRenderer each time the object is enabled,
 * when one exists.
 */
using UnityEngine;

public class LineRendererBeleuchtungswand : MonoBehaviour
{
    [Header("Verbindung")]
    public string fehlerhafteVerbindung;

    private LineRenderer lineRenderer;

    private void OnEnable()
    {
        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer)
        {
            lineRenderer.startWidth = 0.0008f;
        }
    }
}
