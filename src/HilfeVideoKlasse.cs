/*
 * Serializable data holder for one video entry, with identifying and descriptive strings, a
 * sprite, a video clip, a marker string, a mute flag, and render texture width and height.
 */
using UnityEngine;
using UnityEngine.Video;

[System.Serializable]
public class HilfeVideoKlasse
{
    public string videoID;
    public string kategorie;
    public string ueberschriftNr;
    public string ueberschrift;
    public string beschreibung;
    public Sprite bild;
    public VideoClip video;
    public string marker;
    public bool mute;

    public int renderTextureWidth;
    public int renderTextureHeight;
}
