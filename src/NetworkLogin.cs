/*
 * Login screen logic that either reuses a stored auth token or posts the entered credentials, then
 * fetches the user's profile and loads the scene for their role. Awake chooses between showing the
 * login panel and going straight to GetUserSettings. A successful Login stores the token and
 * hierarchy in PlayerPrefs before calling the same method, so both paths meet in GetUserInfo. That
 * coroutine reads the hierarchy back from PlayerPrefs and caches the profile fields there too. On
 * a request error it brings the login panel back with a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkLogin : MonoBehaviour
{
    public GameObject errorCanvas;
    public Text errorCanvasText;
    public GameObject panelLogin;
    public GameObject panelPreloader;
    public InputField usernameInputField;
    public InputField passwordInputField;
    public Text errorText;

    private LoginData responseLoginData;
    private UserData responseUserData;
    private string authToken;

    /// <summary>
    /// Besides choosing the start path, Awake schedules CheckInternetNetwork to run first after one
    /// second and then every second.
    /// </summary>
    private void Awake()
    {
        // GetString returns an empty string when the key is missing, which takes the login branch.
        authToken = PlayerPrefs.GetString("authToken");
        if (string.IsNullOrEmpty(authToken))
        {
            // Show Login menu
            panelLogin.SetActive(true);
            panelPreloader.SetActive(false);
        }
        else
        {
            // authToken gefunden, Userinformationen abrufen
            GetUserSettings(ApiSettings.userSettingsUrl, authToken, ApiSettings.area);
        }

        // Start repeating Methods when Awake
        InvokeRepeating("CheckInternetNetwork", 1f, 1f);
    }

    public void GetLogin()
    {
        string username = usernameInputField.text;
        string password = passwordInputField.text;

        // check Inputfields
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) 
        {
            // Empty fields are rejected here and no request is sent.
            errorText.text = "Bitte die Felder ausfüllen!";
        }
        else
        {
            // prepare username and password for POST request
            StartCoroutine(Login(username, password, ApiSettings.area));
        }
    }

    IEnumerator Login(string username, string password, string area)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("area", area);
        // The device description is sent as a JSON string in a single form field.
        var deviceData = JsonUtility.ToJson(new DeviceInfoData());
        form.AddField("device", deviceData);

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.loginUrl, form))
        {
            yield return www.SendWebRequest();

            // 401 and 400 get their own messages; any other failure shows a generic message and
            // also logs the status code and response body.
            if (www.isNetworkError || www.isHttpError)
            {
                if (www.responseCode == 401)
                {
                    errorText.text = "Zugangsdaten fehlerhaft!";

                } else if (www.responseCode == 400) {

                    errorText.text = "Zugangsdaten fehlerhaft übertragen!";

                }
                else
                {
                    errorText.text = "Fehler bei der Kommunikation mit dem Server!";
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }

            }
            else
            {
                // A non-error status other than 200 falls to the generic error branch below.
                if (www.responseCode == 200)
                {
                    // Antwort des Servers auswerten
                    responseLoginData = JsonUtility.FromJson<LoginData>(www.downloadHandler.text); // user login status
                    // Any other auth_status leaves the screen unchanged.
                    if (responseLoginData.auth_status == "valid")
                    {
                        // login in player prefs speichern
                        PlayerPrefs.SetString("authToken", responseLoginData.auth);
                        PlayerPrefs.SetString("hierarchy", responseLoginData.hierarchy);
                        // The hierarchy is also stored as a number, so "1000" gives 1000.
                        // short.Parse throws if the value is not numeric or lies outside
                        // -32768..32767, and then the coroutine ends before GetUserSettings runs.
                        PlayerPrefs.SetInt("hierarchId", short.Parse(responseLoginData.hierarchy));
                        GetUserSettings(ApiSettings.userSettingsUrl, responseLoginData.auth, ApiSettings.area);
                    }
                }
                else
                {
                    errorText.text = "Es ist ein Fehler aufgetreten. Bitte informieren Sie den Administrator.";
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }
            }
        }
    }


    // Userinformation Abfragen
    public void GetUserSettings(string url, string authToken, string area)
    {
        StartCoroutine(GetUserInfo(url, authToken, area));
    }

    IEnumerator GetUserInfo(string url, string authToken, string area)
    {
        // The token and area travel in request headers rather than in a form, and this authToken
        // is the parameter passed in rather than the field.
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("X-Auth-Token", authToken);
        www.SetRequestHeader("Area", area);
        yield return www.SendWebRequest();

        // Any failure shows the login panel and hides the preloader, then picks the message by
        // status code.
        if (www.isNetworkError || www.isHttpError)
        {
            // Show login again

            panelLogin.SetActive(true);
            panelPreloader.SetActive(false);

            if (www.responseCode == 401)
            {
                errorText.text = "Zugangsdaten fehlerhaft!";

            }
            else if (www.responseCode == 400)
            {

                errorText.text = "Zugangsdaten fehlerhaft übertragen!";

            }
            else
            {
                errorText.text = "Fehler bei der Kommunikation mit dem Server!";
                Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        }
        else
        {
            // A non-error status other than 200 does nothing here.
            if (www.responseCode == 200)
            {
                // Read user details
                responseUserData = JsonUtility.FromJson<UserData>(www.downloadHandler.text);

                // The role comes from the hierarchy saved by Login or by an earlier session, not
                // from this response. Only "100", "200", "300" and "1000" load a scene. Anything
                // else, including an empty string, shows an error and stays on this screen.
                var userHierarchyID = PlayerPrefs.GetString("hierarchy");
                if (userHierarchyID != null)
                {
                    // Profile fields are written to PlayerPrefs before any scene load, even when
                    // no role matches below.
                    PlayerPrefs.SetString("first_name", responseUserData.first_name);
                    PlayerPrefs.SetString("last_name", responseUserData.last_name);
                    PlayerPrefs.SetString("company_name", responseUserData.company_name);
                    PlayerPrefs.SetString("company_street", responseUserData.company_street);
                    PlayerPrefs.SetString("company_zip", responseUserData.company_zip);
                    PlayerPrefs.SetString("company_city", responseUserData.company_city);

                    // Anhand der Hierarchy-ID die Szene der Rolle laden
                    if (userHierarchyID == "100")
                    {
                        SceneManager.LoadScene("SceneSchueler");
                    }
                    else if (userHierarchyID == "200") // Dozent
                    {
                        SceneManager.LoadScene("SceneDozent");
                    }
                    else if (userHierarchyID == "300") //HWK
                    {
                        SceneManager.LoadScene("SceneHWKVerantwortlicher");
                    }
                    else if (userHierarchyID == "1000") //Administrator
                    {
                        SceneManager.LoadScene("SceneAdministrator");
                    }
                    else
                    {
                        errorText.text = "Keine Rolle für den Benutzer gefunden.";
                        Debug.LogError("{'Error':'Login-Fehler', 'Reason':'Hierarchy-ID ungültig oder nicht vorhanden', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                    }
                }
                else
                {
                    // Show login panel again
                    panelLogin.SetActive(true);
                    panelPreloader.SetActive(false);
                    Debug.LogError("{'Error':'Login-Fehler', 'Reason':'Hierarchy-ID ungültig oder nicht vorhanden', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
                }
            }
        }
    }

    // Every second check internet connection
    void CheckInternetNetwork()
    {
        // Check if a connection could established
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorCanvas.SetActive(true);
            errorCanvasText.text = "Keine Internet Verbindung";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // Carrier data and local-network reachability both hide the canvas again.
            errorCanvas.SetActive(false);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            errorCanvas.SetActive(false);
        }

    }
}
