// Stand-in for the Splines asset: a path through the child transforms (control points).
using UnityEngine;

public class Spline : MonoBehaviour
{
	/// <summary>
	/// Vector from p to the nearest point of the path. Each segment's nearest parameter is refined
	/// by halving the search interval, iterations times.
	/// </summary>
	public Vector3 GetShortestConnection(Vector3 p, int iterations)
	{
		Vector3 best = transform.position;
		float bestDist = float.MaxValue;
		int n = transform.childCount;
		for (int i = 0; i < n; i++)
		{
			Vector3 a = transform.GetChild(i).position;
			Vector3 b = transform.GetChild(Mathf.Min(i + 1, n - 1)).position;
			float lo = 0f, hi = 1f;
			for (int k = 0; k < iterations; k++)
			{
				float m = (lo + hi) * 0.5f;
				if ((a + (b - a) * (lo + m) * 0.5f - p).sqrMagnitude < (a + (b - a) * (m + hi) * 0.5f - p).sqrMagnitude) hi = m; else lo = m;
			}
			Vector3 q = a + (b - a) * ((lo + hi) * 0.5f);
			if ((q - p).sqrMagnitude < bestDist) { bestDist = (q - p).sqrMagnitude; best = q; }
		}
		return best - p;
	}
}
