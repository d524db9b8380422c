// Stand-in for the MegaFiers package core: the modifier base class, the object that runs the modifiers on its
// mesh each frame, and the modifiers src/ names: a bend that curls the mesh, a soft 2D body and a hose, which
// keep their settings and leave the vertices as they are.
using System;
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;

namespace MegaFiers
{
    public enum MegaAxis { X, Y, Z }
    // A colour channel, as the index into a Color.
    public enum MegaChannel { Red, Green, Blue, Alpha }
    [Flags] public enum MegaModChannel { None = 0, Verts = 1, UV = 2 }
    public enum MegaUpdateMode { Update, LateUpdate }

    public class MegaModContext
    {
        public MegaModifyObject mod;
    }

    public class MegaModifier : MonoBehaviour
    {
        public Vector3 Offset;
        public Vector3 gizmoPos;
        public Vector3 gizmoRot;
        [HideInInspector] public Vector3[] verts;
        [HideInInspector] public Vector3[] sverts;
        [HideInInspector] public NativeArray<Vector3> jverts;
        [HideInInspector] public NativeArray<Vector3> jsverts;
        // tm takes a vertex into the gizmo's space (at gizmoPos, turned by gizmoRot), invtm back.
        [HideInInspector] public Matrix4x4 tm = Matrix4x4.identity;
        [HideInInspector] public Matrix4x4 invtm = Matrix4x4.identity;
        [HideInInspector] public bool prepared;

        public virtual string ModName() => "Modifier";
        public virtual string GetHelpURL() => "";
        public virtual MegaModChannel ChannelsReq() => MegaModChannel.Verts;
        public virtual MegaModChannel ChannelsChanged() => MegaModChannel.Verts;
        public virtual void MeshChanged() { }
        public virtual bool Prepare(MegaModContext mc) => true;
        public virtual bool ModLateUpdate(MegaModContext mc) => prepared;
        public virtual Vector3 Map(int i, Vector3 p) => p;

        // Each vertex of jverts goes through Map into jsverts.
        public virtual void Modify(MegaModifyObject mc)
        {
            for (int i = 0; i < jverts.Length; i++) jsverts[i] = Map(i, jverts[i]);
        }

        internal void SetTM()
        {
            invtm = Matrix4x4.TRS(gizmoPos, Quaternion.Euler(gizmoRot), Vector3.one);
            tm = invtm.inverse;
        }
    }

    public class MegaModifyObject : MonoBehaviour
    {
        public MegaUpdateMode UpdateMode = MegaUpdateMode.Update;
        public int batchCount = 64;
        // cachedMesh is the mesh as it came (the input), mesh the one that shows the result.
        [HideInInspector] public Mesh cachedMesh;
        [HideInInspector] public Mesh mesh;
        [HideInInspector] public Vector2[] Uvs;
        [HideInInspector] public NativeArray<Vector3> normals;
        Vector3[] baseVerts;
        readonly MegaModContext context = new MegaModContext();

        void Update() { if (UpdateMode == MegaUpdateMode.Update) ModifyObject(); }
        void LateUpdate() { if (UpdateMode == MegaUpdateMode.LateUpdate) ModifyObject(); }

        // Runs the enabled modifiers in their order on the object, each on the result of the one before (the
        // first on the mesh's own vertices); a modifier is prepared once, until its Prepare succeeds.
        public void ModifyObject()
        {
            if (baseVerts == null && !Init()) return;
            Vector3[] current = baseVerts;
            foreach (var m in GetComponents<MegaModifier>())
            {
                if (!m.enabled) continue;
                if (!m.prepared) m.prepared = m.Prepare(context);
                if (!m.ModLateUpdate(context)) continue;
                m.SetTM();
                m.verts = current;
                m.jverts = new NativeArray<Vector3>(current, Allocator.TempJob);
                m.jsverts = new NativeArray<Vector3>(current, Allocator.TempJob);
                m.Modify(this);
                current = m.sverts = new Vector3[current.Length];
                for (int i = 0; i < current.Length; i++) current[i] = m.jsverts[i];
                m.jverts.Dispose();
                m.jsverts.Dispose();
            }
            mesh.vertices = current;
        }

        bool Init()
        {
            cachedMesh = MegaUtils.GetSharedMesh(gameObject);
            if (cachedMesh == null) return false;
            mesh = GetComponent<MeshFilter>().mesh;
            baseVerts = cachedMesh.vertices;
            Uvs = cachedMesh.uv;
            normals = new NativeArray<Vector3>(cachedMesh.normals, Allocator.Persistent);
            context.mod = this;
            return baseVerts != null;
        }
    }

    public static class MegaUtils
    {
        // The shared mesh of the object's MeshFilter, or null without one.
        public static Mesh GetSharedMesh(GameObject go)
        {
            var filter = go.GetComponent<MeshFilter>();
            return filter != null ? filter.sharedMesh : null;
        }
    }

    // Bends the mesh by angle degrees along its axis, curling it towards the next axis (X into Y, Y into Z, Z into
    // X) about the bend's centre, which sits at Offset in the gizmo's space. With doRegion only the part between
    // from and to is curved and the rest goes on straight from its ends; else the whole length of the mesh is.
    public class MegaBend : MegaModifier
    {
        public float angle;
        public float from;
        public float to;
        public bool doRegion;
        public MegaAxis axis = MegaAxis.X;
        float lo, hi;
        public override string ModName() => "Bend";

        public override void Modify(MegaModifyObject mc)
        {
            lo = from; hi = to;
            if (!doRegion)
            {
                lo = float.MaxValue; hi = float.MinValue;
                foreach (var v in jverts) { float x = Along(tm.MultiplyPoint3x4(v) - Offset).x; lo = Mathf.Min(lo, x); hi = Mathf.Max(hi, x); }
            }
            base.Modify(mc);
        }

        public override Vector3 Map(int i, Vector3 p)
        {
            if (angle == 0 || hi <= lo) return p;
            Vector3 q = Along(tm.MultiplyPoint3x4(p) - Offset);
            float r = (hi - lo) / (angle * Mathf.Deg2Rad);
            float along = Mathf.Clamp(q.x, lo, hi), rest = q.x - along;
            float sin = (float)Math.Sin(along / r), cos = (float)Math.Cos(along / r);
            q = new Vector3((r - q.y) * sin + rest * cos, r - (r - q.y) * cos + rest * sin, q.z);
            return invtm.MultiplyPoint3x4(Back(q) + Offset);
        }

        // The point with the bend's axis first and the axis it curls into second, and back.
        Vector3 Along(Vector3 p) => axis == MegaAxis.X ? p : axis == MegaAxis.Y ? new Vector3(p.y, p.z, p.x) : new Vector3(p.z, p.x, p.y);
        Vector3 Back(Vector3 q) => axis == MegaAxis.X ? q : axis == MegaAxis.Y ? new Vector3(q.z, q.x, q.y) : new Vector3(q.y, q.z, q.x);
    }

    // A point mass of a soft 2D body.
    [Serializable]
    public class Mass2D
    {
        public Vector2 pos;
        public Vector2 vel;
        public Vector2 force;
    }

    public class MegaSoft2D : MegaModifier
    {
        public List<Mass2D> masses = new List<Mass2D>();
        public override string ModName() => "Soft2D";
    }

    public class MegaHose : MonoBehaviour { }
}
