using UnityEngine;

/// <summary>
/// Redraws a line each frame from this object to targetObject; nothing is drawn while the target is
/// null.
/// </summary>
public class LineBetweenTwoObjects : MonoBehaviour
{
    private LineRenderer lineRenderer; // Referenz zum LineRenderer

    public Transform targetObject; // Das zweite Objekt, zu dem die Linie gezogen wird


    // Start is called before the first frame update
    private void Start()
    {
        // Referenz zum LineRenderer holen
        lineRenderer = GetComponent<LineRenderer>();
        // Only startWidth is set; the end width keeps its inspector value.
        lineRenderer.startWidth = 0.00003f;
    }

    // Update is called once per frame
    private void Update()
    {
        if (targetObject != null)
        {
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, gameObject.transform.position);
            lineRenderer.SetPosition(1, targetObject.position);
        }
    }
}
