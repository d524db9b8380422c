/*
 * Applies the same desktop DPI scaling as DpCanvasDialogboxScaler when "OS" is "windows" or "mac".
 * On other platforms the CanvasScaler scales with screen size in Expand mode against a reference
 * resolution picked from ScreenSizeManager's size code: 800×600 for "s" or "sm", and 1600×1200 for
 * anything else. On those platforms Update keeps reading the code and swaps the reference
 * resolution whenever it changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DpCanvasQuizScaler : UIBehaviour
{
    private Canvas m_Canvas;
    private ScreenSizeManager screenSizeManager;

    private CanvasScaler canvasScaler;
    /// <summary>
    /// Holds the last size code applied; it stays empty on desktop and is compared on every frame
    /// elsewhere to detect a change.
    /// </summary>
    private string screenSizeApp = "";

    [Tooltip("If a sprite has this 'Pixels Per Unit' setting, then one pixel in the sprite will cover one unit in the UI.")]
    private float m_ReferencePixelsPerUnit = 100;
    private float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

    [Tooltip("The DPI to assume if the screen DPI is not known.")]
    private float m_FallbackScreenDPI = 96;
    private float fallbackScreenDPI { get { return m_FallbackScreenDPI; } set { m_FallbackScreenDPI = value; } }

    [Tooltip("The pixels per inch to use for sprites that have a 'Pixels Per Unit' setting that matches the 'Reference Pixels Per Unit' setting.")]
    private float m_DefaultSpriteDPI = 96;
    private float defaultSpriteDPI { get { return m_DefaultSpriteDPI; } set { m_DefaultSpriteDPI = value; } }

    [Tooltip("The amount of pixels per unit to use for dynamically created bitmaps in the UI, such as Text.")]
    private float m_DynamicPixelsPerUnit = 1;
    private float dynamicPixelsPerUnit { get { return m_DynamicPixelsPerUnit; } set { m_DynamicPixelsPerUnit = value; } }

    [System.NonSerialized]
    private float m_PrevScaleFactor = 1;

    protected DpCanvasQuizScaler() { }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_Canvas = GetComponent<Canvas>();
        screenSizeManager = FindFirstObjectByType<ScreenSizeManager>();
        canvasScaler = GetComponent<CanvasScaler>();
        screenSizeApp = "";

        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            Handle();
        }
        else
        {
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // Expand uses the smaller of the width and height ratios so the whole reference area
            // fits: 1600×1200 on a 2400×1080 screen gives min(1.5, 0.9) = 0.9.
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            canvasScaler.referencePixelsPerUnit = 100;

            screenSizeApp = screenSizeManager.GetScreenSizeApp();
            // A smaller reference resolution makes the same UI larger: on that screen, 800×600
            // gives min(3, 1.8) = 1.8, twice the factor of the high setting.
            if (screenSizeApp == "s" || screenSizeApp == "sm")
            {
                canvasScaler.referenceResolution = new Vector2(800, 600);             //---Low
            }
            else 
            {
                canvasScaler.referenceResolution = new Vector2(1600, 1200);             //---High
            }
        }
    }

    protected override void OnDisable()
    {
        SetScaleFactor(1);
        base.OnDisable();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            Handle();
        }
        else
        {
            // Only a changed code touches the scaler, so the reference resolution is not
            // reassigned on every frame.
            if (screenSizeApp != screenSizeManager.GetScreenSizeApp())
            {
                screenSizeApp = screenSizeManager.GetScreenSizeApp();
                if (screenSizeApp == "s" || screenSizeApp == "sm")
                {
                    canvasScaler.referenceResolution = new Vector2(800, 600);           //---Low
                }
                else
                {
                    canvasScaler.referenceResolution = new Vector2(1600, 1200);           //---High
                }
            }
        }
    }

    protected virtual void Handle()
    {
        // As in the dialog scaler, only a present root canvas is scaled.
        if (m_Canvas == null || !m_Canvas.isRootCanvas)
            return;
        HandleConstantPhysicalSize();
    }

    /// <summary>
    /// Scale Berechnung für alle Screens die eine andere Auflösung haben, aber die selbe Physikalische Größe. 
    /// </summary>
    protected virtual void HandleConstantPhysicalSize()
    {
        float dpi = Screen.dpi;
        float dpi1 = (dpi == 0 ? m_FallbackScreenDPI : dpi);
        // Uses the same 0.7 reduction of the reference DPI, and 96 replaces an unreported DPI of
        // 0.
        float referenceDpi = screenSizeManager.GetReferenceDpi() * 0.7f;
        SetScaleFactor(dpi1 / referenceDpi);
    }

    protected void SetScaleFactor(float scaleFactor)
    {
        // The initial cache of 1 means a first computed factor of 1 is skipped along with any
        // unchanged value.
        if (scaleFactor == m_PrevScaleFactor)
            return;

        m_Canvas.scaleFactor = scaleFactor;
        m_PrevScaleFactor = scaleFactor;
    }
}
