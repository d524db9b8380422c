using UnityEngine;
using UnityEngine.Rendering.Universal;

// Diese Skript bestimmt, auf welche Gerät die Lernmodul im Moment läuft
// Insbesondere die Beleuchtung angepasst wird

public class OSManager : MonoBehaviour
{
    [Header("Universal Renderer Data - Für das Akivieren und deaktivieren von Ambietd Occlusion")]
    public UniversalRendererData renderer;

    [Header("Wichtig: Handelt es sich um Android3D, dann muss die Checkbox hier aktiviert werden")]
    public bool android3D;

    /// <summary>
    /// Stores the platform tag that other scripts read from PlayerPrefs and sets the URP renderer
    /// features to match.
    /// </summary>
    private void Start()
    {
        PlayerPrefs.SetString("OS", "windows");

        PlayerPrefs.SetString("OS", "windows");

        // Requires at least two renderer features. On desktop, feature 0 is off and feature 1 is
        // on. For Android 3D, both are off.
        renderer.rendererFeatures[0].SetActive(false);
        renderer.rendererFeatures[1].SetActive(true);

        // Wenn es sich um Android 3D handelt
        if (android3D)
        {
            // Overrides the earlier "windows" value, so the tag is "android3D" only when the
            // checkbox is set.
            PlayerPrefs.SetString("OS", "android3D");
            renderer.rendererFeatures[0].SetActive(false);
            renderer.rendererFeatures[1].SetActive(false);
        }
    }
}
