/*
 * At Start, sets the alignment and text direction of every TextMeshProUGUI in the loaded scenes,
 * inactive ones included, based on the "lang" preference; Arabic gets right alignment and
 * right-to-left text.
 */
using TMPro;
using UnityEngine;

public class AlignTextMeshPros : MonoBehaviour
{
    void Start()
    {
        TextMeshProUGUI[] allTexts = FindObjectsOfType<TextMeshProUGUI>(true);

        foreach (TextMeshProUGUI text in allTexts)
        {
            if (PlayerPrefs.GetString("lang") == "ar")
            {
                if (text.name == "FreischaltcodeText")
                {
                    text.alignment = TextAlignmentOptions.Right;
                    text.isRightToLeftText = false;
                }
                else if(text.name == "GolfTextKar")
                {
                    // no changes
                }
                else
                {
                    // Center and Top alignments are kept, and any other, such as Left, becomes
                    // Right.
                    if (text.alignment != TextAlignmentOptions.Center && text.alignment != TextAlignmentOptions.Top)
                    {
                        text.alignment = TextAlignmentOptions.Right;
                    }

                    text.isRightToLeftText = true;
                }
            }
            else
            {
                // Only texts whose alignment is changed get their right-to-left flag cleared, so a
                // centered text keeps whatever flag it had.
                if (text.alignment != TextAlignmentOptions.Center && text.alignment != TextAlignmentOptions.Top)
                {
                    text.alignment = TextAlignmentOptions.Left;
                    text.isRightToLeftText = false;
                }
            }
        }
    }
}
