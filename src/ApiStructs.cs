/*
 * Serializable data classes for the requests sent to the server and the answers read back. Classes
 * ending in Send hold the fields posted for one action, and classes ending in Response hold the
 * fields returned for it. Several classes nest into trees: level data runs from modules to
 * learning modules to markers, and quiz data runs from questions to answers. Some shapes appear
 * twice with small differences, such as int versus float fields or List versus array, so copying
 * between them must be done field by field.
 */
using System;
using System.Collections.Generic;

// User für Ausbilder-Ansicht
[Serializable]
public class DozentDataHilfeVideosSend
{
    /// <summary>
    /// The matching response below repeats section_id next to the array of videos.
    /// </summary>
    public string user_id;
    public string section_id;
}

[Serializable]
public class DozentDataHilfeVideosResponse
{
    public string section_id;
    public DozentDataHilfeVideos[] dozentDataHilfeVideos;
}
[Serializable]
public class DozentDataHilfeVideos
{
    public string kategorie;
    public string bild_url;
    public string video_url;
    public int video_funktion;
    public string video_ueberschrift;
    public string video_erklaerung;
}

// Version
[Serializable]
public class VersionApp
{
    /// <summary>
    /// Holds one version string per platform. Unlike most responses, error is a bool and not a
    /// string.
    /// </summary>
    public string status;
    public bool error;
    public string version_ios;
    public string version_android;
    public string version_android3d;
    public string version_windows;
    public string version_mac;
}


// News
[Serializable]
public class NewsApp
{
    /// <summary>
    /// News are grouped per language: each NewsGeneral pairs a lang string with its own array of
    /// items.
    /// </summary>
    public string newsId;
    public NewsGeneral[] newsGeneral;
}
[Serializable]
public class NewsGeneral
{
    public string lang;
    public New[] news;
}
[Serializable]
public class New
{
    /// <summary>
    /// devices is one string rather than a list.
    /// </summary>
    public string devices;
    public bool neu;
    public string imageLink;
    public string newsTitle;
    public string newsText;
    public string urlLink;
}


// LicenseData
[Serializable]
public class LicenseData
{
    /// <summary>
    /// Each failure has its own bool flag, with error_request beside them. license_valid_date is
    /// kept as a string, not a date type.
    /// </summary>
    public string status;
    public bool error_db;
    public bool error_license_expired;
    public bool error_license_actived;
    public bool error_db_save;
    public string license_valid_date;
    public bool error_request;
}

// LoginData
[Serializable]
public class LoginData
{
    /// <summary>
    /// All four fields are strings, including error and hierarchy.
    /// </summary>
    public string auth;
    public string auth_status;
    public string hierarchy;
    public string error;
}

// User
[Serializable]
public class UserData
{
    /// <summary>
    /// Every id is a string, even where it looks numeric.
    /// </summary>
    public string user_id;
    public string client_id;
    public string section_id;
    public string module_id;
    public string first_name;
    public string last_name;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string private_street;
    public string private_zip;
    public string private_city;

    public string zenterix_id;
    /// <summary>
    /// The initializers here and on difficulty_level, pos_now_scene_timeline_time and
    /// allgemeineInformationenDurchgemacht give the same values these fields would have by default.
    /// </summary>
    public int points = 0;
    public int difficulty_level = 0;  // -2 - leicht, -1 easy, 0 - normal, 1 - schwer, 2 - extra schwer
    public string pos_now_scene_name;
    public double pos_now_scene_timeline_time = 0;
    public string pos_now_marker;
    public string maxPosUserMarker;
    public string markerVerlauf;
    public bool allgemeineInformationenDurchgemacht = false;
    /// <summary>
    /// One UserData holds account fields and progress, and it also embeds the full level and quiz
    /// trees along with the course and second-pass arrays.
    /// </summary>
    public ZweiteDurchgaenge[] zweiteDurchgaenge;
    public Courses[] courses;
    public JsonLevelData levelData;
    public JsonQuizData quizData;

}

// MotivationSendData
[Serializable]
public class MotivationSend
{
    /// <summary>
    /// This has the same two fields as DozentDataHilfeVideosSend, but it is a separate type.
    /// </summary>
    public string user_id;
    public string section_id;
}

// MotivationResponseData
[Serializable]
public class MotivationResponse
{
    public string motivation_text;
    public string motivation_author;
}


[Serializable]
public class Courses
{
    /// <summary>
    /// Course dates come as strings in zenterix_from and zenterix_to.
    /// </summary>
    public string zenterix_id;
    public string dozent_name;
    public string dozent_user_id;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
    public string course_name;
    public string section_name;
}

[Serializable]
public class ZweiteDurchgaenge
{
    /// <summary>
    /// zeit is an int here but a float in ZweiteDurchgaengeUpdate, and that update class has no
    /// zenterix_id. Copying an update value back into this class therefore needs an explicit cast.
    /// </summary>
    public string zenterix_id;
    public string ident_id;
    public string title;
    public int zeit;
    public bool istFertig1;
    public bool istFertig2;
}




// Software-Level-Daten
[Serializable]
public class JsonLevelMainData
{
    /// <summary>
    /// Wraps a single JsonLevelData in a field named levelData, the same name that UserData uses
    /// for it.
    /// </summary>
    public JsonLevelData levelData;
}

[Serializable]
public class JsonLevelData
{
    /// <summary>
    /// The tree runs from module[] to each module's lernmodule[] to each learning module's
    /// marker[].
    /// </summary>
    public string levelVersion;
    public JsonLevelModule[] module;

}
[Serializable]
public class JsonLevelModule
{
    public string moduleId;
    public string moduleName;
    /// <summary>
    /// maxPunkte exists both on the module and on every marker. Nothing here links the module value
    /// to the sum of its markers.
    /// </summary>
    public int maxPunkte;
    public bool neu;
    public JsonLevelLernmodule[] lernmodule;
}

[Serializable]
public class JsonLevelLernmodule
{
    public string lernmoduleName;
    public string szeneName;
    public string abhaengigkeit;
    public JsonLevelMarker[] marker;
}

[Serializable]
public class JsonLevelMarker
{
    /// <summary>
    /// A marker has two separate identifiers. markerIdent is the one that feeds
    /// UserResultsUpdate.individual_name.
    /// </summary>
    public string markerId;
    public string markerIdent;
    public string markerName;
    public int markerNavigation;
    public int markerUnternavigation;
    public int maxPunkte;
    public bool neu;
    public bool quiz;
    public bool markerEingeruckt; // scrollview
}

// Passwort ändern
// Daten senden
[Serializable]
public class JsonPasswortAendernDataSend
{
    /// <summary>
    /// Sends the current and the new password side by side. The response echoes user_id with string
    /// status and error.
    /// </summary>
    public string user_id;
    public string passwort;
    public string passwort_neu;
}
// Antwort
[Serializable]
public class JsonPasswortAendernDataResponse
{
    public string status;
    public string user_id;
    public string error;
}

// Daten bearbeiten
// senden
[Serializable]
public class JsonEditUserDataSend
{
    /// <summary>
    /// Mirrors the name and address fields of UserData and adds password.
    /// </summary>
    public string user_id;
    public string first_name;
    public string last_name;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string private_street;
    public string private_zip;
    public string private_city;
    public string password;
}
// Response 
[Serializable]
public class JsonEditUserDataResponse
{
    public string status;
    public string user_id;
    public string error;
}

// Daten loeschen
// senden
[Serializable]
public class JsonLoeschenUserDataSend
{
    /// <summary>
    /// Deleting a user sends only user_id. The response has no user_id, only status and error.
    /// </summary>
    public string user_id;
}
// Response 
[Serializable]
public class JsonLoeschenUserDataResponse
{
    public string status;
    public string error;
}

// Software-Quiz-Daten
[Serializable]
public class JsonQuizMainData
{
    /// <summary>
    /// Wraps quizData in the same way JsonLevelMainData wraps levelData.
    /// </summary>
    public JsonQuizData quizData;
}
[Serializable]
public class JsonQuizData
{
    public string quizVersion;
    public string quizId;
    public JsonFrage[] fragen;
}
[Serializable]
public class JsonFrage
{
    /// <summary>
    /// Every question carries gapText and frageBildName, and every answer carries the drag and
    /// place fields, whatever typFrage is. This class does not tie any field to a question type.
    /// </summary>
    public string frageText;
    public string frageId;
    public int punkte;
    public int zeitLimit;
    public float fragePosition;
    public string gapText;
    public int typFrage;
    public string frageBildName;
    public JsonAntwort[] antwort;
}
[Serializable]
public class JsonAntwort
{
    /// <summary>
    /// richtigeAntwort marks a correct answer. Each answer can describe two images, a drag object
    /// and a place object, and each has its own float width, height and X/Y position.
    /// </summary>
    public string antwortId;
    public string antwortIdent;
    public string antwort;
    public bool richtigeAntwort;
    public string dragObjectImage;
    public float dragObjectWidth;
    public float dragObjectHeight;
    public float dragObjectPosX;
    public float dragObjectPosY;
    public string placeObjectImage;
    public float placeObjectWidth;
    public float placeObjectHeight;
    public float placeObjectPosX;
    public float placeObjectPosY;
}

// Gerät registrieren
// Response
[Serializable]
public class JsonRegisterDeviceData
{
    public string status;
    public string error;
}

// Lehrgang aktivieren
// Response
[Serializable]
public class JsonSetCourseData
{
    /// <summary>
    /// Activating a course returns a scene name next to zenterix_id.
    /// </summary>
    public string status;
    public string zenterix_id;
    public string scene;
    public string error;
}

// Ausbilder / Dozent
// Usereinstellungen speichern
[Serializable]
public class DozentDataUpdate
{
    /// <summary>
    /// The request sends helpUsers as a List, while the response reads them as an array. The
    /// response also adds dozentAktuelleZenterixId and dozentCourseIdPos.
    /// </summary>
    public string user_id;
    public string dozentMarkerPos;
    public int dozentModusAr3D;
    public List<HelpUsers> helpUsers;
}
// Usereinstellungen laden
[Serializable]
public class DozentDataUpdateResponse
{
    public string user_id;
    public string dozentAktuelleZenterixId;
    public string dozentMarkerPos;
    public string dozentCourseIdPos;
    public int dozentModusAr3D;
    public HelpUsers[] helpUsers;
}


// Gemeinsamen Marker
[Serializable]
public class HelpUsers
{
    /// <summary>
    /// HelpUsers and HelpUpdate declare the same fields with the same defaults. They are still
    /// distinct types, so one cannot be assigned to the other without copying each field.
    /// </summary>
    public string help_id;
    public string zenterix_id;
    public string user_id;
    public string pos_marker;
    public string first_name;
    public string last_name;
    public string nachricht;
    public int geloest = 0;
    public int priority = 0;
    public string created;
}


// Benutzer-Updates
[Serializable]
public class UserDataUpdate
{
    /// <summary>
    /// Repeats the progress fields of UserData, adds lastResultId, and carries three lists for
    /// second passes, help entries and results.
    /// </summary>
    public string zenterix_id;
    public string user_id;
    public int points;
    public int difficulty_level;
    public string lastResultId;
    public string pos_now_scene_name;
    public double pos_now_scene_timeline_time;
    public string pos_now_marker;
    public string maxPosUserMarker;
    public string markerVerlauf;
    public bool allgemeineInformationenDurchgemacht;
    public List<ZweiteDurchgaengeUpdate> zweiteDurchgaenge;
    public List<HelpUpdate> helpUpdate;
    public List<UserResultsUpdate> userResultsUpdate;
}

// Benutzer-Update-Antworten
[Serializable]
public class UserDataUpdateResponse
{
    /// <summary>
    /// Results come back as the same UserResultsUpdate type that the request sends.
    /// ResultOtherUsers adds one name and point total per other user.
    /// </summary>
    public string user_id;
    public ResultOtherUsers[] resultOtherUsers;
    public UserResultsUpdate[] resultUsers;
}

// ResultOtherUsers für aktuellen Lehrgang
[Serializable]
public class ResultOtherUsers
{
    public string user_id;
    public string first_name;
    public string last_name;
    public int points;
}

// Zweite-Durchgänge (ZD)
[Serializable]
public class ZweiteDurchgaengeUpdate
{
    public string ident_id;
    public string title;
    public float zeit;
    public bool istFertig1;
    public bool istFertig2;
}

// Gemeinsamen Marker
[Serializable]
public class HelpUpdate
{
    public string help_id;
    public string zenterix_id;
    public string user_id;
    public string pos_marker;
    public string first_name;
    public string last_name;
    public string nachricht;
    public int geloest = 0;
    public int priority = 0;
    public string created;
}

// Help Auswertung
[Serializable]
public class UserResultsUpdate
{
    /// <summary>
    /// All counters here are ints, including both time fields. created_at stays a string.
    /// </summary>
    public string result_id;                       // neu
    public string zenterix_id;                          // neu
    public string user_id;
    public int is_correct;                         // richtig - 1 / falsch - 0
    public int type;
    public string type_name;
    public string individual_type_id;
    public string individual_name;                 // kommt von JSONLevelMarker.markerIdent
    public string individual_sonstiges1;
    public string individual_sonstiges2;
    public string individual_sonstiges3;
    public string scene;                           // Markerlabel = aktuell aufgerufene Scene, falls spezifischer Marker das ist hier der Markername
    /// <summary>
    /// marker is an int, while scene is a string.
    /// </summary>
    public int marker;
    public int points;
    public int time_gesamt;                        // insgesamt zur verfügung stehende Zeit falls es gibt
    public int time_verbraucht;                    // verbrauchte Zeit falls zeit verwendet wird
    public string created_at;
}

// Lehrgang erstellen
// Senden
[Serializable]
public class DozentDataZenterixErstellenSend
{
    /// <summary>
    /// The response returns an array of DozentZenterixErstellen, which adds client_id, section_id
    /// and code to the fields sent here.
    /// </summary>
    public string user_id;
    public string zenterix_id;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
}
// Response
[Serializable]
public class DozentDataZenterixErstellenResponse
{
    public string user_id;
    public string error;
    public DozentZenterixErstellen[] dozentZenterix;
}
[Serializable]
public class DozentZenterixErstellen
{
    public string zenterix_id;
    public string client_id;
    public string user_id;
    public string section_id;
    public string course_id;
    public string code;
    public string zenterix_from;
    public string zenterix_to;
}

// Lehrgang löschen
// Senden
[Serializable]
public class DozentDataZenterixLoeschenSend
{
    public string user_id;
    public string zenterix_id;
}
// Response
[Serializable]
public class DozentDataZenterixLoeschenResponse
{
    /// <summary>
    /// erfolgreich is a string, not a bool.
    /// </summary>
    public string user_id;
    public string error;
    public string erfolgreich;
}

// Dozent / Ausbilder
// Übersicht --> Nutzerdaten Senden (Sendet d:user -> user_id - um Credential zu überprüfen, const -> section - um abzugleichen)
[Serializable]
public class DozentDataUpdateUserUebersichtSend
{
    /// <summary>
    /// search is sent as free text next to the instructor's user_id.
    /// </summary>
    public string user_id;
    public string search;
}
// Response
[Serializable]
public class DozentDataUpdateUserUebersichtResponse
{
    /// <summary>
    /// Nests two levels deep: each listed user holds the array of their own course entries.
    /// </summary>
    public string user_id;
    public DozentUserUebersicht[] dozentUser;
}
[Serializable]
public class DozentUserUebersicht
{
    public string user_id;
    public string client_id;
    public string section_id;
    public string first_name;
    public string last_name;
    public DozentUserZenterixUebersicht[] dozentUserZenterix;
}
[Serializable]
public class DozentUserZenterixUebersicht
{
    public string zenterix_id;
    public string nameZenterix;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
}


// Ubersicht - Detail Zenterix ansicht
// Übersicht --> Help-Daten der Lehrgängen Senden
[Serializable]
public class DozentDataUpdateZenterixDetailansichtSend
{
    public string user_id;
    public string zenterix_id;
}
// Übersicht --> Help-Datenn Usern senden
[Serializable]
public class DozentDataUpdateUserZenterixDetailansichtSend
{
    /// <summary>
    /// This send carries only user_id, while the one above also carries zenterix_id.
    /// </summary>
    public string user_id;
}
// Übersicht --> HelpDaten Empfause
[Serializable]
public class DozentDataUserZenterixResponse
{
    /// <summary>
    /// Returns one user's profile plus created_at. dozentUserUbas holds one entry per course, with
    /// the current and maximum values for points, awards and error rate as ints.
    /// </summary>
    public string user_id;
    public string client_id;
    public string section_id;
    public string first_name;
    public string last_name;
    public string username;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string private_street;
    public string private_zip;
    public string private_city;
    public string created_at;
    public DozentUserUbas[] dozentUserUbas;
}
[Serializable]
public class DozentUserUbas
{
    public string zenterix_id;
    public string user_id;
    public string nameZenterix;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
    public int punkteUserAktuell;
    public int punkteUserMax;
    public int auszeichnungenUserAktuell;
    public int auszeichnungenUserMax;
    public int fehlerquoteUserAktuell;
    public int fehlerquoteUserMax;
}

// Ubersicht - Detail Zenterix-Ansicht --> Pop-up
// Übersicht --> Help-Daten der Lehrgängen Senden
[Serializable]
public class DozentDataUpdateUserZenterixDetailansichtPopupSend
{
    public string user_id;
    public string zenterix_id;
}
// Übersicht --> HelpDaten Empfause
[Serializable]
public class DozentDataUserZenterixPopupResponse
{
    /// <summary>
    /// Flattens one course's figures into the profile fields, then adds helpUsers and
    /// falscheFragenData.
    /// </summary>
    public string user_id;
    public string client_id;
    public string section_id;
    public string first_name;
    public string last_name;
    public string username;
    public string company_name;
    public string company_street;
    public string company_zip;
    public string company_city;
    public string private_street;
    public string private_zip;
    public string private_city;
    public string created_at;
    public string zenterix_id;
    public string nameZenterix;
    public string course_id;
    public string zenterix_from;
    public string zenterix_to;
    public int punkteUserAktuell;
    public int punkteUserMax;
    public int auszeichnungenUserAktuell;
    public int auszeichnungenUserMax;
    public int fehlerquoteUserAktuell;
    public int fehlerquoteUserMax;
    public HelpUsers[] helpUsers;
    public FalscheFragenData[] falscheFragenData;
}

// Ubersicht - Apktueller Lehrgang
// Übersicht --> Zenterix Senden
[Serializable]
public class DozentDataUpdateZenterixUebersichtSend
{
    public string user_id;
}
// Übersicht --> ZenterixResponse Empfause
[Serializable]
public class DozentDataUpdateZenterixUebersichtResponse
{
    public string user_id;
    public DozentZenterixUebersicht[] dozentZenterix;
}
[Serializable]
public class DozentZenterixUebersicht
{
    public string zenterix_id;
    public string nameZenterix;
    public string zenterix_from;
    public string zenterix_to;
    public int punkteUserAktuell;
    public int punkteUserMax;
    public int auszeichnungenUserAktuell;
    public int auszeichnungenUserMax;
    /// <summary>
    /// fehlerquote values are floats here but ints in DozentUserUbas and the popup response.
    /// teilnehmerAnzahl is a count.
    /// </summary>
    public float fehlerquoteUserAktuell;
    public float fehlerquoteUserMax;
    public int teilnehmerAnzahl;
}

// Übersicht
[Serializable]
public class DozentDataZenterixResponse
{
    public string user_id;
    public DozentZenterix[] dozentZenterix;
}
