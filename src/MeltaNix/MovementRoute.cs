namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A route through the positions of its children, in hierarchy order. Positions on it are
	/// given as the fraction (0 to 1) of its length covered.
	/// </summary>
	public class MovementRoute : MonoBehaviour {
		private Vector3[] points;
		/// <summary>
		/// Route length from the start up to each point.
		/// </summary>
		private float[] lengths;

		public void CalculateSegments() {
			points = new Vector3[transform.childCount];
			lengths = new float[points.Length];
			int i = 0;
			foreach (Transform child in transform) {
				points[i] = child.position;
				if (i > 0) {
					lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
				}
				i++;
			}
		}

		public float GetLength() {
			return lengths[lengths.Length - 1];
		}

		public Vector3 GetPositionOnRoute(float t01) {
			float f;
			int i = FindSegment(t01, out f);
			return points[i] + (points[i + 1] - points[i]) * f;
		}

		public Quaternion GetOrientationOnRoute(float t01) {
			float f;
			int i = FindSegment(t01, out f);
			return Quaternion.LookRotation(points[i + 1] - points[i]);
		}

		/// <summary>
		/// The segment holding the point at fraction t01, and how far along that segment it lies.
		/// </summary>
		private int FindSegment(float t01, out float f) {
			float d = Mathf.Clamp01(t01) * GetLength();
			int i = 0;
			while (i < points.Length - 2 && lengths[i + 1] < d) {
				i++;
			}
			float segment = lengths[i + 1] - lengths[i];
			f = segment > 0f ? (d - lengths[i]) / segment : 0f;
			return i;
		}
	}
}
