using UnityEngine;

/// <summary>
/// This scales the object with its distance from the camera divided by the field of view, so its
/// size on screen stays about the same.
/// </summary>
public class ConstantSize : MonoBehaviour
{
    public Camera mainCamera;  // Referenz zur Mainkamera

    public float objectSize = 1f; // Zielgröße des Objekts im Sichtfeld


    void Start()
    {
        if (mainCamera == null)
        {
            // The camera is only resolved at Start; if it is still null then, Update does nothing.
            mainCamera = Camera.main; // Hauptkamera automatisch setzen, falls nicht zugewiesen
        }
    }

    void Update()
    {
        if (mainCamera != null)
        {
            // Entfernung zum Zielobjekt berechnen
            float distance = Vector3.Distance(mainCamera.transform.position, transform.position); 
            // Skalierung basierend auf dem Sichtfeld (FOV) berechnen
            float scale = distance * objectSize / mainCamera.fieldOfView;

            // Skalierung anwenden
            transform.localScale = Vector3.one * scale;
        }
    }
}
