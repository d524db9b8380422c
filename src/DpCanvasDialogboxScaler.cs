/*
 * Scales a root canvas according to the PlayerPrefs string "OS". For "windows" or "mac" it sets
 * Canvas.scaleFactor on enable and on every frame, from the screen DPI relative to a reference DPI
 * supplied by ScreenSizeManager. For any other value it configures the CanvasScaler once, to scale
 * with screen size against 1920×1080 with width and height weighted equally. Disabling the
 * component restores a scale factor of 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DpCanvasDialogboxScaler : UIBehaviour
{
    private Canvas m_Canvas;
    private ScreenSizeManager screenSizeManager;

    private CanvasScaler canvasScaler;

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

    protected DpCanvasDialogboxScaler() { }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_Canvas = GetComponent<Canvas>();
        // A ScreenSizeManager has to exist on the desktop path, since HandleConstantPhysicalSize
        // uses it without a null check.
        screenSizeManager = FindFirstObjectByType<ScreenSizeManager>();
        canvasScaler = GetComponent<CanvasScaler>();

        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            Handle();
        }
        else
        {
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = new Vector2(1920, 1080);
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight; //---50 %
            // A value of 0.5 blends the width and height ratios logarithmically: on a 3840×1080
            // screen the ratios 2 and 1 give about 1.41.
            canvasScaler.matchWidthOrHeight = 0.5f;
            canvasScaler.referencePixelsPerUnit = 100;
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
    }

    protected virtual void Handle()
    {
        // Only a root canvas is scaled; a missing or nested Canvas returns early.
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
        // The target DPI is 70% of the reference: with a reference of 100 and a 140 DPI screen the
        // factor is 140 / 70 = 2, while an unreported DPI of 0 uses 96 instead and gives about
        // 1.37.
        float referenceDpi = screenSizeManager.GetReferenceDpi() * 0.7f;
        SetScaleFactor(dpi1 / referenceDpi);
    }

    protected void SetScaleFactor(float scaleFactor)
    {
        // Equal values are skipped, so the canvas is not rewritten every frame; because the cache
        // starts at 1, a first computed factor of exactly 1 is not written.
        if (scaleFactor == m_PrevScaleFactor)
            return;

        m_Canvas.scaleFactor = scaleFactor;
        m_PrevScaleFactor = scaleFactor;
    }
}
