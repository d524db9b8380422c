/*
 * Holds a bone index, a transform and a weight in a serializable record.
 */
using UnityEngine;

namespace MegaFiers
{
	[System.Serializable]
	public class DefBone
	{
		public int			bone;
		public Transform	transform;
		public float		weight;
	}
}
