// Engine stand-in for Unity's uGUI (UnityEngine.UI), UnityEvent and the EventSystems interfaces:
// the components keep the values set and read back; buttons raise their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>
        /// The last event system enabled becomes current and stays so when disabled, whereas Unity
        /// keeps the first one enabled and moves on to another or to null when current is disabled.
        /// </summary>
        protected override void OnEnable() => current = this;
        // No pointer is over any UI here: a raycast into the UI hits nothing.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public RenderMode renderMode { get; set; }
        public float scaleFactor { get; set; } = 1;
    }
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // The image bytes as loaded; nothing decodes them (a blank picture has no pixels to show).
        internal byte[] encoded;
        /// <summary>
        /// Any non-empty data counts as loaded and the size stays as it was, while Unity decodes
        /// PNG or JPG data, resizes the texture to the image and returns false when it cannot.
        /// </summary>
        public bool LoadImage(byte[] data) { encoded = data; return data != null && data.Length > 0; }
        // The pixels, row by row from the bottom, as set (a texture asset's content); blank until then.
        Color32[] pixels;
        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();
        public Color32[] GetPixels32() => pixels != null ? (Color32[])pixels.Clone() : new Color32[width * height];
        // Between the four pixels around (u, v), the texture repeating.
        public Color GetPixelBilinear(float u, float v)
        {
            if (pixels == null) return new Color(0, 0, 0, 0);
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            Color At(int px, int py) => pixels[((px % width) + width) % width + ((py % height) + height) % height * width];
            Color Mix(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            Color Row(int py) => Mix(At(x0, py), At(x0 + 1, py), x - x0);
            return Mix(Row(y0), Row(y0 + 1), y - y0);
        }
    }
    public static class ImageConversion
    {
        /// <summary>
        /// Gives back the bytes last passed to LoadImage, or none, while Unity encodes the
        /// texture's current pixels, so pixels set with SetPixels32 are not in this result.
        /// </summary>
        public static byte[] EncodeToPNG(Texture2D tex) => tex.encoded ?? new byte[0];
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot, and in the overload below pixelsPerUnit, are not kept, though Unity's Sprite
        /// stores them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }
    /// <summary>
    /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; queue = source.queue; foreach (var v in source.values) values[v.Key] = v.Value; keywords.UnionWith(source.keywords); }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string n, float f) => values[n] = f;
        public float GetFloat(string n) => values.TryGetValue(n, out var v) ? (float)v : 0f;
        public void SetInt(string n, int i) => values[n] = i;
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        // -1 stands for the shader's own queue, the geometry queue.
        int queue = -1;
        public int renderQueue { get => queue < 0 ? 2000 : queue; set => queue = value; }
        public Vector2 GetTextureOffset(string n) => values.TryGetValue(n + "_ST", out var v) ? (Vector2)v : Vector2.zero;
        public void SetTextureOffset(string n, Vector2 offset) => values[n + "_ST"] = offset;
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        // Every material here has a main colour and texture; other properties are known once set.
        public bool HasProperty(string n) => n == "_Color" || n == "_MainTex" || values.ContainsKey(n);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public Type type { get; set; }
    }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any click raises onClick here, while Unity's Button answers only the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
    public class ScrollRect : UIBehaviour { }
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
    public class VerticalLayoutGroup : UIBehaviour { }
    public class ContentSizeFitter : UIBehaviour { }
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public float scaleFactor { get; set; } = 1;
        public Vector2 referenceResolution { get; set; }
        public float matchWidthOrHeight { get; set; }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100;
    }
    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
