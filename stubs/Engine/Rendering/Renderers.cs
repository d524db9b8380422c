// Engine stand-in for Unity's renderers, meshes, lights, render textures and render pipeline settings: they keep
// what is set and draw nothing. A renderer hands out its own copy of a material slot when .material(s) is read;
// a mesh filter's .mesh is its own copy of the shared mesh; a mesh keeps its arrays and measures its bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] slots = new Material[0];
        [SerializeField] bool enabledValue = true;
        readonly HashSet<Material> own = new HashSet<Material>();

        public bool enabled { get => enabledValue; set => enabledValue = value; }

        public Material[] sharedMaterials { get => (Material[])slots.Clone(); set => slots = (Material[])(value ?? new Material[0]).Clone(); }
        public Material sharedMaterial
        {
            get => slots.Length > 0 ? slots[0] : null;
            set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }

        // Reading gives this renderer's own copies of its materials (made once per slot), in a new array.
        public Material[] materials
        {
            get { for (int i = 0; i < slots.Length; i++) slots[i] = Own(slots[i]); return (Material[])slots.Clone(); }
            set => sharedMaterials = value;
        }
        public Material material
        {
            get => slots.Length > 0 ? slots[0] = Own(slots[0]) : null;
            set => sharedMaterial = value;
        }

        Material Own(Material m)
        {
            if (m == null || own.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            own.Add(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] List<float> weights = new List<float>();

        public float GetBlendShapeWeight(int index) => index < weights.Count ? weights[index] : 0f;
        public void SetBlendShapeWeight(int index, float value)
        {
            while (weights.Count <= index) weights.Add(0f);
            weights[index] = value;
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] points = new Vector3[0];
        [SerializeField] float startWidthValue = 1f, endWidthValue = 1f;

        public float startWidth { get => startWidthValue; set => startWidthValue = value; }
        public float endWidth { get => endWidthValue; set => endWidthValue = value; }
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public Vector3 GetPosition(int index) => index >= 0 && index < points.Length ? points[index] : Vector3.zero;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
        int[] triangleArray = new int[0];
        Vector2[] uvArray = new Vector2[0];
        Color[] colorArray = new Color[0];

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices { get => Copy(vertexArray); set => vertexArray = Copy(value); }
        public Vector3[] normals { get => Copy(normalArray); set => normalArray = Copy(value); }
        public int[] triangles { get => Copy(triangleArray); set => triangleArray = Copy(value); }
        public Vector2[] uv { get => Copy(uvArray); set => uvArray = Copy(value); }
        public Color[] colors { get => Copy(colorArray); set => colorArray = Copy(value); }

        // The box around the vertices.
        public Bounds bounds
        {
            get
            {
                if (vertexArray.Length == 0) return default;
                Vector3 min = vertexArray[0], max = vertexArray[0];
                foreach (var v in vertexArray)
                {
                    min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                    max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal Mesh Duplicate() => new Mesh
        {
            name = name + " Instance", vertexArray = vertexArray, normalArray = normalArray,
            triangleArray = triangleArray, uvArray = uvArray, colorArray = colorArray
        };

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh shared;
        Mesh instance;

        public Mesh sharedMesh { get => shared; set => shared = value; }
        // This filter's own mesh: a copy of the shared one (a new empty mesh when there is none), made on first read.
        public Mesh mesh
        {
            get
            {
                if (instance == null || instance != shared) shared = instance = shared == null ? new Mesh() : shared.Duplicate();
                return instance;
            }
            set => shared = instance = value;
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float shadowStrength { get; set; } = 1f;
    }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        /// <summary>
        /// The depth and format arguments are not kept in this stub, while Unity's RenderTexture
        /// stores them in its depth and format properties.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the texture's GPU memory here.
        /// </summary>
        public void Release() { }
    }

    public static class QualitySettings
    {
        public static Rendering.RenderPipelineAsset renderPipeline { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }

    public abstract class RenderPipelineAsset : ScriptableObject { }

    public static class GraphicsSettings
    {
        public static RenderPipelineAsset defaultRenderPipeline { get; set; }
    }
}
