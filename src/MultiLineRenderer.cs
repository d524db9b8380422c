using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Draws one line from startPoint to each entry of targetPoints, kept in step every frame;
/// lineRenderers[i] belongs to targetPoints[i].
/// </summary>
public class MultiLineRenderer : MonoBehaviour
{

    public Transform startPoint;
    public Transform[] targetPoints;
    public GameObject linePrefab;

    public float linieStaerke = 0.005f;
    public bool lineRendererAktiv = true;

    List<LineRenderer> lineRenderers;

    // Start is called before the first frame update
    void Start()
    {
        lineRenderers = new List<LineRenderer>();

        foreach (Transform target in targetPoints)
        {
            // One instance per target, parented here, so the list index matches the targetPoints
            // index used in Update.
            LineRenderer lineRenderer = Instantiate(linePrefab, transform).GetComponent<LineRenderer>();
            lineRenderer.positionCount = 2;
            lineRenderers.Add(lineRenderer);
            lineRenderer.SetPosition(0, startPoint.position);
            lineRenderer.SetPosition(1, target.position);
            // Only startWidth is set; the end width stays whatever the prefab defines.
            lineRenderer.startWidth = linieStaerke;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Linie ausblenden
        if (lineRendererAktiv == false)
        {
            // Hiding works by setting the start width to zero and disabling the renderers,
            // and positions stop updating while hidden.
            LinienStaerkeAnedern(0);
            return;
        }
        else
        {
            LinienStaerkeAnedern(linieStaerke);
        }
        
        // Assumes targetPoints did not grow after Start, otherwise lineRenderers[i] runs out of
        // range.
        for (int i = 0; i < targetPoints.Length; i++)
        {
            lineRenderers[i].SetPosition(0, startPoint.position);
            lineRenderers[i].SetPosition(1, targetPoints[i].position);
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so a call with 0 leaves the configured
    /// width intact.
    /// </summary>
    void LinienStaerkeAnedern(float linieStaerke)
    {
        foreach (LineRenderer lineRenderer in lineRenderers)
        {
            lineRenderer.startWidth = linieStaerke;
            lineRenderer.enabled = lineRendererAktiv;
        }
    }
}
