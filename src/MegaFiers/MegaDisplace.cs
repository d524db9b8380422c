/*
 * Pushes each mesh vertex along its normal by an amount read from one color channel of a texture,
 * sampled at the vertex UV. Modify copies the settings, plus per-call native arrays of UVs and
 * texture pixels, into a Burst job. It runs that job in parallel over jverts, waits for it and
 * disposes the temporary arrays. Map does the same per-vertex math on the main thread, using the
 * uvs and normals arrays that Init or Prepare fill from the mesh. Prepare reports false when UVs,
 * normals or the map are missing, and ModLateUpdate returns the prepared flag.
 */
using UnityEngine;

namespace MegaFiers
{
	using Unity.Burst;
	using Unity.Jobs;
	using Unity.Mathematics;

	[AddComponentMenu("Modifiers/Displace")]
	public class MegaDisplace : MegaModifier
	{
		public UnityEngine.Texture2D map;
		public Vector2 offset = Vector2.zero;

		public Vector2 scale = Vector2.one;

		[Adjust] public bool CentLum = true;

		[Adjust] public float CentVal = 0.5f;

		[Adjust] public float amount;

		[Adjust] public float vertical;

		public MegaChannel channel;
		/// <summary>
		/// When nonzero, scales the displacement by exp(-Decay * distance of the transformed point
		/// from the origin). For example, Decay 1 at distance 2 gives a factor of about 0.135.
		/// </summary>
		[Adjust] public float Decay;

		/// <summary>
		/// Indexed by vertex number in Map, so its length must match the mesh vertex count.
		/// </summary>
		[HideInInspector] public Vector2[] uvs;

		[HideInInspector] public Vector3[] normals;

		public override string ModName() { return "Displace"; }
		public override string GetHelpURL() { return "?page_id=168"; }

		public override MegaModChannel ChannelsReq() { return MegaModChannel.Verts | MegaModChannel.UV; }
		public override MegaModChannel ChannelsChanged() { return MegaModChannel.Verts; }

		[ContextMenu("Init")]
		public virtual void Init()
		{
			// Reads from the MegaModifyObject component on the same object, which must be present.
			MegaModifyObject mc = GetComponent<MegaModifyObject>();

			uvs = mc.cachedMesh.uv;
			normals = mc.cachedMesh.normals;
		}

		/// <summary>
		/// Re-reads UVs and normals so the cached arrays follow the new mesh.
		/// </summary>
		public override void MeshChanged() 
		{
			Init();
		}

		public override void Modify(MegaModifyObject mc)
		{
			if (verts != null)
			{
				if (map != null)
				{
					job.Decay	= Decay;
					job.CentLum = CentLum;
					job.CentVal = CentVal;
					job.vertical = vertical;
					job.channel = (int)channel;
					job.amount	= amount;
					job.scale	= scale;
					job.offset	= offset;

					job.width	= map.width;
					job.height	= map.height;

					job.normals = mc.normals;
					// TempJob copies live only for this call and are disposed once the job has
					// completed.
					job.uvs		= new Unity.Collections.NativeArray<Vector2>(mc.Uvs, Unity.Collections.Allocator.TempJob);
					job.texture = new Unity.Collections.NativeArray<Color32>(map.GetPixels32(), Unity.Collections.Allocator.TempJob);
					job.tm		= tm;
					job.invtm	= invtm;
					job.jvertices = jverts;
					job.jsverts = jsverts;

					jobHandle = job.Schedule(jverts.Length, mc.batchCount);
					// Blocks until every vertex is written, so jsverts holds the results and the
					// temporary arrays can be freed.
					jobHandle.Complete();

					job.uvs.Dispose();
					job.texture.Dispose();
				}
			}
		}

		[BurstCompile]
		private struct Job : IJobParallelFor
		{
			public float	Decay;
			public bool		CentLum;
			public float	CentVal;
			public float	vertical;
			public int		channel;
			public float	amount;
			public Vector2	scale;
			public Vector2	offset;
			public int		width, height;

			[Unity.Collections.ReadOnly]
			public Unity.Collections.NativeArray<Vector3> normals;

			[Unity.Collections.ReadOnly]
			public Unity.Collections.NativeArray<Vector2> uvs;

			[Unity.Collections.ReadOnly]
			public Unity.Collections.NativeArray<Vector3> jvertices;

			public Unity.Collections.NativeArray<Vector3> jsverts;

			public Matrix4x4	tm;
			public Matrix4x4	invtm;

			[Unity.Collections.ReadOnly]
			public Unity.Collections.NativeArray<Color32> texture;
			public void Execute(int vi)
			{
				// Works in tm space so that the Decay distance and the normal offset use that
				// frame; invtm maps the result back.
				float3	p =(float3)tm.MultiplyPoint3x4(jvertices[vi]);

				Vector2 cuv = Vector2.Scale(uvs[vi] + offset, scale);

				Color col = GetPixelBilinear(cuv.x, cuv.y);

				float amt = amount;

				if (Decay != 0.0f)
					amt *= math.exp(-Decay * math.length(p));

				// With CentLum, a sample of 0.2 and CentVal 0.5 make amt amount*0.7, and h below
				// multiplies by the sample again to give 0.14*amount.
				if (CentLum)
					amt *= col[channel] + CentVal;
				else
					amt *= col[channel];

				float h = col[channel] * amt;

				// vertical moves every vertex along its normal by a fixed distance, whatever the
				// texture holds.
				p.x += normals[vi].x * h + normals[vi].x * vertical;
				p.y += normals[vi].y * h + normals[vi].y * vertical;
				p.z += normals[vi].z * h + normals[vi].z * vertical;

				jsverts[vi] = invtm.MultiplyPoint3x4(p);
			}

			/// <summary>
			/// For length 1, t=1.25 gives 0.25 and t=-0.25 gives 0.75.
			/// </summary>
			public static float repeat(float t, float length) 
			{
				if (t > 0)
					return t % length;
				else
					return length - math.abs(t) % length;
			}

			public static int repeat(int t, int length)
			{
				length--;
				if (t > 0)
					return t % length;
				else
					return length - math.abs(t) % length;
			}

			/// <summary>
			/// Pixels are stored row by row, each row holding width entries.
			/// </summary>
			public Color32 GetPixel(int x, int y) 
			{
				return texture[x + y * width];
			}

			public Color32 GetPixelBilinear(float x, float y) {
				// Wraps the UVs so the texture tiles across the mesh.
				x = repeat(x, 1.0f);
				y = repeat(y, 1.0f);

				var xa = repeat((int)(x * (width)), (width));
				var ya = repeat((int)(y * (height)), (height));

				var xb = repeat((int)((x + 1.0f) * width), (width));
				var yb = repeat((int)((y + 1.0f) * height), (height));

				Color32 colya = GetPixel(xa, ya);
				Color32 colyb = GetPixel(xb, ya);
				Color32 coldb = GetPixel(xa, yb);
				Color32 coldd = GetPixel(xb, yb);

				float xlerp = (x * width - xa);
				float ylerp = (y * height - ya);

				Color32 colxy = 
					Color32.Lerp(
						Color32.Lerp(colya, coldb, ylerp),
						Color32.Lerp(colyb, coldd, ylerp),
						xlerp);

				return colxy;
			}
		}

		JobHandle jobHandle;

		Job job;

		/// <summary>
		/// A negative index skips displacement, and the point only passes through tm and invtm.
		/// </summary>
		public override Vector3 Map(int i, Vector3 p)
		{
			p = tm.MultiplyPoint3x4(p);

			if (i >= 0)
			{
				Vector2 cuv = Vector2.Scale(uvs[i] + offset, scale);

				Color col = map.GetPixelBilinear(cuv.x, cuv.y);

				float amt = amount;

				if (Decay != 0.0f)
					amt *= (float)Mathf.Exp(-Decay * p.magnitude);

				if (CentLum)
					amt *= col[(int)channel] + CentVal;
				else
					amt *= col[(int)channel];

				float h = col[(int)channel] * amt;

				p.x += normals[i].x * h + normals[i].x * vertical;
				p.y += normals[i].y * h + normals[i].y * vertical;
				p.z += normals[i].z * h + normals[i].z * vertical;
			}

			return invtm.MultiplyPoint3x4(p);
		}

		public override bool ModLateUpdate(MegaModContext mc)
		{
			return prepared;
		}
		public override bool Prepare(MegaModContext mc)
		{
			// Fills uvs only when nothing is cached yet, so arrays already set by Init are kept.
			if (uvs == null || uvs.Length == 0)
			{
				uvs = mc.mod.mesh.uv;
			}

			if (normals == null || normals.Length == 0)
			{
				// Takes the normals of the MegaModifyObject cached mesh when that component
				// exists, otherwise those of the context mesh.
				MegaModifyObject moc = GetComponent<MegaModifyObject>();

				if (moc)
				{
					normals = moc.cachedMesh.normals;
				}
				else
				{
					normals = mc.mod.mesh.normals;
				}
			}

			// Any missing input stops the modifier from running.
			if (uvs.Length == 0)
				return false;

			if (normals.Length == 0)
				return false;

			if (map == null)
				return false;

			return true;
		}
	}
}
