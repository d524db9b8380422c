/*
 * Wraps Application.OpenURL as an instance method that takes the URL, so UI events can call it.
 */
using UnityEngine;

public class ApplicationOpenURL : MonoBehaviour
{
    public void Open(string url)
    {
        Application.OpenURL(url);
    }
}
