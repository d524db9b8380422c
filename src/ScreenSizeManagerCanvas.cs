using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales the attached canvas down by the device factor each time the object is enabled.
/// </summary>
public class ScreenSizeManagerCanvas : MonoBehaviour
{
    private ScreenSizeManager screenSizeManager;
    private void OnEnable()
    {
        screenSizeManager = FindAnyObjectByType<ScreenSizeManager>();
        if (screenSizeManager)
        {
            CanvasScaler canvasScaler;
            if (canvasScaler = gameObject.GetComponent<CanvasScaler>())
            {
                // Divides the current value, so every re-enable shrinks the canvas again; with a
                // factor of 1.1 a scale of 1 becomes about 0.91, then 0.83.
                canvasScaler.scaleFactor = canvasScaler.scaleFactor / screenSizeManager.GetGeraetDPIFaktor();
            }
        }
    }
}
