/*
 * Handles a password change form: PasswortAendernSpeichern checks the three input fields locally.
 * It then posts the user id with the old and new password as JSON through the DozentenManager's
 * network coroutine and reports the server's answer in a popup. The fields are cleared when the
 * layer opens, when it is cancelled and after a successful change.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    [Header("DozentenManager")]
    public DozentenManager dozentenManager;

    [Header("Passwort ändern Informationen")]
    public TMP_InputField inputUserAltesPasswort;
    public TMP_InputField inputUserNeuesPasswort;
    public TMP_InputField inputUserNeuesPasswortWiederhollen;

    /// <summary>
    /// Clearing on open keeps leftover text from an earlier visit from reappearing.
    /// </summary>
    public void StartPasswortAendernLayer()
    {
        AlleDatenLeeren();
    }

    public void PasswortAendernSpeichern()
    {
        // Checks run in a fixed order and stop at the first failure, so each click shows one
        // popup: empty fields, length, spaces, digit plus uppercase, then the repeat match.
        if (inputUserAltesPasswort.text == "" || inputUserNeuesPasswort.text == "" || inputUserNeuesPasswortWiederhollen.text == "")
        {
            dozentenManager.MessagePopup("error", "Bitte alle Eingabefelder ausfüllen.", 5f);
            return;
        }

        if (inputUserAltesPasswort.text != "")
        {
            // Zeichen Groß und Zahl
            Regex pattern = new Regex("[0-9]+");
            Regex pattern2 = new Regex("[A-Z]+");

            // checks when the new password contains a space
            bool spaces = inputUserNeuesPasswort.text.Contains(" ");

            // Length counts raw characters, so six characters including a space pass here and are
            // then rejected by the space check.
            if (inputUserNeuesPasswort.text.Length < 6)
            {
                dozentenManager.MessagePopup("error", "Beim neuen Passwort min. 6 Zeichen verwenden.", 5f);
                return;
            }

            if (spaces == true)
            {
                dozentenManager.MessagePopup("error", "Beim neuen Passwort keine Leerzeichen verwenden.", 5f);
                return;
            }

            // Needs at least one ASCII digit and one ASCII uppercase letter; an umlaut such as Ä
            // does not count. Example: abc123 passes length and spaces but fails here.
            if (!pattern.IsMatch(inputUserNeuesPasswort.text) || !pattern2.IsMatch(inputUserNeuesPasswort.text))
            {
                dozentenManager.MessagePopup("error", "Beim neuen Passwort min. einen Großbuchstaben und eine Ziffer verwenden.", 5f);
                return;
            }

            // The repeat field is compared last, so a mismatch is reported only once the new
            // password meets every rule.
            if (inputUserNeuesPasswort.text != inputUserNeuesPasswortWiederhollen.text)
            {
                dozentenManager.MessagePopup("error", "Neues Passwort und Passwort wiederhollen sind nicht identisch.", 5f);
                return;
            }
        }

        string json = JsonUtility.ToJson(new JsonPasswortAendernDataSend()
        {
            user_id = dozentenManager.playerData.user_id,
            passwort = inputUserAltesPasswort.text,
            passwort_neu = inputUserNeuesPasswort.text
        });

        StartCoroutine(dozentenManager.network.CoroutineGetJsonFromJsonPost(ApiSettings.dozentUserPasswortAendern, json, ApiSettings.area, (stringResponse) =>
        {
            JsonPasswortAendernDataResponse nachrueck4 = JsonUtility.FromJson<JsonPasswortAendernDataResponse>(stringResponse);
            // An empty response shows no popup; success needs both an empty error string and
            // status valid, otherwise the server's error text is shown as is.
            if (!string.IsNullOrEmpty(stringResponse))
            {
                // api darf keinen error zurückgeben.
                if (nachrueck4.error == "" && nachrueck4.status == "valid")
                {
                    // Input leeren

                    AlleDatenLeeren();
                    dozentenManager.MessagePopup("success", "Passwort wurde erfolgreich geändert.", 5f);
                }
                else
                {
                    dozentenManager.MessagePopup("error", nachrueck4.error, 5f);
                }
            }
        }));
    }

    public void AbbrechenButton()
    {
        // INPUT LEEREN!!!

        AlleDatenLeeren();

        dozentenManager.SwitchNavigation("dashboard");
    }


    public void AlleDatenLeeren()
    {
        inputUserAltesPasswort.text = "";
        inputUserNeuesPasswort.text = "";
        inputUserNeuesPasswortWiederhollen.text = "";
    }

}
