/*
 * One entry in the help video list. Start shows the title in bold and the explanation, wires the
 * click to HilfeVideoManager.OeffneHilfeVideo with the clip's url, title and function number, and
 * loads the thumbnail from spriteUrl in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class VideoUebersichtButton : MonoBehaviour
{
    [Header("Informationen der ÜBA")]
    public string spriteUrl;
    public string video_url;
    public int video_funktion;
    public string video_ueberschrift;
    public string video_erklaerung;

    [Header("Text GO")]
    public Image videoImage;
    public TextMeshProUGUI textUeberschrift;
    public TextMeshProUGUI textErkeaerung;

    /// <summary>
    /// Seconds DownloadImage waits before it sends its request.
    /// </summary>
    public float verzoegerungLadenBilder;

    private HilfeVideoManager hilfeVideoManager;

    // Start is called before the first frame update
    void Start()
    {
        hilfeVideoManager = (HilfeVideoManager)FindObjectOfType(typeof(HilfeVideoManager));

        //Leszt den Inhalt von Videosymbol aus
        videoImage.sprite = null;

        //Füge den Button einen ClickListener hinzu
        gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked);

        //Bild aus dem Webserver laden
        StartCoroutine(DownloadImage(spriteUrl));

        textUeberschrift.text = "<b>" + video_ueberschrift + "</b>";
        textErkeaerung.text = video_erklaerung;

    }

    IEnumerator DownloadImage(string MediaUrl)
    {
        yield return new WaitForSeconds(verzoegerungLadenBilder);
        // The using block disposes the request on both the success and the failure path.
        using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                // On failure only the error is logged, and the image keeps the null sprite set in
                // Start.
                Debug.Log(request.error);
            }
            else
            {
                Texture2D webLoadedTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;
                // The sprite covers the whole downloaded texture.
                Sprite webLoadedSprite = Sprite.Create(webLoadedTexture, new Rect(0, 0, webLoadedTexture.width, webLoadedTexture.height), new Vector2(webLoadedTexture.width / 2, webLoadedTexture.height / 2));

                videoImage.sprite = webLoadedSprite;
            }
        }
    }

    void ButtonClicked()
    {
        hilfeVideoManager.OeffneHilfeVideo(video_url, video_ueberschrift, video_funktion);
    }
}
