/*
 * Drives the lecturer's participant screens: a searchable overview list, a detail page per
 * participant, an edit form, deletion, and a popup with one participant's results in one course.
 * Each load clears a container, drops a loading placeholder into it and posts a JSON request
 * through dozentenManager.network. The response callback clears the container again and
 * instantiates prefabs filled from the response. A successful detail load copies the participant
 * into the insertUserBearbeiten fields, which editing, saving, cancelling and deleting all read
 * later. Screens are switched by deactivating every layer and enabling one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UserManager : MonoBehaviour
{
    [Header("DozentenManager")]
    public DozentenManager dozentenManager;

    [Header("User Detailansicht Popup")]
    public GameObject userDetailansichtPopupGo;
    /// <summary>
    /// Spawned into userDetailansichtParent for the course-result popup; its
    /// KursDetailansichtUserManager receives the popup response values.
    /// </summary>
    public GameObject userDetailansichtPrefab;
    public GameObject userDetailansichtParent;
    /// <summary>
    /// Shown in the popup when an id is missing or the popup response is null; the overview list
    /// has its own not-found prefab below.
    /// </summary>
    public GameObject userPrefabKeinenTeilnehmerGefunden;

    [Header("User Übersicht Prefab")]
    public GameObject userPrefab;
    public GameObject userContainerGO;
    public GameObject userPrefabKeineTeilnehmerGefunden;
    /// <summary>
    /// Placed into the overview by AlleDatenLeeren as the empty state before any search has run.
    /// </summary>
    public GameObject userPrefabAufforderungTeilnehmerSuchen;

    [Header("User Übersicht Detailansicht Ubas Prefab")]
    public GameObject userUbasDetailseitePrefab;
    public GameObject userUbasContainerGO;

    [Header("User Gesamtübersicht Layer")]
    public GameObject userGesamtuebersichtLayer;
    public TMP_InputField inputSucheTeilnehmer;
    public GameObject buttonLoeschenSucheGo;

    [Header("ZENTERIX Detailanicht Layer")]
    public GameObject userDetailansichtLayer;
    public GameObject zenterixDetailansichtZuruckButton;
    public GameObject zenterixDetailansichtLoeschenButton;

    [Header("Suche Container")]
    public GameObject sucheContainer;

    [Header("Ladet Text Prefab")]
    public GameObject ladetTextPrefab;

    /// <summary>
    /// Last non-empty participant array from LadeUsers; an empty result leaves the previous array
    /// in place.
    /// </summary>
    DozentUserUebersicht[] dozentUsers;

    [Header("Register Adresse Container")]
    public GameObject userBearbeitenLayer;
    public TMP_InputField inputUserBearbeitenVorname;
    public TMP_InputField inputUserBearbeitenName;
    public TMP_InputField inputUserBearbeitenUnternehmenName;
    public TMP_InputField inputUserBearbeitenUnternehmenStrasse;
    public TMP_InputField inputUserBearbeitenUnternehmenPlz;
    public TMP_InputField inputUserBearbeitenUnternehmenOrt;
    public TMP_InputField inputUserBearbeitenPrivatStrasse;
    public TMP_InputField inputUserBearbeitenPrivatPlz;
    public TMP_InputField inputUserBearbeitenPrivatOrt;
    public TMP_InputField inputUserBearbeitenPasswort;
    public TMP_InputField inputUserBearbeitenPasswortWiederhollen;
    public TextMeshProUGUI textUserBearbeitenBenutzername;

    [Header("User bearbeiten Informationen zum Setzten")]
    public string insertUserBearbeitenUserId = "";
    public string insertUserBearbeitenVorname = "";
    public string insertUserBearbeitenName = "";
    public string insertUserBearbeitenUnternehmenName = "";
    public string insertUserBearbeitenUnternehmenStrasse = "";
    public string insertUserBearbeitenUnternehmenPlz = "";
    public string insertUserBearbeitenUnternehmenOrt = "";
    public string insertUserBearbeitenPrivatStrasse = "";
    public string insertUserBearbeitenPrivatPlz = "";
    public string insertUserBearbeitenPrivatOrt = "";
    public string insertUserBearbeitenBenutzername = "";

    /// <summary>
    /// Hides all layers at start, so nothing shows until StartUserLayer or another entry point
    /// enables one.
    /// </summary>
    void Awake()
    {
        AlleLayerDeaktivieren();
    }

    /// <summary>
    /// Entry point for the screen: resets the search box and list to the prompt state, then shows
    /// only the overview layer.
    /// </summary>
    public void StartUserLayer()
    {
        AlleDatenLeeren();
        AlleLayerDeaktivieren();
        userGesamtuebersichtLayer.SetActive(true);
    }

    //Bei Enter Taste Teilnehmer suchen ausführen
    private void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Enter sends a single
        // search.
        if (sucheContainer.activeInHierarchy && Input.GetKeyDown(KeyCode.Return))
        {
            SucheTeilnehmer();
        }
    }

    /// <summary>
    /// Sends the search text together with the logged-in user's id and replaces the overview list
    /// with one button per returned participant, or with the not-found prefab.
    /// </summary>
    public void LadeUsers(string search)
    {
        string json;

        //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
        if (userContainerGO.transform.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every existing child is visited.
            for (int i = 0; i < userContainerGO.transform.childCount; i++)
            {
                Destroy(userContainerGO.transform.GetChild(i).gameObject);
            }
        }
        buttonLoeschenSucheGo.SetActive(false);

        userGesamtuebersichtLayer.SetActive(true);
        userDetailansichtLayer.SetActive(false);

        // Loading placeholder; it remains until the response callback clears the container.
        Instantiate(ladetTextPrefab, userContainerGO.transform.position, userContainerGO.transform.rotation, userContainerGO.transform);

        json = JsonUtility.ToJson(new DozentDataUpdateUserUebersichtSend
        {
            user_id = dozentenManager.playerData.user_id,
            search = search
        });
        // Asynchronous: the lambda runs only when the network coroutine delivers a response, after
        // LadeUsers has already returned.
        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUsers, json, ApiSettings.area, (stringResponse) =>
        {
            DozentDataUpdateUserUebersichtResponse dozentUserUebersichtResponse;

            //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
            if (userContainerGO.transform.childCount > 0)
            {
                for (int i = 0; i < userContainerGO.transform.childCount; i++)
                {
                    Destroy(userContainerGO.transform.GetChild(i).gameObject);
                }
            }

            // Parsed after the clear, so the loading placeholder is gone whether the list or the
            // not-found entry follows.
            dozentUserUebersichtResponse = JsonUtility.FromJson<DozentDataUpdateUserUebersichtResponse>(stringResponse);

            if (dozentUserUebersichtResponse.dozentUser.Length > 0)
            {
                // Stored only when at least one participant came back.
                dozentUsers = dozentUserUebersichtResponse.dozentUser;

                foreach (DozentUserUebersicht dozentUser in dozentUsers)
                {
                    // The template is changed in place before each Instantiate; every copy takes
                    // the values present at that moment, and the template keeps the last
                    // participant's values afterwards.
                    userPrefab.name = "User-" + dozentUser.user_id;
                    UserUebersichtButton userUebersichtButton = userPrefab.GetComponentInChildren<UserUebersichtButton>();
                    userUebersichtButton.user_id = dozentUser.user_id;
                    userUebersichtButton.first_name = dozentUser.first_name;
                    userUebersichtButton.last_name = dozentUser.last_name;
                    // Reset for each participant because the template still holds the previous
                    // participant's course text.
                    userUebersichtButton.zenterixText = "";

                    foreach (DozentUserZenterixUebersicht dozentUserZenterix in dozentUser.dozentUserZenterix)
                    {
                        // Appends one line per course as "name (from - to)" with both dates
                        // converted by DateTool; two courses A and B give "A (..)<br>B (..)<br>",
                        // and TextMeshPro renders each <br> as a line break.
                        userUebersichtButton.zenterixText += dozentUserZenterix.nameZenterix + " (" + DateTool.DateConvertEnglishToGerman(dozentUserZenterix.zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(dozentUserZenterix.zenterix_to) + ")<br>";
                    }

                    //Erstelle User Button
                    Instantiate(userPrefab, userContainerGO.transform.position, userContainerGO.transform.rotation, userContainerGO.transform);
                }
            }
            else
            {
                // An empty array gives a single "no participants found" entry instead of the list.
                Instantiate(userPrefabKeineTeilnehmerGefunden, userContainerGO.transform.position, userContainerGO.transform.rotation, userContainerGO.transform);
            }
        }));
    }

    /// <summary>
    /// Lowercases the input and searches only with three or more characters: "ab" does nothing,
    /// "AbC" calls LadeUsers("abc").
    /// </summary>
    public void SucheTeilnehmer()
    {
        string textInput;

        textInput = inputSucheTeilnehmer.text.ToLower();

        if (textInput.Length > 2)
        {
            LadeUsers(textInput);
        }

    }

    /// <summary>
    /// Switches to the detail layer, requests the participant's data and courses, shows them
    /// through userUbasDetailseitePrefab, and caches the fields that editing and deletion need.
    /// </summary>
    public void LadeUserDetailansicht(string user_id)
    {
        string json;

        AlleLayerDeaktivieren();
        userDetailansichtLayer.SetActive(true);
        // The back button stays hidden while the request is pending and is shown again in the
        // callback.
        zenterixDetailansichtZuruckButton.SetActive(false);

        Instantiate(ladetTextPrefab, userUbasContainerGO.transform.position, userUbasContainerGO.transform.rotation, userUbasContainerGO.transform);

        json = JsonUtility.ToJson(new DozentDataUpdateUserZenterixDetailansichtSend
        {
            user_id = user_id
        });
        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUserUbas, json, ApiSettings.area, (stringResponse) =>
        {
            //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
            if (userUbasContainerGO.transform.childCount > 0)
            {
                for (int i = 0; i < userUbasContainerGO.transform.childCount; i++)
                {
                    Destroy(userUbasContainerGO.transform.GetChild(i).gameObject);
                }
            }

            DozentDataUserZenterixResponse dozentUserUbasResponse = JsonUtility.FromJson<DozentDataUserZenterixResponse>(stringResponse);

            // Shown for every response, including one whose parsed result fails the null check
            // below.
            zenterixDetailansichtZuruckButton.SetActive(true);

            if (dozentUserUbasResponse != null)
            {
                // Same template pattern as in LadeUsers: the prefab is filled first, then copied.
                userUbasDetailseitePrefab.name = "User-" + dozentUserUbasResponse.user_id;
                UserSucheInfoAnsichtManager userInfoAnsichtManager = userUbasDetailseitePrefab.GetComponentInChildren<UserSucheInfoAnsichtManager>();
                userInfoAnsichtManager.first_name = dozentUserUbasResponse.first_name;
                userInfoAnsichtManager.last_name = dozentUserUbasResponse.last_name;
                // Address strings are prebuilt with <br> between company name, street and "zip
                // city".
                userInfoAnsichtManager.adresse_unternehmen = dozentUserUbasResponse.company_name + "<br>" + dozentUserUbasResponse.company_street + "<br>" + dozentUserUbasResponse.company_zip + " " + dozentUserUbasResponse.company_city;
                userInfoAnsichtManager.adresse_privat = dozentUserUbasResponse.private_street + "<br>" + dozentUserUbasResponse.private_zip + " " + dozentUserUbasResponse.private_city;
                userInfoAnsichtManager.benutzername = dozentUserUbasResponse.username;
                userInfoAnsichtManager.angemeldet_am = DateTool.DateConvertEnglishToGerman(dozentUserUbasResponse.created_at) + " Uhr";
                // The course array is handed over as is; UserSucheInfoAnsichtManager builds one
                // row per entry in its Start.
                userInfoAnsichtManager.dozentUserUbas = dozentUserUbasResponse.dozentUserUbas;

                Instantiate(userUbasDetailseitePrefab, userUbasContainerGO.transform.position, userUbasContainerGO.transform.rotation, userUbasContainerGO.transform);

                //Wenn keine Ubas zu kam vorhanden sind den Löschbutton anzeigen
                if (userInfoAnsichtManager.dozentUserUbas == null || userInfoAnsichtManager.dozentUserUbas.Length == 0)
                {
                    // Deletion is offered only for a participant without courses: a null or empty
                    // array shows the button, any entry hides it.
                    zenterixDetailansichtLoeschenButton.SetActive(true);
                }
                else
                {
                    zenterixDetailansichtLoeschenButton.SetActive(false);
                }

                //Setzen der Informationen um den User bearbeiten zu können
                insertUserBearbeitenUserId = dozentUserUbasResponse.user_id;
                insertUserBearbeitenVorname = dozentUserUbasResponse.first_name;
                insertUserBearbeitenName = dozentUserUbasResponse.last_name;
                insertUserBearbeitenUnternehmenName = dozentUserUbasResponse.company_name;
                insertUserBearbeitenUnternehmenStrasse = dozentUserUbasResponse.company_street;
                insertUserBearbeitenUnternehmenPlz = dozentUserUbasResponse.company_zip;
                insertUserBearbeitenUnternehmenOrt = dozentUserUbasResponse.company_city;
                insertUserBearbeitenPrivatStrasse = dozentUserUbasResponse.private_street;
                insertUserBearbeitenPrivatPlz = dozentUserUbasResponse.private_zip;
                insertUserBearbeitenPrivatOrt = dozentUserUbasResponse.private_city;
                insertUserBearbeitenBenutzername = dozentUserUbasResponse.username;
            }

        }));
    }

    /// <summary>
    /// Opens the popup with one participant's results in one course; both ids must be non-empty,
    /// otherwise the not-found prefab is shown and no request is sent.
    /// </summary>
    public void LadeUserDetailansichtPopup(string user_id, string zenterix_id)
    {
        string json;
        // Removes content from an earlier opening before the loading placeholder is added.
        UserDetailansichtPopupKindelementeLoeschen();

        userDetailansichtPopupGo.SetActive(true);

        Instantiate(ladetTextPrefab, userDetailansichtParent.transform.position, userDetailansichtParent.transform.rotation, userDetailansichtParent.transform);


        if (!string.IsNullOrEmpty(user_id) && !string.IsNullOrEmpty(zenterix_id))
        {
            json = JsonUtility.ToJson(new DozentDataUpdateUserZenterixDetailansichtPopupSend
            {
                user_id = user_id,
                zenterix_id = zenterix_id
            });
            StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUserZenterix, json, ApiSettings.area, (stringResponse) =>
            {
                DozentDataUserZenterixPopupResponse userZenterixPopupResponse = JsonUtility.FromJson<DozentDataUserZenterixPopupResponse>(stringResponse);

                // Removes the loading placeholder before the result entry is added.
                UserDetailansichtPopupKindelementeLoeschen();

                if (userZenterixPopupResponse != null)
                {
                    // Unlike the list views, this fills the spawned instance rather than the
                    // prefab.
                    GameObject userDetailansicht = Instantiate(userDetailansichtPrefab, userDetailansichtParent.transform.position, userDetailansichtParent.transform.rotation, userDetailansichtParent.transform);
                    userDetailansicht.name = "User-" + userZenterixPopupResponse.user_id;
                    KursDetailansichtUserManager kursDetailansichtUserManager = userDetailansicht.GetComponentInChildren<KursDetailansichtUserManager>();
                    // Course period as "from - to", both dates converted by DateTool.
                    kursDetailansichtUserManager.datumText = DateTool.DateConvertEnglishToGerman(userZenterixPopupResponse.zenterix_from) + " - " + DateTool.DateConvertEnglishToGerman(userZenterixPopupResponse.zenterix_to);
                    kursDetailansichtUserManager.nameUserText = userZenterixPopupResponse.first_name + " " + userZenterixPopupResponse.last_name;
                    kursDetailansichtUserManager.nameZenterixText = userZenterixPopupResponse.nameZenterix;
                    kursDetailansichtUserManager.punkteAuswertung = userZenterixPopupResponse.punkteUserAktuell;
                    kursDetailansichtUserManager.punkteAuswertungMax = userZenterixPopupResponse.punkteUserMax;
                    kursDetailansichtUserManager.auszeichnungenAuswertung = userZenterixPopupResponse.auszeichnungenUserAktuell;
                    kursDetailansichtUserManager.auszeichnungenAuswertungMax = userZenterixPopupResponse.auszeichnungenUserMax;
                    kursDetailansichtUserManager.fehlerquoteAuswertung = userZenterixPopupResponse.fehlerquoteUserAktuell;
                    kursDetailansichtUserManager.fehlerquoteAuswertungMax = userZenterixPopupResponse.fehlerquoteUserMax;
                    kursDetailansichtUserManager.helpUsers = userZenterixPopupResponse.helpUsers;
                    kursDetailansichtUserManager.falscheFragenData = userZenterixPopupResponse.falscheFragenData;
                }
                else
                {
                    UserDetailansichtPopupKindelementeLoeschen();
                    Instantiate(userPrefabKeinenTeilnehmerGefunden, userDetailansichtParent.transform.position, userDetailansichtParent.transform.rotation, userDetailansichtParent.transform);
                }
            }));
        }
        else
        {
            UserDetailansichtPopupKindelementeLoeschen();
            Instantiate(userPrefabKeinenTeilnehmerGefunden, userDetailansichtParent.transform.position, userDetailansichtParent.transform.rotation, userDetailansichtParent.transform);
        }

    }

    /// <summary>
    /// Clearing on close means a reopened popup never shows the previous participant.
    /// </summary>
    public void UserDetailansichtPopupSchliessen()
    {
        userDetailansichtPopupGo.SetActive(false);
        UserDetailansichtPopupKindelementeLoeschen();
    }

    /// <summary>
    /// Shared clear, used before loading, after the response and on close.
    /// </summary>
    void UserDetailansichtPopupKindelementeLoeschen()
    {
        //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
        if (userDetailansichtParent.transform.childCount > 0)
        {
            for (int i = 0; i < userDetailansichtParent.transform.childCount; i++)
            {
                Destroy(userDetailansichtParent.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Shows only the edit layer and fills the form from the cached detail fields; with no cached
    /// id the inputs keep whatever they last held.
    /// </summary>
    public void UserBearbeitenLaden()
    {
        AlleLayerDeaktivieren();
        userBearbeitenLayer.SetActive(true);

        if (insertUserBearbeitenUserId != "")
        {
            inputUserBearbeitenVorname.text = insertUserBearbeitenVorname;
            inputUserBearbeitenName.text = insertUserBearbeitenName;
            inputUserBearbeitenUnternehmenName.text = insertUserBearbeitenUnternehmenName;
            inputUserBearbeitenUnternehmenStrasse.text = insertUserBearbeitenUnternehmenStrasse;
            inputUserBearbeitenUnternehmenPlz.text = insertUserBearbeitenUnternehmenPlz;
            inputUserBearbeitenUnternehmenOrt.text = insertUserBearbeitenUnternehmenOrt;
            inputUserBearbeitenPrivatStrasse.text = insertUserBearbeitenPrivatStrasse;
            inputUserBearbeitenPrivatPlz.text = insertUserBearbeitenPrivatPlz;
            inputUserBearbeitenPrivatOrt.text = insertUserBearbeitenPrivatOrt;
            textUserBearbeitenBenutzername.text = insertUserBearbeitenBenutzername;
            // Both password fields start empty, so saving without typing a password sends an empty
            // password.
            inputUserBearbeitenPasswort.text = "";
            inputUserBearbeitenPasswortWiederhollen.text = "";
        }
    }

    public void UserBearbeitenSpeichern()
    {
        string json;

        // The first name is the only required field; last name and addresses may be empty.
        if (inputUserBearbeitenVorname.text == "")
        {
            dozentenManager.MessagePopup("error", "Bitte Vornamen eingeben.", 5f);
            return;
        }
        else
        {
            //Password erstellen wenn vorhanden
            if (inputUserBearbeitenPasswort.text != "")
            {
                // The password is optional, but when one is entered it must have at least 4
                // characters, contain no space and match the repeat field, checked in that order:
                // "abc" fails on length, "ab cd" on the space, and "abcd" against "abce" on the
                // mismatch.
                bool hasWhiteSpace = inputUserBearbeitenPasswort.text.Contains(" ");

                if (inputUserBearbeitenPasswort.text.Length < 4)
                {
                    dozentenManager.MessagePopup("error", "Beim Passwort min. 4 Zeichen verwenden.", 5f);
                    return;
                }
                else
                {
                    if (hasWhiteSpace)
                    {
                        dozentenManager.MessagePopup("error", "Beim Passwort keine Leerzeichen verwenden.", 5f);
                        return;
                    }
                    else
                    {
                        if (inputUserBearbeitenPasswort.text != inputUserBearbeitenPasswortWiederhollen.text)
                        {
                            dozentenManager.MessagePopup("error", "Passwort und Passwort wiederholen sind nicht identisch.", 5f);
                            return;
                        }
                    }
                }
            }

            // The id comes from the cached detail response, not from the form; the password is
            // sent as typed.
            json = JsonUtility.ToJson(new JsonEditUserDataSend
            {
                user_id = insertUserBearbeitenUserId,
                first_name = inputUserBearbeitenVorname.text,
                last_name = inputUserBearbeitenName.text,
                company_name = inputUserBearbeitenUnternehmenName.text,
                company_street = inputUserBearbeitenUnternehmenStrasse.text,
                company_zip = inputUserBearbeitenUnternehmenPlz.text,
                company_city = inputUserBearbeitenUnternehmenOrt.text,
                private_street = inputUserBearbeitenPrivatStrasse.text,
                private_zip = inputUserBearbeitenPrivatPlz.text,
                private_city = inputUserBearbeitenPrivatOrt.text,
                password = inputUserBearbeitenPasswort.text
            });
            StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUserBearbeiten, json, ApiSettings.area, (stringResponse) =>
            {
                JsonEditUserDataResponse jsonEditUserResponse = JsonUtility.FromJson<JsonEditUserDataResponse>(stringResponse);

                // An empty response shows no message at all.
                if (!string.IsNullOrEmpty(stringResponse))
                {
                    // Success needs both an empty error and status "valid"; the detail view is
                    // then reloaded with the returned id, which also refreshes the cached fields.
                    if (jsonEditUserResponse.error == "" && jsonEditUserResponse.status == "valid")
                    {
                        LadeUserDetailansicht(jsonEditUserResponse.user_id);
                        dozentenManager.MessagePopup("success", "Daten des Teilnehmers wurden erfolgreich geändert.", 5f);
                    }
                    else
                    {
                        dozentenManager.MessagePopup("error", jsonEditUserResponse.error, 5f);
                    }
                }
            }));
        }
    }

    /// <summary>
    /// Leaves the form without saving by reloading the cached participant's detail view, so unsaved
    /// edits are discarded.
    /// </summary>
    public void UserBearbeitenAbbrechen()
    {
        LadeUserDetailansicht(insertUserBearbeitenUserId);
    }

    /// <summary>
    /// Sends a delete request for the cached participant id; the server's error text, if any, is
    /// shown as the message.
    /// </summary>
    public void UserLoeschen()
    {
        string json;

        json = JsonUtility.ToJson(new JsonLoeschenUserDataSend
        {
            user_id = insertUserBearbeitenUserId
        });
        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUserLoeschen, json, ApiSettings.area, (stringResponse) =>
        {
            JsonLoeschenUserDataResponse jsonLoeschenUserDataResponse = JsonUtility.FromJson<JsonLoeschenUserDataResponse>(stringResponse);

            if (jsonLoeschenUserDataResponse.error == "")
            {
                // On success the screen returns to the reset overview and the cached id is
                // cleared, so the edit and delete methods no longer target the removed
                // participant.
                StartUserLayer();
                dozentenManager.MessagePopup("success", "Teilnehmer wurde erfolgreich gelöscht.", 5f);
                insertUserBearbeitenUserId = "";
            }
            else
            {
                dozentenManager.MessagePopup("error", jsonLoeschenUserDataResponse.error, 5f);
            }
        }));
    }


    /// <summary>
    /// Returns to the overview without reloading it, so the list still shows the last search; only
    /// the detail container is emptied.
    /// </summary>
    public void ZuruckZurGesamtansicht()
    {
        userGesamtuebersichtLayer.SetActive(true);
        userDetailansichtLayer.SetActive(false);

        //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
        if (userUbasContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < userUbasContainerGO.transform.childCount; i++)
            {
                Destroy(userUbasContainerGO.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Covers the edit layer and the popup as well as the two main layers.
    /// </summary>
    void AlleLayerDeaktivieren()
    {
        userGesamtuebersichtLayer.SetActive(false);
        userDetailansichtLayer.SetActive(false);
        userBearbeitenLayer.SetActive(false);
        userDetailansichtPopupGo.SetActive(false);
    }

    /// <summary>
    /// Empties the search box and the list, then places the search prompt; the layers are left
    /// unchanged.
    /// </summary>
    public void AlleDatenLeeren()
    {
        inputSucheTeilnehmer.text = "";

        //Lösche alle Kind Elemente der Container wenn welche vorhanden sind
        if (userContainerGO.transform.childCount > 0)
        {
            for (int i = 0; i < userContainerGO.transform.childCount; i++)
            {
                Destroy(userContainerGO.transform.GetChild(i).gameObject);
            }
        }

        Instantiate(userPrefabAufforderungTeilnehmerSuchen, userContainerGO.transform.position, userContainerGO.transform.rotation, userContainerGO.transform);
    }



}
