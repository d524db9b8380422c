/*
 * Checks the installed app version against a server, then shows news pages in a UI Toolkit popup.
 * Start waits two seconds before posting to the version endpoint. If the server version for the
 * platform in the OS preference differs and the user has not muted it, the update popup is shown.
 * After a request error, a non-200 response, an unchanged or muted version, or when that popup is
 * closed or muted, the news endpoint is fetched instead. News items are filtered by the lang and
 * OS preferences, counted, and shown one page at a time through LayerNewsErstellen, with Next and
 * Back moving the shared page index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Networking;
using UnityEngine.UIElements;

public class UpdateAndNewsManager : MonoBehaviour
{
    [Header("Nur zum Testzwecken (z.B. 1.1.7)")]
    public string versionNeuAnzeigenTest;

    [Header("Wichtig: Wenn keine Neuigkeiten bei den Update angezeigt werden sollen")]
    public bool keineNeuigkeitenAnzeigen;

    /// <summary>
    /// Version string compared with the server values: after Start it holds either the processed
    /// application version or the inspector test override.
    /// </summary>
    private string versionDevice = "";
    private VersionApp responseVersionData;
    private NewsApp responseNewsData;
    /// <summary>
    /// Link of the news page now shown; it is empty when that item has none, and then the more
    /// button does nothing.
    /// </summary>
    private string aktuellerLink = "";
    /// <summary>
    /// Set in News to the feed's newsId and used as the preference key when the user hides the news
    /// for good.
    /// </summary>
    private string aktuelleUpdateVersion = "";
    /// <summary>
    /// After News finishes, this is the index of the last visible news page, not the item count:
    /// three matching items leave it at 2.
    /// </summary>
    private int countNewsLayer = 0;
    /// <summary>
    /// Zero-based index of the page now shown, stepped by NextLayer and PreviewLayer.
    /// </summary>
    private int aktuelleNewsLayer = 0;

    public GameObject uIDocumentGO;
    private VisualElement root;
    private UnityEngine.UIElements.ProgressBar progressBar;
    private VisualElement container;
    private VisualElement updatePopup;
    private VisualElement newsPopup;
    private VisualElement layerNews;
    private VisualElement bild;
    private VisualElement weiterButtonContainer;
    private VisualElement zuruckButtonContainer;
    private VisualElement neuContainer;
    private Label ueberschrift;
    private Label beschreibung;
    private Button mehrButton;
    private Button nichtMehrAnzeigenButton;
    private Button fertigButton;

    private LanguageManager languageManager;

    void Start()
    {
        // Kept hidden until a popup is needed; LayoutsAuslesen activates it again.
        uIDocumentGO.SetActive(false);
        languageManager = FindFirstObjectByType<LanguageManager>();
        // The device version goes through the same VelreniaHelpers.Reverse step as the server
        // values in GebeDieVersionVomServer.
        versionDevice = VelreniaHelpers.Reverse(Application.version);
        // Any non-empty inspector value replaces the device version, so the update path can be
        // tried with any version string.
        if(versionNeuAnzeigenTest != "")
        {
            versionDevice = versionNeuAnzeigenTest;
        }
        // Invoke finds the method by its name string after a two-second delay, so the name here
        // must match LadeVersionNummer.
        Invoke("LadeVersionNummer", 2f);
    }

    private void LadeVersionNummer()
    {
        StartCoroutine(Version());
    }

    IEnumerator Version()
    {
        // The empty form makes this a POST with no fields.
        WWWForm form = new WWWForm();

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.versionUrl, form))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError ||
                www.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError("{'Error':'Version Kontrolle', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);

                // A failed version check still goes on to the news, so it never blocks them.
                LadeNews(); 
                
            }
            else
            {
                if (www.responseCode == 200)
                {
                    responseVersionData = JsonUtility.FromJson<VersionApp>(www.downloadHandler.text);

                    // Any status other than valid ends here, and neither popup nor news is loaded.
                    if (responseVersionData.status == "valid")
                    {
                        bool neueUpdateVersion = false;
                        // This local holds the raw server version for the current platform and is
                        // what the mute preference is compared with below.
                        string aktuelleUpdateVersion = "";

                        // An OS preference that matches none of the five branches leaves
                        // neueUpdateVersion false, so the news loads instead.
                        if (PlayerPrefs.GetString("OS") == "ios")
                        {
                            aktuelleUpdateVersion = responseVersionData.version_ios;

                            if (responseVersionData.version_ios != versionDevice)
                            {
                                neueUpdateVersion = true;
                            }
                        }
                        else if (PlayerPrefs.GetString("OS") == "android")
                        {
                            aktuelleUpdateVersion = responseVersionData.version_android;

                            if (responseVersionData.version_android != versionDevice)
                            { 
                                neueUpdateVersion = true;
                            }
                        }
                        else if (PlayerPrefs.GetString("OS") == "android3D")
                        {
                            aktuelleUpdateVersion = responseVersionData.version_android3d;

                            if (responseVersionData.version_android3d != versionDevice)
                            {
                                neueUpdateVersion = true;
                            }
                        }
                        else if (PlayerPrefs.GetString("OS") == "windows")
                        {
                            aktuelleUpdateVersion = responseVersionData.version_windows;

                            if (responseVersionData.version_windows != versionDevice)
                            {
                                neueUpdateVersion = true;
                            }
                        }
                        else if (PlayerPrefs.GetString("OS") == "mac")
                        {
                            aktuelleUpdateVersion = responseVersionData.version_mac;

                            if (responseVersionData.version_mac != versionDevice)
                            {
                                neueUpdateVersion = true;
                            }
                        }

                        // The popup is skipped only when this exact server version was muted, so a
                        // different later version shows it again.
                        if (neueUpdateVersion && PlayerPrefs.GetString("updateVersionNichtZeigen") != aktuelleUpdateVersion)
                        {
                            LayoutsAuslesenUpdate();
                        }
                        else
                        {
                            LadeNews();
                        }
                    }
                }
                else
                {
                    // A non-200 success code also falls through to the news.
                    LadeNews();
                }
            }
        }
    }

    private void LayoutsAuslesen()
    {
        uIDocumentGO.SetActive(true);
        // The GameObject is activated first so the UIDocument has its visual tree when the queries
        // below run.
        root = uIDocumentGO.GetComponent<UIDocument>().rootVisualElement;

        layerNews = root.Q<VisualElement>("Layer_News");
        bild = root.Q<VisualElement>("bild");
        weiterButtonContainer = root.Q<VisualElement>("WeiterButtonContainer");
        zuruckButtonContainer = root.Q<VisualElement>("ZuruckButtonContainer");
        neuContainer = root.Q<VisualElement>("NeuContainer");
        ueberschrift = root.Q<Label>("Ueberschrift");
        beschreibung = root.Q<Label>("Beschreibung");
        mehrButton = root.Q<Button>("ButtonMehr");

        nichtMehrAnzeigenButton = root.Q<Button>("NichtMehrAnzeigenButton");
        fertigButton = root.Q<Button>("FertigButton");

        root.Q<Button>("WeiterButton").RegisterCallback<ClickEvent>(NextLayer);
        root.Q<Button>("ZuruckButton").RegisterCallback<ClickEvent>(PreviewLayer);

        mehrButton.RegisterCallback<ClickEvent>(MehrButtonClick);
        fertigButton.RegisterCallback<ClickEvent>(FertigNeuButtonClick);
        nichtMehrAnzeigenButton.RegisterCallback<ClickEvent>(NichtMehrAnzeigenNeuButtonClick);


        container = root.Q<VisualElement>("Container");
        updatePopup = root.Q<VisualElement>("UpdatePopup");
        newsPopup = root.Q<VisualElement>("NewsPopup");
        progressBar = root.Q<UnityEngine.UIElements.ProgressBar>("ProgressBarMarker");
    }

    private void LadeNews()
    {
        // Reset so that a second run, after the update popup closes, counts from zero instead of
        // adding to an old total.
        countNewsLayer = 0;
        StartCoroutine(News());
    }

    IEnumerator News()
    {
        WWWForm form = new WWWForm();

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.newsUrl, form))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError ||
                www.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError("{'Error':'Version Kontrolle', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else
            {
                if (www.responseCode == 200)
                {
                    responseNewsData = JsonUtility.FromJson<NewsApp>(www.downloadHandler.text);

                    // An empty newsId means there is no feed, and nothing is shown.
                    if(responseNewsData.newsId != "")
                    {
                        // A stored value under the news id means the user hid this feed, so the
                        // count stays 0 and no popup opens.
                        if(PlayerPrefs.GetString(responseNewsData.newsId) == "")
                        {
                            // Counts items whose lang matches the preference and whose device list
                            // contains the OS preference; LayerNewsErstellen uses the same filter,
                            // so page indices line up.
                            foreach (NewsGeneral newsGeneral in responseNewsData.newsGeneral)
                            {
                                if (newsGeneral.lang == PlayerPrefs.GetString("lang"))
                                {
                                    foreach (New newNews in newsGeneral.news)
                                    {
                                        if (newNews.devices.Contains(PlayerPrefs.GetString("OS")))
                                        {
                                            countNewsLayer += 1;
                                            aktuelleUpdateVersion = responseNewsData.newsId;
                                        }
                                    }
                                }
                            }
                        }

                        if (countNewsLayer > 0)
                        {
                            // Turns the count into the last page index before page 0 is built.
                            countNewsLayer -= 1;
                            LayoutsAuslesen();
                            LayerNewsErstellen(0);
                        }
                    }
                }
            }
        }
    }

    private void LayerNewsErstellen(int layerId)
    {
        aktuelleNewsLayer = layerId;

        updatePopup.style.display = DisplayStyle.None;

        // Progress is one-based: with countNewsLayer 2 (three pages), page index 1 shows as 2 of
        // 3.
        progressBar.highValue = countNewsLayer + 1;
        progressBar.value = aktuelleNewsLayer + 1;

        // Clears the previous page's picture so it does not stay while a new one loads or when
        // this item has none.
        bild.style.backgroundImage = StyleKeyword.None;

        int countNews = 0;
        aktuellerLink = "";

        // Walks the filtered items and counts them until countNews reaches the requested index; an
        // index with no match leaves texts and buttons as they were, with image and link cleared.
        foreach (NewsGeneral newsGeneral in responseNewsData.newsGeneral)
        {
            if (newsGeneral.lang == PlayerPrefs.GetString("lang"))
            {
                foreach (New newNews in newsGeneral.news)
                {
                    if (newNews.devices.Contains(PlayerPrefs.GetString("OS")))
                    {
                        if (countNews == aktuelleNewsLayer)
                        {
                            if(newNews.neu)
                            {
                                neuContainer.style.display = DisplayStyle.Flex;
                            }
                            else
                            {
                                neuContainer.style.display = DisplayStyle.None;
                            }

                            // Line height is set by a rich-text tag placed in front of the server
                            // text.
                            ueberschrift.text = "<line-height=50px>" + newNews.newsTitle;
                            beschreibung.text = "<line-height=35px>" + newNews.newsText;

                            aktuellerLink = newNews.urlLink;

                            // The picture loads asynchronously, so the page shows at once and the
                            // background appears when the download ends.
                            if (newNews.imageLink != "")
                            {
                                StartCoroutine(LadeBildUndSetzeHintergrund(newNews.imageLink));
                            }

                            if (newNews.urlLink != "")
                            {
                                mehrButton.style.display = DisplayStyle.Flex;
                            }
                            else
                            {
                                mehrButton.style.display = DisplayStyle.None;
                            }

                            // Finish and hide-forever appear only on the last page, e.g. page 2
                            // when countNewsLayer is 2.
                            if (aktuelleNewsLayer == countNewsLayer)
                            {
                                nichtMehrAnzeigenButton.style.display = DisplayStyle.Flex;
                                fertigButton.style.display = DisplayStyle.Flex;
                            }
                            else
                            {
                                nichtMehrAnzeigenButton.style.display = DisplayStyle.None;
                                fertigButton.style.display = DisplayStyle.None;
                            }

                            // Back is hidden on page 0 and Next on the last page, which keeps
                            // NextLayer and PreviewLayer inside 0 to countNewsLayer.
                            if (aktuelleNewsLayer == 0)
                            {
                                zuruckButtonContainer.style.display = DisplayStyle.None;
                            }
                            else
                            {
                                zuruckButtonContainer.style.display = DisplayStyle.Flex;
                            }

                            if (aktuelleNewsLayer < countNewsLayer)
                            {
                                weiterButtonContainer.style.display = DisplayStyle.Flex;
                            }
                            else
                            {
                                weiterButtonContainer.style.display = DisplayStyle.None;
                            }

                            // Stops after the first match, so only one page is filled.
                            return;
                        }
                        else
                        {
                            countNews++;
                        }
                    }
                }
            }
        }
    }

    IEnumerator LadeBildUndSetzeHintergrund(string url)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
        yield return request.SendWebRequest();

        if (request.result == UnityWebRequest.Result.Success)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(request);

            if (bild != null)
            {
                bild.style.backgroundImage = new StyleBackground(texture);
            }
            else
            {
                Debug.LogError("Element nicht gefunden: " + bild);
            }
        }
        else
        {
            // On failure the background stays empty.
            bild.style.backgroundImage = StyleKeyword.None;
        }
    }

    private void MehrButtonClick(ClickEvent evt)
    {
        if (aktuellerLink != "")
        {
            Application.OpenURL(aktuellerLink);
        }
    }

    private void FertigNeuButtonClick(ClickEvent evt)
    {
        uIDocumentGO.SetActive(false);
    }

    private void NichtMehrAnzeigenNeuButtonClick(ClickEvent evt)
    {
        uIDocumentGO.SetActive(false);
        // Stores a marker under the news id, which makes News skip this feed on later starts.
        PlayerPrefs.SetString(aktuelleUpdateVersion, "gesetzt");
    }

    private void NextLayer(ClickEvent evt)
    {
        LayerNewsErstellen(aktuelleNewsLayer + 1);
    }

    private void PreviewLayer(ClickEvent evt)
    {
        LayerNewsErstellen(aktuelleNewsLayer - 1);
    }

    private void LayoutsAuslesenUpdate()
    {
        LayoutsAuslesen();
        // Both popups are hidden first so that only the update popup becomes visible.
        AlleLayoutsDeaktivieren();

        updatePopup.style.display = DisplayStyle.Flex;

        Label installierteVersionText = root.Q<Label>("InstallierteVersionText");
        // The label is filled when the localized prefix arrives asynchronously, followed by the
        // device version.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "update_installierte_version").Completed += (result) =>
        {
            installierteVersionText.text = result.Result + " " + versionDevice;
        } ;

        // Computed once before the callback, so the lambda captures a plain string.
        string verfuegbareVersion = GebeDieVersionVomServer();

        Label verfuegbareVersionText = root.Q<Label>("VerfuegbareVersionText");
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "update_verfuegabre_version").Completed += (result) =>
        {
            verfuegbareVersionText.text = result.Result + " " + verfuegbareVersion;
        } ;

        root.Q<Button>("AktualisierenButton").RegisterCallback<ClickEvent>(AktualisierenButtonButtonClick);
        root.Q<Button>("UpdateNichtMehrZeigenButton").RegisterCallback<ClickEvent>(UpdateNichtMehrZeigenButtonButtonClick);
        root.Q<Button>("UpdateSchliessenButton").RegisterCallback<ClickEvent>(UpdateSchliessenButtonButtonClick);
    }

    private void AktualisierenButtonButtonClick(ClickEvent evt)
    {
        // Opens the store or download page for the OS preference; windows and mac use the German
        // page when lang is de and the English one otherwise.
        if (PlayerPrefs.GetString("OS") == "ios")
        {
            Application.OpenURL(ApiSettings.urlIOS);
        }
        else if (PlayerPrefs.GetString("OS") == "android")
        {
            Application.OpenURL(ApiSettings.urlAndroid);
        }
        else if (PlayerPrefs.GetString("OS") == "android3D")
        {
            Application.OpenURL(ApiSettings.urlAndroid3D);
        }
        else if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
        {
            if(PlayerPrefs.GetString("lang") == "de")
            {
                Application.OpenURL(ApiSettings.urlPCMacDE);
            }
            else
            {
                Application.OpenURL(ApiSettings.urlPCMacEN);
            }
        }
        // Unlike the other two buttons, this one closes the UI without loading the news.
        uIDocumentGO.SetActive(false);
    }

    private void UpdateNichtMehrZeigenButtonButtonClick(ClickEvent evt)
    {
        var aktuelleUpdateVersion = GebeDieVersionVomServer();

        // Stores the processed server version as muted, then goes on to the news just as closing
        // does.
        PlayerPrefs.SetString("updateVersionNichtZeigen", aktuelleUpdateVersion);

        uIDocumentGO.SetActive(false);

        LadeNews();
    }

    private void UpdateSchliessenButtonButtonClick(ClickEvent evt)
    {
        // Closes without storing anything, so the popup returns on the next start.
        uIDocumentGO.SetActive(false);

        LadeNews();
    }

    /// <summary>
    /// Returns the server version for the OS preference after VelreniaHelpers.Reverse, or an empty
    /// string for an unknown OS; it needs responseVersionData from a successful Version run.
    /// </summary>
    private string GebeDieVersionVomServer()
    {
        if (PlayerPrefs.GetString("OS") == "ios")
        {
            return VelreniaHelpers.Reverse(responseVersionData.version_ios);
        }
        else if (PlayerPrefs.GetString("OS") == "android")
        {
            return VelreniaHelpers.Reverse(responseVersionData.version_android);
        }
        else if (PlayerPrefs.GetString("OS") == "android3D")
        {
            return VelreniaHelpers.Reverse(responseVersionData.version_android3d);
        }
        else if (PlayerPrefs.GetString("OS") == "windows")
        {
            return VelreniaHelpers.Reverse(responseVersionData.version_windows);
        }
        else if (PlayerPrefs.GetString("OS") == "mac")
        {
            return VelreniaHelpers.Reverse(responseVersionData.version_mac);
        }
        return "";
    }

    private void AlleLayoutsDeaktivieren()
    {
        updatePopup.style.display = DisplayStyle.None;
        newsPopup.style.display = DisplayStyle.None;
    }

}
