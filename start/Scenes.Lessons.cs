// The main screen that LoadDontDestroyObjects adds and keeps (local store, menu, navigation), and the lesson
// scenes that the level data names. The lessons are plain for now: each sets the menu's headline to the
// current place when it opens; their content comes later.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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
            // The joysticks are uGUI objects that the manager places by their RectTransforms.
            foreach (var name in new[] { "joystickGoLinks", "joystickGoRechts", "joystickGoZoom" })
                new GameObject(name, typeof(RectTransform)).transform.SetParent(canvas.transform);

            // The quote of the day on the main screen (uGUI texts, wired by name).
            new GameObject("MotivationCanvas").AddComponent<Motivation>().transform.SetParent(mainScreen.transform);

            var navigation = new GameObject("NavigationAllManager");
            var navigationView = View("UINavigation", "Navigation");
            navigationView.transform.SetParent(navigation.transform);
            Set(navigation.AddComponent<NavigationAllManager>(), "uiNavigation", navigationView);

            // Logging out removes what this scene keeps, so that the next login starts it anew.
            manager.destroyBeimAusloggen = SceneManager.loadingScene.Value.GetRootGameObjects();
        }

        [Scene] static void schaltungen() => Lesson();
        [Scene] static void beleuchtungswand() => Lesson();
        [Scene] static void fahrwerk() => Lesson();
        [Scene] static void hydrogen() => Lesson();

        static void Lesson() => Add<UberschriftHauptmenuAendern>("UberschriftHauptmenu");

        // An inspector value of a private field.
        static T Set<T>(T component, string field, object value) where T : Component
        {
            SerializedFields.Fields(typeof(T)).First(f => f.Name == field).SetValue(component, value);
            return component;
        }
    }
}
