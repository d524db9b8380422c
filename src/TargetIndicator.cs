using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Unity.XR.CoreUtils; // WICHTIG: Neuer Namespace für XR Origin

/// <summary>
/// Steuert einen UI-Indikator, der in Richtung eines definierten Zielobjekts zeigt.
/// Optimiert für die Verwendung mit einer XR Origin.
/// </summary>
public class TargetIndicator : MonoBehaviour
{
    public Transform targetObject; // Das Zielobjekt im 3D-Raum
    public RectTransform indicator; // Das UI-Element (Pfeil), das auf dem Bildschirm erscheint

    private float pulseSpeed = 4.5f; // Geschwindigkeit des Pulses
    private float minScale = 0.9f; // Minimale Skalierung des Pfeils beim Pulsieren
    private float maxScale = 1.1f; // Maximale Skalierung des Pfeils beim Pulsieren

    // Private Variable zur Speicherung der Hauptkamera
    private Camera mainCamera;
    private Vector3 originalScale; // Ursprüngliche Skalierung des Indikators

    /// <summary>
    /// Initialisiert die Hauptkamera und speichert die ursprüngliche Skalierung des Indikators.
    /// </summary>
    private void OnEnable()
    {
        // Camera lookup runs 2 seconds after enabling; until then mainCamera is null and Update
        // hides the indicator.
        Invoke("OnEnableVErzoegert", 2);
        
    }

    private void OnEnableVErzoegert()
    {
        XROrigin xrOrigin = FindFirstObjectByType< XROrigin>();
        if (xrOrigin != null)
        {
            // Wenn XROrigin vorhanden ist, nutze die XR Origin Kamera
            mainCamera = xrOrigin.Camera;
        }
        else
        {
            // Fallback: Wenn keine XROrigin gefunden wird, nutze die Hauptkamera
            mainCamera = Camera.main;
        }
        originalScale = indicator.localScale;
    }

    /// <summary>
    /// Wird jeden Frame aufgerufen, um die Position des Indikators zu aktualisieren.
    /// </summary>
    void Update()
    {
        // The else branch still dereferences indicator, so a missing indicator throws there.
        if (targetObject != null && mainCamera != null && indicator != null)
        {
            // Berechne die Bildschirmposition des Zielobjekts
            Vector3 screenPoint = mainCamera.WorldToScreenPoint(targetObject.position);

            // Wenn das Zielobjekt sichtbar ist (innerhalb des Bildschirms), verstecke den Indikator
            if (screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < Screen.width &&
                screenPoint.y > 0 && screenPoint.y < Screen.height)
            {
                indicator.gameObject.SetActive(false);
            }
            else // Andernfalls zeige den Indikator und aktualisiere seine Position
            {
                indicator.gameObject.SetActive(true);

                // Berechne die Bildschirmposition des Zielobjekts erneut
                Vector3 screenPos = mainCamera.WorldToScreenPoint(targetObject.position);

                // Liegt das Ziel hinter der Kamera, ist die Projektion gespiegelt
                if (screenPos.z < 0)
                {
                    screenPos.x = Screen.width - screenPos.x;
                    screenPos.y = Screen.height - screenPos.y;
                    screenPoint.x = Screen.width - screenPoint.x;
                    screenPoint.y = Screen.height - screenPoint.y;
                }

                // Beschränke die Indikatorposition innerhalb der Bildschirmgrenzen
                screenPos.x = Mathf.Clamp(screenPos.x, 120, Screen.width - 120);
                // Keeps a 120-pixel margin from every edge; on a 1080-wide screen x stays within
                // 120..960.
                screenPos.y = Mathf.Clamp(screenPos.y, 120, Screen.height - 120);

                // Berechne eine sanfte Interpolation für die Positionierung
                float lerpFactor = 0.1f; // Je höher, desto schneller
                // Moves 10 % of the remaining distance per frame, so the speed of following
                // depends on frame rate.
                Vector3 smoothedPosition = Vector3.Lerp(indicator.position, screenPos, lerpFactor);
                indicator.position = smoothedPosition;
                indicator.gameObject.SetActive(true);

                // Berechne die Richtung vom Bildschirmmittelpunkt zum Zielobjekt
                Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
                // Uses the unclamped point so the arrow aims at the real target, not the clamped
                // spot.
                Vector2 direction = ((Vector2)screenPoint - screenCenter).normalized;

                // Berechne den Winkel für die Rotation des Indikators
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // Subtracting 90 degrees assumes the arrow graphic points up at zero rotation.
                indicator.rotation = Quaternion.Euler(0, 0, angle - 90);

                // Animation: Skaliere den Indikator für ein pulsierendes Feedback
                float scale = Mathf.Lerp(minScale, maxScale, (Mathf.Sin(Time.time * pulseSpeed) + 1) / 2);
                indicator.localScale = originalScale * scale;
            }
        }
        else
        {
            // Wenn kein Ziel vorhanden ist oder etwas fehlt, Indikator ausblenden
            indicator.gameObject.SetActive(false);
        }
    }
}
