namespace MeltaNix
{
	using UnityEngine;

	/// <summary>
	/// The battle scene's holes: Init closes (hides) every hole, its children, for a new battle.
	/// </summary>
	public class HoleGroup : SingletonMono<HoleGroup>
	{
		public void Init()
		{
			foreach (Transform hole in transform)
			{
				hole.gameObject.SetActive(false);
			}
		}
	}
}
