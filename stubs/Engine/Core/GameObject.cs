// Engine stand-in for Unity's GameObject, Component and Behaviour: components, active state, tags, lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        internal Scene sceneValue;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneValue = SceneManager.loadingScene ?? SceneManager.GetActiveScene();
            all.Add(this);
            AddComponentInternal(typeof(Transform));
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here; Unity only takes layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => sceneValue;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = SelfAndDescendants().Select(g => (g, g.activeInHierarchy)).ToList();
            activeSelfValue = value;
            foreach (var (g, was) in before) if (g.activeInHierarchy != was) g.ActiveChanged(!was);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        internal void ActiveChanged(bool nowActive)
        {
            if (SceneManager.loadingScene != null) return;
            foreach (var c in components.ToArray())
                if (c is Behaviour b)
                {
                    if (nowActive) b.Activate();
                    else b.Deactivate();
                }
        }

        internal void MoveToScene(Scene s)
        {
            foreach (var g in SelfAndDescendants()) g.sceneValue = s;
        }

        public Component AddComponent(Type type) => AddComponentInternal(type);
        public T AddComponent<T>() where T : Component => (T)AddComponentInternal(typeof(T));

        Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            if (c is Transform t && components.Count > 0)
            {
                // A RectTransform takes the place of the plain Transform, keeping the hierarchy.
                var old = transform;
                t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
                foreach (var child in old.children.ToArray()) child.SetParent(t, false);
                var p = old.parent;
                old.SetParent(null, false);
                components[0] = t;
                t.SetParent(p, false);
                return t;
            }
            components.Add(c);
            SerializedFields.FillDefaults(c);
            if (c is Behaviour b && activeInHierarchy && SceneManager.loadingScene == null) b.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }


        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in all.Where(g => !g.destroyed && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return all.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
        /// <summary>
        /// A tag that was never defined just finds nothing here and gives null, whereas Unity
        /// throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b) b.Teardown(wasActive);
                c.destroyed = true;
            }
            transform.SetParent(null);
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObjectValue?.name ?? ""; set { if (gameObjectValue != null) gameObjectValue.name = value; } }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
            // a Transform component, logs an error and leaves the object as it was.
            if (this is Transform) { gameObject.DestroyNow(); return; }
            if (this is Behaviour b) b.Teardown(gameObject.activeInHierarchy);
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, onEnableCalled;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject == null || !gameObject.activeInHierarchy || SceneManager.loadingScene != null) return;
                if (value) Activate(); else Deactivate();
            }
        }
        internal bool enabledRaw { set => enabledValue = value; }
        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;

        // Awake once when the object first becomes active, then OnEnable whenever it turns on.
        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.Call(this, "Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledValue && !onEnableCalled)
            {
                onEnableCalled = true;
                PlayerLoop.Call(this, "OnEnable");
                if (!started) PlayerLoop.pendingStart.Add(this);
            }
        }

        internal void Deactivate()
        {
            if (!onEnableCalled) return;
            onEnableCalled = false;
            if (this is MonoBehaviour mb && !gameObject.activeInHierarchy) mb.StopAllCoroutines();
            PlayerLoop.Call(this, "OnDisable");
        }

        internal void Teardown(bool wasActive)
        {
            if (wasActive) Deactivate();
            if (awoken) PlayerLoop.Call(this, "OnDestroy");
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
        }
    }
}
