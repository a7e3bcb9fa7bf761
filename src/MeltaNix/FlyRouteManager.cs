namespace MeltaNix
{
	using UnityEngine;

	/// <summary>
	/// The battle scene's fly routes, its child MovementRoutes.
	/// </summary>
	public class FlyRouteManager : SingletonMono<FlyRouteManager>
	{
		public void Init()
		{
			foreach (MovementRoute route in GetComponentsInChildren<MovementRoute>())
			{
				route.CalculateSegments();
			}
		}
	}
}
