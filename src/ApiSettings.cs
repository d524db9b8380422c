using System;


/// <summary>
/// Static settings; [Serializable] has no effect on a static class.
/// </summary>
[Serializable]
public static class ApiSettings
{
    // App-Version: immer hier abändern
    public static string appVersionNr = "1.1.5";
    // Geschwindigkeit von Scrollviews (mehr finden sich im AppSetting
    public static float appScrollViewSpeed = 200;

    // Hostname
    private static string host = Environment.GetEnvironmentVariable("API_HOST") ?? "https://server.lernapp.example";


    /// <summary>
    /// Every API address is built from host when the class is first used, so host must stay above
    /// these fields in the file.
    /// </summary>
    public static string licenseUrl = host + "/api/user/license";                   // result
    public static string versionUrl = host + "/api/user/app_version";                       // result
    public static string newsUrl = host + "/api/user/app_news";                             // result
    public static string licenseUnlock = host + "/api/user/license_unlock";                 // result
    /// <summary>
    /// The shop's own host, unless API_HOST points the app at another server.
    /// </summary>
    public static string shopBuy = (Environment.GetEnvironmentVariable("API_HOST") ?? "https://shop.lernapp.example") + "/shop_buy_369.php";                           // result

    // App-Versionen für die Stores
    public static string urlIOS = "https://apps.apple.com/de/app/kfz-mechatronik/idAPP_STORE_ID";
    /// <summary>
    /// Both Android fields point to the same store entry.
    /// </summary>
    public static string urlAndroid = "https://play.google.com/store/apps/details?id=com.example.kfzmechatronik";
    public static string urlAndroid3D = "https://play.google.com/store/apps/details?id=com.example.kfzmechatronik";
    public static string urlPCMacDE = "https://www.lernapp.example/kfz-mechatronik.html";
    public static string urlPCMacEN = "https://www.lernapp.example/en/automotive-mechatronics.html";

    // Email Anfrage für Account löschen
    public static string emailKontoLoeschen = "datenschutz@lernapp.example";

    // Mediadaten
    public static string hostMedia = "https://media.lernapp.example";
    // Mediadaten-Ordner
    public static string area = "intern";


    // Scheinwerferwarts
    // User einloggen / Userdaten anfragen
    public static string loginUrl = host + "/api/user/login";                               // result
    // User-Settings abholen
    public static string userSettingsUrl = host + "/api/user/settings";                               // result
    // User-Lehrgang aktivieren
    public static string userSetCourse = host + "/api/user/set_course";                               // result
    // User-Daten updaten + Ergebnisse und Help updaten + updaten Zweite-Durchgänge (Berufe)
    public static string userUpdate = host + "/api/user/update";                            // result
    // User-Konto anlegen
    public static string userCreate = host + "/api/user/create_user";                       // result
    // User-Konto anlegen
    public static string userCreateSimple = host + "/api/user/create_user_simple";          // result
    // UserRegisterDevice-Daten senden
    public static string deviceRegister = host + "/api/user/register_device";                // result

    // Dozent-/Ausbilder Rechte
    // Userdaten updaten
    public static string dozentUpdate = host + "/api/instructor/update";                    // result
    // Dozent-Daten anfragen
    public static string dozentDashboard = host + "/api/instructor/dashboard";              // result
    // Dozent-Daten ubas
    public static string dozentUbas = host + "/api/instructor/ubas";                        // result
    // Dozent-Daten zenterix
    public static string dozentZenterix = host + "/api/instructor/zenterix";                          // result
    // Dozent-Daten users
    public static string dozentUsers = host + "/api/instructor/users";                      // result
    // Dozent-Daten user_ubas
    public static string dozentUserUbas = host + "/api/instructor/user_ubas";               // result
    // Dozent-Daten user_zenterix
    public static string dozentUserZenterix = host + "/api/instructor/user_zenterix";                 // result
    // Dozent-Zenterix erstellen
    public static string dozentZenterixErstellen = host + "/api/instructor/create_zenterix";          // result
    // Dozent-Zenterix löschen
    public static string dozentZenterixLoeschen = host + "/api/instructor/delete_zenterix";           // result
    // User löschen
    public static string dozentUserLoeschen = host + "/api/instructor/delete_user";           // result
    // User bearbeiten
    public static string dozentUserBearbeiten = host + "/api/instructor/edit_user";           // result
    // User Passwort ändern
    public static string dozentUserPasswortAendern = host + "/api/instructor/change_password";           // result

    // API der Exceptions
    public static string exceptionUrl = host + "/api/errors/index";                         // result

    // API Hilfe Videos für Ausbilder (dozent)
    public static string dozentHilfeVideos = host + "/api/instructor/help_videos";          // result

    // API für Wissens- und Sonstiges-Fragen aus den Fortbildungsprüfungen
    public static string userResultsSonstiges = host + "/api/user/results_sonstiges";          // result

    // API für Wissens- und Sonstiges-Antworten updaten aus den Fortbildungsprüfungen
    public static string userUpdateResultsSonstiges = host + "/api/user/update_results_sonstiges";          // result

    // API für Motivationssprüche
    public static string userMotivation = host + "/api/user/motivation";          // result
}
