using UnityEngine;

/// <summary>
/// Thin start and thick end mark the direction from start to target; startTargetObject must not be
/// null.
/// </summary>
public class LineBetweenTwoObjectsLinieStaerkeBeleuchtungswand : MonoBehaviour
{
    private LineRenderer lineRenderer; // Referenz zum LineRenderer

    public Transform startTargetObject; // Das Objekt, an dem die Linie beginnt
    public Transform targetObject; // Das zweite Objekt, zu dem die Linie gezogen wird
    public float linieStaerke = 0.0002f;


    // Start is called before the first frame update
    private void Start()
    {
        // Referenz zum LineRenderer holen
        lineRenderer = GetComponent<LineRenderer>();
        // Example: 0.0002 gives a start width of 0.00004.
        lineRenderer.startWidth = linieStaerke/5; // Start der Linie dünner
        lineRenderer.endWidth = linieStaerke; // damit man die Richtung Plus > Minus sieht
    }

    // Update is called once per frame
    private void Update()
    {
        if (targetObject != null)
        {
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, startTargetObject.position);
            lineRenderer.SetPosition(1, targetObject.position);
        }

    }

    
}
