namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A hit shape without physics: a capsule of radius around a vertical axis of height through
	/// the object's position (a sphere when height is 0), scaled with the object as an engine
	/// collider is: one scaled to nothing is not hit.
	/// </summary>
	public class FastCollider : MonoBehaviour {
		public float radius = 0.2f;
		public float height;

		public Vector3 GetWorldCenter() {
			return transform.position;
		}

		public bool IsLineSegmentIntersect(Vector3 from, Vector3 to, out Vector3 hit) {
			Vector3 onAxis;
			return IsCylindricalIntersect(from, to, 0f, out onAxis, out hit);
		}

		/// <summary>
		/// Tests a bullet of radius r flying from from to to. onAxis is the nearest point of the
		/// capsule's axis; hit is where the bullet enters the capsule.
		/// </summary>
		public bool IsCylindricalIntersect(Vector3 from, Vector3 to, float r, out Vector3 onAxis, out Vector3 hit) {
			Vector3 scale = transform.lossyScale;
			Vector3 half = Vector3.up * (height * scale.y * 0.5f);
			Vector3 a = transform.position - half;
			Vector3 d1 = to - from;
			Vector3 d2 = half * 2f;
			Vector3 w = from - a;
			float aa = Vector3.Dot(d1, d1);
			float ee = Vector3.Dot(d2, d2);
			float c = Vector3.Dot(d1, w);
			float s;
			float t = 0f;
			// Nearest points of the two segments (the bullet's path and the axis).
			if (ee <= 1e-6f) {
				s = Mathf.Clamp01(-c / aa);
			}
			else {
				float b = Vector3.Dot(d1, d2);
				float f = Vector3.Dot(d2, w);
				float denom = aa * ee - b * b;
				s = denom > 1e-6f ? Mathf.Clamp01((b * f - c * ee) / denom) : 0f;
				t = (b * s + f) / ee;
				if (t < 0f) {
					t = 0f;
					s = Mathf.Clamp01(-c / aa);
				}
				else if (t > 1f) {
					t = 1f;
					s = Mathf.Clamp01((b - c) / aa);
				}
			}
			Vector3 onPath = from + d1 * s;
			onAxis = a + d2 * t;
			float dist = Vector3.Distance(onPath, onAxis);
			float reach = radius * Mathf.Max(scale.x, scale.z) + r;
			hit = onPath;
			if (dist >= reach) {
				return false;
			}
			// Back along the path to where it enters the capsule.
			hit = onPath - d1.normalized * Mathf.Sqrt(reach * reach - dist * dist);
			return true;
		}
	}
}
