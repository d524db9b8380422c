/*
 * Runs a timed quiz on a Unity canvas. One of the three selection methods fills selectedQuestions
 * from the shared quiz data, and StartQuiz resets the session tallies and then either builds the
 * first question or shows the repeat popup. BuildQuestion shows the container that matches the
 * question type and fills it with answer objects, while Update counts the per-question timer down
 * and calls CheckAnswer when it reaches zero. Each type-specific check marks the answers and
 * computes points. Once a localized feedback string arrives, it stores the result through
 * MainCanvasManager and shows the question-end popup. NextQuestion moves through the list until it
 * is used up and then calls EndQuiz, and the stored selection parameters let WiederholeQuiz repeat
 * the same kind of selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;


/// <summary>
/// The implicit values 0 to 4 are compared with the integer Frage.typFrage in CheckAnswer and
/// BuildQuestion, so reordering the members changes how stored questions are read.
/// </summary>
public enum QuestionTypes { YesNo, MultipleChoice, MultipleChoiceImage, DragAndDrop, GapText }

/// <summary>
/// Holds all quiz state for one session in plain fields: the question list, the current index,
/// timer values and the running point and answer tallies.
/// </summary>
public class QuizManager : MonoBehaviour
{
    [SerializeField]
    [Header("DB Manager (global verfügbar)")]
    private SimpleSQL.SimpleSQLManager dbManager;

    [SerializeField]
    [Header("Globale Speicher des Benutzers")]
    private PlayerData playerData;

    [SerializeField]
    [Header("Globale Speicher des Quizes")]
    private QuizData quizData;

    [SerializeField]
    [Header("Main Canvas Manager")]
    private MainCanvasManager mainCanvasManager;

    [SerializeField]
    [Header("Canvas des Quizes")]
    private GameObject quizCanvas;

    [SerializeField]
    [Header("Timer")]
    private TextMeshProUGUI timerText;

    [SerializeField]
    [Header("ProgressBar")]
    private ProgressBar progressBar;

    [SerializeField]
    [Header("Popup Quiz fertig")]
    private GameObject popupEnd;

    /// <summary>
    /// Labels and chart filled by EndQuiz; the chart's fillAmount is animated from 0 by
    /// CoroutinePunkte.
    /// </summary>
    public TextMeshProUGUI endeAuswertungRichtigeAntworten;
    public TextMeshProUGUI endeAuswertungPunkte;
    public Image imageEndeAuswertungChart;

    [SerializeField]
    [Header("Popup Quiz nochmals machen")]
    private GameObject popupNochmalsMachen;

    [SerializeField]
    [Header("Popup Frage fertig")]
    private GameObject popupQuestionEnd;

    /// <summary>
    /// Containers for the question types; BuildQuestion and its helpers find them by GameObject
    /// name, so each name must equal one of the name strings declared below.
    /// </summary>
    [SerializeField]
    [Header("Canvas des Quizes")]
    private GameObject[] questionGameObjects;

    /// <summary>
    /// A prefab asset that the build methods change before every Instantiate, so each clone copies
    /// the values of the answer it was made for.
    /// </summary>
    [SerializeField]
    [Header("Prefab Antworten Button")]
    private GameObject answerPrefebButton;

    [SerializeField]
    [Header("Prefab DragAndDrop Objekt")]
    private GameObject dragAndDropObject;

    [SerializeField]
    [Header("Prefab DragAndDrop Platzierung")]
    private GameObject dragAndDropObjectPlace;

    [SerializeField]
    [Header("Prefab GapText Objekt")]
    private GameObject gapTextObject;

    [SerializeField]
    [Header("Prefab GapText Platzierung")]
    private GameObject gapTextObjectPlace;

    // Lokale Verwendung
    private List<Frage> selectedQuestions = new List<Frage>();
    /// <summary>
    /// Instances made for the shown question; the check methods walk this list, so it must hold
    /// exactly the answer objects of the current question.
    /// </summary>
    private List<GameObject> allAnswersOfCurrentQuestion = new List<GameObject>();
    /// <summary>
    /// Zero-based index into selectedQuestions; InsertAnswerIntoDatabase also reads it to find the
    /// question being recorded.
    /// </summary>
    private int currentQuestion = 0;
    /// <summary>
    /// Seconds left for the current question; set by BuildQuestion from the question's zeitLimit
    /// and the difficulty level, then counted down in Update.
    /// </summary>
    private float timeRemaining = 10;
    private bool timerIsRunning = false;
    /// <summary>
    /// Maximum points of the shown question; every Build method sets it to punkteFuerAlleFragen.
    /// </summary>
    private int pointsOfCurrentQuestion = 0;
    /// <summary>
    /// Full score for a YesNo question; only BuildQuestionYesNo sets it and only CheckYesNo reads
    /// it.
    /// </summary>
    private int pointsOfCorrectAnswer = 0;
    /// <summary>
    /// Points per question; with 5 selected questions StartQuiz computes 5 * 20 = 100 possible
    /// points.
    /// </summary>
    private int punkteFuerAlleFragen = 20;
    private int punkteMoeglichGesamtSession = 0;
    private int punkteGesamtMeineSession = 0;
    private int gesamtanzahlDerFragen = 0;
    private int fragenRichtigBeantwortet = 0;


    // Varables um zu mernen welche Fragen der User nochmals beatwoten will
    private int wiederholenFunktione = 0; // 0 = GetQuistionsBySingleMarker | 1 = GetQuistionsBetweenTwoMarkers | 2 = GetQuistionsBetweenTwoMarkersWrongAnswers;
    /// <summary>
    /// The next four fields keep the arguments of the last selection call so WiederholeQuiz can run
    /// it again with the same range and count.
    /// </summary>
    private int wiederholenMarkerName = 0;
    private float wiederholenMarkerNameStart = 0;
    private float wiederholenMarkerNameEnd = 0;
    private int wiederholenMaxCount = 0;


    /// <summary>
    /// Static event, so it is shared by every QuizManager instance; CleanQuestions raises it
    /// whenever the quiz is reset.
    /// </summary>
    public delegate void QuizSchliessen();
    public static event QuizSchliessen QuizGeschlossen;

    /// <summary>
    /// Supplies the string table name for every localized feedback text; Awake looks it up once.
    /// </summary>
    LanguageManager languageManager;

    //Pfad in dem die Bilder liegen
    string assetPath = "Assets/UBAs/Zahntechnik/Media/Quiz/";

    // Question Container Gameobject Name
    string nameYesNo = "YesNo";
    /// <summary>
    /// Each name must match a GameObject name in questionGameObjects exactly, or
    /// GetCurrentQuestionGameObject returns null and the build method fails on it.
    /// </summary>
    string nameMultipleChoice = "MultipleChoice";
    string nameMultipleChoiceImage = "MultipleChoiceImage";
    string nameDragAndDrop = "DragAndDrop";
    string nameGapText = "GapText";

    /// <summary>
    /// Amount added to the result chart's fillAmount on each frame in CoroutinePunkte.
    /// </summary>
    float speedFaktorChart = 0.03f;

    // GapText
    float gapTextObjectWidth = 110;
    /// <summary>
    /// Offsets added to a found word's lower-left corner when the gap placeholder is placed in
    /// BuildGapText.
    /// </summary>
    float gapTextObjectHeight = 30;

    /// <summary>
    /// Awake runs before Start, so the canvas is already hidden and the language manager is known
    /// before any selection method can be called.
    /// </summary>
    private void Awake()
    {
        languageManager = FindFirstObjectByType<LanguageManager>();
        quizCanvas.SetActive(false);
    }

    /// <summary>
    /// Hides all three popups at startup; StartQuiz and EndQuiz turn them on again as needed.
    /// </summary>
    void Start()
    {
        popupEnd.SetActive(false);
        popupNochmalsMachen.SetActive(false);
        popupQuestionEnd.SetActive(false);
    }

    /**
     * Startet das quiz und bindet die erste Frage ein 
     * @param boolan zweiterDurchlauf, bei direktem Start des Lehrbuchkapitels soll ein doppelter Start verhindert werden
     * 
     */
    public void StartQuiz(bool zweiterDurchlauf = false)
    {
        // The tallies are reset from the current list size, so selectedQuestions must already be
        // filled. With 3 questions this gives 60 possible points and a question count of 3.
        punkteMoeglichGesamtSession = selectedQuestions.Count * punkteFuerAlleFragen;
        punkteGesamtMeineSession = 0;
        gesamtanzahlDerFragen = selectedQuestions.Count;
        fragenRichtigBeantwortet = 0;

        // On a repeated pass the repeat popup is shown and no question is built or timed; the
        // first question only appears once something else starts the quiz.
        if (zweiterDurchlauf)
        {
            DisabledAllQuestionsGameObjects();
            quizCanvas.SetActive(true);
            popupNochmalsMachen.SetActive(true);
        }
        else
        {
            popupNochmalsMachen.SetActive(false);
            DisabledAllQuestionsGameObjects();
            quizCanvas.SetActive(true);
            BuildQuestion();

            // Audio 
            var soundScript = FindFirstObjectByType<SoundManager>();
            soundScript.PlaySound("QuizStart");
        }

        // Runs after the question is built so the question's texts also get the alignment for the
        // chosen language.
        LinksRechtsTextZentriert();

    }

    /**
     * Mit der Methode "NextQuestion" wird die nächste Frage angezeigt
     * 
     */
    public void NextQuestion()
    {
        popupQuestionEnd.SetActive(false);

        // With 5 questions and currentQuestion 4, nextQuestion is 5, and 5 > 5 is false, so
        // EndQuiz runs instead of building a sixth question.
        int nextQuestion = currentQuestion + 1;

        if (selectedQuestions.Count > nextQuestion)
        {
            // Hides every question container first, because the next question may be of a
            // different type and use another container.
            DisabledAllQuestionsGameObjects();
            currentQuestion++;
            BuildQuestion();
        }
        else
        {
            // Ende des Quizes aufrufen meldung letze frage
            EndQuiz();

        }
    }

    #region Methoden Wiederholen

    /// <summary>
    /// Adds to selectedQuestions without clearing it. WiederholeQuiz calls CleanQuestions first, so
    /// the list only holds one selection when a reset came before.
    /// </summary>
    public void GetQuistionsBySingleMarker(int markerName, int maxCount = 5)
    {
        mainCanvasManager.aktuellerMarkerIndent = markerName;

        wiederholenFunktione = 0;
        wiederholenMarkerName = markerName;
        wiederholenMarkerNameStart = 0;
        wiederholenMarkerNameEnd = 0;
        wiederholenMaxCount = maxCount;

        // RandomQuestions shuffles quizData.fragen in place, so the shared array's order changes
        // with every selection and the first matches found are random.
        Frage[] allQuestions = RandomQuestions(quizData.fragen);

        int countQuestions = 0;

        foreach (Frage question in allQuestions)
        {
            // Exact match on the question position; with maxCount 5 and seven matching questions,
            // the loop stops after the fifth match.
            if (question.fragePosition == markerName)
            {
                selectedQuestions.Add(question);
                countQuestions++;
            }

            if (maxCount == countQuestions)
            {
                break;
            }
        }

        if (mainCanvasManager.ResultPlayerDB() != null) // verhindert einen Fehler im Unity Editor beim beenden des Play Modus		
        {
            // A stored result with a non-empty individual_name for this marker counts as an
            // earlier pass, so StartQuiz(true) shows the repeat popup instead of the first
            // question.
            ResultsDB resultsDB = mainCanvasManager.WurdenBeiDiesemMarkerFragenBeatwortet(wiederholenMarkerName.ToString());

            if (resultsDB != null && resultsDB.individual_name != "")
            {
                StartQuiz(true);
            }
            else
            {
                StartQuiz(false);
            }
        }
    }

    /// <summary>
    /// Same flow as the single-marker selection, but any question whose position lies in the
    /// inclusive range from markerNameStart to markerNameEnd qualifies.
    /// </summary>
    public void GetQuistionsBetweenTwoMarkers(float markerNameStart, float markerNameEnd, int maxCount = 5)
    {
        // Zero is stored as the current marker because the selection covers a range, not one
        // marker.
        mainCanvasManager.aktuellerMarkerIndent = 0;

        wiederholenFunktione = 1;
        wiederholenMarkerName = 0;
        wiederholenMarkerNameStart = markerNameStart;
        wiederholenMarkerNameEnd = markerNameEnd;
        wiederholenMaxCount = maxCount;

        Frage[] allQuestions = RandomQuestions(quizData.fragen);

        int countQuestions = 0;

        foreach (Frage question in allQuestions)
        {
            if (question.fragePosition >= markerNameStart && question.fragePosition <= markerNameEnd)
            {
                selectedQuestions.Add(question);
                countQuestions++;
            }

            if (maxCount == countQuestions)
            {
                break;
            }
        }

        // Prüfen in welcher Runde der Lerner ist
        PlayerDB playerDB = mainCanvasManager.ResultPlayerDB();

        if (playerDB != null) // verhindert einen Fehler im Unity Editor beim beenden des Play Modus
        {
            // A current location below the highest location reached counts as a second pass, so
            // the repeat popup is shown; otherwise the quiz starts with its first question.
            if (System.Convert.ToInt32(playerDB.standortMarker) < System.Convert.ToInt32(playerDB.maxPosUserMarker))
            {
                StartQuiz(true);
            }
            else
            {
                StartQuiz(false);
            }
        }
    }


    /// <summary>
    /// Selects only questions in the inclusive range whose last stored result is wrong; questions
    /// that have no stored result at all are skipped.
    /// </summary>
    public void GetQuistionsBetweenTwoMarkersWrongAnswers(float markerNameStart, float markerNameEnd, int maxCount = 5)
    {
        mainCanvasManager.aktuellerMarkerIndent = 0;

        wiederholenFunktione = 2;
        wiederholenMarkerName = 0;
        wiederholenMarkerNameStart = markerNameStart;
        wiederholenMarkerNameEnd = markerNameEnd;
        wiederholenMaxCount = maxCount;

        Frage[] allQuestions = RandomQuestions(quizData.fragen);

        int countQuestions = 0;

        foreach (Frage question in allQuestions)
        {
            // Nur die Fragen des Bereichs, die zuletzt falsch beantwortet wurden
            if (question.fragePosition >= markerNameStart && question.fragePosition <= markerNameEnd)
            {
                // One lookup per question in range, by frageId; the result's is_correct value 0
                // marks a wrong last answer.
                ResultsDB resultsDB = mainCanvasManager.ResultSuchenByIndividualTypeId(question.frageId);
                if (resultsDB != null && resultsDB.is_correct == 0)
                {
                    selectedQuestions.Add(question);
                    countQuestions++;
                }
            }

            if (maxCount == countQuestions)
            {
                break;
            }
        }

        // With no wrongly answered question in range nothing starts, and the quiz canvas keeps its
        // current visibility.
        if (selectedQuestions.Count > 0 && mainCanvasManager.ResultPlayerDB() != null)
        {
            StartQuiz(false);
        }
    }

    #endregion


    //Hilfsmethoden
    public int GetCurrentQuestionType()
    {
        // Reads the current question's type as an integer; List indexing throws
        // ArgumentOutOfRangeException if selectedQuestions is empty.
        return selectedQuestions[currentQuestion].typFrage;
    }

    //Das Question Gameobject zurückgeben
    private GameObject GetCurrentQuestionGameObject(string questionGameObjectName)
    {
        // Returns the first container whose name matches, or null when none does; the callers use
        // the result directly.
        foreach (GameObject questionGameObject in questionGameObjects)
        {
            if (questionGameObject.name == questionGameObjectName)
            {
                return questionGameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: Random.Range with int bounds excludes the upper bound, so
    /// each position i swaps with a random index from i to Length-1. The returned array is the one
    /// passed in.
    /// </summary>
    public Frage[] RandomQuestions(Frage[] _list)
    {
        for (int i = 0; i < _list.Length; i++)
        {
            Frage temp = _list[i];
            int randomIndex = Random.Range(i, _list.Length);
            _list[i] = _list[randomIndex];
            _list[randomIndex] = temp;
        }

        return _list;
    }

    /// <summary>
    /// The same in-place shuffle for answers, so the question's own answer array is reordered each
    /// time it is built.
    /// </summary>
    public Antwort[] RandomAntworten(Antwort[] _list)
    {
        for (int i = 0; i < _list.Length; i++)
        {
            Antwort temp = _list[i];
            int randomIndex = Random.Range(i, _list.Length);
            _list[i] = _list[randomIndex];
            _list[randomIndex] = temp;
        }

        return _list;
    }

    //Aktionen beim Antworten
    private void AnswerTimeout()
    {
        CheckAnswer();

        // Audio 
        var soundScript = FindFirstObjectByType<SoundManager>();
        soundScript.PlaySound("QuizTimeout");
    }

    /// <summary>
    /// Sets the popup text, including on inactive children, records a correct result with the
    /// remaining time, and only then raises the correct-answer tally and the point total.
    /// </summary>
    private void AnswerCorrect(string textOut, int points, string angeklickteAntwortenRichtigId, string angeklickteAntwortenFalschId)
    {
        popupQuestionEnd.GetComponentInChildren<TextMeshProUGUI>(true).text = textOut;
        popupQuestionEnd.SetActive(true);
        InsertAnswerIntoDatabase(1, points, timeRemaining, angeklickteAntwortenRichtigId, angeklickteAntwortenFalschId);

        // Audio 
        var soundScript = FindFirstObjectByType<SoundManager>();
        soundScript.PlaySound("QuizRichtigeAntwort");

        fragenRichtigBeantwortet++;
        punkteGesamtMeineSession += points;
    }


    /// <summary>
    /// Records a wrong result; the partial points still count toward the session total, but the
    /// correct-answer tally stays unchanged.
    /// </summary>
    private void AnswerWrong(string textOut, int points, string angeklickteAntwortenRichtigId, string angeklickteAntwortenFalschId)
    {
        popupQuestionEnd.GetComponentInChildren<TextMeshProUGUI>(true).text = textOut;
        popupQuestionEnd.SetActive(true);
        InsertAnswerIntoDatabase(0, points, timeRemaining, angeklickteAntwortenRichtigId, angeklickteAntwortenFalschId);

        punkteGesamtMeineSession += points;
    }

    //Antwort prüfen
    private void CheckAnswer()
    {
        // MultipleChoiceImage shares the multiple-choice check because its buttons are built with
        // the MultipleChoice button type and the same AnswerData fields; an unknown type does
        // nothing.
        switch (GetCurrentQuestionType())
        {
            case (int)QuestionTypes.YesNo:
                CheckYesNo();
                break;
            case (int)QuestionTypes.MultipleChoice:
                CheckMultipleChoice();
                break;
            case (int)QuestionTypes.MultipleChoiceImage:
                CheckMultipleChoice();
                break;
            case (int)QuestionTypes.DragAndDrop:
                CheckDragAndDrop();
                break;
            case (int)QuestionTypes.GapText:
                CheckGapText();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Scales the full points by the share of correct decisions, with integer division. For 20
    /// points, 2 correct and 1 wrong, (20 * 2) / 3 = 13. Zero counts return 0 instead of dividing
    /// by zero.
    /// </summary>
    private int CalculatePoints(int pointsAll, int countAllAnswers, int countCorrectAnswers, int countCorrectWrong)
    {
        if (countCorrectAnswers + countCorrectWrong == 0)
        {
            return 0;
        }
        return (pointsAll * countCorrectAnswers) / (countCorrectAnswers + countCorrectWrong);
    }

    /// <summary>
    /// The multiplied result is not rounded: a 15-second limit gives 19.95 s for level 0 and 9.9 s
    /// for level 2. Any level other than 0 or 2 keeps the limit as stored.
    /// </summary>
    private float SetDiffucultyLevelOnTimer(int time)
    {
        var timer = 0f;

        if (playerData.schwierigkeitsstufe == 0) //Usertype Einsteiger
        {
            //Timer wird länger
            timer = time * 1.33f; //15 x 1.33 = 20 Sec
        }
        else if (playerData.schwierigkeitsstufe == 2) //Usertype Profi
        {
            //Timer wird kürzer
            timer = time * 0.66f; //15 x 0.66 = 10 Sec
        }
        else   //Usertype Fortgeschritten
        {
            timer = time; // 15 Sec
        }

        return timer;
    }



    //Frage anzeigen => Child Canvas mit den Prefabs
    public void BuildQuestion()
    {
        // The steps are ordered: pending Invoke calls on this component are cancelled, and the
        // answer list is emptied before the type-specific builder fills it again.
        ChangeProgressBar();
        CancelInvoke();
        CleanListsOfCurrentQuestion();

        // The timer starts before the question is built; for gap text the answer objects appear
        // only after the coroutine's short wait, so the countdown is already running.
        timeRemaining = SetDiffucultyLevelOnTimer(selectedQuestions[currentQuestion].zeitLimit);
        timerIsRunning = true;

        switch (GetCurrentQuestionType())
        {
            case (int)QuestionTypes.YesNo:
                BuildQuestionYesNo();
                break;
            case (int)QuestionTypes.MultipleChoice:
                BuildQuestionMultipleChoice();
                break;
            case (int)QuestionTypes.MultipleChoiceImage:
                BuildQuestionMultipleChoiceImage();
                break;
            case (int)QuestionTypes.DragAndDrop:
                BuildQuestionDragAndDrop();
                break;
            case (int)QuestionTypes.GapText:
                BuildQuestionGapText();
                break;

            default:
                break;
        }

        // For gap text the coroutine runs synchronously up to its first yield, so this pass covers
        // the gap text itself but not the answer objects created after the wait.
        LinksRechtsTextZentriert();
    }

    private void BuildQuestionYesNo()
    {
        Frage question = selectedQuestions[currentQuestion];
        EnabledQuestionsGameObjects(nameYesNo);

        GameObject childQuiz = GetCurrentQuestionGameObject(nameYesNo);
        // The container with the ContentSizeFitter receives the answer buttons; old buttons are
        // destroyed before new ones are added.
        Transform answerContainer = childQuiz.GetComponentInChildren<ContentSizeFitter>().gameObject.transform;
        DeleteAllChildren(answerContainer);

        // Yes/no questions award all or nothing, so the correct-answer score equals the question
        // maximum.
        pointsOfCurrentQuestion = punkteFuerAlleFragen;
        pointsOfCorrectAnswer = punkteFuerAlleFragen;

        // GetComponentInChildren returns the first TextMeshProUGUI in this object's hierarchy,
        // which every builder uses as the question text field.
        GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText);

        Antwort[] allAnswers = RandomAntworten(question.antwort);

        foreach (Antwort answer in allAnswers)
        {
            // The prefab's components are written before each Instantiate so the clone copies this
            // answer's type, id, correctness and text; the prefab itself keeps the values of the
            // last answer.
            answerPrefebButton.GetComponent<ClickAnswerButton>().buttonType = (int)QuestionTypes.YesNo;
            AnswerData answerData = answerPrefebButton.GetComponent<AnswerData>();
            answerData.answerId = answer.antwortId ;
            answerData.richtigeAntwort = answer.richtigeAntwort;
            answerPrefebButton.GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(answer.antwort);
            var newGameObject = Instantiate(answerPrefebButton, Vector3.zero, Quaternion.identity, answerContainer.transform);
            allAnswersOfCurrentQuestion.Add(newGameObject.gameObject);
        }
    }

    /// <summary>
    /// Builds the multiple-choice buttons and counts the correct answers while doing so, because
    /// the question text depends on that count.
    /// </summary>
    private void BuildQuestionMultipleChoice()
    {
        Frage question = selectedQuestions[currentQuestion];
        EnabledQuestionsGameObjects(nameMultipleChoice);

        GameObject childQuiz = GetCurrentQuestionGameObject(nameMultipleChoice);
        Transform answerContainer = childQuiz.GetComponentInChildren<ContentSizeFitter>().gameObject.transform;
        DeleteAllChildren(answerContainer);

        pointsOfCurrentQuestion = punkteFuerAlleFragen;
       
        Antwort[] allAnswers = RandomAntworten(question.antwort);

        // Counted while building so the localization callback can tell single-answer questions
        // from questions with several correct answers.
        var anzahlKorrekteAntworten = 0;

        foreach (Antwort answer in allAnswers)
        {
            answerPrefebButton.GetComponent<ClickAnswerButton>().buttonType = (int)QuestionTypes.MultipleChoice;
            AnswerData answerData = answerPrefebButton.GetComponent<AnswerData>();
            answerData.answerId = answer.antwortId;
            answerData.richtigeAntwort = answer.richtigeAntwort;

            if (answerData.richtigeAntwort)
            {
                anzahlKorrekteAntworten++;
            }

            answerPrefebButton.GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(answer.antwort);
            var newGameObject = Instantiate(answerPrefebButton, Vector3.zero, Quaternion.identity, answerContainer.transform);
            allAnswersOfCurrentQuestion.Add(newGameObject.gameObject);
        }

        var questionText = GetComponentInChildren<TextMeshProUGUI>();

        // The question text is set only when the localized string has loaded; until then the text
        // field keeps its previous content.
        LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Mehrfachauswahl möglich").Completed += (result) => {
            // With 2 or more correct answers, the localized hint is appended on a new line at 70%
            // size; with exactly one, only the question text is shown.
            if (anzahlKorrekteAntworten > 1)
            {
                questionText.text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText) + "<br><size=70%>(" + result.Result + ")</size>";
            }
            else
            {
                questionText.text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText);
            }
        };
    }

    /// <summary>
    /// Works like the text multiple choice, plus a question image; it does not add the
    /// several-answers hint to the question text.
    /// </summary>
    private void BuildQuestionMultipleChoiceImage()
    {
        Frage question = selectedQuestions[currentQuestion];
        EnabledQuestionsGameObjects(nameMultipleChoiceImage);

        GameObject childQuiz = GetCurrentQuestionGameObject(nameMultipleChoiceImage);
        Transform answerContainer = childQuiz.GetComponentInChildren<ContentSizeFitter>().gameObject.transform;
        // Transform.Find looks only at direct children, so the image object must be named
        // QuestionImage and sit directly under the container.
        Transform image = childQuiz.transform.Find("QuestionImage");
        DeleteAllChildren(answerContainer);

        pointsOfCurrentQuestion = punkteFuerAlleFragen;

        GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText);

        //Load the sprite from your build directory
        Image image_component = ((Component)image.transform).GetComponent<Image>();

        // Resources.Load returns null when no sprite exists at this path, and the image is then
        // left without a sprite.
        Sprite mySprite = Resources.Load<Sprite>(assetPath + question.frageBildName);
        image_component.sprite = mySprite;

        Antwort[] allAnswers = RandomAntworten(question.antwort);

        foreach (Antwort answer in allAnswers)
        {
            // The button type is MultipleChoice, not MultipleChoiceImage, so clicks and checks
            // behave the same as for text multiple choice.
            answerPrefebButton.GetComponent<ClickAnswerButton>().buttonType = (int)QuestionTypes.MultipleChoice;
            AnswerData answerData = answerPrefebButton.GetComponent<AnswerData>();
            answerData.answerId = answer.antwortId;
            answerData.richtigeAntwort = answer.richtigeAntwort;

            answerPrefebButton.GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(answer.antwort);
            var newGameObject = Instantiate(answerPrefebButton, Vector3.zero, Quaternion.identity, answerContainer.transform);
            allAnswersOfCurrentQuestion.Add(newGameObject.gameObject);
        }
    }

    /// <summary>
    /// Creates, for each answer, a draggable object and its target place, both positioned with the
    /// sizes and coordinates stored on the answer; the answers are used in their stored order, not
    /// shuffled.
    /// </summary>
    private void BuildQuestionDragAndDrop()
    {
        Frage question = selectedQuestions[currentQuestion];
        EnabledQuestionsGameObjects(nameDragAndDrop);

        GameObject childQuiz = GetCurrentQuestionGameObject(nameDragAndDrop);

        Transform answerContainer = childQuiz.GetComponentInChildren<ContentSizeFitter>().gameObject.transform;
        // Drag objects go under the direct child named AnswersDrag, and drop places go into the
        // ContentSizeFitter container.
        Transform answerContainerDrag = childQuiz.transform.Find("AnswersDrag");

        DeleteAllChildren(answerContainer);
        DeleteAllChildren(answerContainerDrag);

        pointsOfCurrentQuestion = punkteFuerAlleFragen;

        GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText);

        foreach (Antwort answer in question.antwort)
        {
            //Drop Objects
            var newAnswerDragGameObject = Instantiate(dragAndDropObject, new Vector3(0f, 0f, 0f), Quaternion.identity, answerContainerDrag.transform);

            RectTransform newAnswerDragRectTransform = newAnswerDragGameObject.GetComponent<RectTransform>();
            // Anchoring at (0.5, 0) makes dragObjectPosX and dragObjectPosY offsets from the
            // bottom centre of the parent rect.
            newAnswerDragRectTransform.anchorMin = new Vector2(0.5f, 0f);
            newAnswerDragRectTransform.anchorMax = new Vector2(0.5f, 0f);
            newAnswerDragRectTransform.sizeDelta = new Vector2(answer.dragObjectWidth, answer.dragObjectHeight);
            newAnswerDragRectTransform.anchoredPosition = new Vector3(answer.dragObjectPosX, answer.dragObjectPosY, 0f);

            var boxColliderDragObject = newAnswerDragGameObject.GetComponent<BoxCollider2D>();
            // The collider gets the same size as the rect so the area that reacts to the pointer
            // matches the visible image.
            boxColliderDragObject.size = new Vector2(answer.dragObjectWidth, answer.dragObjectHeight);

            Image imageDrag = ((Component)newAnswerDragGameObject.transform).GetComponent<Image>();
            Sprite mySpriteDrag = Resources.Load<Sprite>(assetPath + answer.dragObjectImage);
            imageDrag.sprite = mySpriteDrag;

            //Drop Place
            var newAnswerDropGameObject = Instantiate(dragAndDropObjectPlace, new Vector3(0f, 0f, 0f), Quaternion.identity, answerContainer.transform);

            // Scrip dem Drag Objekt das Drop Objekt zuweisen
            newAnswerDragGameObject.GetComponent<DragAndDrop>().zielObject = newAnswerDropGameObject.transform;

            var textObject = newAnswerDropGameObject.GetComponentInChildren<TextMeshProUGUI>();
            // The answer text goes into the drop place's label unchanged, without the number
            // formatting helper used elsewhere.
            textObject.text = answer.antwort;

            RectTransform newAnswerDropRectTransform = newAnswerDropGameObject.GetComponent<RectTransform>();
            newAnswerDropRectTransform.anchorMin = new Vector2(0.5f, 0f);
            newAnswerDropRectTransform.anchorMax = new Vector2(0.5f, 0f);
            newAnswerDropRectTransform.sizeDelta = new Vector2(answer.placeObjectWidth, answer.placeObjectHeight);
            newAnswerDropRectTransform.anchoredPosition = new Vector3(answer.placeObjectPosX, answer.placeObjectPosY, 0f);

            var boxColliderDropObject = newAnswerDropGameObject.GetComponent<BoxCollider2D>();
            boxColliderDropObject.size = new Vector2(answer.placeObjectWidth, answer.placeObjectHeight);

            Image imageDrop = ((Component)newAnswerDropGameObject.transform).GetComponent<Image>();
            Sprite mySpriteDrop = Resources.Load<Sprite>(assetPath + answer.placeObjectImage);
            imageDrop.sprite = mySpriteDrop;

            // Allen Antworten hinzufügen
            allAnswersOfCurrentQuestion.Add(newAnswerDragGameObject.gameObject);
        }
    }


    /// <summary>
    /// A coroutine is needed because the word positions can only be read after a short wait.
    /// </summary>
    private void BuildQuestionGapText()
    {
        StartCoroutine(BuildGapText());
    }

    /// <summary>
    /// Fills the gap text, waits briefly, then finds every word equal to an answer's antwortIdent
    /// and places an empty drop target beside it plus a draggable answer in the answer container.
    /// </summary>
    IEnumerator BuildGapText()
    {
        Frage question = selectedQuestions[currentQuestion];
        EnabledQuestionsGameObjects(nameGapText);

        GameObject childQuestionGapText = GetCurrentQuestionGameObject(nameGapText);

        Transform answerContainer = childQuestionGapText.GetComponentInChildren<ContentSizeFitter>().gameObject.transform;
        DeleteAllChildren(answerContainer);

        pointsOfCurrentQuestion = punkteFuerAlleFragen;

        // Die Frage in das Textfeld schreiben
        GetComponentInChildren<TextMeshProUGUI>().text = VelreniaHelpers.NummerRichtigAnzeigen(question.frageText);

        // Game Text Objekt holen und mit dem Lückentext füllen
        TextMeshProUGUI textMeshProUGUI = childQuestionGapText.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        textMeshProUGUI.text = VelreniaHelpers.NummerRichtigAnzeigen(question.gapText);

        // Darauf achten das ich null Objecte vorher entferne
        var gapTextContainer = childQuestionGapText.transform.Find("GapText (TMP)");
        // Removes the drop targets left by an earlier gap question; Destroy only takes effect at
        // the end of the frame, and the wait below lets that happen.
        DeleteAllChildren(gapTextContainer);

        // The wait gives TextMesh Pro a chance to lay out the newly assigned gap text, so textInfo
        // describes the new words and not the previous text.
        yield return new WaitForSeconds(.02f);

        TMP_Text _textObject = childQuestionGapText.transform.GetChild(1).GetComponent<TMP_Text>(); // TMP known Object to acces word info
        TMP_TextInfo textInfo = textMeshProUGUI.textInfo;

        Transform answerText = _textObject.transform;


        int totalWordCount = textInfo.wordCount;

        Antwort[] allAnswers = RandomAntworten(question.antwort);

        // Each answer is compared with every word, so an identifier that appears twice in the text
        // gets two drop targets and two draggable copies.
        foreach (Antwort answer in allAnswers)
        {
            for (int w = 0; w < totalWordCount; w++)
            {
                TMP_WordInfo wInfo = textInfo.wordInfo[w];
                TMP_WordInfo wordInfo = textInfo.wordInfo[w];

                if (wordInfo.GetWord() == answer.antwortIdent)
                {
                    var topRight = Vector3.zero;
                    var bottomLeft = Vector3.zero;

                    float maxAscender = Mathf.NegativeInfinity;
                    float maxDescender = Mathf.Infinity;
                    bool runOnce = false;

                    // for each character...
                    for (int i = 0; i < wInfo.characterCount; ++i)
                    {
                        int characterIndex = wInfo.firstCharacterIndex + i;
                        var charInfo = textInfo.characterInfo[characterIndex];

                        // Across the word's characters, the highest ascender and lowest descender
                        // are kept so the box spans the tallest and deepest letters.
                        maxAscender = Mathf.Max(maxAscender, charInfo.ascender);
                        maxDescender = Mathf.Min(maxDescender, charInfo.descender);

                        // if we haven't done this yet for this word...
                        if (!runOnce)
                        {
                            runOnce = true;
                            // this will be the bottom left.
                            bottomLeft = new Vector3(charInfo.bottomLeft.x, charInfo.descender, 0);
                            // this will be the top right.
                            topRight = new Vector3(charInfo.bottomLeft.x, charInfo.ascender, 0);
                        }

                        // if we're on the last character...
                        if (runOnce && i == wInfo.characterCount - 1)
                        {
                            runOnce = false;
                            // this will be the ascender height of the word, the tallest character.
                            topRight = answerText.TransformPoint(new Vector3(topRight.x, maxAscender, 0));
                            // this will be the descender height of the word, the shortest character.
                            bottomLeft = answerText.TransformPoint(new Vector3(bottomLeft.x, maxDescender, 0));
                        }
                    }

                    //Gap genau an den Satzanfang platzieren

                    float gapTextObjectWidth = this.gapTextObjectWidth;
                    float gapTextObjectHeight = this.gapTextObjectHeight;

                    // With the default sizes 110 and 30, the target sits 130 units right of and 30
                    // units above the word's lower-left world point; Instantiate treats it as a
                    // world position.
                    var pos2d = new Vector2(bottomLeft.x + gapTextObjectWidth + 20, bottomLeft.y + gapTextObjectHeight);

                    //wir platzieren einen leeren container hinter das gap
                    var newAnswerDropGameObject = Instantiate(gapTextObjectPlace, pos2d, Quaternion.identity, textMeshProUGUI.transform);
                    // The prefab's label is set before Instantiate so the clone shows this
                    // answer's text.
                    gapTextObject.GetComponentInChildren<TextMeshProUGUI>().text = answer.antwort;

                    var newAnswerDropGameObject2 = Instantiate(gapTextObject, new Vector3(0f, 0f, 0f), Quaternion.identity, answerContainer.transform);

                    // Scrip dem Drag Objekt das Drop Objekt zuweisen
                    newAnswerDropGameObject2.GetComponent<DragAndDrop>().zielObject = newAnswerDropGameObject.transform;

                    // Allen Antworten hinzufügen
                    allAnswersOfCurrentQuestion.Add(newAnswerDropGameObject2.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Makes a yes/no choice exclusive by disabling every other button of the current question.
    /// </summary>
    public void ActionYesNo(GameObject gameObjectClicked)
    {
        foreach (GameObject gameObject in allAnswersOfCurrentQuestion)
        {
            if (gameObjectClicked != gameObject)
            {
                gameObject.GetComponent<ClickAnswerButton>().DisableButton();
            }
        }
    }

    public void ActionMultipleChoice(GameObject gameObjectClicked)
    {

    }

    //Antwort prüfen
    public void CheckYesNo()
    {
        // Stopping the timer first keeps Update from calling AnswerTimeout while the result is
        // still being shown.
        timerIsRunning = false;

        bool allCorrect = true;
        string angeklickteAntwortenRichtig = "";
        string angeklickteAntwortenFalsch = "";
       

        foreach (GameObject gameObject in allAnswersOfCurrentQuestion)
        {
            ClickAnswerButton clickAnswerButton = gameObject.GetComponent<ClickAnswerButton>();
            AnswerData answerData = gameObject.GetComponent<AnswerData>();

            // Each button falls into one of three cases; a wrong answer left unselected changes
            // nothing. The result counts as correct only when every correct answer was chosen and
            // no wrong one.
            if (clickAnswerButton.buttonSelected && answerData.richtigeAntwort)
            {
                // Button wurde zurecht angeklickt
                clickAnswerButton.CorrectButton();
                // Each id is wrapped in its own semicolons, so ids 3 and 5 give ";3;;5;".
                angeklickteAntwortenRichtig = angeklickteAntwortenRichtig + ";" + answerData.answerId + ";";
            }
            else if (clickAnswerButton.buttonSelected && !answerData.richtigeAntwort)
            {
                //Button wurde falsch angeklickt
                clickAnswerButton.WrongButton();
                allCorrect = false;
                angeklickteAntwortenFalsch = angeklickteAntwortenFalsch + ";" + answerData.answerId + ";";
            }
            else if (!clickAnswerButton.buttonSelected && answerData.richtigeAntwort)
            {
                //Button wurde nicht angeklickt, wäre aber richtig gewesen
                clickAnswerButton.WaereRichtigButton();
                allCorrect = false;
            }
        }

        if (allCorrect)
        {
            // Storing the result, the counters and the popup all wait for the localized string;
            // the callback reads currentQuestion and timeRemaining when it runs, so these must not
            // change before then.
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Super gemacht!").Completed += (result) => {
                AnswerCorrect(result.Result, pointsOfCorrectAnswer, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
        else
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Leider nicht korrekt! Lass Dich nicht entmutigen!").Completed += (result) => {
                // Yes/no has no partial credit: a wrong result stores 0 points.
                AnswerWrong(result.Result, 0, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
                    }
    }

    /// <summary>
    /// Like the yes/no check, but a missed correct answer and a chosen wrong one both count as a
    /// wrong decision, which feeds partial points.
    /// </summary>
    public void CheckMultipleChoice()
    {
        timerIsRunning = false;

        bool allCorrect = true;
        int countCorrectAnswers = 0;
        int countCorrectWrongAnswers = 0;

        string angeklickteAntwortenRichtig = "";
        string angeklickteAntwortenFalsch = "";

        foreach (GameObject gameObject in allAnswersOfCurrentQuestion)
        {
            ClickAnswerButton clickAnswerButton = gameObject.GetComponent<ClickAnswerButton>();
            AnswerData answerData = gameObject.GetComponent<AnswerData>();

            if (clickAnswerButton.buttonSelected && answerData.richtigeAntwort)
            {
                // Button wurde zurecht angeklickt
                clickAnswerButton.CorrectButton();
                countCorrectAnswers++;
                angeklickteAntwortenRichtig = angeklickteAntwortenRichtig + ";" + answerData.answerId + ";";
            }
            else if (clickAnswerButton.buttonSelected && !answerData.richtigeAntwort)
            {
                //Button wurde falsch angeklickt
                clickAnswerButton.WrongButton();
                countCorrectWrongAnswers++;
                allCorrect = false;
                angeklickteAntwortenFalsch = angeklickteAntwortenFalsch + ";" + answerData.answerId + ";";
            }
            else if (!clickAnswerButton.buttonSelected && answerData.richtigeAntwort)
            {
                //Button wurde nicht angeklickt, wäre aber richtig gewesen
                clickAnswerButton.WaereRichtigButton();
                countCorrectWrongAnswers++;
                allCorrect = false;
            }
        }

        // Example: 3 correct answers, the player picks 2 of them plus 1 wrong, so there are 2
        // correct and 2 wrong decisions and (20 * 2) / 4 = 10 points.
        var resultPoints = CalculatePoints(pointsOfCurrentQuestion, allAnswersOfCurrentQuestion.Count, countCorrectAnswers, countCorrectWrongAnswers);

        if (allCorrect)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Super gemacht!").Completed += (result) => {
                // A fully correct result stores the question maximum rather than the computed
                // value; the two agree, since no wrong decisions means a ratio of one.
                AnswerCorrect(result.Result, pointsOfCurrentQuestion, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };

        }
        else
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Leider nicht korrekt! Lass Dich nicht entmutigen!").Completed += (result) => {
               AnswerWrong(result.Result, resultPoints, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
    }

    /// <summary>
    /// Does not look at any selection state: each drag object is judged only by its
    /// AnswerData.richtigeAntwort, then marked through its DragAndDrop component.
    /// </summary>
    public void CheckDragAndDrop()
    {
        timerIsRunning = false;

        bool allCorrect = true;
        int countCorrectAnswers = 0;
        int countCorrectWrongAnswers = 0;

        string angeklickteAntwortenRichtig = "";
        string angeklickteAntwortenFalsch = "";

        foreach (GameObject gameObject in allAnswersOfCurrentQuestion)
        {
            DragAndDrop dragAndDrop = gameObject.GetComponent<DragAndDrop>();
            AnswerData answerData = gameObject.GetComponent<AnswerData>();

            if (answerData.richtigeAntwort)
            {
                // Button wurde zurecht angeklickt
                dragAndDrop.Correct();
                countCorrectAnswers++;
                angeklickteAntwortenRichtig = angeklickteAntwortenRichtig + ";" + answerData.answerId + ";";
            }
            else if (!answerData.richtigeAntwort)
            {
                //Button wurde falsch angeklickt
                dragAndDrop.Wrong();
                countCorrectWrongAnswers++;
                allCorrect = false;
                angeklickteAntwortenFalsch = angeklickteAntwortenFalsch + ";" + answerData.answerId + ";";
            }
        }

        // Example: 4 drag objects with 3 marked correct give (20 * 3) / 4 = 15 points for a wrong
        // result.
        var resultPoints = CalculatePoints(pointsOfCurrentQuestion, allAnswersOfCurrentQuestion.Count, countCorrectAnswers, countCorrectWrongAnswers);

        if (allCorrect)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Super gemacht!").Completed += (result) => {
                AnswerCorrect(result.Result, pointsOfCurrentQuestion, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
        else
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Leider nicht korrekt! Lass Dich nicht entmutigen!").Completed += (result) => {
                AnswerWrong(result.Result, resultPoints, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
    }

    /// <summary>
    /// Judged exactly like drag-and-drop, over the draggable answers created by BuildGapText.
    /// </summary>
    public void CheckGapText()
    {
        timerIsRunning = false;

        bool allCorrect = true;
        int countCorrectAnswers = 0;
        int countCorrectWrongAnswers = 0;

        string angeklickteAntwortenRichtig = "";
        string angeklickteAntwortenFalsch = "";

        foreach (GameObject gameObject in allAnswersOfCurrentQuestion)
        {
            DragAndDrop dragAndDrop = gameObject.GetComponent<DragAndDrop>();
            AnswerData answerData = gameObject.GetComponent<AnswerData>();

            if (answerData.richtigeAntwort)
            {
                // Button wurde zurecht angeklickt
                dragAndDrop.Correct();
                countCorrectAnswers++;
                angeklickteAntwortenRichtig = angeklickteAntwortenRichtig + ";" + answerData.answerId + ";";
            }
            else if (!answerData.richtigeAntwort)
            {
                //Button wurde falsch angeklickt
                dragAndDrop.Wrong();
                countCorrectWrongAnswers++;
                allCorrect = false;
                angeklickteAntwortenFalsch = angeklickteAntwortenFalsch + ";" + answerData.answerId + ";";
              
            }
        }

        // With no listed answer objects, both counts are 0 and CalculatePoints returns 0;
        // allCorrect stays true, so the full maximum is stored.
        var resultPoints = CalculatePoints(pointsOfCurrentQuestion, allAnswersOfCurrentQuestion.Count, countCorrectAnswers, countCorrectWrongAnswers);

        if (allCorrect)
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Super gemacht!").Completed += (result) => {
                AnswerCorrect(result.Result, pointsOfCurrentQuestion, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
        else
        {
            LocalizationSettings.StringDatabase.GetLocalizedStringAsync(languageManager.tableNameInterface, "Leider nicht korrekt! Lass Dich nicht entmutigen!").Completed += (result) => {
                AnswerWrong(result.Result, resultPoints, angeklickteAntwortenRichtig, angeklickteAntwortenFalsch);
            };
        }
    }

    //Timer
    void Update()
    {
        if (timerIsRunning)
        {
            // The value can drop below zero within one frame; the display is clamped to 0, and the
            // timeout runs one frame later in the else branch.
            if (timeRemaining > 0)
            {
                timeRemaining -= Time.deltaTime;
                DisplayTime(Mathf.Max(timeRemaining, 0));
            }
            else
            {
                timeRemaining = 0;
                timerIsRunning = false;
                AnswerTimeout();
            }
        }
    }

    void DisplayTime(float timeToDisplay)
    {
        // Minutes and seconds are both floored: 75.4 shows as 01:15 and 0.9 as 00:00.
        timerText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(timeToDisplay / 60), Mathf.FloorToInt(timeToDisplay % 60));
    }

    //Fortschritt Bar
    void ChangeProgressBar()
    {
        progressBar.maximum = selectedQuestions.Count;
        // The bar shows a one-based position, so the first question shows as 1 of the total.
        progressBar.current = currentQuestion + 1;
    }


    //Ende Quiz
    public void EndQuiz()
    {
        popupEnd.SetActive(true);

        // The counters read here are raised inside localization callbacks, so they hold every
        // answer whose feedback string had loaded before this call.
        endeAuswertungRichtigeAntworten.text = VelreniaHelpers.NummerRichtigAnzeigen(fragenRichtigBeantwortet.ToString() + " / " + gesamtanzahlDerFragen.ToString());
        endeAuswertungPunkte.text = VelreniaHelpers.NummerRichtigAnzeigen(punkteGesamtMeineSession.ToString() + " / " + punkteMoeglichGesamtSession.ToString());
        imageEndeAuswertungChart.fillAmount = 0;

        // With zero points the chart stays empty; otherwise it fills toward the score share, 50 of
        // 100 giving 0.5.
        if (punkteGesamtMeineSession > 0)
        {
            var punkteMax = (float)punkteGesamtMeineSession / (float)punkteMoeglichGesamtSession;
            StartCoroutine(CoroutinePunkte(imageEndeAuswertungChart, punkteMax));
        }
    }

    /// <summary>
    /// Adds speedFaktorChart each frame until the fill reaches the target. For 0.5 it takes 17
    /// frames and stops at 0.51, since the last step can go up to 0.03 past the target.
    /// </summary>
    public IEnumerator CoroutinePunkte(Image imageChart, float punkteMax)
    {
        while (imageChart.fillAmount < punkteMax)
        {
            imageChart.fillAmount += speedFaktorChart;
            yield return null;
        }

        yield return new WaitForSeconds(.01f);
    }

    /// <summary>
    /// Resetting first is required because the selection methods append to selectedQuestions; the
    /// selection then shuffles again, so the repeat can pick different questions.
    /// </summary>
    public void WiederholeQuiz()
    {
        // CleanQuestions also raises QuizGeschlossen, so subscribers see a close event before the
        // repeat starts.
        CleanQuestions();

        if (wiederholenFunktione == 0)
        {
            GetQuistionsBySingleMarker(wiederholenMarkerName, wiederholenMaxCount);
        }
        else if (wiederholenFunktione == 1)
        {
            GetQuistionsBetweenTwoMarkers(wiederholenMarkerNameStart, wiederholenMarkerNameEnd, wiederholenMaxCount);
        }
        else if (wiederholenFunktione == 2)
        {
            GetQuistionsBetweenTwoMarkersWrongAnswers(wiederholenMarkerNameStart, wiederholenMarkerNameEnd, wiederholenMaxCount);
        }
    }

    /// <summary>
    /// Resets and hides the quiz, then lets the scene's K1SprungManagerHydrogen, if there is one,
    /// reset its stored quiz results.
    /// </summary>
    public void CloseQuiz()
    {
        CleanQuestions();
        K1SprungManagerHydrogen k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();

        if (k1SprungManager)
        {
            k1SprungManager.QuizErgebnisseZurucksetzten();
        }
    }

    /// <summary>
    /// Same as CloseQuiz, then additionally calls QuizAmEndeWasSollPassieren on that manager.
    /// </summary>
    public void CloseQuizAmEnde()
    {
        CleanQuestions();
        K1SprungManagerHydrogen k1SprungManager = FindFirstObjectByType<K1SprungManagerHydrogen>();

        if (k1SprungManager)
        {
            k1SprungManager.QuizErgebnisseZurucksetzten();
            k1SprungManager.QuizAmEndeWasSollPassieren();
        }
    }

    //Hilfsfunktionen
    private void InsertAnswerIntoDatabase(int is_correct, int points, float time_left, string angeklickteAntwortenRichtigId, string angeklickteAntwortenFalschId)
    {
        // Records against the question at currentQuestion when called, which for the check
        // callbacks means when the localized string arrived.
        Frage selectedQuestion = selectedQuestions[currentQuestion];
        string selectedQuestionId = selectedQuestion.frageId;
        string selectedQuestionDescription = selectedQuestion.frageText;

        var is_correctBool = false;
        if (is_correct == 1)
        {
            is_correctBool = true;
        }

        // The Unity object test is false for an unassigned or destroyed manager, so no result is
        // written in that case.
        if (mainCanvasManager)
        {
            mainCanvasManager.ResultSpeichern(points, is_correctBool, 0, selectedQuestionId, selectedQuestionDescription, 0, 0, angeklickteAntwortenRichtigId, angeklickteAntwortenFalschId);
        }
    }

    //Fragen anzeigen / verstecken
    private void DisabledAllQuestionsGameObjects()
    {
        foreach (GameObject questionGameObject in questionGameObjects)
        {
            questionGameObject.SetActive(false);
        }
    }

    //Fragen anzeigen / verstecken
    private void EnabledQuestionsGameObjects(string questionGameObjectName)
    {
        // Every container with the given name is activated, not just the first one.
        foreach (GameObject questionGameObject in questionGameObjects)
        {
            if (questionGameObject.name == questionGameObjectName)
            {
                questionGameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Iterating the transform while calling Destroy is safe here because Destroy takes effect only
    /// at the end of the frame, so the child list does not change during the loop.
    /// </summary>
    private void DeleteAllChildren(Transform gameObject)
    {
        foreach (Transform child in gameObject)
        {
            Destroy(child.gameObject);
        }
    }

    //Listen der aktuellen Frage leeren
    private void CleanListsOfCurrentQuestion()
    {
        // Drops only the references; the instances stay under their containers until the next
        // build of the same type runs DeleteAllChildren on it.
        allAnswersOfCurrentQuestion.Clear();
    }

    //Ganzen Quiz leeren
    private void CleanQuestions()
    {
        // A new list replaces the old one, and the index and timer are reset, so the next
        // selection call starts from an empty question list.
        selectedQuestions = new List<Frage>();
        currentQuestion = 0;
        timerIsRunning = false;
        DisabledAllQuestionsGameObjects();
        quizCanvas.SetActive(false);
        popupEnd.SetActive(false);
        popupNochmalsMachen.SetActive(false);

        // The event fires only if there are subscribers; every reset, including the one in
        // WiederholeQuiz, reports a close.
        if (QuizGeschlossen != null)
        {
            QuizGeschlossen();
        }       
    }

    /// <summary>
    /// Linear search that returns the first question with an equal id, or null; the in-place
    /// shuffling of quizData.fragen changes the search order but not the result.
    /// </summary>
    public Frage GetFrageByFrageId(string frageId)
    {
        foreach (Frage question in quizData.fragen)
        {
            if (frageId == question.frageId)
            {
                return question;
            }
        }

        return null;
    }

    private void LinksRechtsTextZentriert()
    {
        // The true argument includes inactive texts, so hidden containers and popups get the right
        // alignment before they are shown.
        TextMeshProUGUI[] listAll = GetComponentsInChildren<TextMeshProUGUI>(true);

        foreach (TextMeshProUGUI _text in listAll)
        {
            // For the "ar" language setting, texts become right-to-left; centre and top alignments
            // are kept, and any other alignment, such as TopLeft, becomes Right, or Left for every
            // other language.
            if (PlayerPrefs.GetString("lang") == "ar")
            {
                if (_text.alignment != TextAlignmentOptions.Center && _text.alignment != TextAlignmentOptions.Top)
                {
                    _text.alignment = TextAlignmentOptions.Right;
                }

                _text.isRightToLeftText = true;
            }
            else
            {
                if (_text.alignment != TextAlignmentOptions.Center && _text.alignment != TextAlignmentOptions.Top)
                {
                    _text.alignment = TextAlignmentOptions.Left;
                }

                _text.isRightToLeftText = false;
            }
        }
    }

    /// <summary>
    /// Only shows the canvas; it builds no question and does not start the timer.
    /// </summary>
    public void OeffnenQuiz()
    {
        quizCanvas.SetActive(true);
    }
}
