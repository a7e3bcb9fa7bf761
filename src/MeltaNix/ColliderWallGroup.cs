namespace MeltaNix
{
	using UnityEngine;

	/// <summary>
	/// The battle scene's wall colliders: InitMe puts them on layer 14, which zombies test to know
	/// whether they stand behind a wall.
	/// </summary>
	public class ColliderWallGroup : SingletonMono<ColliderWallGroup>
	{
		public void InitMe()
		{
			foreach (Collider wall in GetComponentsInChildren<Collider>())
			{
				wall.gameObject.layer = 14;
			}
		}
	}
}
