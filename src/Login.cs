/*
 * Drives the app's entry screens: login, course-code entry, full and short user registration, and
 * device registration, each shown as one layer under a shared canvas. A session starts either from
 * a token kept in PlayerPrefs (OnEnable) or from LoginCheck, which stores the token and hierarchy
 * and then calls GetUserSettings. That coroutine copies the user, level and quiz payload into the
 * shared PlayerData, LevelData, QuizData and AppInfo objects, then picks a scene or the course
 * screen by hierarchy and course id. The PlayerPrefs keys authToken, hierarchId and zenterix_id
 * carry state between these methods, and network or HTTP errors in LoginCheck and GetUserInfo wipe
 * them through DeleteAllLoginSettings.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

/**
 * FIRST-USER - COURSE-CODE - LOGIN
 **/

public class Login : MonoBehaviour
{
    //Canvas Gameobject
    [Header("Canvas GameObject")]
    public GameObject canvasGameObject;

    //Netzwerkverbindung
    [SerializeField, Header("Network - Alle Methoden für die Kommunikation zwischen App und Server ")]Network network;

    //Benutzername und Passwort Eingabe
    [Header("Eingabefelder Username und Passwort")]
    public TMP_InputField inputUsername;
    public TMP_InputField inputPassword;

    //Successmeldung 
    [Header("Erfolgreich Ausgabetext Login")]
    public GameObject successTextGo;
    public TextMeshProUGUI successText;

    //Fehlermeldung
    [Header("Fehler Ausgabetext Login")]
    public GameObject errorTextGo;
    public TextMeshProUGUI errorText;

    //Login GameObject
    [Header("Login Container")]
    public GameObject loginContent;

    //Register GameObjects (Name,Adresse,Zugangsdaten,FehlerMeldung)
    [Header("Register Adresse Container")]
    public GameObject registerAdressContent;
    /// <summary>
    /// Full registration layer. RegisterUser sends nothing unless each of its twelve input fields
    /// is non-empty.
    /// </summary>
    public GameObject registerAdressErrorTextGo;
    public TextMeshProUGUI registerAdressErrorText;
    public TMP_InputField inputRegisterAdressVorname;
    public TMP_InputField inputRegisterAdressName;
    public TMP_InputField inputRegisterAdressUnternehmenName;
    public TMP_InputField inputRegisterAdressUnternehmenStrasse;
    public TMP_InputField inputRegisterAdressUnternehmenPlz;
    public TMP_InputField inputRegisterAdressUnternehmenOrt;
    public TMP_InputField inputRegisterAdressPrivatStrasse;
    public TMP_InputField inputRegisterAdressPrivatPlz;
    public TMP_InputField inputRegisterAdressPrivatOrt;
    public TMP_InputField inputRegisterAdressBenutzername;
    public TMP_InputField inputRegisterAdressPasswort;
    public TMP_InputField inputRegisterAdressPasswortWiederhollen;

    [Header("Register Adresse Simple Container")]
    public GameObject registerAdressContentSimple;
    /// <summary>
    /// Short registration layer, which asks only for a username and the password twice.
    /// RegisterUserSimple also sends the username as first_name.
    /// </summary>
    public GameObject registerAdressErrorTextGoSimple;
    public TextMeshProUGUI registerAdressErrorTextSimple;
    public TMP_InputField inputRegisterAdressBenutzernameSimple;
    public TMP_InputField inputRegisterAdressPasswortSimple;
    public TMP_InputField inputRegisterAdressPasswortWiederhollenSimple;

    //Register Course Ein/Austragung
    [Header("Register Kurs Container")]
    public GameObject registerCourseContent;
    public GameObject errorTextCodeGo;
    public TextMeshProUGUI errorTextCode;
    public TMP_InputField inputCode;
    /// <summary>
    /// These two buttons are toggled as a pair. DisplayRegisterCourse shows the code-login button,
    /// while GetUserInfo swaps to the logout button when a logged-in user still has no course.
    /// </summary>
    public GameObject buttonCodeLoginGo;
    public GameObject buttonCodeLogoutGo;

    //Register Device
    [Header("Register Gerät Container")]
    public GameObject registerDeviceContent;
    public GameObject errorTextDevicePinGo;
    public TextMeshProUGUI errorTextDevicePin;
    /// <summary>
    /// PIN field for RegisterDevice. DisplayRegisterDevice clears it each time the layer opens.
    /// </summary>
    public TMP_InputField inputRegisterDevicePinTan;

    //PlayerData (authToken; hierarchId; zenterix_id; client_id; section_id; user_id; first_name; last_name; company_name; company_street; company_city)
    [Header("PlayerData Informationen")]
    public PlayerData playerData;

    //AppInfo (clientId (im Playerdata))
    [Header("Informationen zu dieser App (z.B. ClientId)")]
    public AppInfo appInfo;

    //LevelData
    [Header("LevelData Informationen")]
    public LevelData levelData;

    //Quiz-Daten
    [Header("QuizData Informationen")]
    public QuizData quizData;

    //Json-Variablen
    private LoginData responseLoginData;
    /// <summary>
    /// Last parsed server responses. responseCourseData is reused for the course, full registration
    /// and short registration replies, so each callback overwrites what the previous one left
    /// there.
    /// </summary>
    private UserData responseUserData;
    private JsonSetCourseData responseCourseData;
    private JsonRegisterDeviceData responseDeviceData;

    //DropDown Werte
    private List<string> dropdownZenterixId = new List<string>();
    private int dropdownPos;

    //Bool Variablen
    private bool invokeGetCourse = false;

    /// <summary>
    /// Counts taps on the hidden device-registration button. AlleLayerAusblenden resets it, so
    /// switching to any other layer between taps starts the count over.
    /// </summary>
    private int oeffneDeviceLayerCount = 0;

    /// <summary>
    /// Runs each time the component is enabled. authToken and hierarchId are left in PlayerPrefs
    /// here, and GetUserInfo relies on hierarchId still holding the value that the last successful
    /// LoginCheck saved.
    /// </summary>
    private void OnEnable()
    {
        playerData.DeleteAllData();
        PlayerPrefs.DeleteKey("zenterix_id");

        // A stored token resumes the session without asking for credentials. It is checked only
        // after the player data and any pending zenterix_id were cleared above, so a resumed session
        // never mixes with values from an earlier run.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("authToken")))
        {
            GetUserSettings(ApiSettings.userSettingsUrl, PlayerPrefs.GetString("authToken"), ApiSettings.area);
        }
        else
        {
            DisplayLogin();
        }
    }
    /// <summary>
    /// Button handler for the login form. Only empty fields are rejected locally; a single space
    /// passes and is sent as is. Earlier error and success texts are hidden first, so only the
    /// outcome of this attempt shows.
    /// </summary>
    public void CheckLogin()
    {
        errorTextGo.SetActive(false);
        successTextGo.SetActive(false);
        if (inputUsername.text == "" || inputPassword.text == "")
        {
            errorTextGo.SetActive(true);
            errorText.text = "Benutzername und Passwort eingeben";
        }
        else
        {
            errorTextGo.SetActive(false);
            StartCoroutine(LoginCheck(inputUsername.text, inputPassword.text, ApiSettings.area));
        }
    }
    /// <summary>
    /// Posts the credentials together with the app's section_id, the area, the device identifier
    /// and a JSON-serialized DeviceInfoData. CheckLogin calls it, and so does RegisterUserSimple
    /// after a short registration, with the fields just entered.
    /// </summary>
    IEnumerator LoginCheck(string username, string password, string area)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("username", username);
        formData.AddField("password", password);
        formData.AddField("section_id", appInfo.section_id);
        formData.AddField("area", area);
        formData.AddField("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString());

        DeviceInfoData deviceInfo = new DeviceInfoData();
        string jsonDeviceInfo = JsonUtility.ToJson(deviceInfo);
        formData.AddField("device", jsonDeviceInfo);

        // The using block disposes the request once its response has been handled in either
        // branch.
        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.loginUrl, formData))
        {
            yield return www.SendWebRequest();
            // isHttpError covers status codes of 400 and above, so 401, 400 and 403 each get their
            // own message. Everything else, including a failed connection, shows a generic message
            // and is logged with the response body.
            if (www.isNetworkError || www.isHttpError)
            {
                errorTextGo.SetActive(true);

                AlleLayerAusblenden();
                loginContent.SetActive(true);
                // A failed login wipes every PlayerPrefs key, so a zenterix_id stored by SetCourse
                // before registration is lost as well.
                DeleteAllLoginSettings();
                if (www.responseCode == 401)
                {
                    errorText.text = "Zugangsdaten fehlerhaft!";
                    // Only a 401 clears the password field, which leaves the username in place for
                    // a retry.
                    inputPassword.text = "";
                }
                else if (www.responseCode == 400)
                {
                    errorText.text = "Zugangsdaten fehlerhaft übertragen!";
                }
                else if (www.responseCode == 403)
                {
                    errorText.text = "Zugang verweigert.";
                }
                else
                {
                    errorText.text = "Fehler bei der Kommunikation mit dem Server!";
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }
            }
            else
            {
                // A successful status other than 200, for example 204, goes to the generic error
                // branch below and nothing is stored.
                if (www.responseCode == 200)
                {
                    responseLoginData = JsonUtility.FromJson<LoginData>(www.downloadHandler.text);
                    // auth_status is compared with the exact string valid. Any other value shows
                    // the server's own error text and stores no token.
                    if (responseLoginData.auth_status == "valid")
                    {
                        PlayerPrefs.SetString("authToken", responseLoginData.auth);
                        // hierarchy arrives as a string. short.Parse accepts only an integer from
                        // -32768 to 32767, and the result is stored as an int for GetUserInfo's
                        // role checks, for example 100 or 200.
                        PlayerPrefs.SetInt("hierarchId", short.Parse(responseLoginData.hierarchy));
                        // The fresh token is passed in directly here. GetUserInfo later copies the
                        // stored one from PlayerPrefs into playerData.
                        GetUserSettings(ApiSettings.userSettingsUrl, responseLoginData.auth, ApiSettings.area);
                    }
                    else
                    {
                        errorTextGo.SetActive(true);
                        errorText.text = responseLoginData.error;
                    }
                }
                else
                {
                    errorTextGo.SetActive(true);
                    errorText.text = "Es ist ein Fehler aufgetreten. Bitte informieren Sie den Administrator.";
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }
            }
        }
    }
    /// <summary>
    /// Starts GetUserInfo on this MonoBehaviour. It is called from OnEnable with a stored token,
    /// from LoginCheck after a valid login, and from SetCourse after a course is attached.
    /// </summary>
    public void GetUserSettings(string url, string authToken, string area)
    {
        StartCoroutine(GetUserInfo(url, authToken, area));
    }

    /// <summary>
    /// Fetches the user's profile with a GET request whose headers carry the token plus the app's
    /// client id, section id, level version, quiz version and device id. Further down,
    /// appInfo.level_version and quiz_version are updated from this same response, so a repeated
    /// call reports the versions last received.
    /// </summary>
    IEnumerator GetUserInfo(string url, string authToken, string area)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("X-Auth-Token", authToken);
        www.SetRequestHeader("Area", area);
        www.SetRequestHeader("App-Client-Id", appInfo.client_id);
        www.SetRequestHeader("App-Section-Id", appInfo.section_id);
        www.SetRequestHeader("App-Level-Version", appInfo.level_version.ToString());
        www.SetRequestHeader("App-Quiz-Version", appInfo.quiz_version.ToString());
        www.SetRequestHeader("App-Device-Id", SystemInfo.deviceUniqueIdentifier.ToString());

        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            errorTextGo.SetActive(true);

            loginContent.SetActive(true);
            registerAdressContentSimple.SetActive(false);
            // This path also runs when OnEnable's stored token is rejected. DeleteAllLoginSettings
            // then removes that token, so the next enable shows the login form instead of retrying
            // the same token.
            DeleteAllLoginSettings();
            if (www.responseCode == 401)
            {
                errorText.text = "Zugangsdaten fehlerhaft!";
                inputPassword.text = "";
            }
            else if (www.responseCode == 400)
            {
                errorText.text = "Zugangsdaten fehlerhaft übertragen!";
            }
            else if (www.responseCode == 403)
            {
                errorText.text = "Zugang verweigert.";
            }
            else
            {
                errorText.text = "Fehler bei der Kommunikation mit dem Server!";
                Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        }
        else
        {
            if (www.responseCode == 200)
            {
                responseUserData = JsonUtility.FromJson<UserData>(www.downloadHandler.text);
                // GetInt returns 0 when hierarchId is missing. A session with no stored hierarchy
                // therefore falls to the error branch at the end and fills none of playerData.
                if (PlayerPrefs.GetInt("hierarchId") > 0)
                {
                    playerData.authToken = PlayerPrefs.GetString("authToken");
                    playerData.hierarchId = PlayerPrefs.GetInt("hierarchId");

                    //Soll- oder Leerwerte den PlayerData zuweisen
                    playerData.user_id = responseUserData.user_id;
                    playerData.client_id = responseUserData.client_id;
                    playerData.section_id = responseUserData.section_id;
                    playerData.module_id = responseUserData.module_id;
                    playerData.first_name = responseUserData.first_name;
                    playerData.last_name = responseUserData.last_name;
                    playerData.company_name = responseUserData.company_name;
                    playerData.company_street = responseUserData.company_street;
                    playerData.company_zip = responseUserData.company_zip;
                    playerData.company_city = responseUserData.company_city;
                    playerData.private_street = responseUserData.private_street;
                    playerData.private_zip = responseUserData.private_zip;
                    playerData.private_city = responseUserData.private_city;


                    //LEVELDATEN bei Erfolgreichem Login setzen
                    JsonLevelModule[] moduleTemp = responseUserData.levelData.module;
                    // The whole level tree is rebuilt only when the response holds a module array;
                    // when it is null, LevelData and appInfo.level_version keep their previous
                    // contents. Each module, its lernmodule and their markers are copied field by
                    // field into new LevelModule, LevelLernmodule and LevelMarker objects.
                    if (responseUserData.levelData.module != null)
                    {
                        levelData.module = null;
                        levelData.levelVersion = responseUserData.levelData.levelVersion;
                        appInfo.level_version = responseUserData.levelData.levelVersion;
                        // Arrays are sized from the response. For example, 3 modules with 2
                        // lernmodule each give a module array of length 3 holding inner arrays of
                        // length 2. Old entries are dropped, not merged.
                        levelData.module = new LevelModule[moduleTemp.Length];
                        for (int i = 0; i < moduleTemp.Length; i++)
                        {
                            levelData.module[i] = new LevelModule();
                            // selectedModul is the same object just stored in the array, so
                            // setting its fields fills levelData directly. The lernmodule and
                            // marker loops below use the same pattern.
                            LevelModule selectedModul = levelData.module[i];
                            selectedModul.moduleId = moduleTemp[i].moduleId;
                            selectedModul.moduleName = moduleTemp[i].moduleName;
                           
                            selectedModul.maxPunkte = moduleTemp[i].maxPunkte;
                            selectedModul.neu = moduleTemp[i].neu;
                            selectedModul.lernmodule = null;
                            JsonLevelLernmodule[] lernmoduleTemp = moduleTemp[i].lernmodule;
                            selectedModul.lernmodule = new LevelLernmodule[lernmoduleTemp.Length];
                            for (int j = 0; j < lernmoduleTemp.Length; j++)
                            {
                                levelData.module[i].lernmodule[j] = new LevelLernmodule();
                                LevelLernmodule selectedLernmodule = levelData.module[i].lernmodule[j];
                                selectedLernmodule.lernmoduleName = lernmoduleTemp[j].lernmoduleName;
                                selectedLernmodule.szeneName = lernmoduleTemp[j].szeneName;
                                selectedLernmodule.abhaengigkeit = lernmoduleTemp[j].abhaengigkeit;
                               selectedLernmodule.marker = null;
                                JsonLevelMarker[] markerTemp = lernmoduleTemp[j].marker;
                                selectedLernmodule.marker = new LevelMarker[markerTemp.Length];
                                for (int l = 0; l < markerTemp.Length; l++)
                                {
                                    levelData.module[i].lernmodule[j].marker[l] = new LevelMarker();
                                    LevelMarker selectedMarker = levelData.module[i].lernmodule[j].marker[l];
                                    selectedMarker.markerId = markerTemp[l].markerId;
                                    selectedMarker.markerIdent = markerTemp[l].markerIdent;
                                    selectedMarker.markerName = markerTemp[l].markerName;
                                    selectedMarker.markerNavigation = markerTemp[l].markerNavigation;
                                    selectedMarker.markerUnternavigation = markerTemp[l].markerUnternavigation;
                                    selectedMarker.maxPunkte = markerTemp[l].maxPunkte;
                                    selectedMarker.neu = markerTemp[l].neu;
                                    selectedMarker.quiz = markerTemp[l].quiz;
                                    selectedMarker.markerEingeruckt = markerTemp[l].markerEingeruckt;
                                }
                            }
                        }
                    }

                    //QUIZDATEN bei Erfolgreichem Login
                    JsonFrage[] fragenTemp = responseUserData.quizData.fragen;
                    // The quiz follows the same pattern as the level data. With a non-null fragen
                    // array, quizVersion, quizId and every question with its answers replace the
                    // old QuizData contents; a null array leaves QuizData and appInfo.quiz_version
                    // unchanged.
                    if (responseUserData.quizData.fragen != null)
                    {
                        
                        quizData.fragen = null;
                        quizData.quizVersion = responseUserData.quizData.quizVersion;
                        appInfo.quiz_version = responseUserData.quizData.quizVersion;
                        quizData.quizId = responseUserData.quizData.quizId;
                        quizData.fragen = new Frage[fragenTemp.Length];
                        for (int i = 0; i < fragenTemp.Length; i++)
                        {
                            quizData.fragen[i] = new Frage();
                            Frage selectedFrage = quizData.fragen[i];
                            selectedFrage.frageText = fragenTemp[i].frageText;
                            selectedFrage.frageId = fragenTemp[i].frageId;
                            selectedFrage.punkte = fragenTemp[i].punkte;
                            selectedFrage.zeitLimit = fragenTemp[i].zeitLimit;
                            selectedFrage.fragePosition = fragenTemp[i].fragePosition;
                            selectedFrage.gapText = fragenTemp[i].gapText;
                            selectedFrage.typFrage = fragenTemp[i].typFrage;
                            selectedFrage.frageBildName = fragenTemp[i].frageBildName;
                            selectedFrage.antwort = null;
                            JsonAntwort[] antwortTemp = fragenTemp[i].antwort;
                            // Each answer carries both a drag object and a place object, each with
                            // an image, size and position, and all of them are copied one to one
                            // whatever the question type.
                            selectedFrage.antwort = new Antwort[antwortTemp.Length];
                            for (int j = 0; j < antwortTemp.Length; j++)
                            {
                                quizData.fragen[i].antwort[j] = new Antwort();
                                Antwort selectedAntwort = quizData.fragen[i].antwort[j];
                                selectedAntwort.antwortId = antwortTemp[j].antwortId;
                                selectedAntwort.antwortIdent = antwortTemp[j].antwortIdent;
                                selectedAntwort.antwort = antwortTemp[j].antwort;
                                selectedAntwort.richtigeAntwort = antwortTemp[j].richtigeAntwort;

                                selectedAntwort.dragObjectImage = antwortTemp[j].dragObjectImage;
                                selectedAntwort.dragObjectWidth = antwortTemp[j].dragObjectWidth;
                                selectedAntwort.dragObjectHeight = antwortTemp[j].dragObjectHeight;
                                selectedAntwort.dragObjectPosX = antwortTemp[j].dragObjectPosX;
                                selectedAntwort.dragObjectPosY = antwortTemp[j].dragObjectPosY;

                                selectedAntwort.placeObjectImage = antwortTemp[j].placeObjectImage;
                                selectedAntwort.placeObjectWidth = antwortTemp[j].placeObjectWidth;
                                selectedAntwort.placeObjectHeight = antwortTemp[j].placeObjectHeight;
                                selectedAntwort.placeObjectPosX = antwortTemp[j].placeObjectPosX;
                                selectedAntwort.placeObjectPosY = antwortTemp[j].placeObjectPosY;
                            }
                        }
                    }

                    // An empty zenterix_id with a hierarchy below 200 means the trainee has no course
                    // yet. The course screen opens instead of a scene, and nothing below this
                    // branch (progress, role switch) runs.
                    if (responseUserData.zenterix_id == "" && PlayerPrefs.GetInt("hierarchId") < 200)
                    {
                        //Anmelden zum Kurs, wird nur erstgemalig für zenteRix-Teilnehmer (Student) aufgerufen
                        DisplayRegisterCourse();
                        // DisplayRegisterCourse has just shown the code-login button. The pair is
                        // flipped right after, so a user who is already logged in sees the logout
                        // button on the course screen.
                        buttonCodeLoginGo.SetActive(false);
                        buttonCodeLogoutGo.SetActive(true);
                    }
                    else
                    {
                        //Benutzer wurde bereits einem Kurs (echten uebungsbetrieb-augmented Kurs) zugeordnet.

                        //Benutzerspezifische Einstellungen (aus der Datenbank)
                        playerData.zenterix_id = responseUserData.zenterix_id;
                        playerData.punkte = responseUserData.points;
                        playerData.schwierigkeitsstufe = responseUserData.difficulty_level;
                        playerData.standortSzene = responseUserData.pos_now_scene_name;
                        playerData.standortZeitInTimeline = (float)responseUserData.pos_now_scene_timeline_time;
                        playerData.standortMarker = responseUserData.pos_now_marker;
                        // springeZuScene and springeZuMarker start out equal to the stored
                        // position values set just above.
                        playerData.springeZuScene = responseUserData.pos_now_scene_name;
                        playerData.springeZuMarker = responseUserData.pos_now_marker;

                        playerData.maxPosUserMarker = responseUserData.maxPosUserMarker;
                        playerData.markerVerlauf = responseUserData.markerVerlauf;
                        playerData.allgemeineInformationenDurchgemacht = responseUserData.allgemeineInformationenDurchgemacht;

                        // Stops any method this component scheduled with Invoke before a scene is
                        // loaded below.
                        CancelInvoke();
                        invokeGetCourse = false;
                        // Merges second-run progress into the entries already in
                        // playerData.zweiteDurchgaenge by matching each entry's name to the
                        // server's ident_id. A null server array resets every entry to time 0 and
                        // not finished. A non-empty array resets only the entries without a match.
                        // An empty array leaves every entry unchanged. If ident_id values repeat,
                        // the last match wins, and server entries with no local counterpart are
                        // ignored.
                        foreach (ZweiterDurchgang element in playerData.zweiteDurchgaenge)
                        {
                            if (responseUserData.zweiteDurchgaenge != null)
                            {
                                if (responseUserData.zweiteDurchgaenge.Length != 0)
                                {

                                    bool matchFound = false;
                                    foreach (ZweiteDurchgaenge element1 in responseUserData.zweiteDurchgaenge)
                                    {

                                        if (element.name == element1.ident_id)
                                        {
                                            element.zeit = element1.zeit;
                                            element.istFertig1 = element1.istFertig1;
                                            element.istFertig2 = element1.istFertig2;
                                            matchFound = true;
                                        }
                                    }
                                    if (matchFound == false)
                                    {
                                        //------------------------------
                                        //- nicht gefunden in Datenbank
                                        //------------------------------
                                        element.zeit = 0;
                                        element.istFertig1 = false;
                                        element.istFertig2 = false;
                                    }
                                }
                            }
                            else
                            {
                                //------------------------------
                                //- nicht gefunden in Datenbank
                                //------------------------------
                                element.zeit = 0;
                                element.istFertig1 = false;
                                element.istFertig2 = false;
                            }
                        }
                        // Hierarchy 200 always gets difficulty level 3, overriding the
                        // difficulty_level just copied from the server.
                        if (playerData.hierarchId == 200)
                        {
                            playerData.schwierigkeitsstufe = 3;
                         }
                        //Anzeige je nach Rolle (Student = hierarchyId: 100 oder Dozent = hierarchyId: 200)
                        if (playerData.hierarchId == 100)
                        {
                            
                            SceneManager.LoadScene("LoadDontDestroyObjects");
                        }
                        else if (playerData.hierarchId == 200)
                        {
                            SceneManager.LoadScene("DozentDashboard");
                        }
                        else
                        {
                            // A hierarchy other than 100 or 200 loads no scene. Only the error
                            // text is set and the response is logged, and the layers currently
                            // shown stay as they are.
                            errorText.text = "Keine Rolle für den Benutzer gefunden.";
                            Debug.LogError("{'Error':'Login-Fehler', 'Reason':'Hierarchy-ID ungültig oder nicht vorhanden', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                        }
                    }
                }
                else
                {
                    // Reached when no hierarchy is stored. The canvas and login layer are
                    // reactivated, but unlike the HTTP error path the stored token is not deleted.
                    canvasGameObject.SetActive(true);
                    errorTextGo.SetActive(true);
                    loginContent.SetActive(true);

                    registerAdressContentSimple.SetActive(false);

                    errorText.text = "Es ist etwas schief gelaufen. Wende Dich bitte an den Administrator.";
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'Hierarchy-ID ungültig oder nicht vorhanden', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }
            }
        }
    }
    /// <summary>
    /// Hides all five layers and restarts the device tap counter. DisplayLogin,
    /// DisplayRegisterAdress, DisplayRegisterCourse and DisplayRegisterDevice each call it first
    /// and then show their own single layer.
    /// </summary>
    private void AlleLayerAusblenden()
    {
        loginContent.SetActive(false);
        registerAdressContent.SetActive(false);
        registerAdressContentSimple.SetActive(false);
        registerCourseContent.SetActive(false);
        registerDeviceContent.SetActive(false);
        oeffneDeviceLayerCount = 0;
    }
    /// <summary>
    /// Also activates the canvas and clears both credential fields and every message, so it serves
    /// as the reset after a registration or a device registration. Callers that want a success
    /// message set it afterwards.
    /// </summary>
    public void DisplayLogin()
    {
        AlleLayerAusblenden();
        errorTextGo.SetActive(false);
        successTextGo.SetActive(false);
        canvasGameObject.SetActive(true);
        loginContent.SetActive(true);
        errorText.text = "";
        inputUsername.text = "";
        inputPassword.text = "";
        successText.text = "";
    }
    /// <summary>
    /// Clears all twelve fields, so values from a previous attempt never reach RegisterUser.
    /// SetCourse opens this layer when no token is stored.
    /// </summary>
    public void DisplayRegisterAdress()
    {
        AlleLayerAusblenden();
        registerAdressErrorTextGo.SetActive(false);
        registerAdressContent.SetActive(true);
        registerAdressErrorText.text = "";
        inputRegisterAdressVorname.text = "";
        inputRegisterAdressName.text = "";
        inputRegisterAdressUnternehmenName.text = "";
        inputRegisterAdressUnternehmenStrasse.text = "";
        inputRegisterAdressUnternehmenPlz.text = "";
        inputRegisterAdressUnternehmenOrt.text = "";

        inputRegisterAdressPrivatStrasse.text = "";
        inputRegisterAdressPrivatPlz.text = "";
        inputRegisterAdressPrivatOrt.text = "";

        inputRegisterAdressBenutzername.text = "";
        inputRegisterAdressPasswort.text = "";
        inputRegisterAdressPasswortWiederhollen.text = "";
        successText.text = "";
    }
    /// <summary>
    /// GetUserInfo opens this screen for a logged-in trainee who has no course. The button pair is
    /// set here for a user who is not logged in, and the caller may flip it afterwards.
    /// </summary>
    public void DisplayRegisterCourse()
    {
        AlleLayerAusblenden();
        errorTextCodeGo.SetActive(false);
        registerCourseContent.SetActive(true);
        buttonCodeLoginGo.SetActive(true);
        buttonCodeLogoutGo.SetActive(false);
        errorTextCode.text = "";
        inputCode.text = "";
        successText.text = "";
    }
    /// <summary>
    /// Hidden entry to device registration. Taps one to three raise the counter from 0 to 3, and
    /// the fourth tap sees 3 &gt; 2 and opens the layer. Opening calls AlleLayerAusblenden, so the
    /// counter is already 0 before it is reset again here.
    /// </summary>
    public void DisplayRegisterDeviceButton()
    {
        if(oeffneDeviceLayerCount>2)
        {
            DisplayRegisterDevice();
            oeffneDeviceLayerCount = 0;
        }
        else
        {
            oeffneDeviceLayerCount++;
        }
        
    }
    /// <summary>
    /// Opens the device PIN layer with an empty field. RegisterDevice handles the submission.
    /// </summary>
    public void DisplayRegisterDevice()
    {
        AlleLayerAusblenden();
        inputRegisterDevicePinTan.text = "";
        registerDeviceContent.SetActive(true);
    }
    /// <summary>
    /// Sends the entered course code with the app's section_id and playerData.user_id. GetUserInfo
    /// fills user_id only for a logged-in user, so a code entered before registration goes out with
    /// whatever user_id playerData holds at that moment.
    /// </summary>
    public void SetCourse()
    {
        errorTextCodeGo.SetActive(false);
        errorTextCode.text = "";
        if (inputCode.text == "")
        {
            errorTextCodeGo.SetActive(true);
            errorTextCode.text = "Bitte den Code eingeben";
        }
        else
        {

            List<Forms> formData = new List<Forms>
            {
               new Forms("code", inputCode.text),
               new Forms("section_id", appInfo.section_id),
               new Forms("user_id", playerData.user_id)
            };

            StartCoroutine(network.CoroutineGetJsonFromUrlPost(ApiSettings.userSetCourse, formData, ApiSettings.area, (string stringResponse) =>
            {
                responseCourseData = JsonUtility.FromJson<JsonSetCourseData>(stringResponse);
                // An empty response body skips all handling, so the course layer stays open with
                // no message.
                if (!string.IsNullOrEmpty(stringResponse))
                {
                    // An error text that is not exactly empty is shown as returned; only an empty
                    // string counts as success.
                    if (responseCourseData.error != "")
                    {
                        errorTextCodeGo.SetActive(true);
                        errorTextCode.text = responseCourseData.error;
                    }
                    else
                    {

                        // With a token, the user is already registered, so the returned zenterix_id is
                        // applied and settings are reloaded, which then passes the course check.
                        // Without a token, the zenterix_id waits in PlayerPrefs for RegisterUser and
                        // RegisterUserSimple, which send it.
                        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("authToken")))
                        {
                            playerData.zenterix_id = responseCourseData.zenterix_id;
                            playerData.standortSzene = responseCourseData.scene;
                            GetUserSettings(ApiSettings.userSettingsUrl, PlayerPrefs.GetString("authToken"), ApiSettings.area);
                        }
                        else
                        {
                            PlayerPrefs.SetString("zenterix_id", responseCourseData.zenterix_id);

                            DisplayRegisterAdress();
                        }
                    }
                }
            }));
        }
    }
    /// <summary>
    /// Validates in a fixed order and stops at the first failure: empty fields, then a username
    /// under 6 characters, a username with a space, a password under 6, a password with a space, a
    /// password without both a digit and an A-Z letter, and finally a repeat that does not match.
    /// For example, Abcdef fails the digit check, while Abcde1 passes every check if it is repeated
    /// exactly.
    /// </summary>
    public void RegisterUser()
    {
        registerAdressErrorTextGo.SetActive(false);
        registerAdressErrorText.text = "";
        if (inputRegisterAdressVorname.text == ""
            || inputRegisterAdressName.text == ""
            || inputRegisterAdressUnternehmenName.text == ""
            || inputRegisterAdressUnternehmenStrasse.text == ""
            || inputRegisterAdressUnternehmenPlz.text == ""
            || inputRegisterAdressUnternehmenOrt.text == ""
            || inputRegisterAdressPrivatStrasse.text == ""
            || inputRegisterAdressPrivatPlz.text == ""
            || inputRegisterAdressPrivatOrt.text == ""
            || inputRegisterAdressBenutzername.text == ""
            || inputRegisterAdressPasswort.text == ""
            || inputRegisterAdressPasswortWiederhollen.text == "")
        {
            registerAdressErrorTextGo.SetActive(true);
            registerAdressErrorText.text = "Bitte alle Eingabefelder ausfüllen.";
        }
        else
        {
            //Zugangsdaten Überprüfung - Benutzername und Passwort
            bool checkSpaceBenutzername = inputRegisterAdressBenutzername.text.Contains(" ");
            // Only the plain space character counts as a space here; a tab or a non-breaking space
            // passes.
            if (inputRegisterAdressBenutzername.text.Length < 6)
            {
                registerAdressErrorTextGo.SetActive(true);
                registerAdressErrorText.text = "Beim Benutzernamen min. 6 Zeichen verwenden.";
            }
            else if (checkSpaceBenutzername)
            {
                registerAdressErrorTextGo.SetActive(true);
                registerAdressErrorText.text = "Beim Benutzernamen keine Leerzeichen verwenden.";
            }
            else
            {
                // Both patterns are unanchored and need only one matching character anywhere in
                // the password. [A-Z] matches ASCII capitals only, so a password whose only
                // capital is an umlaut such as Ä fails.
                Regex reg = new Regex("[0-9]+");
                Regex reg1 = new Regex("[A-Z]+");
                bool checkSpacePasswort = inputRegisterAdressPasswort.text.Contains(" ");
                if (inputRegisterAdressPasswort.text.Length < 6)
                {
                    registerAdressErrorTextGo.SetActive(true);
                    registerAdressErrorText.text = "Beim Passwort min. 6 Zeichen verwenden.";
                }
                else if (checkSpacePasswort)
                {
                    registerAdressErrorTextGo.SetActive(true);
                    registerAdressErrorText.text = "Beim Passwort keine Leerzeichen verwenden.";
                }
                else if (!reg.IsMatch(inputRegisterAdressPasswort.text) || !reg1.IsMatch(inputRegisterAdressPasswort.text))
                {
                    registerAdressErrorTextGo.SetActive(true);
                    registerAdressErrorText.text = "Beim Passwort min. einen Großbuchstaben und eine Ziffer verwenden.";
                }
                else if (inputRegisterAdressPasswort.text != inputRegisterAdressPasswortWiederhollen.text)
                {
                    registerAdressErrorTextGo.SetActive(true);
                    registerAdressErrorText.text = "Passwort und Passwort wiederholen sind nicht identisch.";
                }
                else
                {
                    //Zugangsdaten übergeben und in POST-Request an den Server senden
                    List<Forms> formData = new List<Forms>
            {
               new Forms("zenterix_id", PlayerPrefs.GetString("zenterix_id")),
               new Forms("client_id", appInfo.client_id),
               new Forms("section_id", appInfo.section_id),
               new Forms("username", inputRegisterAdressBenutzername.text),
               new Forms("password", inputRegisterAdressPasswort.text),
               new Forms("first_name", inputRegisterAdressVorname.text),
               new Forms("last_name", inputRegisterAdressName.text),
               new Forms("company_name", inputRegisterAdressUnternehmenName.text),
               new Forms("company_street", inputRegisterAdressUnternehmenStrasse.text),
               new Forms("company_zip", inputRegisterAdressUnternehmenPlz.text),
               new Forms("company_city", inputRegisterAdressUnternehmenOrt.text),
               new Forms("private_street", inputRegisterAdressPrivatStrasse.text),
               new Forms("private_zip", inputRegisterAdressPrivatPlz.text),
               new Forms("private_city", inputRegisterAdressPrivatOrt.text)
            };

                    // zenterix_id comes from PlayerPrefs, where SetCourse left it. If none was
                    // stored, GetString returns an empty string and that empty value is sent.
                    StartCoroutine(network.CoroutineGetJsonFromUrlPost(ApiSettings.userCreate, formData, ApiSettings.area, (string stringResponse) =>
                    {
                        responseCourseData = JsonUtility.FromJson<JsonSetCourseData>(stringResponse);
                        if (!string.IsNullOrEmpty(stringResponse))
                        {

                            // Success needs both an empty error and the status valid. On success
                            // the user is sent to the login form to sign in with the new
                            // credentials; there is no automatic login here.
                            if (responseCourseData.error == "" && responseCourseData.status == "valid")
                            {
                                DisplayLogin();
                                successTextGo.SetActive(true);
                                successText.text = "Du hast Dich erfolgreich registriert. Bitte logge Dich nun ein.";
                            }
                            else
                            {
                                registerAdressErrorTextGo.SetActive(true);
                                registerAdressErrorText.text = responseCourseData.error;
                            }

                        }
                    }));
                }
            }
        }
    }
    /// <summary>
    /// Shorter variant of RegisterUser. It takes only a username and password, requires a password
    /// of at least 4 characters and has no digit or capital rule, so abcd is accepted. The username
    /// doubles as first_name, and last_name is sent empty.
    /// </summary>
    public void RegisterUserSimple()
    {

        registerAdressErrorTextGoSimple.SetActive(false);
        registerAdressErrorTextSimple.text = "";

        if (inputRegisterAdressBenutzernameSimple.text == ""
            || inputRegisterAdressPasswortSimple.text == ""
            || inputRegisterAdressPasswortWiederhollenSimple.text == "")
        {
            registerAdressErrorTextGoSimple.SetActive(true);
            registerAdressErrorTextSimple.text = "Bitte alle Eingabefelder ausfüllen.";
        }
        else
        {
            //Zugangsdaten Überprüfung - Benutzername und Passwort
            bool checkSpaceBenutzername = inputRegisterAdressBenutzernameSimple.text.Contains(" ");
            if (inputRegisterAdressBenutzernameSimple.text.Length < 6)
            {
                registerAdressErrorTextGoSimple.SetActive(true);
                registerAdressErrorTextSimple.text = "Beim Benutzernamen min. 6 Zeichen verwenden.";
            }
            else if (checkSpaceBenutzername)
            {
                registerAdressErrorTextGoSimple.SetActive(true);
                registerAdressErrorTextSimple.text = "Beim Benutzernamen keine Leerzeichen verwenden.";
            }
            else
            {
                Regex reg = new Regex("[0-9]+");
                Regex reg1 = new Regex("[A-Z]+");
                bool checkSpacePasswort = inputRegisterAdressPasswortSimple.text.Contains(" ");
                if (inputRegisterAdressPasswortSimple.text.Length < 4)
                {
                    registerAdressErrorTextGoSimple.SetActive(true);
                    registerAdressErrorTextSimple.text = "Beim Passwort min. 4 Zeichen verwenden.";
                }
                else if (checkSpacePasswort)
                {
                    registerAdressErrorTextGoSimple.SetActive(true);
                    registerAdressErrorTextSimple.text = "Beim Passwort keine Leerzeichen verwenden.";
                }
                else if (inputRegisterAdressPasswortSimple.text != inputRegisterAdressPasswortWiederhollenSimple.text)
                {
                    registerAdressErrorTextGoSimple.SetActive(true);
                    registerAdressErrorTextSimple.text = "Passwort und Passwort wiederholen sind nicht identisch.";
                }
                else
                {
                    //Zugangsdaten übergeben und in POST-Request an den Server senden
                    List<Forms> formData = new List<Forms>
                    {
                        new Forms("zenterix_id", PlayerPrefs.GetString("zenterix_id")),
                        new Forms("client_id", appInfo.client_id),
                        new Forms("section_id", appInfo.section_id),
                        new Forms("username", inputRegisterAdressBenutzernameSimple.text),
                        new Forms("password", inputRegisterAdressPasswortSimple.text),
                        new Forms("first_name", inputRegisterAdressBenutzernameSimple.text),
                        new Forms("last_name", "")
                    };

                    StartCoroutine(network.CoroutineGetJsonFromUrlPost(ApiSettings.userCreateSimple, formData, ApiSettings.area, (string stringResponse) =>
                    {
                        responseCourseData = JsonUtility.FromJson<JsonSetCourseData>(stringResponse);
                        if (!string.IsNullOrEmpty(stringResponse))
                        {

                            if (responseCourseData.error == "" && responseCourseData.status == "valid")
                            {
                                // On success it logs in right away through LoginCheck with the
                                // entered fields, which stores the token and continues into
                                // GetUserInfo. If that login fails, all PlayerPrefs are wiped,
                                // including the zenterix_id sent here.
                                StartCoroutine(LoginCheck(inputRegisterAdressBenutzernameSimple.text, inputRegisterAdressPasswortSimple.text, ApiSettings.area));
                            }
                            else
                            {
                                registerAdressErrorTextGoSimple.SetActive(true);
                                registerAdressErrorTextSimple.text = responseCourseData.error;
                            }

                        }
                    }));
                }

            }

        }
    }
    /// <summary>
    /// Registers this device by PIN, sending its unique identifier, name and model under the app's
    /// client_id. Success returns to a cleared login form with a confirmation message; an empty
    /// response does nothing.
    /// </summary>
    public void RegisterDevice()
    {
        errorTextDevicePinGo.SetActive(false);
        errorTextDevicePin.text = "";
        if (inputRegisterDevicePinTan.text == "")
        {
            errorTextDevicePinGo.SetActive(true);
            errorTextDevicePin.text = "Bitte die PIN eingeben.";
        }
        else
        {

            List<Forms> formData = new List<Forms>
            {
               new Forms("client_id", appInfo.client_id),
               new Forms("pin", inputRegisterDevicePinTan.text),
               new Forms("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString()),
               new Forms("deviceName", SystemInfo.deviceName.ToString()),
               new Forms("deviceModel", SystemInfo.deviceModel.ToString())
           };
            StartCoroutine(network.CoroutineGetJsonFromUrlPost(ApiSettings.deviceRegister, formData, ApiSettings.area, (string stringResponse) =>
            {
                responseDeviceData = JsonUtility.FromJson<JsonRegisterDeviceData>(stringResponse);
                if (!string.IsNullOrEmpty(stringResponse))
                {
                    if (responseDeviceData.error == "" && responseDeviceData.status == "valid")
                    {
                        DisplayLogin();
                        successTextGo.SetActive(true);
                        successText.text = "Das Gerät wurde erfolreich registriert.";
                    }
                    else
                    {
                        errorTextDevicePinGo.SetActive(true);
                        errorTextDevicePin.text = responseDeviceData.error;
                    }
                }
            }));
        }
    }
    /// <summary>
    /// PlayerPrefs.DeleteAll removes every stored key, not only the login ones, and DeleteAllData
    /// resets the shared player object. Changing the visible layer is left to the caller.
    /// </summary>
    public void DeleteAllLoginSettings()
    {
        CancelInvoke();
        PlayerPrefs.DeleteAll();
        playerData.DeleteAllData();
    }
    /// <summary>
    /// Performs the same wipe as DeleteAllLoginSettings and then loads the Login scene. When this
    /// component is enabled again, OnEnable finds no authToken and shows the empty login form
    /// instead of resuming a session.
    /// </summary>
    public void Logout()
    {
        CancelInvoke();
        PlayerPrefs.DeleteAll();
        playerData.DeleteAllData();
        SceneManager.LoadScene("Login");
    }
}
