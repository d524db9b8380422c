using UnityEngine;

/// <summary>
/// There is no null check here, so both transforms must be assigned, otherwise Update throws every
/// frame.
/// </summary>
public class LineBetweenTwoObjectsLinieStaerke : MonoBehaviour
{
    private LineRenderer lineRenderer; // Referenz zum LineRenderer
    public Transform startTargetObject; // Das Objekt, an dem die Linie beginnt
    public Transform targetObject; // Das zweite Objekt, zu dem die Linie gezogen wird
    public float linieStaerke = 0.0002f;

    private void Start()
    {
        // Referenz zum LineRenderer holen
        lineRenderer = GetComponent<LineRenderer>();
        // Read once in Start; later changes to linieStaerke have no effect.
        lineRenderer.startWidth = linieStaerke;
    }

    private void Update()
    {
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, startTargetObject.position);
        lineRenderer.SetPosition(1, targetObject.position);
    }
}
