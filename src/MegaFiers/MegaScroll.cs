/*
 * Drives a rolling scroll effect on a mesh with two MegaBend modifiers. Start builds both bends
 * and a LateUpdate MegaModifyObject when the object has no bends, sizing them from the mesh
 * bounds. Update then places the two bend gizmos on either side of pos, separated by gap, and
 * moves the object along local x to follow. Bends are used in component order, so bends[0] is the
 * left roll and bends[1] the right.
 */
using UnityEngine;

namespace MegaFiers
{
    [ExecuteInEditMode]
    public class MegaScroll : MonoBehaviour
	{
		public float		angle1		= 2500.0f;
		public float		angle2		= 2500.0f;
		public float		pos			= -2.0f;
		public float		gap			= -2.4f;
		public bool			useLimits	= true;
		public Vector3		wpos;
		MegaBend[]			bends;
		public float size = 0.0f;

		void Start()
		{
			bends = GetComponents<MegaBend>();

			// Setup runs only when no bends exist; existing bends keep their settings, and pos,
			// gap and size keep their inspector values.
			if ( bends.Length == 0 )
			{
				Mesh mesh = MegaUtils.GetSharedMesh(gameObject);
				gameObject.AddComponent<MegaModifyObject>().UpdateMode = MegaUpdateMode.LateUpdate;

				Bounds bounds = mesh.bounds;

				MegaBend b1 = gameObject.AddComponent<MegaBend>();
				b1.angle = -angle1;
				b1.doRegion = true;
				b1.from = -bounds.size.x;
				b1.gizmoPos = new Vector3(-bounds.size.x * 0.5f, 0.0f, 0.0f);
				b1.gizmoRot = new Vector3(0.0f, -0.5f, -0.5f);
				b1.Offset = new Vector3(0.0f, 0.0f, 0.0f);
				b1.axis = MegaAxis.X;

				MegaBend b2 = gameObject.AddComponent<MegaBend>();
				b2.angle = -angle2;
				b2.doRegion = true;
				b2.to = bounds.size.x;
				b2.gizmoPos = new Vector3(bounds.size.x * 0.5f, 0.0f, 0.0f);
				b2.gizmoRot = new Vector3(0.0f, 1.0f, 1.5f);
				b2.Offset = new Vector3(-bounds.size.x * 0.5f, 0.0f, 0.0f);
				b2.axis = MegaAxis.X;

				pos = 0.0f;
				// Example: a bounds width of 4 gives gap -2 and size 4, so pos is later clamped to
				// the range -2 to 4.
				gap = -bounds.size.x * 0.5f;
				size = bounds.size.x;
			}
		}

		void Update()
		{
			// With fewer than two bends, each frame just re-queries the components, so bends added
			// later are picked up.
			if ( bends.Length >= 2 )
			{
				if ( useLimits )
					pos = Mathf.Clamp(pos, gap, (size * 0.5f) - gap);

				bends[0].angle = -angle1;
				bends[1].angle = -angle2;

				// After setup gap is negative, so pos - gap puts the right gizmo after pos and pos
				// + gap puts the left one before it.
				bends[1].gizmoPos.x = pos - gap;
				bends[0].gizmoPos.x = pos + gap;

				Vector3 dp = transform.localPosition;
				// The object's x is wpos.x plus pos, so the mesh slides along with the gizmos.
				dp.x = wpos.x + pos;
				transform.localPosition = dp;

			}
			else
				bends = GetComponents<MegaBend>();
		}
	}
}
