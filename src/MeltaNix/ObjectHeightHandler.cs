namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Lifts its object by the height of the ElevationTrigger zone it stands in, and lowers it
	/// again when it leaves.
	/// </summary>
	public class ObjectHeightHandler : MonoBehaviour {
		private float applied;

		public void ObjEnter(float heightPlus) {
			ObjStay(heightPlus);
		}

		public void ObjStay(float heightPlus) {
			transform.position += Vector3.up * (heightPlus - applied);
			applied = heightPlus;
		}

		public void ObjExit() {
			ObjStay(0f);
		}
	}
}
