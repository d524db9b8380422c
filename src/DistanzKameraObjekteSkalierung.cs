/*
 * Caches what distance-based scaling of this object needs: the main camera, the AR manager, the
 * first target point of a MultiLineRenderer in this object or its children, the camera's field of
 * view, and the start positions of this object and that point. The scale factors and limits are
 * separate for normal and AR mode.
 */
using UnityEngine;


public class DistanzKameraObjekteSkalierung : MonoBehaviour
{
    [Header("Skalierungsparameter_Kamera-Nutzer")]
    public float scaleFactor = 0.1f; // Zielgröße zu Bildschirmgröße anpassen
    public float minScale = 0.5f;    // Minimale Skalierung
    public float maxScale = 3f;      // Maximale Skalierung (verhindert extreme Vergrößerung)

    public float scaleFactorAR = 0.1f; // Zielgröße zu Bildschirmgröße anpassen
    public float minScaleAR = 0.5f;    // Minimale Skalierung im AR-Modus
    public float maxScaleAR = 3f;      // Maximale Skalierung (verhindert extreme Vergrößerung)

    private Transform targetObject;
    private Transform anzeigeObject;

    private Camera mainCamera;
    private Hydrogen.AR3DManagerHydrogen aR3DManager;
    private float fieldOfViewOrg;
    private Vector3 targetObjectStartPos;
    private Vector3 anzeigeObjectStartPos;
    void Start()
    {
        mainCamera = Camera.main;

        targetObject = this.transform;

        aR3DManager = FindFirstObjectByType<Hydrogen.AR3DManagerHydrogen>();
        // Start throws unless a MultiLineRenderer with at least one target point exists on this
        // object or a child, and Camera.main is set.
        anzeigeObject = GetComponentInChildren<MultiLineRenderer>().targetPoints[0];
        fieldOfViewOrg = mainCamera.fieldOfView;
        anzeigeObjectStartPos = anzeigeObject.position;
        targetObjectStartPos = targetObject.position;

    }
    void Update()
    {   
    }

    /// <summary>
    /// Lets other code replace the field of view captured in Start as the reference value.
    /// </summary>
    public void FieldOfViewOrgAendern(float fieldOfView)
    {
        fieldOfViewOrg = fieldOfView;
    }


}
