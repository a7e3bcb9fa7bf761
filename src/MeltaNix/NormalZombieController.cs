namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A zombie that walks straight at the player and attacks once within attackDistance. Its
	/// state manager follows its record: the toad, a shield carrier, or a standing zombie.
	/// </summary>
	public class NormalZombieController : ZombieBase {
		public float attackDistance = 2f;

		public override void CacheStateManager() {
			if (ZOMBIE_TYPE == ZombieType.Toad) {
				SetStateManager<ZombieDeadState>();
			}
			else if (zombieConfig.shieldId != 0) {
				SetStateManager<ShieldZombieState>();
			}
			else {
				SetStateManager<ZombieStandState>();
			}
		}

		public override bool StartAction(AppearType appType, Vector3 pos) {
			if (!base.StartAction(appType, pos)) {
				return false;
			}
			Appear(appType);
			SetMoveSpeed(originalSpeed);
			willStartAction = false;
			return true;
		}

		private void Update() {
			// A start that was asked for before init finished is carried out here.
			if (willStartAction) {
				StartAction(zombieAppType, zombieStartPos);
			}
			if (livingState == LivingState.ZOMBIE_NONE || livingState == LivingState.ZOMBIE_INIT_PENDING) {
				return;
			}
			if (!IsInitialized()) {
				UpdateInit();
				return;
			}
			if (!isStartedAction) {
				return;
			}
			base.Update();
			GameObject player = GameController.instance.player.gameObject;
			Vector3 dir = player.transform.position - transform.position;
			dir.y = 0f;
			switch (stateManager.currentState) {
			case ZombieStateType.None:
			case ZombieStateType.Idle:
			case ZombieStateType.Move:
				if (dir.magnitude <= attackDistance) {
					if (!stateManager.IsLock() && IsSafeToChangeState()) {
						Attack(player);
					}
				}
				else if (stateManager.currentState != ZombieStateType.Move) {
					Move();
				}
				else if (!isAnimPause) {
					transform.rotation = Quaternion.LookRotation(dir);
					transform.position += dir.normalized * (moveSpeed * Time.deltaTime);
				}
				break;
			case ZombieStateType.Dead:
				// prevState guards the ragdoll so it is applied once, on the first Dead frame.
				if (stateManager.prevState != ZombieStateType.Dead) {
					ApplyRagdoll(BoneType.HumanBone);
					stateManager.prevState = ZombieStateType.Dead;
				}
				if (isDeadByIceExplosion) {
					Despawn();
				}
				else if (isDeadImmediate) {
					EffectManager.instance.PlayEffectExplosionZombie(posEffexplore);
					SoundManager.instance.ZombieExplosivePart(partDead);
					Despawn();
				}
				break;
			}
			animManager.Update();
		}

		/// <summary>
		/// Initialisation spreads over several frames, one step per call.
		/// </summary>
		public override void UpdateInit() {
			switch (initZombieState) {
			case InitState.INIT_STEP_SUB_1:
				misspart = BodyPart.None;
				initZombieState = InitState.INIT_STEP_SUB_2;
				break;
			case InitState.INIT_STEP_SUB_2:
				CacheStateManager();
				// Without a pending start, the zombie waits in INIT_PENDING, which Update skips.
				if (!willStartAction) {
					livingState = LivingState.ZOMBIE_INIT_PENDING;
				}
				initZombieState = InitState.INIT_STEP_SUB_3;
				break;
			case InitState.INIT_STEP_SUB_3:
				ZombieModelManager.instance.ActivateModel(ZOMBIE_TYPE, MeshDetailLevel.Full, this);
				livingState = LivingState.ZOMBIE_INITIALIZED;
				initZombieState = InitState.INIT_END;
				break;
			default:
				base.UpdateInit();
				break;
			}
		}

		protected override ZombieType ZOMBIE_TYPE {
			get {
				return (ZombieType) zombieConfig.zombieType;
			}
		}
	}
}
