/*
 * Checks the stored license code against the license server on start and keeps the local license
 * keys in PlayerPrefs up to date. Awake picks the code, optionally applies the inspector test
 * overrides, and starts License only when a code exists. License posts the code with the device
 * identifier. A valid reply stores the expiry date and sets playerAbo. An invalid reply with a
 * database or expiry flag clears the license keys. If the request fails, the stored expiry date
 * decides instead whether the keys are cleared.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkLicense : MonoBehaviour
{
    private LicenseData responseLicenseData;

    private string code;

    /// <summary>
    /// When a test value is non-empty, it overrides the stored code or expiry date.
    /// </summary>
    public string codeTest;
    public string license_valid_dateTest;

    public bool lizenzenLoeschen;

    private void Awake()
    {
        code = PlayerPrefs.GetString("code");

        if (codeTest.Length > 0)
        {
            code = codeTest;
        }

        // The clearing happens after code was read, so a request still goes out with the old code
        // even though its PlayerPrefs key was just deleted.
        if (lizenzenLoeschen)
        {
            PlayerPrefsLoeschen();
        }
        
        // Writing the test date after any clearing lets it survive lizenzenLoeschen.
        if (license_valid_dateTest.Length > 0)
        {
            PlayerPrefs.SetString("license_valid_date", license_valid_dateTest);
        }

        // With no code at all, no request is sent and the stored keys stay as they are.
        if (!string.IsNullOrEmpty(code))
        {
            StartCoroutine(License(code));
        }
    }

    private IEnumerator License(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("code", code);
        form.AddField("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.licenseUrl, form))
        {
            yield return www.SendWebRequest();

            // When the request fails, the decision falls back to the stored expiry date. A failure
            // with no stored date changes nothing.
            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
            {
                // wenn ein Fehler auftritt, wird geprüft, ob eine lokale Lizenz vorhanden ist
                if (PlayerPrefs.GetString("license_valid_date").Length > 0)
                {
                    System.DateTime dateNow = System.DateTime.Now;

                    // The stored value must have at least three dash-separated integer parts, read
                    // as year, month and day. A non-numeric part makes int.Parse throw, which ends
                    // the coroutine.
                    string[] dateValid = PlayerPrefs.GetString("license_valid_date").Split(char.Parse("-"), System.StringSplitOptions.None);
                    // The license counts as valid until 23:59:00 of the stored day, so it expires
                    // once the clock passes that minute.
                    System.DateTime dateValidCheck = new System.DateTime(int.Parse(dateValid[0]), int.Parse(dateValid[1]), int.Parse(dateValid[2]), 23, 59, 0);
                    if (dateValidCheck < dateNow)
                    {
                        Debug.Log("Kein Internet - Lizenz ausgelaufen");

                        PlayerPrefsLoeschen();
                    }
                }
            }
            else
            {
                if (www.responseCode == 200)
                {
                    // JsonUtility fills only the fields it finds, so a reply without a status
                    // matches neither branch and nothing changes.
                    responseLicenseData = JsonUtility.FromJson<LicenseData>(www.downloadHandler.text);
                    if (responseLicenseData.status == "valid" && www.responseCode == 200)
                    {
                        // A valid reply with a null or empty date stores nothing and leaves
                        // playerAbo untouched.
                        if (responseLicenseData.license_valid_date != null)
                        {
                            if (responseLicenseData.license_valid_date.Length > 0)
                            {
                                PlayerPrefs.SetString("license_valid_date", responseLicenseData.license_valid_date);
                                PlayerPrefs.SetInt("playerAbo", 12);
                            }
                        }
                    }
                    else if (responseLicenseData.status == "invalid")
                    {
                        // An invalid reply with neither error_db nor error_license_expired set
                        // leaves the stored license in place.
                        if (responseLicenseData.error_db == true)
                        {
                            PlayerPrefsLoeschen();
                        }
                        else if (responseLicenseData.error_license_expired == true)
                        {
                            PlayerPrefsLoeschen();
                        }
                    }
                }
            }
        }
    }

    private void PlayerPrefsLoeschen()
    {
        // lizenzGeloscht is set to 1 as a marker that a clearing happened. The code, expiry date
        // and playerAbo keys are removed together, so a later run finds no code and sends no
        // request.
        PlayerPrefs.SetInt("lizenzGeloscht", 1);
        PlayerPrefs.DeleteKey("code");
        PlayerPrefs.DeleteKey("license_valid_date");
        PlayerPrefs.DeleteKey("playerAbo");
    }
}
