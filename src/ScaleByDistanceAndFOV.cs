/*
 * Rescales the object every frame so it keeps a roughly constant on-screen size, and sets the line
 * width of a MultiLineRenderer on the same object to match. When the main camera carries an
 * ARCameraEbene component, the scale follows camera distance and the x scale of the AR
 * placeholder's first child. Otherwise it follows camera distance and field of view. Each axis is
 * clamped, with raised limits on the "sm" and "s" screen sizes reported by ScreenSizeManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Mathematics;
using TMPro;

public class ScaleByDistanceAndFOV : MonoBehaviour
{
    // Referenzwerte
    private float baseDistance = 5.5f; // Referenz-Distanz
    private float baseFOV = 20f; // Referenz-FOV
    private Vector3 baseScale = new Vector3(1f, 1f, 1f); // Referenz-Skalierung

    /// <summary>
    /// Replaced by the mobile limits in OnEnable on "sm" and "s" screens; only the non-AR branch
    /// uses them.
    /// </summary>
    private Vector3 minScale = new Vector3(.4f, .4f, .4f); // Minimalskalierung
    private Vector3 maxScale = new Vector3(1.5f, 1.5f, 1.5f); // Maximalskalierung

    private Vector3 minScaleMobile = new Vector3(.8f, .8f, .8f); // Minimalskalierung
    private Vector3 maxScaleMobile = new Vector3(1.8f, 1.8f, 1.8f); // Maximalskalierung

    /// <summary>
    /// Fixed limits for the AR branch; screen size does not change them.
    /// </summary>
    private Vector3 minScaleAREbene = new Vector3(.4f, .4f, .4f); // Minimalskalierung
    private Vector3 maxScaleAREbene = new Vector3(1.2f, 1.2f, 1.2f); // Maximalskalierung


    private Camera targetCamera;
    private Hydrogen.AR3DManagerHydrogen aR3DManager;
    private GameObject arPlaceholder;
    private GameObject arFirstChild;
    private MultiLineRenderer multiLineRenderer;
    private ARCameraEbene aRCameraEbene;
    private void OnEnable()
    {
        transform.localScale = baseScale;
        arPlaceholder = GameObject.FindGameObjectWithTag("ARPlaceholder");
        if (arPlaceholder)
        {
            // Only the first child of the tagged placeholder is used. Without that tag
            // arFirstChild stays null, and the AR branch leaves the scale and line width
            // untouched.
            arFirstChild = arPlaceholder.transform.GetChild(0).gameObject;
        }

        multiLineRenderer = GetComponent<MultiLineRenderer>();

        ScreenSizeManager screenSizeManager = FindFirstObjectByType<ScreenSizeManager>();
        if (screenSizeManager.GetScreenSizeApp() == "sm" || screenSizeManager.GetScreenSizeApp() == "s")
        {
            minScale = minScaleMobile;
            maxScale = maxScaleMobile;
        }

    }
    void Update()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }
        // While the camera has no ARCameraEbene, this lookup repeats every frame, so adding the
        // component later switches to the AR branch.
        if (aRCameraEbene == null)
        {
            aRCameraEbene = targetCamera.GetComponent<ARCameraEbene>();
        }

        if (aRCameraEbene)
        {
            if (arFirstChild)
            {
                // Distanz zwischen Zielobjekt und Kamera berechnen
                float distanceScale = Vector3.Distance(transform.position, targetCamera.transform.position) / baseDistance;

                // A child x scale of 3 gives 1, and a scale of 6 halves the object.
                float parentScreenSizeScaleF = 3 / arFirstChild.transform.localScale.x;

                // Skalierung kombinieren
                Vector3 finalScale = baseScale * distanceScale * parentScreenSizeScaleF;

                // Größenbegrenzung
                finalScale.x = Mathf.Clamp(finalScale.x, minScaleAREbene.x, maxScaleAREbene.x);
                finalScale.y = Mathf.Clamp(finalScale.y, minScaleAREbene.y, maxScaleAREbene.y);
                finalScale.z = Mathf.Clamp(finalScale.z, minScaleAREbene.z, maxScaleAREbene.z);

                if (multiLineRenderer)
                {
                    // Example: 11 units from the camera with a child scale of 3 gives a factor of
                    // 2, so the width clamps to 0.00012 and the scale to 1.2. At 2.75 units the
                    // factor 0.5 gives a width of 0.00006, raised to 0.0001, and a scale of 0.5.
                    float arScalef = 0.00012f * distanceScale * parentScreenSizeScaleF;
                    multiLineRenderer.linieStaerke = Mathf.Clamp(arScalef, .0001f, 0.00012f);
                }

                // Anwenden der Skalierung auf das GameObject
                transform.localScale = finalScale;

            }
        }
        else
        {
            // Distanz zwischen Zielobjekt und Kamera berechnen
            float distanceScale = Vector3.Distance(transform.position, targetCamera.transform.position) / baseDistance;

            // FOV-basierte Skalierung berechnen
            float fovScale = targetCamera.fieldOfView / baseFOV;

            // Skalierung kombinieren
            Vector3 finalScale = baseScale * distanceScale * fovScale;

            // Größenbegrenzung
            finalScale.x = Mathf.Clamp(finalScale.x, minScale.x, maxScale.x);
            finalScale.y = Mathf.Clamp(finalScale.y, minScale.y, maxScale.y);
            finalScale.z = Mathf.Clamp(finalScale.z, minScale.z, maxScale.z);

            if (multiLineRenderer)
            {
                // Example: distance 11 with FOV 40 gives 2 × 2 = 4, so the scale clamps to 1.5
                // (1.8 on small screens) and the width to 0.001. Distance 2.75 with FOV 20 gives
                // 0.5, a width of 0.0005 and a scale of 0.5, raised to 0.8 on small screens.
                float nScale = 0.001f * distanceScale * fovScale;
                // The upper width limit equals the base factor, so the line only gets thinner than
                // at the reference distance, never thicker.
                multiLineRenderer.linieStaerke = Mathf.Clamp(nScale, .0002f, 0.001f);
            }

            // Anwenden der Skalierung auf das GameObject
            transform.localScale = finalScale;
        }
    }
}
