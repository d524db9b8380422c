// The main screen that LoadDontDestroyObjects adds and keeps (local store, menu, navigation), and the lesson
// scenes that the level data names. The lessons are plain for now: the headline, and a timeline that stops
// at each station and stores the place; their content comes later.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UIElements;

namespace Start
{
    public static partial class Scenes
    {
        // Called at the end of LoadDontDestroyObjects: the objects that stay from there on.
        static void MainScreen()
        {
            var mainScreen = new GameObject("MainScreen");
            mainScreen.AddComponent<DontDestroyOnLoad>();
            new GameObject("SimpleSQLManager").AddComponent<SimpleSQLManager_WithSystemData>().transform.SetParent(mainScreen.transform);
            new GameObject("CanvasUserResults").AddComponent<CanvasUserResults>().transform.SetParent(mainScreen.transform);

            var canvas = View("MainCanvas", "MainCanvas");
            canvas.transform.SetParent(mainScreen.transform);
            var manager = Set(canvas.gameObject.AddComponent<MainCanvasManager>(), "uiMainCanvas", canvas);
            Joysticks(canvas.transform);

            // The quote of the day on the main screen (uGUI texts, wired by name).
            new GameObject("MotivationCanvas").AddComponent<Motivation>().transform.SetParent(mainScreen.transform);

            var navigation = new GameObject("NavigationAllManager");
            var navigationView = View("UINavigation", "Navigation");
            navigationView.transform.SetParent(navigation.transform);
            Set(navigation.AddComponent<NavigationAllManager>(), "uiNavigation", navigationView);
            ResultsAndShop(mainScreen.transform, manager);

            Quiz(mainScreen.transform);
            HelpPopup(canvas);

            // Logging out removes what this scene keeps, so that the next login starts it anew.
            manager.destroyBeimAusloggen = SceneManager.loadingScene.Value.GetRootGameObjects();
        }

        [Scene] static void schaltungen() { Lesson(); Circuits(); }
        [Scene] static void beleuchtungswand() { Lesson(); Wall(); }
        [Scene] static void fahrwerk() { Lesson(); Chassis(); }
        [Scene] static void hydrogen() { Lesson(); Hydrogen(); }
        [Scene] static void heizoel() { Lesson(); HeatingOil(); }

        // A lesson: its camera, the headline, and its timeline with a stop at each station of this scene (in the
        // level data): a VMarker names the station, a VMarkerSpeichernPause just after it stores the place and waits.
        static void Lesson()
        {
            Add<Camera>("Main Camera").tag = "MainCamera";
            Add<UberschriftHauptmenuAendern>("UberschriftHauptmenu");
            ArUnd3D();
            string scene = SceneManager.loadingScene.Value.name;
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var track = timeline.CreateTrack<MarkerTrack>("Stationen");
            double time = 1;
            foreach (var marker in Assets.Shared<LevelData>().module.SelectMany(m => m.lernmodule).Where(l => l.szeneName == scene).SelectMany(l => l.marker))
            {
                track.CreateMarker<VMarker>(time).markerName = marker.markerIdent;
                track.CreateMarker<VMarkerSpeichernPause>(time + 0.1).markerName = marker.markerIdent;
                time += 2;
            }
            var director = Add<PlayableDirector>("Timeline");
            director.playableAsset = timeline;
            director.gameObject.AddComponent<TimelineReceiver>();
            var stations = Add<PlayableDirector>("TimelineStationen");
            stations.playableAsset = timeline;
            var manager = Add<GameManagerModuleExtended>("GameManagerModuleExtended");
            manager.timeline = director;
            manager.unterTimelines = new[] { stations };
            LessonFlow(manager);
            LessonHelp();
            QuizStarters();
        }

        // The stations' markers that Lesson() put on a lesson's timeline.
        static IEnumerable<VMarker> Stations(PlayableDirector director) =>
            ((TimelineAsset)director.playableAsset).GetOutputTracks().SelectMany(t => t.GetMarkers()).OfType<VMarker>();

        // A signal on the lesson's timeline at the given time, which the director's receiver answers with the action.
        static void Signal(PlayableDirector director, string track, double time, UnityAction action)
        {
            var reaction = new UnityEvent();
            reaction.AddListener(action);
            var signal = ScriptableObject.CreateInstance<SignalAsset>();
            director.gameObject.AddComponent<SignalReceiver>().AddReaction(signal, reaction);
            ((TimelineAsset)director.playableAsset).CreateTrack<MarkerTrack>(track).CreateMarker<SignalEmitter>(time).asset = signal;
        }

        // An inspector value of a field named by a string: a private one, or one of a type or name chosen at run time.
        static T Set<T>(T component, string field, object value) where T : Component
        {
            SerializedFields.Fields(component.GetType()).First(f => f.Name == field).SetValue(component, value);
            return component;
        }
    }
}
