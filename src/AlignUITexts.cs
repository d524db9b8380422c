/*
 * Aligns the UI Toolkit texts under this object's UIDocument based on the "lang" preference.
 * OnEnable caches the root element and schedules SetTextAlignment 0.02 seconds later. That method
 * makes texts right-aligned and right-to-left for Arabic, and left-to-right for other languages.
 * The language dropdown is kept left-to-right in Arabic, and a fixed set of named text fields is
 * forced left-to-right and right-aligned in every language. Both of these steps run after the
 * general pass so that they override it.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class AlignUITexts : MonoBehaviour
{
    /// <summary>
    /// Set only by OnEnable. SetTextAlignment is public but reads this without a check, so it needs
    /// a prior successful OnEnable.
    /// </summary>
    private VisualElement root;

    private void OnEnable()
    {
        // GetComponent looks only on this GameObject, not on the whole scene.
        UIDocument doc = GetComponent<UIDocument>();

        if (doc == null)
        {
            Debug.LogWarning("Kein UIDocument in der Szene gefunden.");
            return;
        }

        root = doc.rootVisualElement;

        // This is scheduled on every enable, so the alignment is applied again each time the
        // object is enabled.
        Invoke(nameof(SetTextAlignment), 0.02f);
    }

    /// <summary>
    /// Reads the preference on each call, so a language changed in PlayerPrefs takes effect on the
    /// next run.
    /// </summary>
    public void SetTextAlignment()
    {
        if (PlayerPrefs.GetString("lang") == "ar")
        {
            root.Query<Label>().ForEach(label =>
            {
                label.style.unityTextAlign = TextAnchor.MiddleRight;
                label.languageDirection = LanguageDirection.RTL;
            });

            // Label derives from TextElement, so this pass covers the labels again, plus buttons
            // and the text parts of fields and other controls.
            root.Query<TextElement>().ForEach(text =>
            {
                text.style.unityTextAlign = TextAnchor.MiddleRight;
                text.languageDirection = LanguageDirection.RTL;
            });

            // The implicit conversion yields the first DropdownField with this name, or null. Its
            // inner texts are switched back to left-to-right after the passes above.
            DropdownField dropdownSprachen = root.Query<DropdownField>("DropdownSprachen");

            if(dropdownSprachen is not null)
            {
                dropdownSprachen.Query<TextElement>().ForEach(text =>
                {
                    text.languageDirection = LanguageDirection.LTR;
                    text.style.unityTextAlign = TextAnchor.MiddleLeft;
                });
            }
        }
        else
        {
            root.Query<Label>().ForEach(label =>
            {
                // Labels whose computed alignment is one of these four anchors keep it, and any
                // other becomes MiddleLeft. For example, a MiddleRight left over from an Arabic
                // run turns into MiddleLeft, while UpperRight stays.
                if (label.resolvedStyle.unityTextAlign != TextAnchor.UpperCenter && 
                label.resolvedStyle.unityTextAlign != TextAnchor.UpperRight && 
                label.resolvedStyle.unityTextAlign != TextAnchor.UpperLeft && 
                label.resolvedStyle.unityTextAlign != TextAnchor.MiddleLeft)
                {
                    label.style.unityTextAlign = TextAnchor.MiddleLeft;
                }

                label.languageDirection = LanguageDirection.LTR;
            });

            // The same rule applies to every TextElement; direction is reset to left-to-right
            // regardless of alignment.
            root.Query<TextElement>().ForEach(text =>
            {
                if (text.resolvedStyle.unityTextAlign != TextAnchor.UpperCenter &&
                text.resolvedStyle.unityTextAlign != TextAnchor.UpperRight &&
                text.resolvedStyle.unityTextAlign != TextAnchor.UpperLeft &&
                text.resolvedStyle.unityTextAlign != TextAnchor.MiddleLeft)
                {
                    text.style.unityTextAlign = TextAnchor.MiddleLeft;
                }

                text.languageDirection = LanguageDirection.LTR;
            });
        }

        // Runs in both languages after the general pass. Each named field that is found has its
        // inner texts set to left-to-right and right-aligned; a name not present in the tree gives
        // null and is skipped.
        TextField Input_1_3_a = root.Q<TextField>("Input_1_3_a");

        if (Input_1_3_a is not null)
        {
            Input_1_3_a.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_1_3_b = root.Q<TextField>("Input_1_3_b");

        if (Input_1_3_b is not null)
        {
            Input_1_3_b.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_1_3_c = root.Q<TextField>("Input_1_3_c");

        if (Input_1_3_c is not null)
        {
            Input_1_3_c.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        // The same override for the 2_2 fields a to d.
        TextField Input_2_2_a = root.Q<TextField>("Input_2_2_a");

        if (Input_2_2_a is not null)
        {
            Input_2_2_a.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_2_b = root.Q<TextField>("Input_2_2_b");

        if (Input_2_2_b is not null)
        {
            Input_2_2_b.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_2_c = root.Q<TextField>("Input_2_2_c");

        if (Input_2_2_c is not null)
        {
            Input_2_2_c.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_2_d = root.Q<TextField>("Input_2_2_d");

        if (Input_2_2_d is not null)
        {
            Input_2_2_d.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        // The same override for the 2_4 fields a to d.
        TextField Input_2_4_a = root.Q<TextField>("Input_2_4_a");

        if (Input_2_4_a is not null)
        {
            Input_2_4_a.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_4_b = root.Q<TextField>("Input_2_4_b");

        if (Input_2_4_b is not null)
        {
            Input_2_4_b.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_4_c = root.Q<TextField>("Input_2_4_c");

        if (Input_2_4_c is not null)
        {
            Input_2_4_c.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        TextField Input_2_4_d = root.Q<TextField>("Input_2_4_d");

        if (Input_2_4_d is not null)
        {
            Input_2_4_d.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }

        // This is the last named field; adding another needs its own block here, after the
        // language pass.
        TextField Input_2_6_a = root.Q<TextField>("Input_2_6_a");

        if (Input_2_6_a is not null)
        {
            Input_2_6_a.Query<TextElement>().ForEach(text =>
            {
                text.languageDirection = LanguageDirection.LTR;
                text.style.unityTextAlign = TextAnchor.MiddleRight;
            });
        }
    }
}
