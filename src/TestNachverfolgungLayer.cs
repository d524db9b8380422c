/*
 * In Start, hides the background object and copies the three id strings into their text labels
 * once, so later changes to the strings are not displayed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TestNachverfolgungLayer : MonoBehaviour
{
    public GameObject bgGo;
    public TextMeshProUGUI verbindungIdTxt;
    public TextMeshProUGUI posIdTxt;
    public TextMeshProUGUI steckerIdTxt;

    public string verbindungId;
    public string posId;
    public string steckerId;


    void Start()
    {
        bgGo.SetActive(false);
        verbindungIdTxt.text = verbindungId;
        posIdTxt.text = posId;
        steckerIdTxt.text = steckerId;
    }

    
}
