/*
 * Holds a reference to the TextMeshPro label used as message box.
 */
using TMPro;
using UnityEngine;

public class MessageBoxTimeline : MonoBehaviour
{
    [Header("Text Message Box")]
    public TextMeshProUGUI messageBox;
}
