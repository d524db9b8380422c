/*
 * Sorts the device by physical screen diagonal in centimetres into size classes from "s" to "xxl".
 * From that class it sets the reference DPI of two UI Toolkit PanelSettings. Awake applies this
 * once and starts two coroutines. One measures the diagonal every second and, on change,
 * reclassifies and raises ScreenSizeChanged; the other polls Screen.orientation every 0.1 s and
 * raises ScreenSizeRotation on change. Other components read the size class, orientation,
 * reference DPI and a scale factor through the getters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UIElements;

public class ScreenSizeManager : MonoBehaviour
{
    public delegate void ChangeScreenSetting();
    public static event ChangeScreenSetting ScreenSizeChanged;

    public delegate void ChangeScreenRotation();
    public static event ChangeScreenRotation ScreenSizeRotation;

    public UnityEngine.UIElements.PanelSettings panelSettingsMainMenu;
    public UnityEngine.UIElements.PanelSettings panelSettingsSecondMenu;

    public Canvas canvasQuiz;

    /// <summary>
    /// Both are 1, so GetGeraetDPIFaktor returns 1.1 for every size class.
    /// </summary>
    private float faktorKleinesGeraet = 1f;
    private float faktorNormalesGeraet = 1f;

    /// <summary>
    /// Replaced in Awake by 330, 240 or 220 through PanellSettingsChange.
    /// </summary>
    private float referenceDpi = 180;

    /// <summary>
    /// Starts at 0, so the first pass, which runs inside Awake, counts as a change and raises
    /// ScreenSizeChanged before most subscribers exist.
    /// </summary>
    private float lastDiagonaleWidth;

    private string screenSizeApp = "";

    private bool checkScreen = true;
    private bool checkScreenRotation = true;

    /// <summary>
    /// Starts at the enum default, so the first rotation pass records the real orientation and
    /// fires unless they match.
    /// </summary>
    private ScreenOrientation lastScreenOrientation;

    [Header("Test Gerätegröße")]
    public string testDevice = "";

    #region Private Functions
    private void Awake()
    {
        PanellSettingsChange();
        QuizSettingsChange();

        StartCoroutine(CoroutineCheckScreenSize());
        StartCoroutine(CoroutineCheckScreenSizeRotation());
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
        // Static events outlive this instance; clearing them keeps a later instance from calling
        // handlers of destroyed objects.
        ScreenSizeRotation = null;
        ScreenSizeChanged = null;
    }

    private void PanellSettingsChange()
    {
        float diagonale = DiagonaleInCm();

        ScreenSizeAppBestimmen(diagonale);

        // Examples: a 14 cm phone gives "s" and 330, 24 cm gives "md" and 240, and above 52 cm
        // "xxl" falls to 220.
        if (screenSizeApp == "s" || screenSizeApp == "sm")
        {
            panelSettingsMainMenu.referenceDpi = 330;
            panelSettingsSecondMenu.referenceDpi = 330;
            referenceDpi = 330;
        }
        else if (screenSizeApp == "md" || screenSizeApp == "lg" || screenSizeApp == "xl")
        {
            panelSettingsMainMenu.referenceDpi = 240;
            panelSettingsSecondMenu.referenceDpi = 240;
            referenceDpi = 240;
        }
        else
        {
            panelSettingsMainMenu.referenceDpi = 220;
            panelSettingsSecondMenu.referenceDpi = 220;
            referenceDpi = 220;
        }
    }

    public float GetGeraetDPIFaktor()
    {
        if (screenSizeApp == "s" || screenSizeApp == "sm")
        {
            return faktorKleinesGeraet + 0.1f;
        }
        else
        {
            return faktorNormalesGeraet + 0.1f;
        }
    }
    private void QuizSettingsChange()
    {
    }

    /// <summary>
    /// Fortlaufende Coroutine die jede Sekunde den Wert der Bilschirmdiagonale berechnet
    /// </summary>
    private IEnumerator CoroutineCheckScreenSize()
    {
        while (checkScreen)
        {
            float diagonale = DiagonaleInCm();

            if (lastDiagonaleWidth != diagonale)
            {
                lastDiagonaleWidth = diagonale;

                float diagonaleNew = diagonale;

                ScreenSizeAppBestimmen(diagonaleNew);

                PanellSettingsChange();
                QuizSettingsChange();

                if (ScreenSizeChanged != null)
                    ScreenSizeChanged();
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Fortlaufende Coroutine die spätestens alle 0.1f Sec schaut ob die Bildschirmausrichtung gewechselt hat!
    /// </summary>
    private IEnumerator CoroutineCheckScreenSizeRotation()
    {
        while (checkScreenRotation)
        {
            ScreenOrientation orientation = Screen.orientation;

            if (lastScreenOrientation != orientation)
            {
                lastScreenOrientation = orientation;

                if (ScreenSizeRotation != null)
                    ScreenSizeRotation();
            }

            // Orientation changes are noticed within about 0.1 s.
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// A NaN diagonal fails every comparison and leaves screenSizeApp unchanged.
    /// </summary>
    public void ScreenSizeAppBestimmen(float diagonaleNew)
    {
        // Größe des Gerätes bestimmen
        if (diagonaleNew <= 15)
        {
            screenSizeApp = "s";
        }
        else if (diagonaleNew <= 20 && diagonaleNew > 15)
        {
            screenSizeApp = "sm";
        }
        else if (diagonaleNew <= 26 && diagonaleNew > 20)
        {
            screenSizeApp = "md";
        }
        else if (diagonaleNew <= 32 && diagonaleNew > 26)
        {
            screenSizeApp = "lg";
        }
        else if (diagonaleNew <= 52 && diagonaleNew > 32)
        {
            screenSizeApp = "xl";
        }
        else if (diagonaleNew > 52)
        {
            screenSizeApp = "xxl";
        }
    }
    public float DiagonaleInCm()
    {
        // Screen.width is an int, but dividing by the float Screen.dpi gives inches. Example:
        // 1080x2400 at 400 dpi is 2.7 by 6 in, about 6.58 in diagonal, or 16.7 cm, which is "sm".
        float breiteScreen = Screen.width / Screen.dpi;
        float hoeheScreen = Screen.height / Screen.dpi;

        float diagonale = Mathf.Sqrt(Mathf.Pow(breiteScreen, 2) + Mathf.Pow(hoeheScreen, 2)) * 2.54f;

        return diagonale;
    }
    public string GetScreenSizeApp()
    {
        // testDevice affects only this getter; DPI settings and GetGeraetDPIFaktor still use the
        // measured class.
        if (testDevice != "")
        {
            return testDevice;
        }
        else
        {
            return screenSizeApp;
        }
    }
    public ScreenOrientation GetScreenOrientationApp()
    {
        // Last polled value, up to 0.1 s old.
        return lastScreenOrientation;
    }

    public float GetReferenceDpi()
    {
        return referenceDpi;
    }

    #endregion
}
