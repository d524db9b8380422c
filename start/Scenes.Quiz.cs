// The quiz: QuizManager with its canvas (a container per question type, the progress bar, the timer, the popups
// after a question, at the end and for a repeat) and the prefabs it fills for answers and gap pieces. It stays
// with the main screen, whose results screen finds it when it wakes and starts quizzes from there, as the lessons
// do. The buttons call the handlers the inspector wires. In a lesson, a QuizSofortStarten per station marked
// `quiz` waits inactive, as the timeline's objects do, and starts that station's quiz when enabled.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        static void Quiz(Transform mainScreen)
        {
            var manager = Add<QuizManager>("QuizManager");
            manager.transform.SetParent(mainScreen);
            var canvas = Tree(manager.gameObject, "quizCanvas");
            canvas.AddComponent<Canvas>(); canvas.AddComponent<CanvasScaler>(); canvas.AddComponent<DpCanvasQuizScaler>();
            // The question text is the manager's first text; the timer and the progress bar (mask and fill) follow.
            Tree(canvas, "QuestionText").AddComponent<TextMeshProUGUI>();
            Tree(canvas, "timerText").AddComponent<TextMeshProUGUI>();
            Tree(canvas, "progressBar").AddComponent<ProgressBar>();
            // A container per question type: its answers (under a ContentSizeFitter) and its check button.
            string[] types = { "YesNo", "MultipleChoice", "MultipleChoiceImage", "DragAndDrop", "GapText" };
            UnityAction[] checks = { manager.CheckYesNo, manager.CheckMultipleChoice, manager.CheckMultipleChoice, manager.CheckDragAndDrop, manager.CheckGapText };
            var questions = types.Select((type, i) =>
            {
                var container = Tree(canvas, type);
                Tree(container, "Answers").AddComponent<ContentSizeFitter>();
                QuizButton(container, "QuizPruefenButton", "Prüfen", checks[i]);
                return container;
            }).ToArray();
            Tree(questions[2], "QuestionImage").AddComponent<Image>();
            Tree(questions[3], "AnswersDrag");
            var gapText = new GameObject("GapText (TMP)").AddComponent<TextMeshProUGUI>().transform;
            gapText.SetParent(questions[4].transform, false);
            gapText.SetSiblingIndex(1); // the gap text is the container's second child

            var popupQuestionEnd = Popup(canvas, "popupQuestionEnd");
            QuizButton(popupQuestionEnd, "QuizWeiterButton", "Weiter", manager.NextQuestion);
            var popupEnd = Popup(canvas, "popupEnd");
            Tree(popupEnd, "endeAuswertungRichtigeAntworten").AddComponent<TextMeshProUGUI>();
            Tree(popupEnd, "endeAuswertungPunkte").AddComponent<TextMeshProUGUI>();
            Tree(popupEnd, "imageEndeAuswertungChart").AddComponent<Image>().type = Image.Type.Filled;
            QuizButton(popupEnd, "QuizWiederholenButton", "Wiederholen", manager.WiederholeQuiz);
            QuizButton(popupEnd, "QuizSchliessenButton", "Schließen", manager.CloseQuizAmEnde);
            var popupAgain = Popup(canvas, "popupNochmalsMachen");
            QuizButton(popupAgain, "QuizNochmalsButton", "Nochmals", () => manager.StartQuiz(false));
            QuizButton(popupAgain, "QuizAbbrechenButton", "Abbrechen", manager.CloseQuiz);
            Set(manager, "questionGameObjects", questions);

            // The prefabs: an answer button, a drag piece and its place, a gap piece and its place.
            var answer = new GameObject("AnswerButton", typeof(RectTransform));
            answer.AddComponent<Button>(); answer.AddComponent<AnswerData>();
            var click = answer.AddComponent<ClickAnswerButton>();
            (click.backgoundImage, click.backgoundImageWeiss, click.borderImage) = (Tree(answer, "backgoundImage").AddComponent<Image>(),
                Tree(answer, "backgoundImageWeiss").AddComponent<Image>(), Tree(answer, "borderImage").AddComponent<Image>());
            Tree(answer, "Text").AddComponent<TextMeshProUGUI>();
            (click.colorBlau, click.colorOrange, click.colorGruen, click.colorRot, click.colorWeiss) = (new Color(0, 0, 1), new Color(1, 0.5f, 0), Color.green, Color.red, Color.white);
            Set(manager, "answerPrefebButton", Prefab.Asset(answer));
            Set(manager, "dragAndDropObject", Prefab.Asset(Piece("DragObject", typeof(Image))));
            Set(manager, "dragAndDropObjectPlace", Prefab.Asset(Place("DropPlace", typeof(Image))));
            Set(manager, "gapTextObject", Prefab.Asset(Piece("GapObject", typeof(TextMeshProUGUI))));
            Set(manager, "gapTextObjectPlace", Prefab.Asset(Place("GapPlace", null)));
        }

        static void QuizStarters()
        {
            string scene = SceneManager.loadingScene.Value.name;
            foreach (var station in Assets.Shared<LevelData>().module.SelectMany(m => m.lernmodule).Where(l => l.szeneName == scene)
                         .SelectMany(l => l.marker).Where(m => m.quiz))
            {
                var start = new GameObject("QuizSofortStarten " + station.markerIdent);
                start.SetActive(false);
                start.AddComponent<QuizSofortStarten>().quizMarkerId = int.Parse(station.markerIdent);
            }
        }

        static GameObject Popup(GameObject canvas, string name)
        {
            var popup = Tree(canvas, name);
            popup.AddComponent<Canvas>(); popup.AddComponent<CanvasScaler>(); popup.AddComponent<DpCanvasDialogboxScaler>();
            Tree(popup, name + "Text").AddComponent<TextMeshProUGUI>();
            return popup;
        }

        static void QuizButton(GameObject parent, string name, string label, UnityAction handler)
        {
            OnClick(parent, name, handler);
            Label(parent, name + "/Text", label);
        }

        // A gap or drag piece, the size of a gap (the drag pieces get theirs from the question), with its outline.
        static GameObject Piece(string name, System.Type shows)
        {
            var piece = new GameObject(name, typeof(RectTransform));
            if (shows == typeof(Image)) piece.AddComponent<Image>(); else Tree(piece, "Text").AddComponent(shows);
            piece.AddComponent<BoxCollider2D>().size = new Vector2(110, 30);
            piece.AddComponent<Outline>(); piece.AddComponent<AnswerData>(); piece.AddComponent<DragAndDrop>();
            return piece;
        }

        // A place a piece snaps to: on the layer the pieces look for; a drag place shows its answer text.
        static GameObject Place(string name, System.Type shows)
        {
            var place = new GameObject(name, typeof(RectTransform)) { layer = LayerMask.NameToLayer("QuizDragPlaceholder") };
            if (shows != null) { place.AddComponent(shows); Tree(place, "Text").AddComponent<TextMeshProUGUI>(); }
            place.AddComponent<BoxCollider2D>().size = new Vector2(110, 30);
            place.AddComponent<DragAndDropPlaceholder>();
            return place;
        }
    }
}
