/*
 * Sends authenticated requests for a caller and hands the response body back through a callback.
 * There are three coroutines: a GET, a form-encoded POST and a raw JSON POST. Each one reads the
 * token from PlayerPrefs "authToken" when it runs, sets it as X-Auth-Token next to an Area header,
 * yields until the request finishes, and then sorts the result by error flags and status code. On
 * any error the callback receives an empty string. Only a 200 response passes its body on. Callers
 * must start these methods with StartCoroutine, because calling one directly only creates an
 * iterator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Network : MonoBehaviour
{
    /// <summary>
    /// All three coroutines overwrite this field with the last result. Callbacks receive the value
    /// as an argument, so overlapping requests do not depend on what the field holds later.
    /// </summary>
    private string responseJson;

    private void Awake()
    {
    }

    internal IEnumerator CoroutineGetJsonFromUrlGet(string url, string area, System.Action<string> callback)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        // The token is read from PlayerPrefs on every request, so a token saved after this
        // component started is still used. A missing key yields an empty header value.
        www.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("authToken"));
        www.SetRequestHeader("Area", area);

        // Execution resumes here on a later frame, once the request has either completed or
        // failed.
        yield return www.SendWebRequest();

        // For every code in this branch, including 403, which deliberately logs nothing, the
        // callback receives an empty string, so callers must treat "" as failure.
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
                // keine Aktion mehr, wenn es keinen Link gibt, da jede Funktion die Möglichkeit überprüft bevor der Call gemacht wird
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
            responseJson = "";
            callback(responseJson);
        } else
        {
            // A non-error response with a status other than 200, for example 204, is only logged,
            // and the callback is not called at all.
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
        // forms must not be null. An empty list posts the single placeholder pair empty=emptyValue
        // instead of a form with no fields.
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
        // The headers are set after UnityWebRequest.Post has built the form body, which keeps the
        // form's own Content-Type.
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
               // keine Aktion mehr, wenn es keinen Link gibt, da jede Funktion die Möglichkeit überprüft bevor der Call gemacht wird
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
        // The request is built by hand so the body can be raw JSON instead of a form encoding.
        UnityWebRequest www = new UnityWebRequest(url, "POST");
        // The JSON text is sent as UTF-8 bytes. A null json argument throws here, before any
        // request is made.
        byte[] jsonToSend = new System.Text.UTF8Encoding().GetBytes(json);
        www.uploadHandler = (UploadHandler)new UploadHandlerRaw(jsonToSend);
        // A request created with a URL and method gets no download handler of its own. Without
        // this buffer, downloadHandler.text below could not be read.
        www.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();
        // Content-Type is declared explicitly because raw bytes carry no type of their own.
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
              // keine Aktion mehr, wenn es keinen Link gibt, da jede Funktion die Möglichkeit überprüft bevor der Call gemacht wird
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
                // Same outcome rules as the other two coroutines: only a 200 reaches the callback
                // with a body.
                callback(responseJson);
            }
            else
            {
                Debug.LogError("{'Error':'Request-Fehler', 'Reason':'ResponseCode " + www.responseCode.ToString() + "', 'WebResponse':'" + www.downloadHandler.text + "'}", this);
            }
        }
    }
}
