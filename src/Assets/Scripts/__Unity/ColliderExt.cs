/*
 * Tag checks on a collider: anything tagged as floor or as slope counts as land.
 */
using UnityEngine;

namespace ExtensionMethods
{
	public static class ColliderExt
	{
		public static bool IsLand(this Collider collider)
		{
			return collider.CompareTag(Tags.FloorTag) || IsSlope(collider);
		}

		public static bool IsSlope(this Collider collider)
		{
			return collider.CompareTag(Tags.SlopeTag);
		}
	}
}
