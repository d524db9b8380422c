// The generic wiring rule: when a scene is built, each reference field of its components that the
// definition left empty is filled as Unity would find it wired in the scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace Start
{
    public static class Wiring
    {
        public static void WireScene()
        {
            var scene = SceneManager.loadingScene.Value;
            foreach (var c in Object.FindObjectsOfType<Component>(true).Where(c => c.gameObject.scene == scene).ToArray())
                if (c.GetType().Assembly == typeof(Wiring).Assembly || c is UIDocument) Wire(c);
        }

        // A component field points at that component in the scene when one exists; a GameObject, Transform or
        // UI field gets the object of that name (a new child when there is none; a UI component is put on it);
        // a ScriptableObject field gets the one shared asset of its type; art gets a blank placeholder.
        public static void Wire(Component c)
        {
            foreach (var f in SerializedFields.Fields(c.GetType()))
            {
                var t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || (f.GetValue(c) as Object) != null || t == typeof(VisualTreeAsset)) continue;
                Object value = null;
                if (typeof(ScriptableObject).IsAssignableFrom(t)) value = t.IsAbstract ? null : Assets.Shared(t);
                else if (t == typeof(GameObject)) value = Named(c, f.Name, null);
                else if (t == typeof(Transform)) value = Named(c, f.Name, null).transform;
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    bool byName = t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro" || t == typeof(UIDocument) || t == typeof(RectTransform);
                    if (!byName) value = Object.FindObjectsOfType<Component>(true).FirstOrDefault(t.IsInstanceOfType);
                    if (value == null && (byName || t.Assembly != typeof(Wiring).Assembly) && !t.IsAbstract) value = Named(c, f.Name, t).GetComponent(t);
                }
                else value = Assets.Placeholder(t, f.Name);
                if (value != null) f.SetValue(c, value);
            }
        }

        static GameObject Named(Component owner, string name, Type component)
        {
            var scene = owner.gameObject.scene;
            // The object of that name with the component, else one of that name (the component is put on it), else a new child.
            var named = Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).Where(g => g.name == name && g.scene == scene).ToList();
            var go = named.FirstOrDefault(g => component == null || g.GetComponent(component) != null) ?? named.FirstOrDefault();
            if (go == null)
            {
                go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
            }
            if (component != null && go.GetComponent(component) == null) go.AddComponent(component);
            return go;
        }
    }
}
