/*
 * Sends uncaught exceptions to a server. The first instance hooks Application.logMessageReceived
 * and survives scene loads. HandleException gathers the message along with device, screen and
 * scene details into form fields, and a coroutine posts them with an auth token and an area
 * header. Only LogType.Exception messages are sent; errors, asserts and warnings are passed by.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ExceptionManager : MonoBehaviour
{
    private static ExceptionManager instance;

    private void Awake()
    {
        // Only the first instance subscribes, so each exception is sent once even when the
        // scene holding this manager is loaded again.
        if (instance != null && instance != this)
        {
            // A duplicate keeps living but never subscribes, and it is not kept across scene
            // loads.
            return;
        }
        instance = this;
        Application.logMessageReceived += HandleException;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added, as for a duplicate, has no effect. Only the
        // registered instance clears the static field, which lets a later instance take over.
        Application.logMessageReceived -= HandleException;
        if (instance == this)
        {
            instance = null;
        }
    }

    void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            // The keys are the form field names the server receives; numeric and boolean values
            // are sent as strings.
            List<Forms> exceptionContentList = new List<Forms>()
                {
                    new Forms("type", LogType.Exception.ToString()),
                    new Forms("area", ApiSettings.area),
                    new Forms("condition_exception", condition) ,
                    new Forms("deviceModel", SystemInfo.deviceModel) ,
                    new Forms("deviceType", SystemInfo.deviceType.ToString()) ,
                    new Forms("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier) ,
                    new Forms("operatingSystem", SystemInfo.operatingSystem) ,
                    new Forms("systemMemorySize", SystemInfo.systemMemorySize.ToString()) ,
                    new Forms("currentResolution_width", Screen.currentResolution.width.ToString()) ,
                    new Forms("currentResolution_height", Screen.currentResolution.height.ToString()) ,
                    new Forms("dpi", Screen.dpi.ToString()) ,
                    new Forms("fullScreen", Screen.fullScreen.ToString()) ,
                    new Forms("loadedLevelName", SceneManager.GetActiveScene().name) ,
                    new Forms("unityVersion", Application.unityVersion)
                };
            
            StartCoroutine(CoroutineGetJsonPostException(ApiSettings.exceptionUrl, exceptionContentList, ApiSettings.area, stringResponse =>
            {
                bool response = string.IsNullOrEmpty(stringResponse);
            }));
        }
    }
        

    /// <summary>
    /// Shared by all requests from this instance, and overwritten by each finished request.
    /// </summary>
    string responseJson;

    internal IEnumerator CoroutineGetJsonPostException(string url, List<Forms> forms, string area, System.Action<string> callback)
    {
        var form = new WWWForm();

        // An empty list still posts one placeholder field.
        if(forms.Count > 0)
        {
            foreach (var entry in forms)
            {
                form.AddField(entry.formName, entry.formValue);
            }
        }
        else
        {
            form.AddField("empty", "emptyValue");
        }

        using var www = UnityWebRequest.Post(url, form);
        // The token is read from PlayerPrefs when the request is built; if none is stored, the
        // header is empty.
        www.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("authToken"));
        www.SetRequestHeader("Area", area);
        yield return www.SendWebRequest();

        // On a network or HTTP error the callback gets an empty string. A success with a code
        // other than 200 calls no callback at all.
        if (www.isNetworkError || www.isHttpError)
        {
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
        }
    }
}
