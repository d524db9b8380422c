/*
 * Defines a spring between two indexed masses of a MegaSoft2D and three ways to add its force to
 * them. Each variant pushes p1 and p2 with equal and opposite forces along their separation,
 * scaled by ks times the stretch beyond restLen. They differ in damping: relative velocity, none,
 * or the change in length since len. BaryVert2D only holds two ints and a Vector2.
 */
using UnityEngine;

namespace MegaFiers
{
    public class BaryVert2D
	{
		public int		gx;
		public int		gy;
		public Vector2	bary;
	}

	[System.Serializable]
	public class Spring2D
	{
		public int		p1;
		public int		p2;
		public float	restLen;
		public float	ks;
		public float	kd;

		public float	len;

		public Spring2D(int _p1, int _p2, float _ks, float _kd, MegaSoft2D mod)
		{
			p1		= _p1;
			p2		= _p2;
			ks		= _ks;
			kd		= _kd;
			// The rest length is the distance between the masses at construction, so the spring
			// starts with no stretch force.
			restLen = Vector2.Distance(mod.masses[p1].pos, mod.masses[p2].pos);
			len = restLen;
		}

		public void doCalculateSpringForce(MegaSoft2D mod)
		{
			Vector2 d = mod.masses[p1].pos - mod.masses[p2].pos;
			float length = d.magnitude;

			float ldif = (length - restLen) * ks;
			// Damping uses the relative velocity projected onto d; dividing by length turns the
			// dot product into a component along the unit direction.
			float vdif = (Vector2.Dot(mod.masses[p1].vel - mod.masses[p2].vel, d)) * kd / length;
			Vector2 dforce = d * (1.0f / length);

			// Damped Spring Force
			dforce = dforce * -(ldif + vdif);

			// Apply spring force to masses
			mod.masses[p1].force += dforce;
			mod.masses[p2].force -= dforce;
		}

		public void doCalculateSpringForce1(MegaSoft2D mod)
		{
			// Hooke's spring
			Vector2 d = mod.masses[p1].pos - mod.masses[p2].pos;

			// Coincident masses are skipped, leaving forces and len unchanged.
			if (d != Vector2.zero)
			{
				float length = d.magnitude;
				d = d.normalized;

				Vector2 force = -ks * ((length - restLen) * d);

				// Apply spring force to masses
				mod.masses[p1].force += force;
				mod.masses[p2].force -= force;

				// len stores the latest length, which doCalculateSpringForce2 compares against.
				len = length;
			}
		}

		public void doCalculateSpringForce2(MegaSoft2D mod)
		{
			Vector2 d = mod.masses[p1].pos - mod.masses[p2].pos;
			float length = d.magnitude;

			float ldif = (length - restLen) * ks;
			// Example: length 1.2, len 1.0 and kd 0.5 give vdif = 0.5 * 0.2 / 1.2 ≈ 0.083.
			float vdif = (length - len) * kd / length;

			Vector2 dforce = d * (1.0f / length);

			// Damped Spring Force
			dforce = dforce * -(ldif + vdif);

			// Apply spring force to masses
			mod.masses[p1].force += dforce;
			mod.masses[p2].force -= dforce;
		}

	}
}
