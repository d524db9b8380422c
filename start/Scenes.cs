// The scene definitions: each scene is a method of this class named as the scene. A definition makes the
// scene's objects and components and sets only what the inspector would that the code can't do without;
// Wiring fills every other reference as Unity would find it wired.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UIElements;

namespace Start
{
    public static partial class Scenes
    {
        static MethodInfo[] Definitions => typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && m.IsDefined(typeof(SceneAttribute))).ToArray();

        public static void Build(string name)
        {
            var definition = Definitions.FirstOrDefault(m => m.Name == name) ?? throw new ArgumentException("No scene " + name);
            // The lessons whose units the navigation locks without a subscription: only with one, or for the instructor's station view.
            if (new[] { "beleuchtungswand", "fahrwerk", "heizoel", "hydrogen" }.Contains(name) && PlayerPrefs.GetInt("playerAbo") < 1 && !UnityEngine.Object.FindObjectOfType<MainCanvasDozentManager>())
            {
                Host.Out.WriteLine(name + " is locked without a subscription (playerAbo): the scene stays empty");
                return;
            }
            definition.Invoke(null, null);
            Wiring.WireScene();
        }

        // A new object with the given components.
        static T Add<T>(string objectName) where T : Component => new GameObject(objectName).AddComponent<T>();

        // A UIDocument object showing the view Assets/Views/<view>.uxml.
        static UIDocument View(string objectName, string view)
        {
            var doc = Add<UIDocument>(objectName);
            doc.visualTreeAsset = VisualTreeAsset.FromFile(Path.Combine(Application.dataPath, "Assets", "Views", view + ".uxml"));
            return doc;
        }

        [Scene]
        static void Intro()
        {
            View("UIIntro", "Intro").gameObject.AddComponent<UIIntroUberspringen>();
            Add<Intro>("Intro");
            var renderer = ScriptableObject.CreateInstance<UniversalRendererData>();
            renderer.rendererFeatures.Add(ScriptableObject.CreateInstance<ScriptableRendererFeature>());
            renderer.rendererFeatures.Add(ScriptableObject.CreateInstance<ScriptableRendererFeature>());
            Add<OSManager>("OSManager").renderer = renderer;
            LanguageChoice(Add<LanguageManager>("LanguageManager"));
            Add<UpdateAndNewsManager>("UpdateAndNewsManager").uIDocumentGO = View("UIUpdateAndNews", "UpdateAndNews").gameObject;
        }

        [Scene]
        static void LoadDontDestroyObjects()
        {
            var managers = new GameObject("DontDestroyObjects");
            managers.AddComponent<DontDestroyOnLoad>();
            managers.AddComponent<LanguageManager>();
            managers.AddComponent<LoadJsonManager>();
            managers.AddComponent<SoundManager>().sounds = Sounds();
            managers.AddComponent<ScreenSizeManager>();
            managers.AddComponent<ExceptionManager>();
            var network = new GameObject("NetworkManager");
            network.AddComponent<NetworkManager>();
            network.AddComponent<Network>();
            MainScreen();
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    sealed class SceneAttribute : Attribute { }
}
