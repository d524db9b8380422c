// The lesson flow that every lesson scene gets (called from Lesson()): the timeline's receiver and manager
// joined with the lesson canvas (help layer, an info box), the Weiter view that resumes the timeline, and the
// info-box and badge builders that the lessons' own content uses.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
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
            manager.timeline.gameObject.AddComponent<MuteTimelineTracksScript>();

            var canvas = Add<Canvas>("ModulCanvas").transform;
            Add<MessageBoxTimeline>("MessageBoxTimeline").transform.SetParent(canvas);
            UiButton<HilfeLayerButton>("HilfeButton", canvas);
            manager.hilfeLayer = new[] { HelpLayer(canvas, manager) };

            // The lesson's introduction has an info box with the lesson's name.
            var lesson = Assets.Shared<LevelData>().module.SelectMany(m => m.lernmodule).FirstOrDefault(l => l.szeneName == SceneManager.loadingScene.Value.name);
            if (lesson != null && lesson.marker.Length > 0)
            {
                var box = PlusBox<PlusTextBoxExtendedObenStandardHide>("Plusbox", canvas, lesson.lernmoduleName, "ShowHideText");
                box.uuid = lesson.szeneName + "-" + lesson.marker[0].markerIdent;
                box.namePlusbox = lesson.lernmoduleName;
            }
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

        // An info box ("Plusbox") of a PlusTextBox kind: the box with an Animator for its points, its text, and a
        // button of the box's name that calls its click handler; the wiring adds the other parts it names.
        static T PlusBox<T>(string name, Transform parent, string text, string click) where T : MonoBehaviour
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Animator));
            go.transform.SetParent(parent, false);
            var box = go.AddComponent<T>();
            Child(go.transform, "textGameObject").AddComponent<TextMeshProUGUI>().text = text;
            Child(go.transform, "textPunkteGameobjectMain").AddComponent<PointManager>();
            go.AddComponent<Button>().onClick.AddListener(() => PlayerLoop.Call(box, click));
            return box;
        }

        // A badge: its title and date (BudgetManager stores it once), with the award sound.
        static BudgetManager Badge(string name, Transform parent, string uuid, string title)
        {
            var badge = new GameObject(name).AddComponent<BudgetManager>();
            badge.transform.SetParent(parent, false);
            badge.uuid = uuid;
            badge.titelAuszeichnung = title;
            Child(badge.transform, "Auszeichnung").AddComponent<ImageAnimation>();
            return badge;
        }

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
