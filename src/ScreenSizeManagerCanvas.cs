using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales the attached canvas down by the device factor each time the object is enabled.
/// </summary>
public class ScreenSizeManagerCanvas : MonoBehaviour
{
    private ScreenSizeManager screenSizeManager;
    private float? originalScaleFactor;
    private void OnEnable()
    {
        screenSizeManager = FindAnyObjectByType<ScreenSizeManager>();
        if (screenSizeManager)
        {
            CanvasScaler canvasScaler;
            if (canvasScaler = gameObject.GetComponent<CanvasScaler>())
            {
                // Divides the value captured on the first enable, so every re-enable yields the same scale.
                if (originalScaleFactor == null) originalScaleFactor = canvasScaler.scaleFactor;
                canvasScaler.scaleFactor = originalScaleFactor.Value / screenSizeManager.GetGeraetDPIFaktor();
            }
        }
    }
}
