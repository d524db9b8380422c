using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Enlarges texts and button widths under the listed parents for small screen classes, only in the
/// editor, on Android and on iOS.
/// </summary>
public class FontSizeManager : MonoBehaviour
{
    [Header("Elternelement")]
    public List<GameObject> parentGameObjects = new List<GameObject>();

    private   List<TMP_Text>    textMeshPro_Objects = new   List<TMP_Text>();
    private   List<Button>      buttonsList =   new List<Button>();
    private float scaleFaktor = 1.5f;

    private void OnEnable()
    {
        foreach (GameObject parentObj in parentGameObjects)
        {
            // The true argument includes inactive children, so hidden panels are scaled too.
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
        // Runs once right away, then on every ScreenSizeChanged event until disabled.
        ScreenSizeManager.ScreenSizeChanged += LayoutKorrektur;
    }

    private void OnDisable()
    {
        ScreenSizeManager.ScreenSizeChanged -= LayoutKorrektur;
    }

    private void LayoutKorrektur()
    {
        ScreenSizeManager screenSizeManager = FindObjectOfType<ScreenSizeManager>();
        // Without a ScreenSizeManager in the scene, nothing is changed.
        if (screenSizeManager == null)
            return;

        if (Application.isEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string screenSize = screenSizeManager.GetScreenSizeApp();
            if (screenSize == "s" || screenSize == "sm")
            {
                if (textMeshPro_Objects.Count > 0)
                {
                    foreach (TMP_Text txt in textMeshPro_Objects)
                    {
                        // Example: a font size of 20 becomes 30.
                        txt.fontSize = txt.fontSize * scaleFaktor;
                    }
                }
                if (buttonsList.Count > 0)
                {
                    foreach (Button button in buttonsList)
                    {
                        LayoutElement layoutElement = button.gameObject.GetComponent<LayoutElement>();
                        if (layoutElement != null)
                        {
                            layoutElement.minWidth = layoutElement.minWidth * scaleFaktor;
                            layoutElement.preferredWidth = layoutElement.preferredWidth * scaleFaktor;
                        }
                        RectTransform rectTransform = button.gameObject.GetComponent<RectTransform>();
                        // Only the width is scaled; the height keeps its current value.
                        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width * scaleFaktor, rectTransform.rect.height);
                    }
                }
            }
        }
    }
}
