/*
 * Builds the help video overview from a server list and plays a chosen video in a popup.
 * LadeVideos posts the user and section ids through dozentenManager.network. It then replaces a
 * temporary loading entry with category headings and video buttons under videoPrefabParent.
 * OeffneHilfeVideo empties videoContainer, shows the popup and places either the guide prefab or a
 * video player prefab in it. SchliesseHilfeVideo hides the popup and empties the container again.
 */
using UnityEngine;
using TMPro;

public class HilfeVideoManager : MonoBehaviour
{
    // Dozenten Manager
    [Header("Dozent Manager")]
    public DozentenManager dozentenManager;

    // Prefab der Video Übersicht
    [Header("Hilfe Video Übersicht")]
    public GameObject videoKategoriePrefab;
    public GameObject videoPrefab;
    public GameObject videoPrefabParent;

    // Prefab des Video Popup
    [Header("Hilfe Video Popup")]
    public GameObject hilfeVideoPopup;
    public GameObject videoContainer;
    public GameObject videoPlayerPrefab;
    public GameObject videoPlayerPrefabMitFunktionen;
    public GameObject dozentenLeitfadenPrefab;

    // Lade Text
    [Header("Ladet Text Prefab")]
    public GameObject ladetTextPrefab;



    void Start()
    {
        // Start leaves the popup hidden with an empty player container, so the first
        // OeffneHilfeVideo begins from a blank state.
        AlleKindelementeLoeschen(videoContainer);
        hilfeVideoPopup.SetActive(false);
    }


    // Laden aller Hilfe Videos vom Server
    public void LadeVideos()
    {
        // Alle KindElemente Löschen
        HilfeVideosKindelementeLoeschen();

        // Ladenachricht
        Instantiate(ladetTextPrefab, videoPrefabParent.transform.position, videoPrefabParent.transform.rotation, videoPrefabParent.transform);


        // The request body carries only user_id and section_id taken from
        // dozentenManager.playerData, serialized with JsonUtility.
        DozentDataHilfeVideosSend dozentDataHilfeVideosSend = new DozentDataHilfeVideosSend();
        dozentDataHilfeVideosSend.user_id = dozentenManager.playerData.user_id;
        dozentDataHilfeVideosSend.section_id = dozentenManager.playerData.section_id;

        var jsonString = JsonUtility.ToJson(dozentDataHilfeVideosSend);
        var postURL = ApiSettings.dozentHilfeVideos;

        // Delay handed to each video button in turn; the callback captures this local, so it
        // restarts at 0 on every LadeVideos call.
        float bilderVerzoegerung = 0;

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(postURL, jsonString, ApiSettings.area, (string stringResponse) => {

            // Clearing again inside the callback removes the loading text placed before the
            // request.
            HilfeVideosKindelementeLoeschen();

            DozentDataHilfeVideosResponse dataResponse = JsonUtility.FromJson<DozentDataHilfeVideosResponse>(stringResponse);

            // An empty array leaves the overview blank, since the loading text has already been
            // removed.
            if (dataResponse.dozentDataHilfeVideos.Length != 0)
            {
                foreach (DozentDataHilfeVideos dataHilfeVideos in dataResponse.dozentDataHilfeVideos)
                {
                    // Ist die Zeile eine Kategorie
                    if (!string.IsNullOrEmpty(dataHilfeVideos.kategorie))
                    {
                        // A row with a non-empty kategorie becomes a heading only and its video
                        // fields are ignored; a null or empty kategorie marks a video row.
                        GameObject videoKategorieGo = Instantiate(videoKategoriePrefab, videoPrefabParent.transform.position, videoPrefabParent.transform.rotation, videoPrefabParent.transform);
                        // Kategorie Einstellen
                        TextMeshProUGUI kategorieText = videoKategorieGo.GetComponentInChildren<TextMeshProUGUI>();
                        kategorieText.text = dataHilfeVideos.kategorie;
                    }
                    // ist die Zeile ein Video
                    else
                    {
                        GameObject videoOeffnenButtonGo = Instantiate(videoPrefab, videoPrefabParent.transform.position, videoPrefabParent.transform.rotation, videoPrefabParent.transform);
                        VideoUebersichtButton videoUebersichtButton = videoOeffnenButtonGo.GetComponent<VideoUebersichtButton>();

                        // Infos Video einstellen und öffnen Button aktivieren
                        videoUebersichtButton.spriteUrl = dataHilfeVideos.bild_url;
                        videoUebersichtButton.video_url = dataHilfeVideos.video_url;
                        videoUebersichtButton.video_funktion = dataHilfeVideos.video_funktion;
                        videoUebersichtButton.video_ueberschrift = dataHilfeVideos.video_ueberschrift;
                        videoUebersichtButton.video_erklaerung = dataHilfeVideos.video_erklaerung;

                        // Only video rows advance the delay by 0.02 seconds: for rows heading,
                        // video, video, heading, video the three buttons get 0, 0.02 and 0.04.
                        videoUebersichtButton.verzoegerungLadenBilder = bilderVerzoegerung;
                        bilderVerzoegerung += 0.02f;
                    }
                }
            }
        }));
    }



    // Alle Hilfe Video übersicht kinder Löschen
    public void HilfeVideosKindelementeLoeschen()
    {
        if (videoPrefabParent.transform.childCount > 0)
        {
            {
                for (int i = 0; i < videoPrefabParent.transform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount stays the same
                    // during this loop and every index from 0 upward remains valid.
                    Destroy(videoPrefabParent.transform.GetChild(i).gameObject);
                }
            }
        }
    }


    // Video Öffnen
    public void OeffneHilfeVideo(string videoUrl, string videoUeberschrift, int video_funktion)
    {
        // Alter Videoswürfel LÖschen
        AlleKindelementeLoeschen(videoContainer);

        // VIdeoPopup öffnen
        hilfeVideoPopup.SetActive(true);

        // Video Überschrift einstellen
        TextMeshProUGUI ueberschriftText = hilfeVideoPopup.GetComponentInChildren<TextMeshProUGUI>();

        if (ueberschriftText)
        {
            // The first TextMeshProUGUI found under the popup is taken as the title and wrapped in
            // bold rich-text tags; if none exists the title step is skipped.
            ueberschriftText.text = "<b>" + videoUeberschrift + "</b>";
        }

        // Überprüfen ob das Video "Leitfaden" enthält. 
        // Leitfaden Prefab Laden
        if (videoUrl == "*Leitfaden*")
        {
            // The test is exact equality with this literal, not a substring search; the guide
            // prefab takes the player's place and the method returns before either video branch.
            Instantiate(dozentenLeitfadenPrefab, videoContainer.transform.position, videoContainer.transform.rotation, videoContainer.transform);
            return;
        }

        // Abspielen mit Spezial Funktionen
        if (video_funktion == 1)
        {
            // video_funktion 1 instantiates the player, sets its URL and leaves looping as the
            // prefab has it.
            GameObject videoPlayerGo = Instantiate(videoPlayerPrefabMitFunktionen, videoContainer.transform.position, videoContainer.transform.rotation, videoContainer.transform);
            VideoPlayerHilfeMitFunktionen videoPlayerMitFunktionen = videoPlayerGo.GetComponent<VideoPlayerHilfeMitFunktionen>();
            
            // Video einstellen
            videoPlayerMitFunktionen.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().url = AktuellesVideoUrl(videoUrl);
            return;
        }
        
        // Normales Abspielen
        GameObject videoPlayerGo2 = Instantiate(videoPlayerPrefabMitFunktionen, videoContainer.transform.position, videoContainer.transform.rotation, videoContainer.transform);
        // Any other video_funktion value uses the same prefab, but after setting the URL also
        // turns on isLooping.
        VideoPlayerHilfeMitFunktionen videoPlayerMitFunktionen2 = videoPlayerGo2.GetComponent<VideoPlayerHilfeMitFunktionen>();

        // Video einstellen
        videoPlayerMitFunktionen2.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().url = AktuellesVideoUrl(videoUrl);
        videoPlayerMitFunktionen2.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().isLooping = true;
    }


    // Schliesse Video
    public void SchliesseHilfeVideo()
    {
        hilfeVideoPopup.SetActive(false);
        // The player objects are destroyed rather than only hidden, so each OeffneHilfeVideo
        // starts with a fresh instance.
        AlleKindelementeLoeschen(videoContainer);
    }

    // Öffnen Ticketmaske im Browser
    public void TicketErstellenClick()
    {
        // Opens a fixed address in the system browser through Application.OpenURL; no data from
        // this manager is passed along.
        Application.OpenURL("https://hilfe.support-portal.example");
    }


    // Aktuelle Video Url erstellen
    private string AktuellesVideoUrl(string videoUrl)
    {
        // Returns the given URL unchanged when it differs from the empty string, otherwise the
        // empty string; null passes the test and is returned as is.
        if (videoUrl != "")
        {
            return videoUrl;
        }

        return "";
    }

    // Alle KindElemente Löschen
    public void AlleKindelementeLoeschen(GameObject parentGo)
    {
        // Shared by Start, OeffneHilfeVideo and SchliesseHilfeVideo for videoContainer; like the
        // loop above, it relies on deferred Destroy to reach all children.
        if (parentGo.transform.childCount > 0)
        {
            {
                for (int i = 0; i < parentGo.transform.childCount; i++)
                {
                    Destroy(parentGo.transform.GetChild(i).gameObject);
                }
            }
        }
    }
}
