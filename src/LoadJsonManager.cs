using System.Collections;
using UnityEngine;
using UnityEngine.Localization.Settings;


// Diese Skript lädt die JSON-Dateien direkt ab Anfang
// Bevor es jedoch in der entsprechenden Scriptable-Objekte gespeichert wird (LevelData & QuizData)
// Dadurch entsteht der Vorteil, dass man auf die Werte schreibend und lesend zugreifen kann.
// während die JSON-Dateien von diese apllikation nur lesend zugreifen kann


public class LoadJsonManager : MonoBehaviour
{
    [SerializeField]
    [Header("Globale Speicher der Lernmodule")]
    private LevelData levelData;

    [SerializeField]
    [Header("Globale Speicher des Quizzes")]
    private QuizData quizData;

    /// <summary>
    /// Awake fixes the language first and then fills both ScriptableObjects. The language code also
    /// selects which JSON files are loaded.
    /// </summary>
    private void Awake()
    {
        // Durch die Sprachwahl auf der erste Startbildschirm
        // Entwickelt sich die jeweiliege JSON-Datei zu Sprache passend
        // Im folgenden wird ermittelt, welche Sprache eingestellt ist.
        var lang = "";

        // An empty stored value means first start. The language comes from LanguageManager, falls
        // back to "en", and is saved so later starts take the else branch.
        if (PlayerPrefs.GetString("lang") == "") // Einstellung und Start beim ersten mal
        {
            // Requires a LanguageManager in a loaded scene. Otherwise this call fails before any
            // JSON is loaded.
            lang = FindFirstObjectByType<LanguageManager>().GetLanguage();

            // Fallback: wenn nichts ermittelt wird, Englisch nehmen
            if (lang == "")
                lang = "en";

            PlayerPrefs.SetString("lang", lang);
            ChangeLanguage(lang);
        }
        else
        {
            lang = PlayerPrefs.GetString("lang");
            ChangeLanguage(lang);
        }

        // Jetzt kann die JSON-Dateien geladen, zu die Scriptable-Objekte gespeichert werden
        LevelDataIntoScriptableObject(lang);
        QuizDataIntoScriptableObject(lang);
    }

    // Schalten mit der ausgewählten Sprache um
    private void ChangeLanguage(string selectedLanguage)
    {
        // The code must equal a Locale identifier code exactly. If no locale matches, only a
        // warning is logged, while the JSON for that code is still loaded below.
        var locale = LocalizationSettings.AvailableLocales.Locales.Find(l => l.Identifier.Code == selectedLanguage);
        if (locale != null)
        {
            // Selecting a locale must wait for Localization to initialise, so it runs as a
            // coroutine. The JSON data below is filled in the same frame, before the locale switch
            // completes.
            StartCoroutine(SetLocale(locale));
        }
        else
        {
            Debug.LogWarning($"Sprache '{selectedLanguage}' nicht gefunden.");
        }
    }

    // Locale setzen
    IEnumerator SetLocale(UnityEngine.Localization.Locale locale)
    {
        // Warten, bis initialisiert wurden ist
        yield return LocalizationSettings.InitializationOperation;

        LocalizationSettings.SelectedLocale = locale;
    }

    // JSON-Datei für die Lernmodule wird in der Scriptable-Objekte gespeichert
    public void LevelDataIntoScriptableObject(string lang)
    {
        // Laden der JSON-Datei mit die Lernmodul-daten
        TextAsset jsonFile;
        // Reads the "OS" value already in PlayerPrefs. OSManager writes that value in Start, and
        // Awake runs before any Start, so a value saved earlier is what decides the file here.
        if (PlayerPrefs.GetString("OS") == "windows" || PlayerPrefs.GetString("OS") == "mac")
            jsonFile = Resources.Load<TextAsset>("json/levelDataWinMac_" + lang);
        else
            jsonFile = Resources.Load<TextAsset>("json/levelData_" + lang);

        // Jetzt kann die JSON-Datei ausgelesen werden
        JsonLevelMainData jsonDatei;
        // The resource path is "json/levelData_<lang>" or "json/levelDataWinMac_<lang>". If the
        // file for that language does not exist, jsonFile is null and this line throws.
        jsonDatei = JsonUtility.FromJson<JsonLevelMainData>(jsonFile.text);



        // ------------------- Auslesen aller Lernmodule

        JsonLevelModule[] tmpLevelDataModule = jsonDatei.levelData.module;

        // Jetzt kann in Scriptable-Objekt gespeichert werden
        // Newer level data that the login took from the server stays (NeuerAls).
        if (jsonDatei.levelData.module != null && !NeuerAls(levelData.levelVersion, jsonDatei.levelData.levelVersion))
        {
            // Zuerst einmal leeren, dann von Anfang abspeichern
            levelData.module = null;

            levelData.levelVersion = jsonDatei.levelData.levelVersion;

            // Jedes einzelnes Modul abspeichern
            levelData.module = new LevelModule[tmpLevelDataModule.Length];
            for (int i = 0; i < tmpLevelDataModule.Length; i++)
            {
                // Jedes einzelnes Modul abspeichern
                levelData.module[i] = new LevelModule();

                var leveldataLernmodule = levelData.module[i];
                leveldataLernmodule.moduleId = tmpLevelDataModule[i].moduleId;
                leveldataLernmodule.moduleName = tmpLevelDataModule[i].moduleName;
                leveldataLernmodule.maxPunkte = tmpLevelDataModule[i].maxPunkte;
                leveldataLernmodule.neu = tmpLevelDataModule[i].neu;
                leveldataLernmodule.lernmodule = null;

                // Every module needs a lernmodule array and every lernmodule needs a marker array,
                // because their Length is read without a null check.
                var tmpJsonLernmodul = tmpLevelDataModule[i].lernmodule;
                leveldataLernmodule.lernmodule = new LevelLernmodule[tmpJsonLernmodul.Length];
                for (int j = 0; j < tmpJsonLernmodul.Length; j++)
                {
                    //Jedes einzelnes Lernmodul abspeichern
                    levelData.module[i].lernmodule[j] = new LevelLernmodule();

                    var leveldataMarker = levelData.module[i].lernmodule[j];
                    leveldataMarker.lernmoduleName = tmpJsonLernmodul[j].lernmoduleName;
                    leveldataMarker.szeneName = tmpJsonLernmodul[j].szeneName;
                    leveldataMarker.abhaengigkeit = tmpJsonLernmodul[j].abhaengigkeit;
                    leveldataMarker.marker = null;

                    var tmpJsonMarker = tmpJsonLernmodul[j].marker;
                    leveldataMarker.marker = new LevelMarker[tmpJsonMarker.Length];
                    for (int k = 0; k < tmpJsonMarker.Length; k++)
                    {
                        // Jedes einzelnes Marker abpseichern
                        levelData.module[i].lernmodule[j].marker[k] = new LevelMarker();

                        var leveldataMarkers = levelData.module[i].lernmodule[j].marker[k];
                        leveldataMarkers.markerId = tmpJsonMarker[k].markerId;
                        leveldataMarkers.markerIdent = tmpJsonMarker[k].markerIdent;
                        leveldataMarkers.markerName = tmpJsonMarker[k].markerName;
                        leveldataMarkers.markerNavigation = tmpJsonMarker[k].markerNavigation;
                        leveldataMarkers.markerUnternavigation = tmpJsonMarker[k].markerUnternavigation;
                        leveldataMarkers.maxPunkte = tmpJsonMarker[k].maxPunkte;
                        leveldataMarkers.neu = tmpJsonMarker[k].neu;
                        // The quiz value of a marker is copied as is from the JSON.
                        leveldataMarkers.quiz = tmpJsonMarker[k].quiz;
                        leveldataMarkers.markerEingeruckt = tmpJsonMarker[k].markerEingeruckt;
                    }
                }
            }
        }
    }

    // JSON-Datei für den großen Quiz wird in der seperaten Scriptable-Objekte gespeichert
    public void QuizDataIntoScriptableObject(string lang)
    {
        // Laden der JSON-Datei mit die Quiz-Daten
        TextAsset jsonFile = Resources.Load<TextAsset>("json/quizData_" + lang);

        // Jetzt kann die JSON-Datei ausgelesen werden
        JsonQuizMainData jsonDatei;
        jsonDatei = JsonUtility.FromJson<JsonQuizMainData>(jsonFile.text);


        // ------------------- Auslesen aller Frage im Quiz

        JsonFrage[] tmpQuizDataFrage = jsonDatei.quizData.fragen;

        // Jetzt kann in Scriptable-Objekt gespeichert werden
        if (jsonDatei.quizData.fragen != null && !NeuerAls(quizData.quizVersion, jsonDatei.quizData.quizVersion))
        {
            // Zuerst einmal leeren, dann von Anfang abspeichern
            quizData.fragen = null;

            quizData.quizVersion = jsonDatei.quizData.quizVersion;
            quizData.quizId = jsonDatei.quizData.quizId;

            // Jedes einzelnes Frage abspeichern
            quizData.fragen = new Frage[tmpQuizDataFrage.Length];
            for (int i = 0; i < tmpQuizDataFrage.Length; i++)
            {
                // Jedes einzelnes Modul abspeichern
                quizData.fragen[i] = new Frage();

                // Fragen-Allgemeine Daten
                var quizdataFrage = quizData.fragen[i];
                quizdataFrage.frageText = tmpQuizDataFrage[i].frageText;
                quizdataFrage.frageId = tmpQuizDataFrage[i].frageId;
                quizdataFrage.punkte = tmpQuizDataFrage[i].punkte;
                quizdataFrage.zeitLimit = tmpQuizDataFrage[i].zeitLimit;
                quizdataFrage.fragePosition = tmpQuizDataFrage[i].fragePosition;
                quizdataFrage.gapText = tmpQuizDataFrage[i].gapText;
                quizdataFrage.typFrage = tmpQuizDataFrage[i].typFrage;
                quizdataFrage.frageBildName = tmpQuizDataFrage[i].frageBildName;
                quizdataFrage.antwort = null;


                // Jetzt fügen wird die Antwort-Datensatz dazu
                var tmpJsonAntwort = tmpQuizDataFrage[i].antwort;
                quizdataFrage.antwort = new Antwort[tmpJsonAntwort.Length];
                for (int j = 0; j < tmpJsonAntwort.Length; j++)
                {
                    // Jedes einzelnes Lernmodul abspeichern
                    quizData.fragen[i].antwort[j] = new Antwort();

                    var quizdataAntwort = quizData.fragen[i].antwort[j];
                    quizdataAntwort.antwortId = tmpJsonAntwort[j].antwortId;
                    quizdataAntwort.antwortIdent = tmpJsonAntwort[j].antwortIdent;
                    quizdataAntwort.antwort = tmpJsonAntwort[j].antwort;
                    quizdataAntwort.richtigeAntwort = tmpJsonAntwort[j].richtigeAntwort;

                    // Ziehen und Ablegen (Drag & Drop)
                    quizdataAntwort.dragObjectImage = tmpJsonAntwort[j].dragObjectImage;
                    quizdataAntwort.dragObjectWidth = tmpJsonAntwort[j].dragObjectWidth;
                    quizdataAntwort.dragObjectHeight = tmpJsonAntwort[j].dragObjectHeight;
                    quizdataAntwort.dragObjectPosX = tmpJsonAntwort[j].dragObjectPosX;
                    quizdataAntwort.dragObjectPosY = tmpJsonAntwort[j].dragObjectPosY;

                    quizdataAntwort.placeObjectImage = tmpJsonAntwort[j].placeObjectImage;
                    quizdataAntwort.placeObjectWidth = tmpJsonAntwort[j].placeObjectWidth;
                    quizdataAntwort.placeObjectHeight = tmpJsonAntwort[j].placeObjectHeight;
                    quizdataAntwort.placeObjectPosX = tmpJsonAntwort[j].placeObjectPosX;
                    quizdataAntwort.placeObjectPosY = tmpJsonAntwort[j].placeObjectPosY;
                }
            }
        }
    }

    // Whether the data held (e.g. from the login's server reply) has a newer version than the JSON file's.
    static bool NeuerAls(string version, string dateiVersion) =>
        System.Version.TryParse(version, out var v) && System.Version.TryParse(dateiVersion, out var d) && v > d;
}
