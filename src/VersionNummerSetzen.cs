/*
 * Writes the app version from ApiSettings, in bold after a label, into the given text field at
 * start.
 */
using TMPro;
using UnityEngine;

public class VersionNummerSetzen : MonoBehaviour
{
    [SerializeField][Header("Text, wo es eingefügt werden soll")]
    private TextMeshProUGUI textFeldVersionNr;

    private void Start()
    {
        textFeldVersionNr.text = "Version: <b>" +  ApiSettings.appVersionNr + "</b>";
    }
}
