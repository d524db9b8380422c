/*
 * Scales this object uniformly every frame. In AR mode the scale follows the object's distance to
 * the main camera; otherwise it follows the ratio of the camera's current field of view to a
 * reference field of view captured in Start. Each mode has its own factor and clamp range, and
 * FieldOfViewOrgAendern can replace the reference.
 */
using UnityEngine;


public class DistanzKameraObjekteSkalierungOptimiert : MonoBehaviour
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
        // Unlike the non-optimised variant, the MultiLineRenderer must sit on this object itself
        // and have at least one target point.
        anzeigeObject = GetComponent<MultiLineRenderer>().targetPoints[0];
        fieldOfViewOrg = mainCamera.fieldOfView;
        anzeigeObjectStartPos = anzeigeObject.position;
        targetObjectStartPos = targetObject.position;

    }

    void Update()
    {
        // aR3DManager must have been found in Start, because it is used every frame.
        if (aR3DManager.IstARAktiv())
        {
            if (targetObject != null && mainCamera != null)
            {
                float distance = Vector3.Distance(mainCamera.transform.position, targetObject.position);
                // Example: 12 units away with scaleFactorAR 0.1 gives 1.2, inside the default
                // range 0.5..3; 40 units would give 4, which is clamped to 3.
                float scale = Mathf.Clamp(distance * scaleFactorAR, minScaleAR, maxScaleAR);
                targetObject.localScale = Vector3.one * scale;
            }
        }
        else
        { 
            // Example: a field of view of 30 against a reference of 60 with scaleFactor 0.1 gives
            // 0.05, raised to minScale 0.5. With the default values the minimum decides until the
            // ratio reaches 5.
            float scale = Mathf.Clamp((mainCamera.fieldOfView / fieldOfViewOrg) * scaleFactor, minScale, maxScale);
            targetObject.localScale = Vector3.one * scale;
        }
    }

    /// <summary>
    /// Changing the reference shifts the non-AR scale for every later frame.
    /// </summary>
    public void FieldOfViewOrgAendern(float fieldOfView)
    {
        fieldOfViewOrg = fieldOfView;
    }
}
