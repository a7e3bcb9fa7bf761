/*
 * Turns drags on the left half of the screen into camera deltas sent to PlayerHealth.UpdateCamera.
 * It works only during the action phase, once loading has finished. When no drag is used in a
 * frame, the Horizontal and Vertical axes drive the camera instead. An oldPos of zero means there
 * is no previous sample, so the first moving frame of a drag gives no delta.
 */
namespace MeltaNix {
	using UnityEngine;

	public class TouchCameraController : MonoBehaviour {
		private const int framePS = 60;	
		public GameObject player;
		private RaycastHit lastHit;
		[HideInInspector]
		public SmoothType smoothType;

		int curTouchIdx = -1;
		int curFingerID = -1;
		Vector2 oldPos = Vector2.zero;
		Vector2 curPos = Vector2.zero;
		Vector2 touchDeltaPosition = Vector2.zero;
		private void LateUpdate() {
			if (GameController.instance.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && LoadingManager.instance.IsFinished()) {
				if (Input.touchCount > 0) {
					for (int i = 0; i < Input.touchCount; i++) {
						Touch touch = Input.GetTouch(i);
						// Any ended or cancelled touch clears oldPos, so the next drag starts
						// fresh and does not jump.
						if (touch.phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended) {
							oldPos = Vector2.zero;
						}
					}
					for (int i = 0; i < Input.touchCount; i++) {
						Touch touch = Input.GetTouch(i);
						// Only the first moving touch whose x lies between 0 and Screen.width / 2
						// is used; on an 800-pixel screen that is 0 to 400. The return then skips
						// stick input for that frame.
						if (touch.phase == TouchPhase.Moved && Input.GetTouch(i).position.x >= 0 && Input.GetTouch(i).position.x <= Screen.width / 2) {
							curPos = Input.GetTouch(i).position;
							Vector2 delta = Vector2.zero;
							if (oldPos != Vector2.zero) {
								delta = curPos - oldPos;
							}
							oldPos = curPos;
							if (player != null && delta != Vector2.zero) {
								player.GetComponent<PlayerHealth>().UpdateCamera(delta, smoothType);
							}
							return;
						}
					}
				}
				else {
					oldPos = Vector2.zero;
				}

				Vector2 stickDelta = Vector2.zero;
				if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) {
					// Both axes are doubled, so a full tilt of 1 gives a delta of 2.
					stickDelta = new Vector2(Input.GetAxis("Horizontal") * 2, Input.GetAxis("Vertical") * 2);
					if (player != null && stickDelta != Vector2.zero) {
						player.GetComponent<PlayerHealth>().UpdateCamera(stickDelta, smoothType);
					}
				}
			}
		}

		private void Start() {
			Input.ResetInputAxes();
			smoothType = SmoothType.SMOOTH_TYPE_1;
			if (player == null) {
				// Falls back to the scene object named "Player" when none is assigned.
				player = GameObject.Find("Player");
			}
		}
	}
}
