// Engine stand-in for Unity's animation: Animator, its controllers and clips, and the constraints of
// UnityEngine.Animations. Nothing moves; the animator keeps its parameters, layer weights and the state
// last played on each layer, and reads them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] float m_FrameRate = 60;
        public float length => m_Length;
        public float frameRate { get => m_FrameRate; set => m_FrameRate = value; }
    }

    // The controller asset: the stand-in keeps only its layer names, in order (the first is the base layer).
    public class RuntimeAnimatorController : Object
    {
        public string[] layers = new string[0];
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
        internal AnimatorStateInfo(string layerName, string stateName) { this.layerName = layerName; this.stateName = stateName; }
        public bool IsName(string name) => stateName != null && (name == stateName || name == layerName + "." + stateName);
        // No clips are kept: a state lasts one second.
        public float length => 1f;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();

        string[] layers => m_Controller != null ? m_Controller.layers : new string[0];

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public int layerCount => layers.Length;

        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public int GetLayerIndex(string layerName) => System.Array.IndexOf(layers, layerName);
        public string GetLayerName(int layerIndex) => layerIndex >= 0 && layerIndex < layers.Length ? layers[layerIndex] : null;
        // The base layer always weighs 1; the others start at 0.
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1 : 0;
        public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex > 0) weights[layerIndex] = weight; }
        public bool IsInTransition(int layerIndex) => false;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        // Layer -1 means the first layer.
        public void Play(string stateName, int layer, float normalizedTime) => states[layer < 0 ? 0 : layer] = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(GetLayerName(layerIndex), states.TryGetValue(layerIndex, out var s) ? s : null);
    }
}

namespace UnityEngine.Animations
{
    public class ParentConstraint : Behaviour { }
}
