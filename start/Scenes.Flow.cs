// The lesson flow that every lesson scene gets (called from Lesson()): the timeline's manager joined with the
// lesson canvas (help layer, an info box, the role switch), the Weiter view that resumes the timeline, at each
// quiz station the quiz button and the badge check, after the last station the VQuiz of the lesson's range; and the
// info-box and badge builders that lessons use.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        static void LessonFlow(GameManagerModuleExtended manager)
        {
            var weiter = View("UIWeiter", "Weiter");
            weiter.gameObject.AddComponent<UIWeiterButton>();
            weiter.gameObject.AddComponent<AnimatedWeiterButton>().uiDocument = weiter;
            weiter.gameObject.AddComponent<NachrichtImFooterAnzeigen>().weiterButtonFooterAnzeigen = true;
            manager.timeline.gameObject.AddComponent<MuteTimelineTracksScript>();

            var canvas = Add<Canvas>("ModulCanvas").transform;
            var messageBox = Add<MessageBoxTimeline>("MessageBoxTimeline");
            messageBox.transform.SetParent(canvas);
            UiButton<HilfeLayerButton>("HilfeButton", canvas);
            manager.hilfeLayer = new[] { HelpLayer(canvas, manager) };

            var lesson = Assets.Shared<LevelData>().module.SelectMany(m => m.lernmodule).FirstOrDefault(l => l.szeneName == SceneManager.loadingScene.Value.name);
            if (lesson == null || lesson.marker.Length == 0) return;
            // The lesson's introduction has an info box with the lesson's name.
            var box = PlusBox<PlusTextBoxExtendedObenStandardHide>("Plusbox", canvas, lesson.lernmoduleName);
            box.uuid = lesson.szeneName + "-" + lesson.marker[0].markerIdent;
            box.namePlusbox = lesson.lernmoduleName;
            Roles(canvas, messageBox.gameObject, box.gameObject);

            // A quiz station: after its stop the quiz button shows until play goes on, a stop while the quiz is open,
            // then the badge check at the station's marker and a stop to see it.
            var timeline = (TimelineAsset)manager.timeline.playableAsset;
            var flow = timeline.CreateTrack<MarkerTrack>("Ablauf");
            var stations = Stations(manager.timeline).ToDictionary(m => m.markerName, m => m.time);
            foreach (var station in lesson.marker.Where(m => m.quiz && stations.ContainsKey(m.markerIdent)))
            {
                double time = stations[station.markerIdent];
                var quiz = View("UIQuizStarten" + station.markerIdent, "QuizStarten");
                quiz.gameObject.AddComponent<UIQuizStartenButton>().marker = station.markerIdent;
                quiz.gameObject.AddComponent<AnimatedQuizButton>().uiDocument = quiz;
                Show(manager.timeline, quiz.gameObject, time + 0.1, time + 0.5);
                flow.CreateMarker<VMarkerPause>(time + 0.5);

                var check = new GameObject("Auszeichnung" + station.markerIdent).AddComponent<BudgetKontrolleFertig>();
                check.quizMarkerId = station.markerIdent;
                check.budgetGo = Badge("Badge", check.transform, "auszeichnung-" + station.markerIdent, "Auszeichnung_" + station.markerIdent).gameObject;
                check.dialogboxGo = Child(check.transform, "ZuNiedrig");
                Child(check.dialogboxGo.transform, "Anweisung").SetActive(false);
                check.dialogboxGo.AddComponent<AnweisungFunktion>();
                Show(manager.timeline, check.gameObject, time + 1, time + 2);
                flow.CreateMarker<VMarkerPause>(time + 1.1);
            }
            // A station's own quiz opens from its button; the VQuiz after the last station asks the lesson's range,
            // first to last station, and play stops while it is open.
            if (!lesson.marker.Any(m => m.quiz)) return;
            var review = flow.CreateMarker<VQuiz>(stations.Values.Max() + 2);
            (review.quistionsZwischenZweiMarkernStart, review.quistionsZwischenZweiMarkernEnd) = (int.Parse(lesson.marker[0].markerIdent), int.Parse(lesson.marker.Last().markerIdent));
            flow.CreateMarker<VMarkerPause>(review.time);
        }

        // An object that an activation track of the timeline shows from start to end.
        static void Show(PlayableDirector director, GameObject go, double start, double end)
        {
            var track = ((TimelineAsset)director.playableAsset).CreateTrack<ActivationTrack>(go.name);
            track.boundObject = go;
            track.CreateClip(start, end - start);
            go.SetActive(false);
        }

        // The role switch: an instructor gets the play, pause and back buttons and switches for the message and
        // info boxes; a participant doesn't.
        static void Roles(Transform canvas, GameObject messageBox, GameObject plusBox)
        {
            var roles = Child(canvas, "RollenManager").AddComponent<RollenManager>();
            var menu = Child(roles.transform, "DozentMenu");
            foreach (var name in new[] { "playButton", "pauseButton", "zuruckButton" }) UiButton<Button>(name, menu.transform);
            roles.itemActivateDeactivateDialogboxen = Parts(UiButton<ItemActiveDeactive>("switchViewDialogboxenButton", menu.transform));
            roles.itemActivateDeactivatePlusboxen = Parts(UiButton<ItemActiveDeactive>("switchViewPlusboxenButton", menu.transform));
            roles.teilnehmerObjekteAktivieren = new GameObject[0];
            roles.dozentObjekteAktivieren = new[] { menu };
            roles.dozentDialogboxenObjekteAktivieren = new[] { messageBox };
            roles.dozentPlusboxenObjekteAktivieren = new[] { plusBox };
        }

        // The help layer: its first child is the overlay that HilfeStarten shows; it steps through its pages with
        // progress dots, Weiter to the next page, Schliessen or Fertig end the help.
        static GameObject HelpLayer(Transform canvas, GameManagerModuleExtended manager)
        {
            var layer = new GameObject("HilfeLayer");
            layer.transform.SetParent(canvas);
            var help = new GameObject("HilfeOverlay").AddComponent<HilfeLayerFunktion>();
            help.transform.SetParent(layer.transform);
            help.gameObject.SetActive(false);
            help.hilfeLayerGo = Enumerable.Range(1, 3).Select(i => Child(help.transform, "HilfeSeite" + i)).ToArray();
            help.hilfePunkteImage = Enumerable.Range(1, 3).Select(i => Child(help.transform, "HilfePunkt" + i).AddComponent<RawImage>()).ToArray();
            help.buttonWeiter = UiButton<Button>("HilfeWeiter", help.transform, help.NaechterLayer).gameObject;
            help.schliessenFertig = UiButton<Button>("HilfeSchliessen", help.transform, manager.HilfeBeenden).gameObject;
            help.buttonFertig = UiButton<Button>("HilfeFertig", help.transform, manager.HilfeBeenden).gameObject;
            return layer;
        }

        // An info box ("Plusbox") of a PlusTextBox kind, as its prefab holds it: the box with an Animator for its
        // points, its parts as its own children, its text, and a button of the box's name that calls its click
        // handler (a second one, <name>Extra, toggles the extra text where the box has one).
        static T PlusBox<T>(string name, Transform parent, string text) where T : MonoBehaviour
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Animator));
            go.transform.SetParent(parent, false);
            var box = go.AddComponent<T>();
            Part(go, "imageIcon").AddComponent<Image>().gameObject.AddComponent<PlusMinusButtonZiel>();
            Part(go, "textPunkteGameobjectMain").AddComponent<PointManager>();
            Part(go, typeof(T).GetField("textBezeichnung") != null ? "textBezeichnung" : "textGameObject").AddComponent<TextMeshProUGUI>().text = text;
            string click = new[] { "ShowHideText", "PlusClick", "ShowHidePlusMinus", "ShowTextMain" }.First(m => PlayerLoop.HasMethod(box, m));
            go.AddComponent<Button>().onClick.AddListener(() => PlayerLoop.Call(box, click));
            if (PlayerLoop.HasMethod(box, "ShowHideTextExtra"))
                Part(go, typeof(T) == typeof(PlusTextBox) ? "plusMinusButtonExtra" : name + "Extra").AddComponent<Button>().onClick.AddListener(() => PlayerLoop.Call(box, "ShowHideTextExtra"));
            return Parts(box);
        }

        // A badge: its title and date (BudgetManager stores it once); its medal shows a second later with the award
        // sound, and play goes on three seconds after it shows.
        static BudgetManager Badge(string name, Transform parent, string uuid, string title)
        {
            var badge = new GameObject(name).AddComponent<BudgetManager>();
            badge.transform.SetParent(parent, false);
            badge.uuid = uuid;
            badge.titelAuszeichnung = title;
            Child(badge.transform, "Auszeichnung").AddComponent<ImageAnimation>();
            badge.gameObject.AddComponent<WaitToActive>().sec = 1;
            badge.gameObject.AddComponent<TimelinePlayVerzoegert>().verzoegerungInSekunden = 3;
            return Parts(badge);
        }

        // The parts that a component of a prefab names (objects, UI and text components) are its own children.
        static T Parts<T>(T component) where T : Component
        {
            foreach (var f in SerializedFields.Fields(component.GetType()).Where(f => f.GetValue(component) == null))
            {
                var t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(component, Part(component.gameObject, f.Name));
                else if (t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro")
                    f.SetValue(component, Part(component.gameObject, f.Name).GetComponent(t) ?? Part(component.gameObject, f.Name).AddComponent(t));
            }
            return component;
        }

        static GameObject Part(GameObject owner, string name) => owner.transform.Find(name)?.gameObject ?? Child(owner.transform, name);

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        static T UiButton<T>(string name, Transform parent, UnityEngine.Events.UnityAction click = null) where T : Component
        {
            var go = Child(parent, name);
            var button = go.AddComponent<Button>();
            if (click != null) button.onClick.AddListener(click);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }
    }
}
