/*
 * Enlarges texts and buttons under the configured parent objects on small screens. On enable it
 * collects every TMP_Text and Button below each parent, inactive ones included, applies the
 * correction, and subscribes to ScreenSizeManager.ScreenSizeChanged so the correction runs again
 * when the size changes; disabling unsubscribes. Sizes are computed from the first values recorded
 * per component, so repeated corrections do not compound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FontSizeManager : MonoBehaviour
{
    [Header("Elternelement")]
    public List<GameObject> parentGameObjects = new List<GameObject>();

    private   List<TMP_Text>    textMeshPro_Objects = new   List<TMP_Text>();
    private   List<Button>      buttonsList =   new List<Button>();
    /// <summary>
    /// Original font sizes are keyed by text and recorded on the first correction; they are never
    /// cleared here, so they survive disable/enable cycles.
    /// </summary>
    private Dictionary<TMP_Text, float> originalFontSizes = new Dictionary<TMP_Text, float>();
    /// <summary>
    /// For each button: x is the LayoutElement minWidth and y its preferredWidth (both 0 without a
    /// LayoutElement), and z is the RectTransform width.
    /// </summary>
    private Dictionary<Button, Vector3> originalButtonWidths = new Dictionary<Button, Vector3>();
    /// <summary>
    /// Multiplier for fonts and widths: a 20 pt text becomes 30 pt, and a 100-unit button becomes
    /// 150 units.
    /// </summary>
    private float scaleFaktor = 1.5f;

    private void OnEnable()
    {
        // The lists are rebuilt on every enable so they reflect components added or removed since,
        // while the original-size dictionaries are kept.
        textMeshPro_Objects.Clear();
        buttonsList.Clear();
        foreach (GameObject parentObj in parentGameObjects)
        {
            foreach (TMP_Text txt in parentObj.GetComponentsInChildren<TMP_Text>(true))
            {
                textMeshPro_Objects.Add(txt);
            }

            foreach (Button btn in parentObj.GetComponentsInChildren<Button>(true))
            {
                buttonsList.Add(btn);
            }
        }
        LayoutKorrektur();
        // The event is static, so OnDisable has to remove this handler or it would keep being
        // called for this component.
        ScreenSizeManager.ScreenSizeChanged += LayoutKorrektur;
    }

    private void OnDisable()
    {
        ScreenSizeManager.ScreenSizeChanged -= LayoutKorrektur;
    }

    private void LayoutKorrektur()
    {
        // Without a ScreenSizeManager, nothing is changed.
        ScreenSizeManager screenSizeManager = FindObjectOfType<ScreenSizeManager>();
        if (screenSizeManager == null)
            return;

        // Runs only in the editor, on Android and on iOS; for size codes other than "s" or "sm",
        // sizes are left as they are.
        if (Application.isEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string screenSize = screenSizeManager.GetScreenSizeApp();
            if (screenSize == "s" || screenSize == "sm")
            {
                if (textMeshPro_Objects.Count > 0)
                {
                    foreach (TMP_Text txt in textMeshPro_Objects)
                    {
                        // Recording only when the key is absent keeps the first seen value, so a
                        // second call still yields 20 × 1.5 = 30, not 45.
                        if (!originalFontSizes.ContainsKey(txt))
                            originalFontSizes[txt] = txt.fontSize;
                        txt.fontSize = originalFontSizes[txt] * scaleFaktor;
                    }
                }
                if (buttonsList.Count > 0)
                {
                    foreach (Button button in buttonsList)
                    {
                        LayoutElement layoutElement = button.gameObject.GetComponent<LayoutElement>();
                        RectTransform rectTransform = button.gameObject.GetComponent<RectTransform>();
                        if (!originalButtonWidths.ContainsKey(button))
                            originalButtonWidths[button] = new Vector3(layoutElement != null ? layoutElement.minWidth : 0f, layoutElement != null ? layoutElement.preferredWidth : 0f, rectTransform.rect.width);
                        Vector3 originalWidths = originalButtonWidths[button];
                        if (layoutElement != null)
                        {
                            layoutElement.minWidth = originalWidths.x * scaleFaktor;
                            layoutElement.preferredWidth = originalWidths.y * scaleFaktor;
                        }
                        // Only the width is scaled; the height stays at the current rect height.
                        rectTransform.sizeDelta = new Vector2(originalWidths.z * scaleFaktor, rectTransform.rect.height);
                    }
                }
            }
        }
    }
}
