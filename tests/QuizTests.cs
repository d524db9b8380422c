using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuizTests : AppRun
    {
        static QuizManager Quiz => Object.FindObjectOfType<QuizManager>();
        static ResultsDB Row(string frageId) => Main.ResultSuchenByIndividualTypeId(frageId);
        static string Text(string name) => Host.Texts(name).First().Split(": ", 2)[1];
        static bool Shown(string name) => GameObject.Find(name) != null;
        static ProgressBar Progress => Object.FindObjectOfType<ProgressBar>();

        // The first start opens the lesson schaltungen; a marker's quiz opens as the lesson's handler opens it.
        void OpenQuiz(string marker)
        {
            Start("LoadDontDestroyObjects");
            Run("wait 0.5", "call GameManagerModuleExtended.GetQuistionsBySingleMarker " + marker, "wait 0.1");
        }

        // Answers the shown question as the data says: right, or (wrong) every right answer and a wrong one, or
        // for drag pieces and gaps all but the last; then checks and goes on.
        void Answer(bool right)
        {
            string shown = Text("QuestionText");
            var question = Assets.Shared<QuizData>().fragen.First(f => shown.StartsWith(f.frageText));
            var answers = question.antwort.Where(a => a.richtigeAntwort).ToList();
            if (question.typFrage <= (int)QuestionTypes.MultipleChoiceImage)
                Run(answers.Concat(right ? new Antwort[0] : question.antwort.Where(a => !a.richtigeAntwort).Take(1)).Select(a => "click " + a.antwort).ToArray());
            else
                foreach (var a in right ? answers : answers.Take(answers.Count - 1))
                    Run(question.typFrage == (int)QuestionTypes.DragAndDrop ? $"drop {a.dragObjectImage} on {a.antwort}" : $"drop {a.antwort} on {a.antwortIdent}");
            Run("click QuizPruefenButton", "click QuizWeiterButton", "wait 0.1");
        }

        [Fact]
        public void AMarkersQuizScoresARightAndAWrongAnswerAndTheEndChartAndResultsShowExactlyThat()
        {
            int closed = 0;
            QuizManager.QuizSchliessen count = () => closed++;
            QuizManager.QuizGeschlossen += count;
            try
            {
                OpenQuiz("60020040");
                Assert.Equal("00:39", Text("timerText")); // 30 s at the beginner's level, 1.33 × 30
                // Each click lands on the question that shows the answer: "Yes" on the yes/no one, "Toe" on the picture.
                Run("click Yes", "click Toe", "click QuizPruefenButton");
                Assert.Equal((1, 2), (Progress.current, Progress.maximum));
                Run("click QuizWeiterButton", "click Yes", "click Toe", "click QuizPruefenButton");
                Assert.Equal(2, Progress.current);
                Run("click QuizWeiterButton", "wait 0.5");
                Assert.Equal(("1 / 2", "20 / 40"), (Text("endeAuswertungRichtigeAntworten"), Text("endeAuswertungPunkte")));
                Assert.InRange(Quiz.imageEndeAuswertungChart.fillAmount, 0.5f, 0.53f);

                Assert.Equal((20, 1, 60020040, ";a003;"), (Row("f002").points, Row("f002").is_correct, Row("f002").marker, Row("f002").individual_sonstiges1));
                Assert.Equal((0, 0, 60020040, ";a015;"), (Row("f006").points, Row("f006").is_correct, Row("f006").marker, Row("f006").individual_sonstiges2));
                Assert.Equal("radstellung_sturz", Object.FindObjectsOfType<UnityEngine.UI.Image>(true).First(i => i.name == "QuestionImage").sprite.name);

                Run("click QuizSchliessenButton");
                Assert.Equal(1, closed);
                Assert.False(Shown("quizCanvas"));
                Assert.Equal("schaltungen", Scene);
            }
            finally { QuizManager.QuizGeschlossen -= count; }
        }

        // Per question type: right, then (repeat) wrong; a wrong answer of several parts earns its share.
        [Theory]
        [InlineData("60020040", "f002", 0)]  // yes/no: all or nothing
        [InlineData("70020200", "f004", 10)] // multiple choice: the right one and a wrong one, 20 × 1 / 2
        [InlineData("60020040", "f006", 10)] // multiple choice with a picture
        [InlineData("10020010", "f007", 13)] // drag and drop: two of three placed, 20 × 2 / 3
        [InlineData("10020010", "f009", 10)] // gap text: one of two gaps filled
        public void EachQuestionTypeScoresARightAndAWrongAnswerUnderTheMarker(string marker, string frageId, int wrongPoints)
        {
            OpenQuiz(marker);
            int count = Assets.Shared<QuizData>().fragen.Count(f => f.fragePosition.ToString() == marker);
            for (int i = 0; i < count; i++) Answer(true);
            Assert.Equal((20, 1, int.Parse(marker)), (Row(frageId).points, Row(frageId).is_correct, Row(frageId).marker));
            Assert.Equal($"{count} / {count}", Text("endeAuswertungRichtigeAntworten"));

            // Repeat: the marker has answers, so the repeat popup comes first.
            Run("click QuizWiederholenButton");
            Assert.True(Shown("popupNochmalsMachen"));
            Run("click QuizNochmalsButton", "wait 0.1");
            string target = Assets.Shared<QuizData>().fragen.First(f => f.frageId == frageId).frageText;
            for (int i = 0; i < count; i++) Answer(!Text("QuestionText").StartsWith(target));
            Assert.Equal((wrongPoints, 0), (Row(frageId).points, Row(frageId).is_correct));
            Assert.Equal($"{count - 1} / {count}", Text("endeAuswertungRichtigeAntworten"));
            Assert.Equal($"{20 * (count - 1) + wrongPoints} / {20 * count}", Text("endeAuswertungPunkte"));
        }

        // The station's quiz button opens its quiz while play stops there; closed, the lesson goes on to the badge check,
        // which the quiz's points have earned.
        [Fact]
        public void TheQuizButtonOpensTheStationsQuizAndAfterItTheLessonGoesOnToTheBadge()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 1", "click WeiterButton", "wait 2", "click QuizStartenButton", "wait 1");
            Assert.Equal(3, Progress.maximum);
            Answer(true); Answer(true); Answer(true);
            Run("click QuizSchliessenButton", "click WeiterButton", "wait 1");
            Assert.Equal(60, Main.ResultAnzahlPunkteAnDiesenMarker("10010010"));
            Assert.True(Object.FindObjectsOfType<BudgetManager>(true).Single().gameObject.activeInHierarchy);
        }

        // Play after the last station reaches the lesson's VQuiz: the quiz of its range (first to last station) opens
        // while play stops, stores under the place, and once closed, Weiter plays on.
        [Fact]
        public void PlayReachesTheLessonsVQuizWhoseRangeQuizStoresUnderThePlaceAndClosedTheLessonGoesOn()
        {
            Start("LoadDontDestroyObjects");
            Run("wait 1", "call GameManagerModuleExtended.V_SpringAnMarkerTimeline 10010405", "wait 1", "click WeiterButton", "wait 2");
            var flow = Object.FindObjectOfType<GameManagerModuleExtended>();
            Assert.Equal((3, false), (Progress.maximum, flow.timelineInBewegung));
            Answer(true); Answer(true); Answer(true);
            Assert.Equal((60, 0), (Main.ResultAnzahlPunkteAnDiesenMarker("10010405"), Main.ResultAnzahlPunkteAnDiesenMarker("10010010")));
            Run("click QuizSchliessenButton", "click WeiterButton", "wait 0.5");
            Assert.False(Shown("quizCanvas"));
            Assert.True(flow.timelineInBewegung);
        }

        [Fact]
        public void DragPiecesAreMarkedGreenWhenOnTheirPlaceAndRedOtherwise()
        {
            OpenQuiz("10020010");
            while (Text("QuestionText") != "Drag the units to the quantities.") Answer(true);
            Run("drop volt_drag on Voltage", "drop ampere_drag on Resistance", "click QuizPruefenButton");
            var outlines = Object.FindObjectsOfType<DragAndDrop>().ToDictionary(d => d.GetComponent<UnityEngine.UI.Image>().sprite.name, d => d.GetComponent<Outline>());
            Assert.Equal((Color.green, Color.red, Color.red), (outlines["volt_drag"].OutlineColor, outlines["ampere_drag"].OutlineColor, outlines["ohm_drag"].OutlineColor));
            Assert.True(outlines.Values.All(o => o.enabled));
            Assert.Equal((6, 0), (Row("f007").points, Row("f007").is_correct)); // 20 × 1 / 3
        }

        [Fact]
        public void AQuestionLeftUnansweredTimesOutAsWrong()
        {
            OpenQuiz("60020040");
            Run("wait 39");
            Assert.Equal("00:00", Text("timerText"));
            Assert.False(Shown("popupQuestionEnd"));
            Run("wait 1");
            Assert.Equal("Not quite right. Don't give up!", Text("popupQuestionEnd"));
            var row = Assert.Single(new[] { "f002", "f006" }.Select(Row).Where(r => r != null));
            Assert.Equal((0, 0), (row.points, row.is_correct));
        }

        // A range quiz stores under the trainee's place, not the marker of the single quiz before; the wrong answers
        // of a range are asked again, and only those.
        [Fact]
        public void ARangeQuizStoresUnderThePlaceAndItsWrongAnswersAreAskedAgain()
        {
            OpenQuiz("60020040");
            Answer(true); Answer(true);
            Run("click QuizSchliessenButton", "call GameManagerModuleExtended.GetQuistionsBetweenTwoMarkers 70020000_70020999_5", "wait 0.1");
            string first = Text("QuestionText");
            Answer(false); Answer(true);
            var wrong = Assets.Shared<QuizData>().fragen.First(f => first.StartsWith(f.frageText));
            Assert.Equal((0, 10010000), (Row(wrong.frageId).is_correct, Row(wrong.frageId).marker));
            Run("click QuizSchliessenButton");

            Object.FindObjectOfType<GameManagerModuleExtended>().GetQuistionsBetweenTwoMarkersWrongAnswers(70020000, 70020999);
            Run("wait 0.1");
            Assert.StartsWith(wrong.frageText, Text("QuestionText"));
            Answer(true);
            Assert.Equal(("1 / 1", 1), (Text("endeAuswertungRichtigeAntworten"), Row(wrong.frageId).is_correct));
            // Repeating the wrong answers finds none left and asks nothing.
            Run("click QuizWiederholenButton");
            Assert.False(Shown("quizCanvas"));
        }
    }
}
