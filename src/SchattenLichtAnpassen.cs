/*
 * Lowers this object's light shadow strength to 0.08 when the PlayerPrefs key "OS" holds
 * "android".
 */
using UnityEngine;

public class SchattenLichtAnpassen : MonoBehaviour
{
    private void Start()
    {
        if(PlayerPrefs.GetString(("OS")) == "android")
        {
            GetComponent<Light>().shadowStrength = 0.08f;
        }
    }
}
