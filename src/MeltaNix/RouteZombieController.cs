/*
 * Drives a zombie that walks along a MovementRoute. Initialization runs one step per frame through
 * UpdateInit. StartAction then places the zombie at the start of the route and sets it moving; it
 * reads route, so SetRoute must run first. While in the Move state, routeFactor advances from 0 to
 * 1 and sets position and rotation from the route. On reaching 1, the zombie marks its target
 * reached and tries to attack the player. The Dead state applies the ragdoll once and despawns the
 * zombie for some kinds of death.
 */
namespace MeltaNix {
	using UnityEngine;

	public class RouteZombieController : ZombieBase {
		private MovementRoute route;
		private float routeFactor;
		private bool targetReached;

		public override void CacheStateManager() {
			SetStateManager<ZombieKnockState>();
		}

		/// <summary>
		/// After a body part is lost, the new moveSpeed is forwarded to the state manager so that
		/// movement uses it.
		/// </summary>
		public override void CallOnMissPartChange() {
			base.CallOnMissPartChange();
			if (stateManager != null) {
				stateManager.SetMoveSpeed(moveSpeed);
			}
		}

		public void OnPlayerReached() {
			// If the state manager is locked or a state change is unsafe, nothing happens. Because
			// this runs every frame once the target is reached, a refused attack is tried again on
			// later frames.
			if (!stateManager.IsLock() && IsSafeToChangeState()) {
				Attack(GameController.instance.player.gameObject);
			}
		}

		public void SetRoute(int index) {
			route = RouteManager2.instance.GetRoute(index);
		}

		public override bool StartAction(AppearType appType, Vector3 pos) {
			if (!base.StartAction(appType, pos)) {
				return false;
			}
			// The zombie starts at fraction 0 of the route, whatever pos was passed.
			transform.position = route.GetPositionOnRoute(0f);
			Move();
			SetMoveSpeed(originalSpeed);
			willStartAction = false;
			return true;
		}

		private void Update() {
			// willStartAction is cleared only when StartAction succeeds. A failed start is
			// therefore retried on every frame.
			if (willStartAction) {
				StartAction(zombieAppType, zombieStartPos);
			}
			if (livingState != LivingState.ZOMBIE_NONE && livingState != LivingState.ZOMBIE_INIT_PENDING) {
				// Until initialization finishes, each frame runs one init step and skips all other
				// logic.
				if (!IsInitialized()) {
					UpdateInit();
					return;
				}
				if (isStartedAction) {
					base.Update();
					if (stateManager != null) {
						switch (stateManager.currentState) {
						case ZombieStateType.Idle: {
							if (!targetReached) {
								Move();
							}
							else {
								OnPlayerReached();
							}
							break;
						}
						case ZombieStateType.Move: {
							if (!isAnimPause) {
								// The distance covered is turned into a fraction of the route. For
								// example, moveSpeed 2, a route of length 20 and deltaTime 0.05
								// add 0.005 per frame, so the whole route takes 200 frames, or 10
								// seconds.
								routeFactor += Time.deltaTime * moveSpeed / route.GetLength();
								routeFactor = Mathf.Clamp01(routeFactor);
								transform.position = route.GetPositionOnRoute(routeFactor);
								transform.rotation = route.GetOrientationOnRoute(routeFactor);
								if (routeFactor >= 1f) {
									targetReached = true;
									OnPlayerReached();
								}
							}
							break;
						}
						case ZombieStateType.Dead: {
							// Comparing prevState and then setting it to Dead makes the ragdoll
							// apply only on the first Dead frame. The explosion force is zeroed
							// before that.
							if (stateManager.prevState != ZombieStateType.Dead) {
								if (myRagdollEff != null) {
									myRagdollEff.explosionForce = 0f;
								}
								ApplyRagdoll(BoneType.HumanBone);
								stateManager.prevState = ZombieStateType.Dead;
							}
							// An ice-explosion death despawns with no effect, and an immediate
							// death plays the explosion effect and sound before despawning. Any
							// other death leaves the ragdoll in place.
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
						}
					}

					if (animManager != null) {
						animManager.Update();
					}
				}
			}
		}

		public override void UpdateInit() {
			switch (initZombieState) {
			case InitState.INIT_STEP_BASE_1:
			case InitState.INIT_STEP_BASE_2:
			case InitState.INIT_STEP_BASE_3:
			case InitState.INIT_STEP_BASE_4:
				base.UpdateInit();
				break;

			case InitState.INIT_STEP_SUB_1:
				misspart = BodyPart.None;
				isDeadImmediate = false;
				// Route progress and the reached flag are reset so that a reused zombie walks the
				// route again from the start.
				targetReached = false;
				routeFactor = 0f;
				myRagdollState = RagdollState.All;
				numOfDeadPart = 0;
				initZombieState = InitState.INIT_STEP_SUB_2;
				break;

			case InitState.INIT_STEP_SUB_2:
				SetStateManager<ZombieKnockState>();
				// Update skips zombies in ZOMBIE_INIT_PENDING. Without a pending start, the init
				// steps therefore pause here until livingState changes.
				if (!willStartAction) {
					livingState = LivingState.ZOMBIE_INIT_PENDING;
				}
				initZombieState = InitState.INIT_STEP_SUB_3;
				break;

			case InitState.INIT_STEP_SUB_3:
				// The model activated is the CrawlCeiling type at full detail, the same type that
				// ZOMBIE_TYPE reports.
				ZombieModelManager.instance.ActivateModel(ZombieType.CrawlCeiling, MeshDetailLevel.Full, this);
				livingState = LivingState.ZOMBIE_INITIALIZED;
				initZombieState = InitState.INIT_END;
				break;
			}
		}

		protected override ZombieType ZOMBIE_TYPE {
			get {
				return ZombieType.CrawlCeiling;
			}
		}
	}
}
