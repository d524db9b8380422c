// Part of the engine stand-in for Unity's UI Toolkit: the element tree, class lists, queries and event dispatch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
    public enum PickingMode { Position, Ignore }

    public class VisualElement : IEventHandler
    {
        readonly List<VisualElement> children = new List<VisualElement>();
        readonly List<string> classes = new List<string>();
        readonly List<(Type type, Delegate original, Action<EventBase> invoke, TrickleDown phase)> callbacks =
            new List<(Type, Delegate, Action<EventBase>, TrickleDown)>();

        public string name { get; set; }
        public object userData { get; set; }
        public PickingMode pickingMode { get; set; }
        public LanguageDirection languageDirection { get; set; }
        public VisualElement parent { get; private set; }
        public IStyle style { get; } = new InlineStyle();
        public IResolvedStyle resolvedStyle => new ResolvedStyle(this);

        // ScrollView and the like put added children into an inner element; the rest hold them themselves.
        public virtual VisualElement contentContainer => this;
        public int childCount => contentContainer.children.Count;
        public IEnumerable<VisualElement> Children() => contentContainer.children;

        public bool enabledSelf { get; private set; } = true;
        public bool enabledInHierarchy => enabledSelf && (parent == null || parent.enabledInHierarchy);
        public void SetEnabled(bool value) => enabledSelf = value;

        public void Add(VisualElement child) => contentContainer.HierarchyInsert(contentContainer.children.Count, child);

        internal void HierarchyInsert(int index, VisualElement child)
        {
            // A child added again to the same parent moves (to the end, for Add).
            if (child.parent == this && children.IndexOf(child) < index) index--;
            child.parent?.children.Remove(child);
            children.Insert(index, child);
            child.parent = this;
        }

        public void Clear()
        {
            foreach (var c in contentContainer.children) c.parent = null;
            contentContainer.children.Clear();
        }

        public void AddToClassList(string className)
        {
            if (!classes.Contains(className)) classes.Add(className);
        }
        public void RemoveFromClassList(string className) => classes.Remove(className);
        public bool ClassListContains(string cls) => classes.Contains(cls);

        // Queries look at this element first, then its descendants in document order.
        internal IEnumerable<VisualElement> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public UQueryBuilder<VisualElement> Query(string name = null, string className = null) => Query<VisualElement>(name, className);
        public UQueryBuilder<T> Query<T>(string name = null, string className = null) where T : VisualElement =>
            new UQueryBuilder<T>(this, name, className);
        public VisualElement Q(string name = null, string className = null) => Q<VisualElement>(name, className);
        public T Q<T>(string name = null, string className = null) where T : VisualElement => Query<T>(name, className).First();

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            if (!callbacks.Any(c => c.original.Equals(callback) && c.phase == useTrickleDown))
                callbacks.Add((typeof(TEventType), callback, e => callback((TEventType)e), useTrickleDown));
        }

        // Trickles down from the root to the target's parent, then runs at the target and bubbles up to the root.
        // Disabled elements take no part; StopPropagation ends the walk after the current element.
        public void SendEvent(EventBase e)
        {
            e.target ??= this;
            var path = new List<VisualElement>();
            for (var v = e.target as VisualElement ?? this; v != null; v = v.parent) path.Add(v);
            for (int i = path.Count - 1; i > 0 && !e.isPropagationStopped; i--) path[i].HandleEvent(e, true, false);
            for (int i = 0; i < path.Count && !e.isPropagationStopped; i++) path[i].HandleEvent(e, i == 0, true);
        }

        void HandleEvent(EventBase e, bool trickle, bool bubble)
        {
            if (!enabledInHierarchy) return;
            if (bubble) ExecuteDefaultAction(e);
            foreach (var c in callbacks.ToArray())
                if (c.type == e.GetType() && (c.phase == TrickleDown.TrickleDown ? trickle : bubble)) c.invoke(e);
        }

        // What the element itself does with an event that reaches it (a Button fires clicked, a Toggle flips).
        protected virtual void ExecuteDefaultAction(EventBase e) { }
    }

    public struct UQueryBuilder<T> where T : VisualElement
    {
        readonly VisualElement root;
        readonly string name, className;

        public UQueryBuilder(VisualElement root, string name, string className)
        {
            this.root = root;
            this.name = name;
            this.className = className;
        }

        public List<T> ToList()
        {
            var (n, cls) = (name, className);
            return root == null ? new List<T>() : root.SelfAndDescendants().OfType<T>()
                .Where(e => (n == null || e.name == n) && (cls == null || e.ClassListContains(cls))).ToList();
        }

        public T First() => ToList().FirstOrDefault();
        public void ForEach(Action<T> action) => ToList().ForEach(action);
        public List<T> Build() => ToList();
        public static implicit operator T(UQueryBuilder<T> query) => query.First();
    }
}
