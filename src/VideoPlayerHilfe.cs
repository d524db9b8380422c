/*
 * Gives a VideoPlayer its own render texture, shows it in a RawImage, and releases that texture
 * when the object is destroyed; both steps run only when both references are assigned.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;


public class VideoPlayerHilfe : MonoBehaviour
{
    [SerializeField] private RawImage rawImage;
    [SerializeField] private VideoPlayer videoPlayer;

    private RenderTexture renderTexture;
    private void Awake()
    {
        if (rawImage && videoPlayer)
        {
            // 960×720 ARGB32 with no depth buffer; every instance creates its own texture, so
            // several players never draw into one.
            renderTexture = new RenderTexture(960, 720, 0, RenderTextureFormat.ARGB32);
            renderTexture.name = "VideoTexture" + VelreniaHelpers.CreateRandomString(8);
            videoPlayer.targetTexture = renderTexture;
            rawImage.texture = renderTexture;
        }
    }
    private void OnDestroy()
    {
        if (rawImage && videoPlayer)
        {
            videoPlayer.Stop();
            rawImage.texture = null;
            videoPlayer.targetTexture = null;
            // Both references are cleared first, so neither component still points at the
            // destroyed texture.
            Destroy(renderTexture);
        }
    }
}
