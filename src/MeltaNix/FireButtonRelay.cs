namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Forwards an NGUI press or release on this button to target, by default the battle's gun.
	/// </summary>
	public class FireButtonRelay : MonoBehaviour {
		public GameObject target;

		private void OnPress(bool pressed) {
			if (target == null) {
				target = GameController.instance.player.gun.gameObject;
			}
			if (target != null) {
				// DontRequireReceiver means a target without OnFireBtnPressEvent is ignored
				// without an error.
				target.SendMessage("OnFireBtnPressEvent", pressed, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
