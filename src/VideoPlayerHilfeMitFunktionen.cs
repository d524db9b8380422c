/*
 * Same render-texture setup and teardown as the plain help video player, plus a progress bar and a
 * play/pause toggle. Update sets the Image fill to the share of frames played, and PlayPauseVideo
 * switches between playing and paused.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;


public class VideoPlayerHilfeMitFunktionen : MonoBehaviour
{
    [SerializeField] private RawImage rawImage;
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private Image progressImage;

    private RenderTexture renderTexture;
    private void Awake()
    {
        if (rawImage && videoPlayer)
        {
            renderTexture = new RenderTexture(960, 720, 0, RenderTextureFormat.ARGB32);
            renderTexture.name = "VideoTexture" + VelreniaHelpers.CreateRandomString(8);
            videoPlayer.targetTexture = renderTexture;
            rawImage.texture = renderTexture;
        }
    }

    private void Update()
    {
        // frameCount is 0 until a clip is known, and the check avoids dividing by zero.
        if (videoPlayer.frameCount > 0)
        {
            // Fraction of frames shown, for example frame 150 of 600 gives a fill of 0.25.
            progressImage.fillAmount = (float)videoPlayer.frame / (float)videoPlayer.frameCount;
        }
    }

    /// <summary>
    /// A paused player resumes; in every other state Pause is called.
    /// </summary>
    public void PlayPauseVideo()
    {
        if (videoPlayer.isPaused)
        {
            videoPlayer.Play();
        }
        else
        {
            videoPlayer.Pause();
        }
    }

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
