namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// On the player: takes hits for PlayerController and turns the view by camera drags.
	/// </summary>
	public class PlayerHealth : MonoBehaviour {
		private const float DegreesPerPixel = 0.1f;
		private const float MaxPitch = 60f;

		public void BeHit(int damage, ZombieType type, ZombieBase attacker) {
			GetComponent<PlayerController>().BeHit(damage, type, attacker);
		}

		/// <summary>
		/// A drag of delta pixels turns the camera by the player's sensitivity: sideways about the
		/// vertical, up and down within MaxPitch.
		/// </summary>
		public void UpdateCamera(Vector2 delta, SmoothType smoothType) {
			float k = DegreesPerPixel * GameController.instance.GetSensitivity();
			Transform cam = GetComponent<PlayerController>().mainCamera.transform;
			Vector3 e = cam.eulerAngles;
			float pitch = e.x > 180f ? e.x - 360f : e.x;
			cam.eulerAngles = new Vector3(Mathf.Max(-MaxPitch, Mathf.Min(MaxPitch, pitch - delta.y * k)), e.y + delta.x * k, 0f);
		}
	}
}
