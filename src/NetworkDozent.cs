/*
 * Handles the requests of the lecturer side and watches connectivity in the same component. Its
 * three request coroutines build their requests and route results just as Network does: an empty
 * string goes to the callback on errors, and the body only on a 200. The difference is that a 403
 * also calls LogoutMitLoeschen, which looks up the scene's DozentenManager and calls its Logout,
 * before the callback runs. Awake hides errorCanvas, caches the token and starts polling
 * CheckInternetNetwork. CheckInternetNetwork shows the canvas with a message while the platform
 * reports no reachability.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkDozent : MonoBehaviour
{
    /// <summary>
    /// errorCanvas and errorText must be assigned in the inspector. Awake and CheckInternetNetwork
    /// use them without null checks.
    /// </summary>
    public GameObject errorCanvas;
    public TextMeshProUGUI errorText;
    /// <summary>
    /// The polling interval is read once in Awake, so changes made at run time have no effect until
    /// polling restarts.
    /// </summary>
    public float checkInternetConnectionInSeconds = 5.0f;

    private string authToken;
    private string responseJson;

    private void Awake()
    {
        errorCanvas.SetActive(false);

        // The requests below read the token from PlayerPrefs again when they are sent, so a token
        // stored after Awake is still picked up.
        authToken = PlayerPrefs.GetString("authToken");

        // The first check runs one second after Awake, so the canvas stays hidden for at least
        // that long even when offline.
        InvokeRepeating("CheckInternetNetwork", 1f, checkInternetConnectionInSeconds);
    }

    internal IEnumerator CoroutineGetJsonFromUrlGet(string url, string area, System.Action<string> callback)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("authToken"));
        // The Area header is passed through unchanged from the caller.
        www.SetRequestHeader("Area", area);

        yield return www.SendWebRequest();

        // Every error code ends with the callback receiving "", after any logging or logout for
        // that code.
        if (www.isNetworkError || www.isHttpError)
        {
            if (www.responseCode == 401)
            {
                Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if (www.responseCode == 400)
            {
                Debug.LogError("{'Error':'Request-Fehler Formatierung', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if(www.responseCode == 403) 
            {
                // Der Kunde muss aus der Anwendung raus, wenn der Benutzer nicht mehr eingeloggt ist, deshalb wird die Funktion "Logout" aufgerufen
                LogoutMitLoeschen();
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            responseJson = "";
            callback(responseJson);
        } else
        {
            // A successful response with a status other than 200 is logged and never reaches the
            // callback.
            if (www.responseCode == 200)
            {
                responseJson = www.downloadHandler.text;
                callback(responseJson);
            } else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        } 
    }

    internal IEnumerator CoroutineGetJsonFromUrlPost(string url, List<Forms> forms, string area, System.Action<string> callback)
    {
        WWWForm form = new WWWForm();
        // forms must be non-null. An empty list still sends the placeholder field
        // empty=emptyValue.
        if (forms.Count > 0)
        {
            foreach (Forms forms1 in forms)
            {
                form.AddField(forms1.formName, forms1.formValue);
            }
        } else
        {
            form.AddField("empty", "emptyValue");
        }
        
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        www.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("authToken"));
        www.SetRequestHeader("Area", area);
        
        yield return www.SendWebRequest();


        if (www.isNetworkError || www.isHttpError)
        {
            if (www.responseCode == 401)
            {
                Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if (www.responseCode == 400)
            {
                Debug.LogError("{'Error':'Request-Fehler Formatierung', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if(www.responseCode == 403) 
            {
                // Der Kunde muss aus der Anwendung raus, wenn der Benutzer nicht mehr eingeloggt ist, deshalb wird die Funktion "LogOut" aufgerufen
                LogoutMitLoeschen();
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            responseJson = "";
            callback(responseJson);
        }
        else
        {
            if (www.responseCode == 200)
            {
                responseJson = www.downloadHandler.text;
                callback(responseJson);
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        }
    }

    internal IEnumerator CoroutineGetJsonFromJsonPost(string url, string json, string area, System.Action<string> callback)
    {
        // The request is assembled by hand to send a raw JSON body. Without the buffer download
        // handler set below, the response text would not be available.
        UnityWebRequest www = new UnityWebRequest(url, "POST");
        byte[] jsonToSend = new System.Text.UTF8Encoding().GetBytes(json);
        www.uploadHandler = (UploadHandler)new UploadHandlerRaw(jsonToSend);
        www.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        www.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("authToken"));
        www.SetRequestHeader("Area", area);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            if (www.responseCode == 401)
            {
                Debug.LogError("{'Error':'Login-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if (www.responseCode == 400)
            {
                Debug.LogError("{'Error':'Request-Fehler Formatierung', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            else if(www.responseCode == 403) 
            {
                // Der Kunde muss aus der Anwendung raus, wenn der Benutzer nicht mehr eingeloggt ist, deshalb wird die Funktion "Logout" aufgerufen
                LogoutMitLoeschen();
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            responseJson = "";
            callback(responseJson);
        }
        else
        {
            if (www.responseCode == 200)
            {
                responseJson = www.downloadHandler.text;
                callback(responseJson);
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        }
    }

    // überprüft ob die Internet Verbindung steht
    public void CheckInternetNetwork()
    {
        // The message text is set only when offline. The other two states hide the canvas but
        // leave the old text in place.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorCanvas.SetActive(true);
            errorText.text = "Keine Internet Verbindung";
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            errorCanvas.SetActive(false);
            // This log line repeats on every poll for as long as the device stays on a carrier
            // network.
            Debug.Log("Erreichbar über Trägerdatennetz.");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            errorCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// FindObjectOfType searches the loaded scenes on each call. If no DozentenManager exists, the
    /// 403 is otherwise ignored.
    /// </summary>
    private void LogoutMitLoeschen()
    {
        DozentenManager dozentenManager = FindObjectOfType<DozentenManager>();
        if (dozentenManager)
        {
            dozentenManager.Logout();
        }
    }
}
