namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// Applies a special ability to its zombie: the hit, then for the skill's time alive a freeze
	/// (ice) or damage every second, with the skill's effect on the nearest zombies.
	/// </summary>
	public class ZombieSbApEffControl : MonoBehaviour {
		private ZombieBase zombie;
		private SkillStats skill;
		private SkillWeaponType skillType;
		private float timeLeft;
		private float tick;
		private GameObject effect;

		private void Awake() {
			zombie = GetComponent<ZombieBase>();
		}

		public void InitializeSpAb(SkillStats config, Vector3 point, SkillWeaponType type, bool fullEffect) {
			if (zombie.isDead()) {
				return;
			}
			zombie.BeHitSkill(BodyPart.None, ToSkillType(type), (int) config.totalDam, point, transform.position - point, type, fullEffect, null);
			if (zombie.isDead()) {
				return;
			}
			DeActiveEffect();
			skill = config;
			skillType = type;
			timeLeft = config.timeAlive;
			tick = 0f;
			if (type == SkillWeaponType.Ice) {
				zombie.FreezeZombie();
			}
			if (fullEffect) {
				effect = HpBarManager.instance.SpawnEff(ConfigManager.instance.configSkillSpAbEff.GetSkillSpAbEff(type, SkillEffectStep.Step4));
				if (effect != null) {
					effect.transform.position = transform.position;
				}
			}
		}

		/// <summary>
		/// Ends the running ability: thaws the zombie and takes its effect away.
		/// </summary>
		public void DeActiveEffect() {
			skill = null;
			if (zombie.beingFrozen) {
				zombie.UnfreezeZombie();
			}
			if (effect != null) {
				HpBarManager.instance.DeSpawnEff(effect.transform);
				effect = null;
			}
		}

		private void Update() {
			if (skill == null) {
				return;
			}
			timeLeft -= Time.deltaTime;
			tick += Time.deltaTime;
			if (tick >= 1f && skill.damPerSecond > 0f) {
				tick -= 1f;
				zombie.BeHitSkill(BodyPart.None, ToSkillType(skillType), (int) skill.damPerSecond, transform.position, Vector3.zero, skillType, false, null);
			}
			if (timeLeft <= 0f) {
				DeActiveEffect();
			}
		}

		private static SkillType ToSkillType(SkillWeaponType type) {
			if (type == SkillWeaponType.Ice) {
				return SkillType.Ice;
			}
			return type == SkillWeaponType.Lightning ? SkillType.Lightning : SkillType.Fire;
		}
	}
}
