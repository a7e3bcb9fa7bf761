namespace MeltaNix {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// The player's gun (on the player, the target of the fire button). While the button is held
	/// it shoots every fireInterval seconds along the camera's view: a bullet from the clip, the
	/// muzzle flash, a hit test against the zombies in action and thrown objects, damage to the
	/// nearest part hit, and a bullet trail.
	/// </summary>
	public class GunController : MonoBehaviour {
		private const float Range = 100f;
		private const float CritChance = 0.1f;

		public GunSetting gunConfig = new GunSetting();
		public float fireInterval = 0.2f;
		/// <summary>
		/// The bullet trail prefab (with BulletTrail).
		/// </summary>
		public GameObject trailPrefab;
		/// <summary>
		/// The flash at the muzzle, emitted on each shot.
		/// </summary>
		public MuzzleEffects muzzleEffect;
		[HideInInspector]
		public int gunID;
		[HideInInspector]
		public bool isEndBattle;
		/// <summary>
		/// Set when the ammo may have changed outside the battle view (the pause menu); an empty
		/// clip is then reloaded.
		/// </summary>
		[HideInInspector]
		public bool isChangeBulletNum;
		private UpgradeItemConfigRecord weapon;
		private int damagePercent;
		private int bulletInClip;
		private bool isFiring;
		private float nextShotTime;
		private List<GameObject> freeTrails = new List<GameObject>();

		/// <summary>
		/// Takes the gun equipped in slot 1, its type, its overheat damage and a first clip.
		/// </summary>
		public void Init() {
			GameController gc = GameController.instance;
			weapon = gc.GetCurEquipedGun(DefaultValues.Default_SlotEqui1);
			gunID = weapon.idItem;
			gunConfig.gunType = Singleton<ConfigManager>.instance.configItem.GetConfigByID(gunID).gunType;
			gc.GetOverHeatLevel(gunID, out damagePercent);
			bulletInClip = gc.ReloadAmmo(0, weapon.clipSize, gunID);
			isEndBattle = false;
			isFiring = false;
		}

		public int GetDamage(out bool crit) {
			crit = Random.Range(0f, 1f) < CritChance;
			int damage = weapon.damage * damagePercent / 100;
			return crit ? damage * 2 : damage;
		}

		/// <summary>
		/// Puts the bullets left in the clip back into the reserve.
		/// </summary>
		public void ReAddBullet() {
			GameController.instance.AddBulletGun(gunID, bulletInClip);
			bulletInClip = 0;
		}

		public void Despawn(GameObject trail) {
			trail.SetActive(false);
			freeTrails.Add(trail);
		}

		private void OnFireBtnPressEvent(bool pressed) {
			isFiring = pressed;
		}

		private void Update() {
			if (isChangeBulletNum) {
				isChangeBulletNum = false;
				if (bulletInClip == 0) {
					Reload();
				}
			}
			if (!isFiring || isEndBattle || GameController.instance.isGameAskRevive || Time.time < nextShotTime) {
				return;
			}
			nextShotTime = Time.time + fireInterval;
			if (bulletInClip == 0) {
				Reload();
				if (bulletInClip == 0) {
					return;
				}
			}
			Shoot();
		}

		/// <summary>
		/// Refills the clip from the reserve, buying a clip first when the reserve is empty and
		/// auto-buy is on; the kills since the last reload count for the no-reload series.
		/// </summary>
		private void Reload() {
			GameController gc = GameController.instance;
			if (gc.GetCurBulletGun(gunID) == 0 && gc.userData.isAutoBuyAmmo && gc.CheckCanBuySomeBullet(gunID)) {
				gc.BuySomeBullet(gunID);
			}
			bulletInClip = GameController.instance.ReloadAmmo(bulletInClip, weapon.clipSize, gunID);
			BattleManager battle = BattleManager.instance;
			if (battle.CountZBDeadAtOneReload != 0) {
				GameController.instance.achievementManager.CheckProperty(AchievementType.KillZBSeriesNoReload, battle.CountZBDeadAtOneReload);
				battle.CountZBDeadAtOneReload = 0;
			}
		}

		private void Shoot() {
			bulletInClip--;
			BattleManager battle = BattleManager.instance;
			battle.numberOfShootedAmmo++;
			int shots;
			BulletShotRegistry.dicBulShtCo.TryGetValue(gunID, out shots);
			BulletShotRegistry.dicBulShtCo[gunID] = shots + 1;
			PlayerController player = GameController.instance.player;
			player.lastAct = PlayerAction.FireGun;
			muzzleEffect.Emit();
			Transform cam = player.mainCamera.transform;
			Vector3 from = cam.position;
			Vector3 to = from + cam.forward * Range;
			// Nearest zombies first: the first part hit uses up the bullet.
			List<ZombieBase> zombies = new List<ZombieBase>(GameController.instance.zombilePool.activeZombies);
			zombies.Sort((a, b) => Vector3.Distance(from, a.transform.position).CompareTo(Vector3.Distance(from, b.transform.position)));
			List<BulletHit> hits = new List<BulletHit>();
			int penetrate = 0;
			foreach (ZombieBase zombie in zombies) {
				zombie.IsBulletHit(from, to, 0f, ref hits, 1, false, ref penetrate);
			}
			// A thrown object in flight before the first part hit takes the shot.
			Zombie thrown = null;
			foreach (Zombie thrownObject in FindObjectsOfType<Zombie>()) {
				Vector3 at;
				if (thrownObject.obThrow.GetComponent<FastCollider>().IsLineSegmentIntersect(from, to, out at) && (hits.Count == 0 || Vector3.Distance(from, at) < hits[0].distance)) {
					thrown = thrownObject;
					to = at;
				}
			}
			HeadPart part = null;
			if (thrown != null) {
				bool crit;
				thrown.Behit(to, GetDamage(out crit), crit);
			}
			else if (hits.Count > 0) {
				part = hits[0].hitObject.GetComponent<HeadPart>();
				to = hits[0].hitPosition;
				bool crit;
				int damage = GetDamage(out crit);
				part.zombieRoot.GetComponent<ZombieBase>().BeHit(damage, part.part, to, to - from, crit);
				MainUIManager.instance.ShowDamage(damage, crit, to);
				battle.numberOfShootedAmmoOnZombie++;
			}
			else {
				// No zombie in the way: the first gift or prop on the line takes the shot; else it lands
				// on the ground (aimed below the horizon within range) or on a wall at the range's end.
				DestructibleObject target = null;
				foreach (DestructibleObject destructible in FindObjectsOfType<DestructibleObject>()) {
					FastCollider body = destructible.GetComponent<FastCollider>();
					Vector3 at;
					if (body != null && !destructible.Destroyed() && body.IsLineSegmentIntersect(from, to, out at)) {
						destructible.BeHit(at, gunConfig.gunType == 2 ? HitType.ShotGun : HitType.AutoAim);
						to = at;
						target = destructible;
						break;
					}
				}
				if (target == null) {
					EffectId impact = gunConfig.gunType == 2 ? EffectId.ShotGunHitWall : EffectId.GunHitWall;
					if (to.y < 0f) {
						to = from + (to - from) * (from.y / (from.y - to.y));
						impact = EffectId.GunHitGround;
					}
					GameObject effect = EffectManager.instance.SpawnEff(EffectPaths.GetPathEffByID(impact));
					effect.transform.position = to;
					effect.GetComponent<EffectBase>().Emit();
				}
			}
			GameObject trail = SpawnTrail();
			trail.transform.position = from;
			trail.GetComponent<BulletTrail>().Init(this, part, to);
		}

		private GameObject SpawnTrail() {
			if (freeTrails.Count == 0) {
				return Instantiate(trailPrefab) as GameObject;
			}
			GameObject trail = freeTrails[freeTrails.Count - 1];
			freeTrails.RemoveAt(freeTrails.Count - 1);
			trail.SetActive(true);
			return trail;
		}

		/// <summary>
		/// What the gun does to a dying zombie: a shotgun (gunType 2) throws it as a ragdoll with
		/// ragdollForce when within ragdollDistance.
		/// </summary>
		[System.Serializable]
		public class GunSetting {
			public int gunType;
			public float ragdollDistance;
			public float ragdollForce;
		}
	}
}
