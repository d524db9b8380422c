/*
 * Plays the Auszeichnung sound through the scene's SoundManager 0.3 seconds after start.
 */
using UnityEngine;

public class ImageAnimation : MonoBehaviour
{
    void Start()
    {
        Invoke("TextUndSoundAbspielen", 0.3f);
    }

    void TextUndSoundAbspielen()
    {
        GameObject.FindObjectOfType<SoundManager>().PlaySound("Auszeichnung");
    }
}
