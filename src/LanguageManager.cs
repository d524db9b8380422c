using UnityEngine;
using UnityEngine.Localization.Settings;
using System.Collections;
using UnityEngine.Localization;

/// <summary>
/// Switches and reports the active locale through Unity Localization. SetLanguage starts a
/// coroutine that finds the locale by code, waits for localization to finish initialising, then
/// selects it and saves the code in PlayerPrefs under "lang". GetLanguage reads the current
/// selection straight from the settings.
/// </summary>
public class LanguageManager : MonoBehaviour
{

    public string tableNameInterface = "Lang_Table_Interface";
    public string tableNameSchaltungen = "Lang_Table_Schaltungen";
    public string tableNameBeleuchtungswand = "Lang_Table_Beleuchtungswand";
    public string tableNameFahrwerk = "Lang_Table_Fahrwerk";
    public string tableNameHydrogen = "Lang_Table_Hydrogen";

    public void SetLanguage(string languageCode)
    {
        // Runs as a coroutine, so the locale may not have changed yet when this method returns.
        StartCoroutine(ChangeLanguage(languageCode));
    }

    private IEnumerator ChangeLanguage(string languageCode)
    {
        // Locale anhand des Codes suchen
        Locale locale = LocalizationSettings.AvailableLocales.GetLocale(languageCode);

        // For an unknown code only a warning is logged; the selected locale and the saved "lang"
        // entry stay unchanged.
        if (locale != null)
        {
            // Warte auf die Initialisierung
            yield return LocalizationSettings.InitializationOperation;

            // Setze die gefundene Locale
            LocalizationSettings.SelectedLocale = locale;
            // Written only after the locale is set, so the saved code always names a locale that
            // was found.
            PlayerPrefs.SetString("lang", languageCode);

            Debug.Log("Sprache geändert zu: " + locale.LocaleName);
        }
        else
        {
            Debug.LogWarning("Sprache mit Code '" + languageCode + "' nicht gefunden.");
        }
    }

    public string GetLanguage(){

        Locale locale = LocalizationSettings.SelectedLocale;
        if (locale != null)
        {
            Debug.Log("Aktuelle Sprache: " + locale.Identifier.Code);
            Debug.Log("Sprache: " + locale.LocaleName);
            return locale.Identifier.Code;
        }
        else
        {
            Debug.Log("Keine Sprache ausgewählt.");
            // With no locale selected the result is an empty string, so callers must check for it.
            return "";
        }

    }   
}    
