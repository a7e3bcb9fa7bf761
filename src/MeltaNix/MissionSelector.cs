/*
 * Supplies a mission ID, preferring a nonzero number typed into lbInput over ManualMissionID. It
 * also destroys goFastPlay at start unless cheats are enabled.
 */
namespace MeltaNix {
	using UnityEngine;

	public class MissionSelector : SingletonMono<MissionSelector> {
		public int ManualMissionID;
		public UILabel lbInput;
		public GameObject goFastPlay;
		[HideInInspector]
		public int missionID {
			get {
				if (lbInput != null && lbInput.text != "0") {
					int inputID = 0;
					// Text that cannot be parsed leaves inputID at 0, which falls back to
					// ManualMissionID.
					int.TryParse(lbInput.text, out inputID);
					if (inputID != 0) {
						return inputID;
					}
				}
				return this.ManualMissionID;
			}
		}

		// Use this for initialization
		void Start() {
			if (!GameController.instance.isUseCheat) {
				DestroyImmediate(this.goFastPlay);
			}
		}
	}
}
