// Engine stand-in for Unity's 2D physics triggers: each frame the enabled BoxCollider2Ds of active objects that
// overlap (a box of the collider's size, scaled with the object, around the object's position) touch; those that a
// Destroy this frame removes don't. The objects of a pair that parted get OnTriggerExit2D, then those of a pair that
// began to touch get OnTriggerEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Triggers2D
    {
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Register()
        {
            PlayerLoop.frameHooks.Add(Step);
            PlayerLoop.resets.Add(touching.Clear);
        }

        static void Step()
        {
            var live = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled && !Destroyed(c.transform)).ToArray();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (Overlap(live[i], live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray()) Send(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray()) Send(a, b, "OnTriggerEnter2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Destroyed(Transform t) => t != null && (PlayerLoop.destroyQueue.Contains(t.gameObject) || Destroyed(t.parent));

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            return Mathf.Abs(pa.x - pb.x) * 2 < Mathf.Abs(a.size.x * sa.x) + Mathf.Abs(b.size.x * sb.x)
                && Mathf.Abs(pa.y - pb.y) * 2 < Mathf.Abs(a.size.y * sa.y) + Mathf.Abs(b.size.y * sb.y);
        }

        static void Send(BoxCollider2D a, BoxCollider2D b, string message)
        {
            if (!a || !b) return;
            foreach (var m in a.GetComponents<MonoBehaviour>()) PlayerLoop.Call(m, message, new object[] { b });
            foreach (var m in b.GetComponents<MonoBehaviour>()) PlayerLoop.Call(m, message, new object[] { a });
        }
    }
}
