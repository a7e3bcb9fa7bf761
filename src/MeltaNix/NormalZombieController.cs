namespace MeltaNix {
	using UnityEngine;

	/// <summary>
	/// A zombie that walks straight at the player (or along its route) and attacks once within
	/// attackDistance; a thrower throws instead whenever it can. Its state manager follows its
	/// record: the toad, a shield carrier, or a standing zombie.
	/// </summary>
	public class NormalZombieController : ZombieBase {
		public float attackDistance = 2f;
		/// <summary>
		/// What a thrower throws (a child of its prefab), or null.
		/// </summary>
		public Zombie thrownObject;
		/// <summary>
		/// The route it walks to the player (a troll's), or null to walk straight.
		/// </summary>
		[HideInInspector]
		public MovementRoute route;
		private float routeFactor;

		/// <summary>
		/// Only with its thrown object at hand, not in flight.
		/// </summary>
		public override bool CanThrow() {
			return thrownObject != null && !thrownObject.gameObject.activeSelf && base.CanThrow();
		}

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
				if (dir.magnitude <= attackDistance || CanThrow()) {
					if (!stateManager.IsLock() && IsSafeToChangeState()) {
						if (CanThrow()) {
							Throw();
						}
						else {
							Attack(player);
						}
					}
				}
				else if (stateManager.currentState != ZombieStateType.Move) {
					Move();
				}
				else if (!isAnimPause && route != null) {
					routeFactor = Mathf.Clamp01(routeFactor + Time.deltaTime * moveSpeed / route.GetLength());
					transform.position = route.GetPositionOnRoute(routeFactor);
					transform.rotation = route.GetOrientationOnRoute(routeFactor);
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
					EffectManager.instance.PlayEffectExplosionZombie(posEffExplode);
					SoundManager.instance.ZombieExplosivePart(partDead);
					Despawn();
				}
				break;
			}
			animManager.Update();
		}

		/// <summary>
		/// The throw's clip event: the thrown object leaves from the head for the player's eyes.
		/// </summary>
		public override void ThrowDone() {
			if (CanThrow()) {
				thrownObject.Create(this, thrownObject.health);
				thrownObject.ZombieThrow(headPart.transform.position, GameController.instance.player.mainCamera.transform.position);
			}
		}

		/// <summary>
		/// Initialisation spreads over several frames, one step per call.
		/// </summary>
		public override void UpdateInit() {
			switch (initZombieState) {
			case InitState.INIT_STEP_SUB_1:
				misspart = BodyPart.None;
				routeFactor = 0f;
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
