/*
 * Drives the subscription and unlock-code popups by choosing which popup to show from values in
 * PlayerPrefs, checking an unlock code against a license server and storing the result. Every
 * popup change goes through PopupAnzeigen. FreischaltCodeKontrolle checks the input length and
 * starts the License_Kontrolle coroutine, whose reply writes the PlayerPrefs keys that
 * AboUebersichtAnzeigen reads later. Error texts come from the localization table named by the
 * LanguageManager found in Awake, and scene changes go through MainCanvasManager. Update polls a
 * PlayerPrefs flag to raise the expired-license popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Localization.Settings;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using System;


/// <summary>
/// Awake and PopupAnzeigen use every serialized reference below without null checks, so each must
/// be assigned in the Inspector.
/// </summary>
public class ShopManager : MonoBehaviour
{
    private string abo1Monat = "com.velrenia.kfzmechatronik.aboeinmonat";
    private string abo6Monat = "com.velrenia.kfzmechatronik.abosechsmonat";
    private string abo1Jahr = "com.velrenia.kfzmechatronik.aboeinjahr";

    [Header("URL Datenschutz")]
    public string datenschutzUrl;

    [Header("URL Datenschutz Englisch")]
    public string datenschutzUrlEnglish;

    [Header("Abo Popup Main")]
    public GameObject popupAboMain;

    [Header("Preloader Go")]
    public GameObject popupPreloader;

    public GameObject buttonWiederherstellenGo;

    [Header("Abo Übersicht Kauf für die Stores")]
    public GameObject popupAboKauf;

    [Header("Abo Übersicht Kauf für Windows und Mac")]
    public GameObject popupAboKaufWindUndMac;

    [Header("Abo Übersicht Gekauft")]
    public GameObject popupAboGekauft;

    [Header("Lizenz ausgelaufen")]
    public GameObject popupLizenzAusgelaufen;

    [Header("Abo ausgelaufen")]
    public GameObject popupAboAusgelaufen;

    [Header("Freischaltcode wurde verwendet")]
    public GameObject popupFreischaltcodeWurdeVerwendet;
    [Header("Freischaltcode wurde verwendet - CodeText")]
    public TextMeshProUGUI popupFreischaltcodeWurdeVerwendetTextCode;
    /// <summary>
    /// Holds the code last shown in the code-already-used popup for the support mail; it stays
    /// empty until that popup is opened, and while empty the mail button does nothing.
    /// </summary>
    private string freischaltcodeFuerEmail = "";

    [Header("Input Freischaltcode")]
    public TMP_InputField inputFreischaltcode;

    [Header("Input Freischaltcode PC/Mac")]
    public TMP_InputField inputFreischaltcodePCMac;

    [Header("Fehlerausgabe Freischaltcode")]
    public TextMeshProUGUI errorText;

    [Header("Fehlerausgabe Freischaltcode PC/Mac")]
    public TextMeshProUGUI errorTextPCMac;

    [Header("Nutzungsbedingungen Apple Container")]
    public GameObject nutzungsbedingungenAppleContainer;

    [Header("Nutzungsbedingungen Google Container")]
    public GameObject nutzungsbedingungenGoogleContainer;

     // Referenz auf den LanguageManager
    private LanguageManager languageManager;
    /// <summary>
    /// Holds the parsed reply of the latest license request; each reply overwrites it.
    /// </summary>
    private LicenseData responseLicenseData;

    /// <summary>
    /// Puts the popup UI into a known start state: the preloader is hidden, the code inputs and
    /// error texts are cleared, and at most one terms container is shown, chosen by the running
    /// platform. On platforms other than iPhone and Android both containers stay hidden.
    /// languageManager must be set here, because every localized error lookup reads its
    /// tableNameInterface.
    /// </summary>
    private void Awake()
    {
        // LanguageManager beim Start finden
        languageManager = FindFirstObjectByType<LanguageManager>();

        popupPreloader.SetActive(false);
        ButtonWiederherstellenAusblenden();
        errorText.text = "";
        inputFreischaltcode.text = "";
        errorTextPCMac.text = "";
        inputFreischaltcodePCMac.text = "";
        nutzungsbedingungenAppleContainer.SetActive(false);
        nutzungsbedingungenGoogleContainer.SetActive(false);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            nutzungsbedingungenAppleContainer.SetActive(true);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            nutzungsbedingungenGoogleContainer.SetActive(true);
        }
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so nothing happens until a positive lizenzGeloscht is
    /// stored. AnzeigenPopupLizenzAusgelaufen deletes the key, so one stored flag raises the popup
    /// once.
    /// </summary>
    private void Update()
    {
        if (PlayerPrefs.GetInt("lizenzGeloscht") > 0)
        {
            AnzeigenPopupLizenzAusgelaufen();
        }
    }

    private void ButtonWiederherstellenAusblenden()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            buttonWiederherstellenGo.SetActive(false);
        }
    }

    /// <summary>
    /// Any positive playerAbo counts as an active subscription, whatever the term, and a missing
    /// key reads as 0 and leads to the purchase popup.
    /// </summary>
    public void AboUebersichtAnzeigen()
    {
        if (PlayerPrefs.GetInt("playerAbo") > 0)
        {
            PopupAnzeigen(popupAboGekauft);
        }
        else
        {
            AnzeigenPopupAboKauf();
        }
    }

    /// <summary>
    /// The flag is deleted only after the popup, the history marker and the scene load, and
    /// deleting it stops the Update poll from calling this again.
    /// </summary>
    public void AnzeigenPopupLizenzAusgelaufen()
    {
        PopupAnzeigen(popupLizenzAusgelaufen);
        MainCanvasManager mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        mainCanvasManager.MarkerZumVerlaufHinzufugen("10010010", "10010010", "schaltungen");
        mainCanvasManager.LoadNewScene("10010010", "10010010", "schaltungen");
        PlayerPrefs.DeleteKey("lizenzGeloscht");
    }

    /// <summary>
    /// Same navigation as the expired-license case, but PlayerPrefs is left untouched.
    /// </summary>
    public void AnzeigenPopupAboAusgelaufen()
    {
        PopupAnzeigen(popupAboAusgelaufen);
        MainCanvasManager mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        mainCanvasManager.MarkerZumVerlaufHinzufugen("10010010", "10010010", "schaltungen");
        mainCanvasManager.LoadNewScene("10010010", "10010010", "schaltungen");
    }

    public void AnzeigenPopupFreischaltcodeWurdeVerwendet(string freischaltcode)
    {
        popupFreischaltcodeWurdeVerwendetTextCode.text = freischaltcode;
        freischaltcodeFuerEmail = freischaltcode;
        PopupAnzeigen(popupFreischaltcodeWurdeVerwendet);
    }

    /// <summary>
    /// Subject and body are escaped separately and joined as mailto query parameters.
    /// </summary>
    public void EmailErstellenFuerCodeWurdeVerwendet()
    {
        if(freischaltcodeFuerEmail.Length > 0)
        {
            string subject = "KFZ Mechatronik - Freischaltcode zurücksetzten - " + freischaltcodeFuerEmail;
            string body = "Hallo Velrenia-Team,\n\nich möchte den folgenden Freischaltcode zurücksetzten: " + freischaltcodeFuerEmail + "\n\nVielen Dank!\n\nViele Grüße\n\n";

            Application.OpenURL("mailto:lizenzen@support.example?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
        }
    }

    /// <summary>
    /// EscapeURL encodes spaces as '+', which mail clients show literally in a mailto subject or
    /// body. Rewriting each '+' to %20 restores the spaces, and a literal '+' in the input is
    /// already escaped to %2B, so it is not affected.
    /// </summary>
    string MyEscapeURL(string url)
    {
        return UnityWebRequest.EscapeURL(url).Replace("+","%20");
    }

    public void AufSzeneSchaltungenSpringen()
    {
        MainCanvasManager mainCanvasManager = FindFirstObjectByType<MainCanvasManager>();
        mainCanvasManager.MarkerZumVerlaufHinzufugen("10010010", "10010010", "schaltungen");
        mainCanvasManager.LoadNewScene("10010010", "10010010", "schaltungen");
    }

    /// <summary>
    /// Clearing the inputs and error texts first keeps a message from an earlier attempt from
    /// showing again. An OS value of ios or android picks the store popup, and any other value,
    /// including a missing key read as an empty string, picks the Windows/Mac popup.
    /// </summary>
    public void AnzeigenPopupAboKauf()
    {
        errorText.text = "";
        inputFreischaltcode.text = "";
        errorTextPCMac.text = "";
        inputFreischaltcodePCMac.text = "";

        if(PlayerPrefs.GetString("OS") == "ios" || PlayerPrefs.GetString("OS") == "android")
        {
            PopupAnzeigen(popupAboKauf);
        }
        else
        {
            PopupAnzeigen(popupAboKaufWindUndMac);
        }
    }

    /// <summary>
    /// Once playerAbo is removed, AboUebersichtAnzeigen falls back to the purchase popup; the scene
    /// is reloaded without a history marker.
    /// </summary>
    private void AboLoeschen()
    {
        Debug.Log("Abo gelöscht");
        PlayerPrefs.DeleteKey("playerAbo");
        FindFirstObjectByType<MainCanvasManager>().LoadNewScene("10010010", "10010010", "schaltungen");        
    }

    /// <summary>
    /// Hides the whole popup set before showing the container and the target, so the target ends
    /// visible even though it is one of the popups just hidden.
    /// </summary>
    private void PopupAnzeigen(GameObject popupAnzeigen)
    {
        popupPreloader.SetActive(false);
        popupAboKauf.SetActive(false);
        popupAboKaufWindUndMac.SetActive(false);
        popupAboGekauft.SetActive(false);
        popupLizenzAusgelaufen.SetActive(false);
        popupAboAusgelaufen.SetActive(false);
        popupFreischaltcodeWurdeVerwendet.SetActive(false);
        popupAboMain.SetActive(true);
        popupAnzeigen.SetActive(true);
    }

    /// <summary>
    /// Uses the same OS check as AnzeigenPopupAboKauf, so the input read belongs to the popup
    /// variant that was opened.
    /// </summary>
    public void FreischaltCodeKontrolle()
    {
        string codeInput = "";
        if(PlayerPrefs.GetString("OS") == "ios" || PlayerPrefs.GetString("OS") == "android")
        {
            codeInput = inputFreischaltcode.text;
        }
        else
        {
            codeInput = inputFreischaltcodePCMac.text;
        }
        
        // Codes shorter than four characters are rejected without a request; for example, "AB1"
        // has length 3. The localized text arrives later in the Completed callback and goes to
        // both error texts, so whichever popup is open shows it.
        if(codeInput.Length < 4)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_bitte_einen_gueligen_freischaltcode_eingeben").Completed += (result) =>
            {
                string text = result.Result;
                errorText.text = text;
                errorTextPCMac.text = text;
            };
        }
        else
        {
            StartCoroutine(License_Kontrolle(codeInput));
        }
        
    }    

    /// <summary>
    /// Sends the code, the device identifier and a JSON form of DeviceInfoData as form fields to
    /// ApiSettings.licenseUnlock, then waits for the reply. The using block disposes the request
    /// once the reply is handled.
    /// </summary>
    IEnumerator License_Kontrolle(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("code", code);
        string deviceUniqueId = SystemInfo.deviceUniqueIdentifier.ToString();
        form.AddField("deviceUniqueIdentifier", deviceUniqueId);
        // Device Informationen
        DeviceInfoData deviceInfo = new DeviceInfoData();
        string deviceJson = JsonUtility.ToJson(deviceInfo);
        form.AddField("device", deviceJson); // als ganzes JSON senden

        using (UnityWebRequest www = UnityWebRequest.Post(ApiSettings.licenseUnlock, form))
        {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
            {
                LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_keine_verbindung_zum_server").Completed += (result) =>
                {
                    string text = result.Result;
                    errorText.text = text;
                    errorTextPCMac.text = text;
                };
            }
            else
            {
                // Only a 200 reply is parsed.
                if (www.responseCode == 200)
                {
                    string json = www.downloadHandler.text;
                    responseLicenseData = JsonUtility.FromJson<LicenseData>(json);
                    if (responseLicenseData.status == "valid")
                    {
                        // A valid reply takes effect only with a non-empty license_valid_date;
                        // without one, nothing is stored. On success it saves the date, the code
                        // and a playerAbo of 12, the same value ShopManagerAbo stores for the
                        // one-year product.
                        if (responseLicenseData.license_valid_date != null && responseLicenseData.license_valid_date.Length > 0)
                        {
                            PlayerPrefs.SetString("license_valid_date", responseLicenseData.license_valid_date);
                            PlayerPrefs.SetInt("playerAbo", 12);
                            PlayerPrefs.SetString("code", code);
                            PopupAnzeigen(popupAboGekauft);
                        }
                    }
                    else if(responseLicenseData.status == "invalid")
                    {
                        // Flags are checked in this fixed order and only the first true one
                        // produces a message, so a reply with both error_db and
                        // error_license_expired shows the invalid-code text. An invalid reply with
                        // no flag set shows nothing.
                        if(responseLicenseData.error_db)
                        {
                            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_bitte_einen_gueligen_freischaltcode_eingeben").Completed += (result) =>
                            {
                                string text = result.Result;
                                errorText.text = text;
                                errorTextPCMac.text = text;
                            };
                        }
                        else if(responseLicenseData.error_license_expired)
                        {
                            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_dein_freischaltcode_ist_ausgelaufen").Completed += (result) =>
                            {
                                string text = result.Result;
                                errorText.text = text;
                                errorTextPCMac.text = text;
                            };
                        }
                        else if(responseLicenseData.error_license_actived)
                        {
                            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_der_freischaltcode_wurde_schon_aktiviert").Completed += (result) =>
                            {
                                string text = result.Result;
                                errorText.text = text;
                                errorTextPCMac.text = text;
                            };
                        }
                        else if(responseLicenseData.error_db_save)
                        {
                            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_fehler_beim_speichern_der_daten").Completed += (result) =>
                            {
                                string text = result.Result;
                                errorText.text = text;
                                errorTextPCMac.text = text;
                            };
                        }
                        else if(responseLicenseData.error_request)
                        {
                            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "error_fehlerhafte_anfrage").Completed += (result) =>
                            {
                                string text = result.Result;
                                errorText.text = text;
                                errorTextPCMac.text = text;
                            };
                        }
                    }
                }
            }
        }       
    }

    public void OpenWebsite(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Only a lang value of exactly de opens the German page; any other value, including a missing
    /// key, opens the English one.
    /// </summary>
    public void DatenschutzerklaerungClicked()
    {
        if (PlayerPrefs.GetString("lang") == "de")
        {
            Application.OpenURL(datenschutzUrl);
        }
        else
        {
            Application.OpenURL(datenschutzUrlEnglish);
        }
    }
}
