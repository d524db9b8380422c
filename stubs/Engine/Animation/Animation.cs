// Engine stand-in for Unity's animation: Animator, its controllers and clips, and the constraints of
// UnityEngine.Animations. Nothing moves: the animator runs its controller's state machine with the clock.
// A controller is data (Assets/Animators/<name>.json): per layer its states with their lengths (the first is
// the default state), and the transitions between them, on parameters ("Start", "!Bool", "Speed>0.5") and on
// exit time (normalized), each lasting its duration in seconds. Without one, a state that Play names just stands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] float m_FrameRate = 60;
        public float length => m_Length;
        public float frameRate { get => m_FrameRate; set => m_FrameRate = value; }
    }

    // The controller asset: its layers in order (the first is the base layer) with their states and transitions.
    public class RuntimeAnimatorController : Object
    {
        [Serializable] public class State { public string name; public float length = 1; }
        [Serializable] public class Transition
        {
            public string from = "Any", to;
            public string[] when = new string[0];
            public float exitTime = -1, duration;
        }
        [Serializable] public class Layer
        {
            public string name;
            public float weight;
            public State[] states = new State[0];
            public Transition[] transitions = new Transition[0];
        }

        public Layer[] layers = new Layer[0];

        public static RuntimeAnimatorController FromFile(string path)
        {
            var controller = new RuntimeAnimatorController { name = Path.GetFileNameWithoutExtension(path) };
            JsonUtility.FromJsonOverwrite(File.ReadAllText(path), controller);
            return controller;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
            if (controller != null) layers = controller.layers;
        }
        public AnimationClip this[string name]
        {
            get => overrides.TryGetValue(name, out var clip) ? clip : null;
            set => overrides[name] = value;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string layerName, stateName;
        readonly float stateLength;
        internal AnimatorStateInfo(string layerName, string stateName, float length)
        {
            this.layerName = layerName; this.stateName = stateName; stateLength = length;
        }
        public bool IsName(string name) => stateName != null && (name == stateName || name == layerName + "." + stateName);
        public float length => stateLength;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly SortedDictionary<int, Run> runs = new SortedDictionary<int, Run>();

        // Where a layer stands: its state and the seconds in it, and the transition under way.
        sealed class Run
        {
            public RuntimeAnimatorController.State state, next;
            public float time, transitionLeft, duration;
            public override string ToString() => next != null ? state.name + " -> " + next.name : state.name;
        }

        static Animator()
        {
            PlayerLoop.frameHooks.Add(() =>
            {
                foreach (var a in FindObjectsOfType<Animator>()) if (a.isActiveAndEnabled) a.Tick(Time.deltaTime);
            });
        }

        RuntimeAnimatorController.Layer[] layers => m_Controller != null ? m_Controller.layers : new RuntimeAnimatorController.Layer[0];

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set { m_Controller = value; runs.Clear(); } }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public int layerCount => layers.Length;

        // A trigger stays set until a transition uses it up.
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

        public int GetLayerIndex(string layerName) => Array.FindIndex(layers, l => l.name == layerName);
        public string GetLayerName(int layerIndex) => layerIndex >= 0 && layerIndex < layers.Length ? layers[layerIndex].name : null;
        // The base layer always weighs 1; the others start at their controller's weight.
        public float GetLayerWeight(int layerIndex) =>
            weights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1 : layerIndex < layers.Length ? layers[layerIndex].weight : 0;
        public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex > 0) weights[layerIndex] = weight; }
        public bool IsInTransition(int layerIndex) => RunOf(layerIndex)?.next != null;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        // Layer -1 means the first layer that has the state; a normalized time of -infinity keeps the time of a state
        // that is already playing.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = Math.Max(0, Array.FindIndex(layers, l => l.states.Any(s => s.name == stateName)));
            var run = RunOf(layer) ?? (runs[layer] = new Run());
            var state = layer < layers.Length ? layers[layer].states.FirstOrDefault(s => s.name == stateName) : null;
            state = state ?? (run.state?.name == stateName ? run.state : new RuntimeAnimatorController.State { name = stateName });
            if (!float.IsNegativeInfinity(normalizedTime)) run.time = normalizedTime * state.length;
            else if (state != run.state) run.time = 0;
            run.state = state;
            run.next = null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var run = RunOf(layerIndex);
            return new AnimatorStateInfo(GetLayerName(layerIndex), run?.state?.name, run?.state?.length ?? 0);
        }

        // A layer of the controller starts in its first state.
        Run RunOf(int layer)
        {
            if (runs.TryGetValue(layer, out var run)) return run;
            if (layer < 0 || layer >= layers.Length || layers[layer].states.Length == 0) return null;
            return runs[layer] = new Run { state = layers[layer].states[0] };
        }

        // One frame of the state machines: time runs on, a transition under way ends, else the first transition
        // whose conditions hold (and whose exit time is reached) starts; the triggers it used are reset once every
        // layer had its turn, so layers that wait for the same trigger move together.
        void Tick(float dt)
        {
            dt *= m_Speed;
            var used = new HashSet<string>();
            for (int i = 0; i < layers.Length; i++)
            {
                var run = RunOf(i);
                if (run == null) continue;
                run.time += dt;
                if (run.next != null)
                {
                    if ((run.transitionLeft -= dt) > 0) continue;
                    run.time = run.duration - run.transitionLeft;
                    run.state = run.next;
                    run.next = null;
                }
                var stateLength = run.state.length;
                foreach (var t in layers[i].transitions)
                {
                    if (t.from != "Any" && t.from != run.state.name) continue;
                    if (t.exitTime >= 0 && run.time < t.exitTime * stateLength) continue;
                    if (!t.when.All(Holds)) continue;
                    used.UnionWith(t.when);
                    var to = layers[i].states.FirstOrDefault(s => s.name == t.to) ?? new RuntimeAnimatorController.State { name = t.to };
                    if (t.duration > 0) { run.next = to; run.transitionLeft = run.duration = t.duration; }
                    else { run.state = to; run.time = 0; }
                    break;
                }
            }
            triggers.ExceptWith(used);
        }

        bool Holds(string condition)
        {
            int op = condition.IndexOfAny(new[] { '<', '>' });
            if (op > 0)
            {
                float value = GetFloat(condition.Substring(0, op)), limit = float.Parse(condition.Substring(op + 1), CultureInfo.InvariantCulture);
                return condition[op] == '<' ? value < limit : value > limit;
            }
            return condition.StartsWith("!") ? !GetBool(condition.Substring(1)) : GetBool(condition) || triggers.Contains(condition);
        }
    }
}

namespace UnityEngine.Animations
{
    public class ParentConstraint : Behaviour { }
}
