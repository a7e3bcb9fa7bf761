namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// The player of a battle (root of "Prefab/Player/Player"): HP, the view and the gun. Zombie
	/// hits wear the armor first, then take HP; at 0 HP the revive offer is shown.
	/// </summary>
	public class PlayerController : MonoBehaviour {
		private const float LowHPShare = 0.3f;
		public Camera mainCamera;
		public GunController gun;
		public int maxHP = 1000;
		[HideInInspector]
		public int curHP;
		[HideInInspector]
		public PlayerAction lastAct;
		/// <summary>
		/// The revive offer (its PrefabPath and PrefabName lead to the ReviveController prefab).
		/// </summary>
		public ReviveView reviveView;

		public void Init() {
			curHP = maxHP;
			lastAct = PlayerAction.FireGun;
			mainCamera.transform.rotation = transform.rotation;
			gun.Init();
		}

		public void UnLoad() {
			gun.isEndBattle = true;
			StopAllCoroutines();
		}

		public void BeHit(int damage, ZombieType type, ZombieBase attacker) {
			if (curHP <= 0) {
				return;
			}
			BattleManager battle = BattleManager.instance;
			battle.isAttacked = true;
			battle.CountPlayerBehit++;
			DataNetworkTransfer.UserSaveData userData = GameController.instance.userData;
			ArmorData armor;
			if (userData.armor.TryGetValue(userData.curArmor, out armor)) {
				int absorbed = Mathf.Min(armor.durability, damage);
				armor.durability -= absorbed;
				damage -= absorbed;
			}
			curHP -= damage;
			if (curHP < 0) {
				curHP = 0;
			}
			battle.isPlayerLowHP = curHP <= maxHP * LowHPShare;
			if (curHP == 0) {
				MainUIManager.instance.Show<ReviveView>(reviveView);
			}
		}

		public void Revive() {
			curHP = maxHP;
			BattleManager.instance.isPlayerLowHP = false;
		}

		/// <summary>
		/// The lost battle's last view: the camera drops to the floor and the gun stops.
		/// </summary>
		public void CameraLose() {
			gun.isEndBattle = true;
			Transform cam = mainCamera.transform;
			cam.position -= Vector3.up * cam.localPosition.y;
			cam.eulerAngles = new Vector3(-20f, cam.eulerAngles.y, 80f);
		}

		/// <summary>
		/// Rage (the pow timer of the battle) is running.
		/// </summary>
		public bool IsPow() {
			BattleManager battle = BattleManager.instance;
			float remain = battle.timePow - battle.currentTimePow;
			return remain > 0f && remain < battle.timePow;
		}
	}
}
