// The start: plays the host's part. It builds the first scene, runs the frame loop and turns typed
// commands into what a user does on the screen. Tests drive the app through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

namespace Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Boot(args.Length > 0 ? args[0] : "Intro");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Host.Execute(line);
            }
        }
    }

    // A typed command that names nothing in the scene.
    public sealed class CommandError : Exception { public CommandError(string message) : base(message) { } }

    public static class Host
    {
        public static TextWriter Out = Console.Out;

        // Starts the app anew at the named scene and runs its first frame.
        public static void Boot(string firstScene)
        {
            PlayerLoop.Reset();
            SceneManager.builder = Scenes.Build;
            SceneManager.sceneLoaded += (scene, mode) => Out.WriteLine("Scene loaded: " + scene.name);
            SceneManager.LoadScene(firstScene);
            SceneManager.LoadPending();
            PlayerLoop.Frame();
        }

        // One typed command: call, click, type, tap, wait, print.
        public static void Execute(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "call": Call(arg); break;
                    case "click": Click(arg); break;
                    case "type": var t = arg.Split(' ', 2); Type(t[0], t.Length > 1 ? t[1] : ""); break;
                    case "tap": Tap(arg); break;
                    case "drag": Drag(arg); break;
                    case "touch": TouchAt(arg); break;
                    case "scroll": Input.mouseScrollDelta = new Vector2(0, Number(arg)); PlayerLoop.Frame(); Input.mouseScrollDelta = Vector2.zero; break;
                    case "pinch": Pinch(Number(arg)); break;
                    case "track": Track(arg); break;
                    case "drop": var d = arg.Split(" on ", 2); Drop(d[0], d.Length > 1 ? d[1] : ""); break;
                    case "wait": PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
                    case "print": Print(arg); return;
                    case "show": Out.WriteLine(arg + " = " + Show(arg)); return;
                    default: Out.WriteLine("Unknown command: " + parts[0]); return;
                }
            }
            catch (CommandError e) { Out.WriteLine(e.Message); return; }
            // As in Unity, an exception in a UI handler is logged and the app goes on.
            catch (Exception e) { Debug.LogException(e); }
            PlayerLoop.Frame();
        }

        static IEnumerable<GameObject> Objects => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

        // call Component.Method [argument]: an inspector-wired handler of a component in the scene.
        public static void Call(string arg)
        {
            var words = arg.Split(' ', 2);
            int dot = words[0].LastIndexOf('.');
            string typeName = words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
            var target = Objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName)
                ?? throw new CommandError("No " + typeName + " in the scene");
            // As an inspector wires it: a public method, its one argument turned into the parameter's type (int, float, bool, string).
            var m = target.GetType().GetMethods().Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length != words.Length - 1).FirstOrDefault()
                ?? throw new CommandError(typeName + " has no " + method);
            var args = m.GetParameters().Select((p, i) => i == 0 && words.Length > 1 ? Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try { m.Invoke(target, args); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException, target); }
        }

        // click Name: a UI Toolkit button of a shown view (or the shown element with that text, the click going to
        // the element that picks it), else a uGUI button of that name or showing that text.
        public static void Click(string name)
        {
            var element = Views().Select(v => v.Q(name)).FirstOrDefault(e => e != null && Shown(e))
                ?? Views().SelectMany(v => v.Query<TextElement>().ToList()).FirstOrDefault(e => e.text == name && Shown(e));
            while (element != null && element.pickingMode == PickingMode.Ignore && element.parent != null) element = element.parent;
            if (element != null)
            {
                using (var e = ClickEvent.GetPooled()) { e.target = element; element.SendEvent(e); }
                return;
            }
            var button = Objects.FirstOrDefault(g => g.name == name)?.GetComponent<UnityEngine.UI.Button>()
                ?? Objects.Select(g => g.GetComponent<UnityEngine.UI.Button>()).FirstOrDefault(b => b != null
                    && b.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => System.Text.RegularExpressions.Regex.Replace(t.text, "<[^>]*>", "") == name))
                ?? throw new CommandError("No button " + name);
            button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { pointerPress = button.gameObject });
        }

        // type Name text: into a text field (or the choice of a dropdown) of a view or an input field of the scene.
        public static void Type(string name, string text)
        {
            var field = Views().Select(v => v.Q<BaseField<string>>(name)).FirstOrDefault(f => f != null);
            if (field != null) { field.value = text; return; }
            var go = Objects.FirstOrDefault(g => g.name == name) ?? throw new CommandError("No input " + name);
            var tmpInput = go.GetComponent<TMPro.TMP_InputField>();
            if (tmpInput != null) { tmpInput.text = text; return; }
            var input = go.GetComponent<UnityEngine.UI.InputField>() ?? throw new CommandError("No input " + name);
            input.text = text;
        }

        // tap Name: a 3D object that takes pointer clicks.
        public static void Tap(string name)
        {
            var go = Objects.FirstOrDefault(g => g.name == name) ?? throw new CommandError("No object " + name);
            var data = new UnityEngine.EventSystems.PointerEventData(null) { pointerPress = go };
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // drag Name x y: presses the on-screen joystick Name and holds it deflected by (x, y), each -1..1, until
        // `drag Name` lets it go.
        public static void Drag(string arg)
        {
            var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var stick = Objects.FirstOrDefault(g => g.name == words[0])?.GetComponent<Joystick>() ?? throw new CommandError("No joystick " + words[0]);
            var data = new UnityEngine.EventSystems.PointerEventData(null);
            if (words.Length < 3) { stick.OnPointerUp(data); return; }
            var background = (RectTransform)stick.transform.Find("Background");
            data.position = ((RectTransform)stick.transform).anchoredPosition + background.anchoredPosition
                + Vector2.Scale(new Vector2(Number(words[1]), Number(words[2])), background.sizeDelta / 2f);
            stick.OnPointerDown(data);
        }

        // touch x y: a finger taps the screen at that pixel (down for one frame, then lifted).
        public static void TouchAt(string arg)
        {
            var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Input.SetTouches(new Touch { position = new Vector2(Number(xy[0]), Number(xy[1])), phase = TouchPhase.Began });
            PlayerLoop.Frame();
            Input.SetTouches();
        }

        // pinch d: two fingers about the screen's centre move d pixels apart (closer when negative) in one frame,
        // ending at least 100 pixels apart.
        public static void Pinch(float d)
        {
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var end = new Vector2((100 + Mathf.Max(0, d)) / 2f, 0);
            var step = new Vector2(d / 2f, 0);
            Input.touchSupported = true;
            Input.SetTouches(new Touch { position = centre + end, deltaPosition = step, phase = TouchPhase.Moved },
                new Touch { position = centre - end, deltaPosition = -step, phase = TouchPhase.Moved });
            PlayerLoop.Frame();
            Input.SetTouches();
        }

        // track Name x y z yaw: the AR device recognises the reference object Name standing at (x, y, z), turned by yaw degrees.
        public static void Track(string arg)
        {
            var w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var manager = UnityEngine.Object.FindObjectOfType<UnityEngine.XR.ARFoundation.ARTrackedObjectManager>() ?? throw new CommandError("No ARTrackedObjectManager in the scene");
            var n = w.Skip(w.Length - 4).Select(Number).ToArray();
            manager.AddTrackedObject(string.Join(" ", w.Take(w.Length - 4)), new Pose(new Vector3(n[0], n[1], n[2]), Quaternion.Euler(0, n[3], 0)));
        }

        // drop Piece on Target: drags an object (by name, shown text or image) onto another (likewise, or a word of a shown
        // text, or a screen point x,y) as a finger does: the drag begins, moves it there, a frame passes, the drag ends.
        public static void Drop(string piece, string target)
        {
            var go = Shown2D(piece);
            while (go != null && go.GetComponent<UnityEngine.EventSystems.IDragHandler>() == null) go = go.transform.parent?.gameObject;
            if (go == null) throw new CommandError("Nothing to drag named " + piece);
            var xy = target.Split(',');
            Vector2 point = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)
                ? new Vector2(x, y) : Shown2D(target)?.transform.position ?? WordAt(target) ?? throw new CommandError("No place " + target);
            var data = new UnityEngine.EventSystems.PointerEventData(null) { pointerDrag = go, position = point };
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IDragHandler>()) h.OnDrag(data);
            PlayerLoop.Frame();
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IEndDragHandler>()) h.OnEndDrag(data);
        }

        // The middle of a word of a shown text, in world space.
        static Vector3? WordAt(string word)
        {
            foreach (var t in Objects.SelectMany(g => g.GetComponents<TMPro.TMP_Text>()))
                foreach (var w in t.textInfo.wordInfo.Where(w => w.GetWord() == word))
                    return t.transform.TransformPoint((t.textInfo.characterInfo[w.firstCharacterIndex].bottomLeft + t.textInfo.characterInfo[w.lastCharacterIndex].topRight) * 0.5f);
            return null;
        }

        static GameObject Shown2D(string name) => Objects.FirstOrDefault(g => g.name == name)
            ?? Objects.FirstOrDefault(g => g.GetComponents<TMPro.TMP_Text>().Any(t => t.text == name) || g.GetComponents<UnityEngine.UI.Image>().Any(i => i.sprite != null && i.sprite.name == name));

        // print Name: the texts that a component's object (or a named object or view element) shows.
        public static void Print(string name)
        {
            foreach (var line in Texts(name)) Out.WriteLine(line);
        }

        public static List<string> Texts(string name)
        {
            var lines = new List<string>();
            if (name == "") { foreach (var v in Views()) Collect(v, lines); return lines; }
            var element = Views().Select(v => v.Q(name)).FirstOrDefault(e => e != null && Shown(e));
            if (element != null) { Collect(element, lines); return lines; }
            var go = Objects.FirstOrDefault(g => g.name == name || g.GetComponents<Component>().Any(c => c.GetType().Name == name))
                ?? throw new CommandError("Nothing named " + name);
            foreach (var t in go.GetComponentsInChildren<TMPro.TMP_Text>()) lines.Add(t.gameObject.name + ": " + t.text);
            foreach (var t in go.GetComponentsInChildren<UnityEngine.UI.Text>()) lines.Add(t.gameObject.name + ": " + t.text);
            foreach (var d in go.GetComponentsInChildren<UIDocument>()) Collect(d.rootVisualElement, lines);
            return lines;
        }

        // show Target.member[.member…]: a value of a component (by type name) or object (by name), read as the
        // inspector or a debugger shows it (or a method's result), e.g. `show PlayableDirector.time`, `show Main Camera.transform.position`.
        public static object Show(string path)
        {
            int dot = path.IndexOf('.');
            if (dot < 0) throw new CommandError("show Target.member");
            string head = path.Substring(0, dot);
            object value = (object)Objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == head)
                ?? Objects.FirstOrDefault(g => g.name == head) ?? throw new CommandError("Nothing named " + head);
            foreach (var member in path.Substring(dot + 1).Split('.'))
            {
                const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var type = value?.GetType() ?? throw new CommandError(path + ": null before " + member);
                // Member() calls a method without arguments, e.g. `show MainCanvasManager.ResultPlayerDB().standortMarker`.
                if (member.EndsWith("()")) { value = PlayerLoop.HasMethod(value, member.TrimEnd('(', ')')) ? PlayerLoop.Call(value, member.TrimEnd('(', ')'), null) : throw new CommandError(type.Name + " has no " + member); continue; }
                System.Reflection.FieldInfo field = null;
                for (var t = type; field == null && t != null; t = t.BaseType) field = t.GetField(member, all);
                var property = field == null ? type.GetProperty(member, all) : null;
                if (field == null && property == null) throw new CommandError(type.Name + " has no " + member);
                value = field != null ? field.GetValue(value) : property.GetValue(value);
            }
            return value is System.Collections.IEnumerable list && !(value is string) ? string.Join(", ", list.Cast<object>()) : value;
        }

        static void Collect(VisualElement e, List<string> lines)
        {
            if (e == null || !Shown(e)) return;
            if (e is TextElement te && !string.IsNullOrEmpty(te.text)) lines.Add((string.IsNullOrEmpty(e.name) ? e.GetType().Name : e.name) + ": " + te.text);
            foreach (var child in e.Children()) Collect(child, lines);
        }

        public static IEnumerable<VisualElement> Views() =>
            UnityEngine.Object.FindObjectsOfType<UIDocument>().Where(d => d.isActiveAndEnabled).Select(d => d.rootVisualElement).Where(r => r != null);

        // Shown: neither it nor a parent is set to display none or hidden.
        public static bool Shown(VisualElement e)
        {
            for (; e != null; e = e.parent)
                if (e.style.display == DisplayStyle.None) return false;
            return true;
        }
    }
}
