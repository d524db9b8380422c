/*
 * On enable, resets the CanvasScaler on this object to scale 1 and moves rectTransform to world Y
 * 72 for "s"/"sm" or 37 otherwise, keeping X and Z. It only does so when both ScreenSizeManager
 * and the scaler exist. Because it goes through GetScreenSizeApp, a testDevice value overrides the
 * measured class.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenSizeManagerCanvasFahrwerk : MonoBehaviour
{
    private ScreenSizeManager screenSizeManager;
    public RectTransform rectTransform;
    private void OnEnable()
    {
        screenSizeManager = FindAnyObjectByType<ScreenSizeManager>();
        if (screenSizeManager)
        {
            CanvasScaler canvasScaler;
            // Assignment inside the condition; a missing scaler tests false and nothing changes.
            if (canvasScaler = gameObject.GetComponent<CanvasScaler>())
            {
                if (screenSizeManager.GetScreenSizeApp() == "s" || screenSizeManager.GetScreenSizeApp() == "sm")
                {
                    canvasScaler.scaleFactor = 1f;
                    rectTransform.position = new Vector3(rectTransform.position.x, 72f, rectTransform.position.z);
                }
                else
                {
                    canvasScaler.scaleFactor = 1f;
                    rectTransform.position = new Vector3(rectTransform.position.x, 37f, rectTransform.position.z);
                }
            }
        }
    }
}
