using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Diese Klasse verbindet das RawImage mit dem Video und sorgt dafür, dass die Textur auch noch bleibt, wenn 
/// die Szene gewechselt wird.
/// </summary>
public class IH8VideoPlayer : MonoBehaviour
{
    [SerializeField] private RawImage rawImage;
    [SerializeField] private VideoPlayer videoPlayer;

    private RenderTexture renderTexture;
    
    /// <summary>
    /// A render texture of 1280 by 720 per instance is created, named with a random suffix, and
    /// shared by player and image so the image keeps the video frame.
    /// </summary>
    private void Awake()
    {
        if (rawImage && videoPlayer)
        {
            renderTexture = new RenderTexture(1280, 720, 0, RenderTextureFormat.Default);
            renderTexture.name = $"VideoTexture{VelreniaHelpers.CreateRandomString(8)}";

            videoPlayer.targetTexture = renderTexture;
            rawImage.texture = renderTexture;
        }
    }
    
    /// <summary>
    /// Stops the video and unlinks both users before destroying the texture, which was created in
    /// code and is not freed on its own.
    /// </summary>
    private void OnDestroy()
    {
        if (rawImage && videoPlayer)
        {
            videoPlayer.Stop();
            rawImage.texture = null;
            videoPlayer.targetTexture = null;
            Destroy(renderTexture);
        }
    }
}
