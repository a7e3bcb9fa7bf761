/*
 * Tracks a zombie's hit points for each limb and in total, and turns bullet and skill hits into
 * damage, lost limbs, death, rewards and despawning. Animation and behaviour go to a swappable
 * StateManagerBase. A bullet segment is tested by IsBulletHit. BeHit then subtracts HP at once and
 * queues the part, and one or two frames later Update runs BeHitDelay, which drops broken limbs,
 * prepares a ragdoll force and either calls Dead or forwards the hits to the state manager. Init
 * resets values from config, UpdateInit advances staged setup one step per call, and StartAction
 * only starts the zombie once IsInitialized holds. Dead does the first-death bookkeeping, DeadDone
 * or ApplyRagdoll starts the DestroyedMe timer, and Despawn returns the object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MeltaNix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MeltaNix
{
	public abstract class ZombieBase : MonoBehaviour
	{
		/// <summary>
		/// Shared by every zombie: each Init takes the current value as uuid and then advances it,
		/// so ids keep growing across pool reuse.
		/// </summary>
		private static int curZombieId;

		protected abstract ZombieType ZOMBIE_TYPE { get; }

		public abstract void CacheStateManager();

		public int armor { get; set; }
		public int attackSpeed { get; set; }
		public int curBodyHP { get; set; }
		public int curHeadHP { get; set; }
		public int curLArmHP { get; set; }
		public int curLLegHP { get; set; }
		public int curRArmHP { get; set; }
		public int curRLegHP { get; set; }

		public int curTotalHP
		{
			get { return _curTotalHP; }
			set { _curTotalHP = value; }
		}

		public int damage { get; set; }
		public int equipType { get; set; }
		/// <summary>
		/// When false, a death grants no gift and no combo point; the rewarding Dead overload and
		/// BeHitSkill both check it.
		/// </summary>
		protected bool giftDropEnabled = true;
		public string id { get; private set; }
		public bool lighting { get; set; }
		public float moveSpeed { get; set; }
		public string nameZombie { get; set; }
		public float rightAimBoss { get; set; }
		public float speedRegenArmor { get; set; }
		public StateManagerBase stateManager { get; private set; }
		public int totalHP { get; set; }
		/// <summary>
		/// Index of the next listHpShow entry to display. Update shows one entry per frame and
		/// advances it, and UpdateInit step 4 resets both the list and the index.
		/// </summary>
		private int indexShowHPBar;
		public List<HpShowInfo> listHpShow = new List<HpShowInfo>();
		/// <summary>
		/// Frame number on which Update runs BeHitDelay. BeHit sets it and Update compares for
		/// equality, so a batch runs once, on exactly that frame.
		/// </summary>
		private int countFrameCheckDead;
		public int uuid;
		/// <summary>
		/// Total HP at the end of the previous hit batch, or totalHP after setup; Dead compares it
		/// with totalHP to detect a kill from full health.
		/// </summary>
		protected int saveOldHPBulletHit;
		public HeadPart headPart;
		public HeadPart bodyPart;
		public ZombieEquipment zombieEquipment;
		public ZombieSbApEffControl zombieSbApEffControl;
		public bool isDeadByIceExplosion;
		/// <summary>
		/// Count of limbs driven to 0; isDead treats three or more as death.
		/// </summary>
		protected int numOfDeadPart;
		public ZombieRecord zombieConfig;
		[HideInInspector] public Ragdoll myRagdoll;
		protected RagdollEffect myRagdollEff;
		public GameObject[] skinnedMesh;
		/// <summary>
		/// Body parts hit since the last BeHitDelay batch, in hit order. BeHit adds to it without a
		/// null check, so StartAction, which creates or clears it, must run first.
		/// </summary>
		private List<BodyPart> _beHitPart;
		[HideInInspector] public AnimationController animManager;
		public bool isAnimPause;
		private int _curTotalHP;
		/// <summary>
		/// Direction, point and HP bar type of the latest BeHit, handed to BeHitDelay; earlier hits
		/// in the same batch are overwritten and only their parts stay in _beHitPart.
		/// </summary>
		private Vector3 _dir;
		private Vector3 _pointHit;
		protected bool isCalculatedSpeed;

		/// <summary>
		/// Flags that choose which kinds of death get a ragdoll. UpdateInit step 2 sets
		/// DeadByShortGun, DeadNormally and DeadBySkill, and leaves DeadSpecialState off.
		/// </summary>
		protected RagdollState myRagdollState = RagdollState.All;


		private HpShowType _showHpType;
		protected Transform shadow;
		protected Renderer shadowRenderer;
		protected Vector3 shadowPosition;

		protected float TimeUpdateBound = 0.5f;
		protected float TimeUpdateTarget = 0.5f;

		[HideInInspector] public bool isStartedAction;
		public bool isDeadAlready;
		protected bool isDeadImmediate;
		public bool isDespawned;
		[HideInInspector] public bool isDestroying;
		[HideInInspector] public float timeDestroying;
		[HideInInspector] public bool beingSlow;
		[HideInInspector] public bool beingFrozen;
		public FastCollider headCollider;
		public FastCollider[] fastColliders;
		[HideInInspector] public InitState initZombieState;
		public bool willStartAction;
		[HideInInspector] public AppearType zombieAppType;
		[HideInInspector] public Vector3 zombieStartPos;
		protected Vector3 posEffExplode;
		[HideInInspector] protected float originalSpeed;
		protected LivingState livingState;
		protected BodyPart partDead;
		/// <summary>
		/// Bit set of limbs already dropped. BeHitDelay marks both pieces of a limb, and
		/// DropBodyParts reads it to skip limbs already gone.
		/// </summary>
		public BodyPart misspart;
		public event Action OnMissPartChange;
		public event Action OnZombieDestroyed;
		public event Action OnZombieDie;
		public event Action OnZombieInit;

		/// <summary>
		/// Does nothing until a state manager is set; the start position is applied right after the
		/// state begins its appear.
		/// </summary>
		public void Appear(AppearType apType)
		{
			if (stateManager != null)
			{
				stateManager.Appear(apType);
				transform.position = zombieStartPos;
			}
		}

		/// <summary>
		/// Turns the body into a ragdoll at most once per life. It needs ragdolls enabled, a force
		/// effect already prepared by a death path, and no existing ragdoll. It then hides the
		/// shadow, turns off the Animation component and schedules despawn after 4 seconds, plus
		/// the remaining slow-motion time.
		/// </summary>
		protected void ApplyRagdoll(BoneType boneType)
		{
			if (myRagdollState != RagdollState.None)
			{
				if (myRagdollEff != null)
					if (myRagdoll == null)
					{
						if (shadowRenderer != null)
						{
							shadowRenderer.enabled = false;
						}

						myRagdoll = new Ragdoll(this, boneType);
						myRagdoll.CreateRagdoll();
						myRagdoll.ApplyRagdollEffect(myRagdollEff);
						if (animation != null)
						{
							animation.enabled = false;
						}

						timeDestroying = 4f;
						float timeSlow = 0f;
						if (beingSlow)
						{
							// Remaining slow-motion time: timePow 5 and currentTimePow 2 give 3
							// extra seconds. A value outside the open range from 0 to timePow adds
							// nothing.
							var remain = (SingletonMono<BattleManager>.instance.timePow -
							              SingletonMono<BattleManager>.instance.currentTimePow);
							if (remain > 0 && remain < SingletonMono<BattleManager>.instance.timePow)
							{
								timeSlow = remain;
							}
						}

						// Stopping and restarting by name keeps a single despawn timer;
						// StopCoroutine with a string only finds coroutines started with the
						// string overload.
						StopCoroutine("DestroyedMe");
						StartCoroutine("DestroyedMe", timeDestroying + timeSlow);
					}
			}
		}

		public void Attack(GameObject obstacleObject)
		{
			AttackType attType = AttackType.LeftHandDown;
			if (stateManager is ZombieStandState)
			{
				// No arms left, so the zombie attacks with its head.
				if (curLArmHP <= 0 && curRArmHP <= 0)
				{
					attType = AttackType.Head;
				}
				else if (curLArmHP > 0 && curRArmHP > 0)
				{
					// Both arms: a random AttackType value from 1 to 4, since the int overload of
					// Random.Range excludes its upper bound.
					attType = (AttackType) Random.Range(1, 5);
				}
				else
				{
					// One arm: pick 1 or 2, shifted to 3 or 4 when the left arm is the one lost.
					var armAttack = Random.Range(1, 3);
					if (curLArmHP <= 0)
					{
						armAttack += 2;
					}

					attType = (AttackType) armAttack;
				}
			}
			else if (stateManager is ZombieCrawlState)
			{
				// Crawling picks 1 or 2 with both arms, and LeftHandUp when the left arm is gone,
				// also when both are. When only the right arm is gone it keeps the LeftHandDown
				// default.
				if (curLArmHP > 0 && curRArmHP > 0)
				{
					attType = (AttackType) Random.Range(1, 3);
				}
				else if (curLArmHP <= 0)
				{
					attType = AttackType.LeftHandUp;
				}
			}
			else if (stateManager is ZombieRunState)
			{
				attType = (AttackType) Random.Range(1, 3);
			}
			else if (stateManager is ZombieHeadShotState)
			{
				attType = AttackType.Head;
			}
			else if (stateManager is ZombieFallState)
			{
				attType = AttackType.Head;
			}
			else if (stateManager is ZombieDeadState)
			{
				attType = AttackType.Head;
			}

			// stateManager must already be set, because unlike Appear there is no null check here.
			stateManager.Attack(attType);
			SingletonMono<SoundManager>.instance.ZombieAttack(obstacleObject);
		}

		/// <summary>
		/// Called when an attack lands: the player takes this zombie's damage value, and
		/// ZombieType.None is passed as the type.
		/// </summary>
		public virtual void AttackDone()
		{
			if (SingletonMono<GameController>.instance.player != null)
			{
				SingletonMono<GameController>.instance.player.BeHit(damage, ZombieType.None, this);
			}
		}

		/// <summary>
		/// Applies bullet damage to the hit part at once but defers reactions. The part is queued
		/// in _beHitPart and BeHitDelay runs from Update one or two frames later, so several hits
		/// in one frame are handled as one batch. Hits on a zombie that isDead already reports are
		/// ignored.
		/// </summary>
		public virtual void BeHit(int damage, BodyPart beHitPart, Vector3 pointHit, Vector3 dir, bool isCrit)
		{
			if (!isDead())
			{
				bool deadByHead = false;
				HpShowType showHPType = HpShowType.Total;
				switch (beHitPart)
				{
					case BodyPart.Head:
						deadByHead = SubHeadHP(damage, deadByHead);
						showHPType = HpShowType.Total;
						break;
					case BodyPart.BodyUpper:
					case BodyPart.BodyBelow:
						// Any non-head bullet hit resets the consecutive headshot streak that
						// SubHeadHP counts.
						BulletShotRegistry.headShotContinuously = 0;
						// Part HP only drops while positive, but total HP drops on every hit.
						// During a change-state or appear animation the part is held at 1, so it
						// cannot break mid-transition.
						if (curBodyHP > 0)
						{
							curBodyHP -= damage;
							if (curBodyHP <= 0 && isSpecialState())
							{
								curBodyHP = 1;
							}
							else if (curBodyHP <= 0)
							{
								curBodyHP = 0;
							}
						}

						curTotalHP -= damage;
						if (curTotalHP < 0)
						{
							curTotalHP = 0;
						}
						break;
					case BodyPart.LeftArmUpper:
					case BodyPart.LeftArmBelow:
						BulletShotRegistry.headShotContinuously = 0;
						// A limb that reaches 0 counts once toward numOfDeadPart; the > 0 guard
						// keeps a broken limb from counting again. Example: a left arm at 30 hit
						// for 40 becomes 0, and numOfDeadPart goes from 0 to 1.
						if (curLArmHP > 0)
						{
							curLArmHP -= damage;
							if (curLArmHP <= 0)
							{
								if (!isSpecialState())
								{
									curLArmHP = 0;
									numOfDeadPart++;
								}
								else
								{
									curLArmHP = 1;
								}
							}
						}

						curTotalHP -= damage;
						if (curTotalHP < 0)
						{
							curTotalHP = 0;
						}
						break;
					case BodyPart.RightArmUpper:
					case BodyPart.RightArmBelow:
						BulletShotRegistry.headShotContinuously = 0;
						if (curRArmHP > 0)
						{
							curRArmHP -= damage;
							if (curRArmHP <= 0)
							{
								if (!isSpecialState())
								{
									curRArmHP = 0;
									numOfDeadPart++;
								}
								else
								{
									curRArmHP = 1;
								}
							}
						}

						curTotalHP -= damage;
						if (curTotalHP < 0)
						{
							curTotalHP = 0;
						}
						break;
					case BodyPart.LeftLegUpper:
					case BodyPart.LeftLegBelow:
						BulletShotRegistry.headShotContinuously = 0;
						if (curLLegHP > 0)
						{
							curLLegHP -= damage;
							if (curLLegHP <= 0)
							{
								if (!isSpecialState())
								{
									curLLegHP = 0;
									numOfDeadPart++;
								}
								else
								{
									curLLegHP = 1;
								}
							}
						}

						curTotalHP -= damage;
						if (curTotalHP < 0)
						{
							curTotalHP = 0;
						}
						break;
					case BodyPart.RightLegUpper:
					case BodyPart.RightLegBelow:
						BulletShotRegistry.headShotContinuously = 0;
						if (curRLegHP > 0)
						{
							curRLegHP -= damage;
							if (curRLegHP <= 0)
							{
								if (!isSpecialState())
								{
									curRLegHP = 0;
									numOfDeadPart++;
								}
								else
								{
									curRLegHP = 1;
								}
							}
						}

						curTotalHP -= damage;
						if (curTotalHP < 0)
						{
							curTotalHP = 0;
						}
						break;
					case BodyPart.Shield:
						BulletShotRegistry.headShotContinuously = 0;
						// The shield takes this damage instead of the zombie's HP. ShieldEquip is
						// checked again after BeHit, and both outcomes, a null shield or one at 0
						// HP, count toward ShotOffShield unless the player's last action was
						// FireMGL.
						if (zombieEquipment != null && zombieEquipment.ShieldEquip != null)
						{
							zombieEquipment.ShieldEquip.BeHit(damage);
							if (zombieEquipment.ShieldEquip != null)
							{
								listHpShow.Add(new HpShowInfo(
									zombieEquipment.ShieldEquip.curHP /
									(float) zombieEquipment.ShieldEquip.totalHp, HpShowType.Shield));
							}

							showHPType = HpShowType.Shield;
							if (SingletonMono<GameController>.instance.player.lastAct != PlayerAction.FireMGL)
							{
								if (zombieEquipment.ShieldEquip != null)
								{
									if (zombieEquipment.ShieldEquip.curHP <= 0)
									{
										SingletonMono<GameController>.instance.questManager.Counter(
											QuestType.ShotOffShield);
									}
								}
								else
								{
									SingletonMono<GameController>.instance.questManager.Counter(
										QuestType.ShotOffShield);
								}
							}
						}

						break;
					case BodyPart.Hat:
						// zombieEquipment is used here without a null check, so hat hits need
						// equipment. The HP bar shows the hat only while it still exists;
						// otherwise showHPType stays Total.
						zombieEquipment.BeHit(damage, EquipmentType.Hat);
						if (zombieEquipment.HatEquip != null)
						{
							listHpShow.Add(new HpShowInfo(
								zombieEquipment.HatEquip.curHP / (float) zombieEquipment.HatEquip.totalHp,
								HpShowType.Hat));
							showHPType = HpShowType.Hat;
						}

						if (SingletonMono<GameController>.instance.player.lastAct != PlayerAction.FireMGL)
						{
							if (zombieEquipment.HatEquip != null)
							{
								if (zombieEquipment.HatEquip.curHP <= 0)
								{
									SingletonMono<GameController>.instance.questManager.Counter(QuestType.ShotOffHat);
								}
							}
							else
							{
								SingletonMono<GameController>.instance.questManager.Counter(QuestType.ShotOffHat);
							}
						}

						break;
				}

				// The headshot sound plays only when this head hit is what killed the zombie.
				if (deadByHead && isDead())
				{
					SingletonMono<SoundManager>.instance.PlayHeadShotSound();
				}

				_pointHit = pointHit;
				_dir = dir;
				_showHpType = showHPType;
				// Shield and hat hits are not queued, so BeHitDelay only sees body parts.
				switch (beHitPart)
				{
					case BodyPart.Shield:
						break;
					case BodyPart.Hat:
						break;
					default:
						_beHitPart.Add(beHitPart);
						break;
				}

				// The delay before BeHitDelay is two frames while IsRunLastHit reports true,
				// otherwise one frame.
				if (SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.IsRunLastHit())
				{
					countFrameCheckDead = Time.frameCount + 2;
				}
				else
				{
					countFrameCheckDead = Time.frameCount + 1;
				}

				// A frozen zombie dies at once with an ice explosion. isDeadByIceExplosion then
				// makes BeHitDelay skip its own death handling for this batch.
				if (isDead() && beingFrozen)
				{
					isDeadByIceExplosion = true;
					if (zombieSbApEffControl != null)
					{
						zombieSbApEffControl.DeActiveEffect();
					}

					Singleton<EffectSpawner>.instance.PlayEffectIceExplosionZombie(transform.position);
					Dead(_beHitPart[_beHitPart.Count - 1], SkillType.None, HitStrength.Normal);
				}
			}
		}

		/// <summary>
		/// Handles one batch of queued hits. It drops newly broken parts, then either kills the
		/// zombie with a ragdoll force that matches how it died, or forwards each part to the state
		/// manager for hit reactions. It ends by storing curTotalHP in saveOldHPBulletHit, after
		/// any Dead call.
		/// </summary>
		public virtual void BeHitDelay(Vector3 pointHit, ref Vector3 dir, HpShowType showHpType,
			List<BodyPart> beHitPart)
		{
			// A part shot off drops once: misspart gets both bits of its limb (Head alone), e.g.
			// LeftArmUpper (8) or LeftArmBelow (16) marks 24.
			foreach (var part in beHitPart)
			{
				if (isExploded(part) && (misspart & part) == BodyPart.None)
				{
					var bits = (int) part;
					misspart |= (BodyPart) (bits == 1 ? 1 : (bits & 0x2AA) != 0 ? bits * 3 : bits / 2 * 3);
					DropBodyParts(part, dir);
					// Listeners hear about each newly dropped limb separately.
					CallOnMissPartChange();
				}
			}

			if (isDead())
			{
				if (!isDeadByIceExplosion)
				{
					if (zombieSbApEffControl != null)
					{
						zombieSbApEffControl.DeActiveEffect();
					}

					// The distance from player to zombie limits the DeadByShortGun ragdoll to the
					// gun's ragdollDistance.
					var dis = Vector3.Distance(SingletonMono<GameController>.instance.player.transform.position,
						transform.position);
					// When DeadSpecialState is enabled, a death during a change-state or appear
					// animation gets a zero-force effect, so the body just collapses.
					if ((myRagdollState & RagdollState.DeadSpecialState) != 0 && isSpecialState())
					{
						if (myRagdollEff != null)
						{
							myRagdollEff = null;
						}

						myRagdollEff = new RagdollEffect();
						myRagdollEff.SetForceEffect(Vector3.zero, pointHit);
					}
					else if ((myRagdollState & RagdollState.DeadByShortGun) != 0 &&
					         SingletonMono<GameController>.instance.player.gun.gunConfig.gunType == 2 &&
					         dis <= SingletonMono<GameController>.instance.player.gun.gunConfig.ragdollDistance)
					{
						if (myRagdollEff != null)
						{
							myRagdollEff = null;
						}

						// With gunType 2 within range, the force is ragdollForce along the shot,
						// divided by 100 under slow motion: 500 becomes 5.
						myRagdollEff = new RagdollEffect();
						if (beingSlow)
						{
							var effDir = dir.normalized * SingletonMono<GameController>.instance.player.gun.gunConfig.ragdollForce;
							myRagdollEff.SetForceEffect(effDir / 100f, pointHit);
						}
						else
						{
							var effDir = dir.normalized * SingletonMono<GameController>.instance.player.gun.gunConfig.ragdollForce;
							myRagdollEff.SetForceEffect(effDir / 1f, pointHit);
						}
					}
					else if ((myRagdollState & RagdollState.DeadNormally) != 0)
					{
						if (myRagdollEff != null)
						{
							myRagdollEff = null;
						}

						// The default death force is 3000 along the shot direction, or 30 while
						// slowed.
						myRagdollEff = new RagdollEffect();
						if (beingSlow)
						{
							myRagdollEff.SetForceEffect(dir.normalized * 30f, pointHit);
						}
						else
						{
							myRagdollEff.SetForceEffect(dir.normalized * 3000f, pointHit);
						}
					}

					// A final empty HP bar is queued only on the first death, and only for
					// Total-type hits.
					if (!isDeadAlready && showHpType == HpShowType.Total)
					{
						listHpShow.Add(new HpShowInfo(0, HpShowType.Total));
					}

					// This uses the most recent body part hit as the cause of death; with only
					// shields or hats hit (a skill killed the zombie) the list is empty.
					Dead(beHitPart.Count > 0 ? beHitPart[beHitPart.Count - 1] : BodyPart.None, SkillType.None, HitStrength.Normal);
					beHitPart.Clear();
				}
			}
			else
			{
				if (!beingFrozen)
				{
					// Not frozen: every queued part goes to the state manager, together with
					// whether it broke, so it can play a hit or limb-loss reaction.
					for (var i = 0; i < beHitPart.Count; ++i)
					{
						stateManager.BeHit(beHitPart[i], SkillType.None, isExploded(beHitPart[i]));
					}

					beHitPart.Clear();
				}
				else
				{
					// Frozen: reactions wait until a standing zombie loses a leg piece, and then
					// all queued parts are forwarded and the freeze effect is removed. Otherwise
					// the list is kept, and those parts reach a later batch.
					var hasIceCashInLeg = false;
					for (var i = 0; i < beHitPart.Count; ++i)
					{
						if (stateManager is ZombieStandState)
						{
							if (beHitPart[i] == BodyPart.LeftLegUpper ||
							    beHitPart[i] == BodyPart.LeftLegBelow ||
							    beHitPart[i] == BodyPart.RightLegUpper ||
							    beHitPart[i] == BodyPart.RightLegBelow)
							{
								if (isExploded(beHitPart[i]))
								{
									hasIceCashInLeg = true;
								}
							}
						}
					}

					if (hasIceCashInLeg)
					{
						if (zombieSbApEffControl != null)
						{
							zombieSbApEffControl.DeActiveEffect();
						}

						for (var i = 0; i < beHitPart.Count; ++i)
						{
							stateManager.BeHit(beHitPart[i], SkillType.None, isExploded(beHitPart[i]));
						}

						beHitPart.Clear();
					}
				}

				// Example: 60 of 200 HP queues a bar at 0.3.
				if (showHpType == HpShowType.Total)
				{
					listHpShow.Add(new HpShowInfo(curTotalHP / (float) totalHP, HpShowType.Total));
				}
			}

			saveOldHPBulletHit = curTotalHP;
		}

		/// <summary>
		/// Area damage from a skill. The same amount hits the head, the body, each unbroken limb
		/// and the total, with head and body clamped at 0 and no special-state floor. Shock-wave
		/// hits display the wave's own damage; FireMiniGrenade replaces the damage with a fresh
		/// roll from the player's gun, including crit.
		/// </summary>
		public virtual void BeHitSkill(BodyPart part, SkillType skill, int damage, Vector3 pointHit, Vector3 dir,
			SkillWeaponType _Skill_Type, bool isRagdoll, ShockWave shockWave)
		{
			if (shockWave != null)
			{
				SingletonMono<MainUIManager>.instance.ShowDamage(shockWave.damage, shockWave.isCrit,
					headPart.transform.position);
			}
			else
			{
				var isCrit = false;
				if (_Skill_Type == SkillWeaponType.FireMiniGrenade)
				{
					damage = SingletonMono<GameController>.instance.player.gun.GetDamage(out isCrit);
				}

				SingletonMono<MainUIManager>.instance.ShowDamage(damage, isCrit, headPart.transform.position);
			}

			curHeadHP -= damage;
			if (curHeadHP < 0)
			{
				curHeadHP = 0;
			}

			curBodyHP -= damage;
			if (curBodyHP < 0)
			{
				curBodyHP = 0;
			}

			if (curLArmHP > 0)
			{
				curLArmHP -= damage;
				if (curLArmHP <= 0)
				{
					curLArmHP = 0;
					numOfDeadPart++;
				}
			}

			if (curRArmHP > 0)
			{
				curRArmHP -= damage;
				if (curRArmHP <= 0)
				{
					curRArmHP = 0;
					numOfDeadPart++;
				}
			}

			if (curLLegHP > 0)
			{
				curLLegHP -= damage;
				if (curLLegHP <= 0)
				{
					curLLegHP = 0;
					numOfDeadPart++;
				}
			}

			if (curRLegHP > 0)
			{
				curRLegHP -= damage;
				if (curRLegHP <= 0)
				{
					curRLegHP = 0;
					numOfDeadPart++;
				}
			}

			curTotalHP -= damage;
			if (curTotalHP < 0)
			{
				curTotalHP = 0;
			}

			if (isDead())
			{
				if (zombieSbApEffControl != null)
				{
					zombieSbApEffControl.DeActiveEffect();
				}

				if ((myRagdollState & RagdollState.DeadSpecialState) != 0 && isSpecialState())
				{
					if (myRagdollEff != null)
					{
						myRagdollEff = null;
					}

					myRagdollEff = new RagdollEffect();
					myRagdollEff.SetForceEffect(Vector3.zero, pointHit);
				}
				else if ((myRagdollState & RagdollState.DeadBySkill) != 0)
				{
					// A skill ragdoll needs the caller's isRagdoll or a knock, headshot or explode
					// state. It mixes a push along dir (1500, or 15 when slowed) with
					// SetMixEffect's fixed 8000 and 100 values at the hit point.
					if (isRagdoll || stateManager is ZombieKnockState || stateManager is ZombieHeadShotState || stateManager is ZombieExplodeState)
					{
						if (myRagdollEff != null)
						{
							myRagdollEff = null;
						}

						myRagdollEff = new RagdollEffect();
						if (beingSlow)
						{
							myRagdollEff.SetMixEffect(dir.normalized * 15f, pointHit, 8000f, pointHit, 100);
						}
						else
						{
							myRagdollEff.SetMixEffect(dir.normalized * 1500f, pointHit, 8000f, pointHit, 100);
						}
					}
				}

				// A second hit on a zombie that is already dying grants nothing again.
				var firstDeath = !isDeadAlready;
				if (firstDeath)
				{
					listHpShow.Add(new HpShowInfo(0, HpShowType.Total));
				}

				// Without a ragdoll, death plays on a random single-bit part from 1 << 1 to 1 <<
				// 10, since Random.Range(1, 11) yields 1 to 10.
				if (!isRagdoll)
				{
					var rd = Random.Range(1, 11);
					Dead((BodyPart) (1 << rd), SkillType.None, HitStrength.Normal, _Skill_Type);
				}
				else
				{
					Dead(BodyPart.None, skill, HitStrength.Normal, _Skill_Type);
				}

				// The four-argument Dead grants nothing, so the gift and combo point are granted
				// here, once.
				if (firstDeath && giftDropEnabled)
				{
					var gift = Singleton<ConfigManager>.instance.configGiftReward.GetRandomZombieGiftReward(zombieConfig.giftPercent);
					if (gift != null)
					{
						SingletonMono<MainUIManager>.instance.giftController.gift.CreateGift(gift, transform.position);
					}

					SingletonMono<MainUIManager>.instance.comboController.combo.PlusCombo();
				}

				if (firstDeath && shockWave != null)
				{
					shockWave.AddKill();
				}
			}
			else
			{
				if (!beingFrozen)
				{
					// A still-alive zombie hit by a grenade reacts on a random part; other skills
					// use the given part. Frozen zombies get no reaction but still get the HP bar.
					if (_Skill_Type == SkillWeaponType.FireMiniGrenade)
					{
						var rd = Random.Range(1, 11);
						stateManager.BeHit((BodyPart) (1 << rd), SkillType.None, false);
					}
					else
					{
						stateManager.BeHit(part, skill, false);
					}
				}

				listHpShow.Add(new HpShowInfo(curTotalHP / (float) totalHP, HpShowType.Total));
			}
		}

		/// <summary>
		/// Always passes LeftHandDown as the attack type.
		/// </summary>
		public void Buff()
		{
			AttackType attType = AttackType.LeftHandDown;
			if (stateManager != null)
			{
				stateManager.Buff(attType);
			}
		}

		public virtual void CallOnMissPartChange()
		{
			if (OnMissPartChange != null)
			{
				OnMissPartChange();
			}
		}

		/// <summary>
		/// True only while all four limbs are intact.
		/// </summary>
		public bool CanBuff()
		{
			return curLArmHP > 0 && curRArmHP > 0 && curLLegHP > 0 && curRLegHP > 0;
		}

		/// <summary>
		/// Needs all four limbs and the player within distance 10, as judged by Approx.
		/// </summary>
		public virtual bool CanThrow()
		{
			float distance = 10;
			return curLArmHP > 0 && curRArmHP > 0 && curLLegHP > 0 && curRLegHP > 0 &&
			       FendaRel.VectorExtensions.Approx(transform.position,
				       SingletonMono<GameController>.instance.player.gameObject.transform.position, distance);
		}

		public virtual void ChangeStateDone(float timeLength)
		{
		}

		public void ChangeStateManager<T>() where T : StateManagerBase, new()
		{
			SetStateManager<T>();
		}

		/// <summary>
		/// Tests colliders in fastColliders order and stops at the first hit, so one segment
		/// records at most one body hit and raises localPenetrate by one. A positive radius uses a
		/// cylinder test around the segment; zero or less uses an exact segment test.
		/// </summary>
		public bool CheckBodyShot(
			Vector3 fromPoint, Vector3 toPoint,
			float radius,
			ref List<BulletHit> bulletHits,
			bool isArmorPiercing,
			ref int localPenetrate)
		{
			bool result = false;
			float distance = 0;
			foreach (var fastCollider in fastColliders)
			{
				if (fastCollider != null)
				{
					Vector3 pointHit = Vector3.zero;
					if (radius > 0)
					{
						Vector3 onAxis;
						result = fastCollider.IsCylindricalIntersect(
						fromPoint, toPoint, radius, out onAxis, out pointHit);
					}
					else
					{
						result = fastCollider.IsLineSegmentIntersect(
						fromPoint, toPoint, out pointHit);
					}
				

					if (result)
					{
					
						distance = Vector3.Distance(fromPoint, pointHit);
						EffectPaths.AddBulletHit(new BulletHit()
						{
							hitObject = fastCollider.transform,
							hitPosition = pointHit,
							distance = distance
						}, ref bulletHits);
						localPenetrate++;
						return true;
					}
				}
			}

			return result;
		}


		/// <summary>
		/// On a head hit with a hat present, the hat collider is recorded first and then the head,
		/// both at the same point and distance, so localPenetrate rises by two. headCollider must
		/// be set, because there is no null check.
		/// </summary>
		public bool CheckHeadShot(
			Vector3 fromPoint, Vector3 toPoint,
			float radius,
			ref List<BulletHit> bulletHits,
			bool isArmorPiercing,
			ref int localPenetrate)
		{
			bool result = false;
			Vector3 pointHit = Vector3.zero;
			Vector3 onAxis;
			if (radius > 0)
			{
				result = headCollider.IsCylindricalIntersect(
					fromPoint, toPoint, radius, out onAxis, out pointHit);
			}
			else
			{
				result = headCollider.IsLineSegmentIntersect(
										fromPoint, toPoint, out pointHit);
			}
			
			
			float distance = Vector3.Distance(fromPoint, pointHit);
			if (result)
			{
				if (zombieEquipment != null && zombieEquipment.hasHat)
				{
					HatCollider headEquipmentObj = zombieEquipment.HatEquip.GetComponent<HatCollider>();
					EffectPaths.AddBulletHit(new BulletHit()
					{
						hitObject = headEquipmentObj.rigidCollider.transform,
						hitPosition = pointHit,
						distance = distance
					}, ref bulletHits);
					localPenetrate++;
				}
				
				EffectPaths.AddBulletHit(new BulletHit()
				{
					hitObject = headCollider.transform,
					hitPosition = pointHit,
					distance = distance
				}, ref bulletHits);
				localPenetrate++;
			}

			return result;
		}

		/// <summary>
		/// Entry point for deaths that give rewards: grants a random gift using
		/// zombieConfig.giftPercent and a combo point, then does the shared death work with
		/// SkillWeaponType.None. Calls after the first death do nothing.
		/// </summary>
		public virtual void Dead(BodyPart part, SkillType skill, HitStrength strength)
		{
			if (!isDeadAlready)
			{
				if (giftDropEnabled)
				{
					var gift = Singleton<ConfigManager>.instance.configGiftReward.GetRandomZombieGiftReward(zombieConfig.giftPercent);
					if (gift != null)
					{
						SingletonMono<MainUIManager>.instance.giftController.gift.CreateGift(gift, transform.position);
					}

					SingletonMono<MainUIManager>.instance.comboController.combo.PlusCombo();
				}

				Dead(part, skill, strength, SkillWeaponType.None);
			}
		}

		/// <summary>
		/// Shared death bookkeeping, run only on the first call. It turns off the collider, marks
		/// the zombie as dying, reports to BattleManager, raises OnZombieDie, removes equipment,
		/// tells the state manager and updates kill counters. isDeadAlready is set before the event
		/// fires, so a handler that calls Dead again is ignored.
		/// </summary>
		public void Dead(BodyPart part, SkillType skill, HitStrength strength, SkillWeaponType skillType)
		{
			if (!isDeadAlready)
			{
				collider.enabled = false;
				livingState = LivingState.ZOMBIE_DYING;
				SingletonMono<BattleManager>.instance.ReallyDead(this);
				isDeadAlready = true;
				if (OnZombieDie != null)
				{
					OnZombieDie();
				}

				if (zombieEquipment != null && zombieEquipment.hasShield)
				{
					zombieEquipment.Remove(EquipmentType.Shield);
				}
				if (zombieEquipment != null && zombieEquipment.hasHat)
				{
					zombieEquipment.Remove(EquipmentType.Hat);
				}
				if (stateManager != null)
				{
					stateManager.Dead(part, skill, strength);
				}

				SingletonMono<SoundManager>.instance.ZombieDead(!isCrawl(), part);
				// Kills by shot and kills by skill are counted separately, and every kill counts
				// toward the per-reload tally.
				if (skillType == SkillWeaponType.None)
				{
					SingletonMono<BattleManager>.instance.CountZBDeadAtOneShot += 1;
				}
				else
				{
					SingletonMono<BattleManager>.instance.CountZBDeadAtOneSkill += 1;
				}

				SingletonMono<BattleManager>.instance.CountZBDeadAtOneReload += 1;
				// deadByShotBody is raised and then lowered again for Head, so it ends up counting
				// only non-head deaths.
				SingletonMono<BattleManager>.instance.deadByShotBody += 1;
				if (part == BodyPart.Head)
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillingZombie_Type_Head, zombieConfig.zombieType);
					SingletonMono<BattleManager>.instance.deadByShotBody -= 1;
				}

				BulletShotRegistry.zombieKilled += 1;
				SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillZombies);
				SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillingZombie_Type,
					zombieConfig.zombieType);
				if (SingletonMono<GameController>.instance.player.IsPow())
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillZombieInRageMode,
						zombieConfig.zombieType);
				}

				SingletonMono<GameController>.instance.questManager.Counter(QuestType.BossKiller,
					zombieConfig.zombieType);
				// && binds tighter than ||, so this reads: no skill, a FireMiniGrenade, or Fire
				// with no weapon type.
				if (skill == SkillType.None || skillType == SkillWeaponType.FireMiniGrenade ||
				    skill == SkillType.Fire && skillType == SkillWeaponType.None)
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillingFree_ByGun,
						SingletonMono<GameController>.instance.player.gun.gunID);
					// BeHitDelay updates saveOldHPBulletHit only after calling Dead, so here it
					// still holds the HP from before this batch. Equal to totalHP means the zombie
					// died from full health in one batch.
					if (saveOldHPBulletHit == totalHP)
					{
						SingletonMono<GameController>.instance.questManager.Counter(QuestType.OneShotKillZBCount);
					}
				}

				if (skillType == SkillWeaponType.Fire)
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillingFree_Boss_Grenades,
						zombieConfig.zombieType);
				}

				if (SingletonMono<BattleManager>.instance.isPlayerLowHP)
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.KillZB_LowHP,
						zombieConfig.zombieType);
				}

				SingletonMono<GameController>.instance.achievementManager.Counter(AchievementType.KillZombie);
				// The series achievement only counts kills of the zombie type named in its
				// IdObject.
				var achievement = AchievementManager.GetCurrAchievementByType(AchievementType.KillZBSeriesZBType);
				if (achievement != null)
				{
					if (achievement.IdObject == zombieConfig.zombieType)
					{
						SingletonMono<GameController>.instance.achievementManager.Counter(AchievementType.KillZBSeriesZBType);
					}
				}
			}

			// Runs on every call, including repeat calls after death.
			SingletonMono<GameController>.instance.zombilePool.CacheActiveColliders();
		}

		/// <summary>
		/// Called with the death animation's length. Only while dying, it schedules despawn after
		/// that length plus 0.8 seconds, or plus the remaining slow-motion time when slowed.
		/// </summary>
		public virtual void DeadDone(float timeLength)
		{
			if (livingState == LivingState.ZOMBIE_DYING)
			{
				timeDestroying = timeLength;
				float timeSlow = 0.8f;
				if (beingSlow)
				{
					var remain = (SingletonMono<BattleManager>.instance.timePow - SingletonMono<BattleManager>.instance.currentTimePow);
					if (remain > 0 && remain < SingletonMono<BattleManager>.instance.timePow)
					{
						timeSlow = remain;
					}
				}

				StartCoroutine("DestroyedMe", timeLength + timeSlow);
			}
		}

		/// <summary>
		/// Marks the zombie dying and stores the explosion position and part, without going through
		/// Dead, so isDeadAlready, the events and the kill counters are left unchanged.
		/// </summary>
		internal void DeadImmediate(Vector3 explosionPos, BodyPart part)
		{
			livingState = LivingState.ZOMBIE_DYING;
			isDeadImmediate = true;
			posEffExplode = explosionPos;
			partDead = part;
			if (zombieSbApEffControl != null)
			{
				zombieSbApEffControl.DeActiveEffect();
			}
			SingletonMono<BattleManager>.instance.ReallyDead(this);
		}

		/// <summary>
		/// Runs once per life. It moves the zombie to ZOMBIE_HIDDEN_PLACE, raises
		/// OnZombieDestroyed, notifies BattleManager, deactivates and forgets its meshes, removes
		/// the LODGroup and any ragdoll, and returns the object to the pool. isDespawned keeps
		/// isDead true until Init clears it.
		/// </summary>
		public virtual void Despawn()
		{
			if (!isDespawned)
			{
				collider.enabled = false;
				if (shadowRenderer != null)
				{
					shadowRenderer.enabled = false;
				}

				transform.position = BattleManager.ZOMBIE_HIDDEN_PLACE;
				if (OnZombieDestroyed != null)
				{
					OnZombieDestroyed();
				}

				SingletonMono<BattleManager>.instance.ZombieDestroyed(this);
				if (skinnedMesh != null)
				{
					foreach (var s in skinnedMesh)
					{
						s.SetActive(false);
					}
				}
				{
					var lodGroup = gameObject.GetComponent<LODGroup>();
					if (lodGroup != null)
					{
						Destroy(lodGroup);
					}

					skinnedMesh = null;
					RemoveRagdoll();
					SingletonMono<GameController>.instance.zombilePool.DeSpawnZombie(gameObject.transform);
					isDespawned = true;
					livingState = LivingState.ZOMBIE_DESPAWNED;
				}
			}
		}

		/// <summary>
		/// isDestroying stays true for the whole wait, which lets SetSlowMotion restart the timer.
		/// </summary>
		protected IEnumerator DestroyedMe(float waitingTime)
		{
			isDestroying = true;
			yield return new WaitForSeconds(waitingTime);
			Despawn();
			isDestroying = false;
		}

		/// <summary>
		/// Spawns loose limb models and throws them along the shot direction. Only Machinist,
		/// Policeman and Homeless have drop models here; other types spawn nothing but still
		/// refresh the collider cache.
		/// </summary>
		public virtual void DropBodyParts(BodyPart part, Vector3 dir)
		{
			var gun = SingletonMono<GameController>.instance.GetCurEquipedGun(DefaultValues.Default_SlotEqui1);
			float dametaken = gun.dame_taken;
			Vector3 position = SingletonMono<GameController>.instance.player.transform.position;
			Vector3 zombiePosition = transform.position;
			float endurance = zombieConfig.endurance;
			dir.Normalize();
			// The launch speed of a dropped limb grows with gun damage and falls with distance and
			// endurance, then is compressed by a log. For damage 100, distance 10 and endurance 1,
			// the ratio is 10, and log10(1000)*10 gives a speed of 30.
			float speed = dametaken / Vector3.Distance(position, zombiePosition) / endurance;
			speed = Mathf.Log10(speed * 100f) * 10f;
			Vector3 vel = new Vector3(dir.x * speed, dir.y * speed, dir.z * speed);
			var zombieType = (ZombieType) zombieConfig.zombieType;
			GameObject partObj = null;
			switch (zombieType)
			{
				case ZombieType.Machinist:
				case ZombieType.Policeman:
				case ZombieType.Homeless:
					// A torso hit scatters every piece still attached, the head and all four
					// limbs, each checked against misspart.
					if (part == BodyPart.BodyBelow || part == BodyPart.BodyUpper)
					{
						if ((misspart & BodyPart.LeftArmBelow) != BodyPart.LeftArmBelow && (misspart & BodyPart.LeftArmUpper) != BodyPart.LeftArmUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.HandL, this, out partObj);
							RigidbodyDropPart(partObj, vel);
						}

						if ((misspart & BodyPart.RightArmBelow) != BodyPart.RightArmBelow && (misspart & BodyPart.RightArmUpper) != BodyPart.RightArmUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.HandR, this, out partObj);
							RigidbodyDropPart(partObj, vel);
						}

						if ((misspart & BodyPart.Head) != BodyPart.Head)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.Head, this, out partObj);
							RigidbodyDropPart(partObj, vel);
						}

						if ((misspart & BodyPart.LeftLegBelow) != BodyPart.LeftLegBelow && (misspart & BodyPart.LeftLegUpper) != BodyPart.LeftLegUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.LegL, this, out partObj);
							RigidbodyDropPart(partObj, vel);
						}

						if ((misspart & BodyPart.RightLegBelow) != BodyPart.RightLegBelow && (misspart & BodyPart.RightLegUpper) != BodyPart.RightLegUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.LegR, this, out partObj);
							RigidbodyDropPart(partObj, vel);
						}
					}
					else
					{
						// Any other part spawns the single matching model. An unmatched part
						// leaves partObj null, which RigidbodyDropPart ignores.
						if (part == BodyPart.LeftArmBelow || part == BodyPart.LeftArmUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.HandL, this, out partObj);
						}
						else if (part == BodyPart.RightArmBelow || part == BodyPart.RightArmUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.HandR, this, out partObj);
						}
						else if (part == BodyPart.Head)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.Head, this, out partObj);
						}
						else if (part == BodyPart.LeftLegBelow || part == BodyPart.LeftLegUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.LegL, this, out partObj);
						}
						else if (part == BodyPart.RightLegBelow || part == BodyPart.RightLegUpper)
						{
							Singleton<ZombieModelLoader>.instance.LoadModel(zombieType, ZombiePartSlot.LegR, this, out partObj);
						}

						RigidbodyDropPart(partObj, vel);
					}

					break;
			}

			SingletonMono<GameController>.instance.zombilePool.CacheActiveColliders();
		}

		/// <summary>
		/// While a ragdoll exists and the zombie is slowed or frozen, BalanceGravity(0.01f) is
		/// applied on each physics step.
		/// </summary>
		public void FixedUpdate()
		{
			if (myRagdollState != RagdollState.None)
			{
				if (myRagdoll != null)
				{
					if (beingSlow || beingFrozen)
					{
						myRagdoll.BalanceGravity(0.01f);
					}
				}
			}
		}

		/// <summary>
		/// Freeze and slow share the animation speed. Freezing sets 0.01 only if the zombie is not
		/// already slowed, and UnfreezeZombie and ResumeSlowMotion restore 1 only when the other
		/// effect is off, so normal speed returns when the last effect ends.
		/// </summary>
		public virtual void FreezeZombie()
		{
			if (!beingSlow)
			{
				SetAnimationSpeed(0.01f);
			}

			beingFrozen = true;
		}

		/// <summary>
		/// Uses the first LodLevel, in enum order, whose full-detail child exists, is supported and
		/// has a MeshPartGenerator; returns null if there is none.
		/// </summary>
		public Transform GenerateMissingMesh(int index)
		{
			foreach (LodLevel i in Enum.GetValues(typeof(LodLevel)))
			{
				var meshName = Singleton<ZombieMeshConfig>.instance.GetMeshName(ZOMBIE_TYPE, i, MeshDetailLevel.Full);
				var smesh = transform.FindChild(meshName);
				if (smesh != null && Singleton<ZombieMeshConfig>.instance.SupportLOD(ZOMBIE_TYPE, i))
				{
					var partGenerator = smesh.GetComponent<MeshPartGenerator>();
					if (partGenerator != null)
					{
						return partGenerator.GenerateMissingMesh(index);
					}
				}
			}

			return null;
		}

		public void Idle()
		{
			if (stateManager != null)
			{
				stateManager.Idle();
			}
		}

		/// <summary>
		/// Resets a pooled zombie for a new life from the config record for zombieid. Each HP value
		/// is the config value times biasHealth, truncated to int, and a result of 0 or less
		/// becomes int.MaxValue, which makes that pool practically unbreakable. Example: totalHP
		/// 120 with bias 1.5 gives 180, and headHP 0 gives int.MaxValue. The collider stays off,
		/// and initZombieState starts at INIT_STEP_BASE_1 for UpdateInit.
		/// </summary>
		public virtual void Init(int zombieid, float biasHealth)
		{
			fastColliders = GetComponentsInChildren<FastCollider>();
			livingState = LivingState.ZOMBIE_DESPAWNED;
			if (zombieSbApEffControl == null)
			{
				zombieSbApEffControl = GetComponent<ZombieSbApEffControl>();
			}

			if (shadow == null)
			{
				InitShadow();
			}

			livingState = LivingState.ZOMBIE_INITIALIZING;
			uuid = curZombieId++;
			isStartedAction = false;
			willStartAction = false;
			isDeadAlready = false;
			isDespawned = false;
			isDestroying = false;
			zombieConfig = Singleton<ConfigManager>.instance.configZombie.GetZombieRecord(zombieid);
			isCalculatedSpeed = false;
			totalHP = (int)(zombieConfig.totalHP * biasHealth);
			if (totalHP <= 0)
			{
				totalHP = int.MaxValue;
			}
			curTotalHP = totalHP;
			curHeadHP = (int)(zombieConfig.headHP * biasHealth);
			if (curHeadHP <= 0)
			{
				curHeadHP = int.MaxValue;
			}
			curBodyHP = (int)(zombieConfig.bodyHP * biasHealth);
			if (curBodyHP <= 0)
			{
				curBodyHP = int.MaxValue;
			}
			curLArmHP = (int)(zombieConfig.lArmHP * biasHealth);
			if (curLArmHP <= 0)
			{
				curLArmHP = int.MaxValue;
			}
			curRArmHP = (int)(zombieConfig.rArmHP * biasHealth);
			if (curRArmHP <= 0)
			{
				curRArmHP = int.MaxValue;
			}
			curLLegHP = (int)(zombieConfig.lLegHP * biasHealth);
			if (curLLegHP <= 0)
			{
				curLLegHP = int.MaxValue;
			}
			curRLegHP = (int)(zombieConfig.rLegHP * biasHealth);
			if (curRLegHP <= 0)
			{
				curRLegHP = int.MaxValue;
			}

			numOfDeadPart = 0;
			damage = zombieConfig.damage;
			attackSpeed = zombieConfig.attackSpeed;
			armor = zombieConfig.armor;
			speedRegenArmor = zombieConfig.speedRegenArmor;
			rightAimBoss = zombieConfig.rightAimBoss;
			// moveSpeed starts at 0, and SetMoveSpeed ignores calls until IsInitialized holds.
			moveSpeed = 0;
			beingSlow = false;
			isDeadByIceExplosion = false;
			isDeadImmediate = false;
			collider.enabled = false;
			initZombieState = InitState.INIT_STEP_BASE_1;
			if (totalHP == 0)
			{
				Debug.LogError("curTotalHP CMNR !!! " + curTotalHP + " : " + biasHealth);
			}

			if (curHeadHP == 0)
			{
				Debug.LogError("curHeadHP CMNR !!! " + curHeadHP + " : " + biasHealth);
			}

			if (curBodyHP == 0)
			{
				Debug.LogError("curBodyHP CMNR !!! " + curBodyHP + " : " + biasHealth);
			}

			if (curLArmHP == 0)
			{
				Debug.LogError("curLArmHP CMNR !!! " + curLArmHP + " : " + biasHealth);
			}

			if (curRArmHP == 0)
			{
				Debug.LogError("curRArmHP CMNR !!! " + curRArmHP + " : " + biasHealth);
			}

			if (curLLegHP == 0)
			{
				Debug.LogError("curLLegHP CMNR !!! " + curLLegHP + " : " + biasHealth);
			}

			if (curRLegHP == 0)
			{
				Debug.LogError("curRLegHP CMNR !!! " + curRLegHP + " : " + biasHealth);
			}

			if (isDead())
			{
				Debug.LogError("Config zombie chet CMNR !!!");
			}
		}

		/// <summary>
		/// For each LodLevel's full-detail child, unsupported levels are destroyed at once.
		/// Supported ones build their parts through MeshPartGenerator, or else are hidden, after
		/// switching to the Mobile/Diffuse shader on low-performance devices.
		/// </summary>
		public void InitMeshes()
		{
			foreach (LodLevel i in Enum.GetValues(typeof(LodLevel)))
			{
				var meshName = Singleton<ZombieMeshConfig>.instance.GetMeshName(ZOMBIE_TYPE, i, MeshDetailLevel.Full);
				var smesh = transform.FindChild(meshName);
				if (smesh != null)
				{
					if (Singleton<ZombieMeshConfig>.instance.SupportLOD(ZOMBIE_TYPE, i))
					{
						var partGenerator = smesh.GetComponent<MeshPartGenerator>();
						if (partGenerator != null)
						{
							partGenerator.GenerateMeshes();
						}
						else
						{
							if (DevicePerformance.instance.performanceLevel == DevicePerformance.PerformanceLevel.Low)
							{
								smesh.GetComponent<SkinnedMeshRenderer>().material.shader = Shader.Find("Mobile/Diffuse");
							}

							smesh.gameObject.SetActive(false);
						}
					}
					else
					{
						DestroyImmediate(smesh.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Caches the "Shadow" child, its renderer and its local position with height fixed at
		/// 0.013; Update keeps that height every frame.
		/// </summary>
		private void InitShadow()
		{
			shadow = transform.FindChild("Shadow");
			if (shadow != null)
			{
				shadowRenderer = shadow.GetComponent<Renderer>();
				shadowPosition = new Vector3(shadow.localPosition.x, 0.013f, shadow.localPosition.z);
			}
		}

		/// <summary>
		/// True when a ray from the player's camera toward the head hits anything in layer mask
		/// 16384 before reaching the head.
		/// </summary>
		public bool isBehindWall()
		{
			var origin = SingletonMono<GameController>.instance.player.mainCamera.transform.position;
			var toHead = headCollider.transform.position - origin;
			return Physics.Raycast(origin, toHead, toHead.magnitude, 16384);
		}

		/// <summary>
		/// Tests one bullet segment against shield, head and body, appends each hit to bulletHits
		/// and charges it to the penetration budget. A non-armor-piercing bullet stops at the first
		/// new hit on the Equipment layer, so a shield or hat absorbs it; armor-piercing bullets
		/// charge every hit. bulletHits is then trimmed to penetrateCount entries. Example:
		/// armor-piercing with limit 2 and count 0 hits shield, head and body, giving 3, which is
		/// clamped to 2, and the body hit is dropped.
		/// </summary>
		public bool IsBulletHit(
			Vector3 fromPoint, Vector3 toPoint,
			float radius,
			ref List<BulletHit> bulletHits,
			int penetrateLimit,
			bool isArmorPiercing,
			ref int penetrateCount)
		{
			// With the budget already spent, this zombie is not tested.
			if (penetrateCount >= penetrateLimit)
			{
				return false;
			}

			int localPenetrate = 0;
			int maxPenetrate = penetrateLimit - penetrateCount;
			var BulletHits = new List<BulletHit>();
			bool resultHitShield = false;
			Vector3 shieldPointHit = Vector3.zero;
			if (zombieEquipment != null && zombieEquipment.hasShield)
			{
				resultHitShield = (zombieEquipment.ShieldEquip as ShieldRagdoll).IsBulletHit(fromPoint, toPoint, radius,
					ref bulletHits);
				if (resultHitShield)
				{
					localPenetrate++;
				}
			}

			var resultHeadShot = CheckHeadShot(fromPoint, toPoint, radius, ref bulletHits, isArmorPiercing,
				ref localPenetrate);
			var resultBodyShot = CheckBodyShot(fromPoint, toPoint, radius, ref bulletHits, isArmorPiercing,
				ref localPenetrate);
			if (!isArmorPiercing)
			{
				for (var i = 0; i < localPenetrate; ++i)
				{
					penetrateCount++;
					if (bulletHits[penetrateCount - 1].hitObject.gameObject.layer ==
					    LayerMask.NameToLayer("Equipment"))
					{
						localPenetrate = i + 1;
						break;
					}
				}
			}
			else
			{
				penetrateCount += localPenetrate;
			}

			if (penetrateCount > penetrateLimit)
			{
				penetrateCount = penetrateLimit;
			}


			if (bulletHits.Count > penetrateCount)
			{
				bulletHits.RemoveRange(penetrateCount, bulletHits.Count - penetrateCount);
			}

			// Returns true if any test hit, even when trimming removed that hit from bulletHits.
			if (resultHitShield || resultHeadShot || resultBodyShot)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// True when either leg is at 0 or below.
		/// </summary>
		public bool isCrawl()
		{
			if (curLLegHP > 0 && curRLegHP > 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The zombie is dead when total, head or body HP is gone, three or more limbs are broken,
		/// the GameObject is inactive, or it is despawned. Example: both arms and one leg broken
		/// counts as dead even with total HP left.
		/// </summary>
		public bool isDead()
		{
			return curTotalHP <= 0 || curHeadHP <= 0 || curBodyHP <= 0 || numOfDeadPart >= 3 || !gameObject.active ||
			       isDespawned;
		}

		private bool isDeadHeadShot()
		{
			return curTotalHP > 0 && curHeadHP <= 0 && curBodyHP > 0 && numOfDeadPart < 3;
		}

		/// <summary>
		/// Reports whether the HP pool behind a part is gone; the upper and lower pieces of a limb
		/// share one pool. Shield counts as gone when none is worn, and Hat or any other value
		/// returns false.
		/// </summary>
		public bool isExploded(BodyPart part)
		{
			switch (part)
			{
				case BodyPart.Head:
					if (curHeadHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.BodyUpper:
				case BodyPart.BodyBelow:
					if (curBodyHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.LeftArmUpper:
				case BodyPart.LeftArmBelow:
					if (curLArmHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.RightArmUpper:
				case BodyPart.RightArmBelow:
					if (curRArmHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.LeftLegUpper:
				case BodyPart.LeftLegBelow:
					if (curLLegHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.RightLegUpper:
				case BodyPart.RightLegBelow:
					if (curRLegHP <= 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				case BodyPart.Shield:
					if (zombieEquipment == null || !zombieEquipment.hasShield)
					{
						return true;
					}
					else
					{
						return false;
					}
			}

			return false;
		}

		/// <summary>
		/// This class never assigns INIT_END itself, and its UpdateInit stops at INIT_STEP_SUB_1.
		/// </summary>
		public bool IsInitialized()
		{
			return !isDespawned && initZombieState == InitState.INIT_END;
		}

		public virtual bool isProtected()
		{
			return false;
		}

		public bool IsSafeToChangeState()
		{
			return (!beingFrozen && !SlowMotionState.isSlowMotion && !beingSlow);
		}

		/// <summary>
		/// True during a change-state or appear, whether as the current state or as a lock; BeHit
		/// and SubHeadHP use it to hold parts at 1 HP. stateManager must be set.
		/// </summary>
		public bool isSpecialState()
		{
			if (stateManager.currentState == ZombieStateType.ChangeState || stateManager.IsLock(StateLock.ChangingState) ||
			    stateManager.currentState == ZombieStateType.Appear || stateManager.IsLock(StateLock.Appear))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void Jump()
		{
			if (stateManager != null)
			{
				stateManager.Jump();
			}
		}

		public void Move()
		{
			if (stateManager != null)
			{
				stateManager.Move();
			}
		}

		public virtual void PlayShieldAnimation(ShieldAnimation anim, float speed)
		{
			if (zombieEquipment != null && zombieEquipment.hasShield)
			{
				zombieEquipment.PlayShieldAnimation(anim, speed);
			}
		}

		public virtual void PowHitDone()
		{
		}

		/// <summary>
		/// Skill damage with no hit reactions and no HP bar entries. A hat absorbs the head's
		/// share, but body, limbs and total still take the full damage. On death the ragdoll force
		/// is cleared, unless a special-state collapse applies, so ApplyRagdoll will not build a
		/// ragdoll; then the rewarding Dead is called with no part.
		/// </summary>
		public virtual void ReduceHPBySkill(SkillType skill, int damage)
		{
			if (zombieEquipment != null && zombieEquipment.hasHat)
			{
				zombieEquipment.BeHit(damage, EquipmentType.Hat);
			}
			else
			{
				curHeadHP -= damage;
				if (curHeadHP < 0)
				{
					curHeadHP = 0;
				}
			}

			curBodyHP -= damage;
			if (curBodyHP < 0)
			{
				curBodyHP = 0;
			}

			if (curLArmHP > 0)
			{
				curLArmHP -= damage;
				if (curLArmHP <= 0)
				{
					curLArmHP = 0;
					numOfDeadPart++;
				}
			}

			if (curRArmHP > 0)
			{
				curRArmHP -= damage;
				if (curRArmHP <= 0)
				{
					curRArmHP = 0;
					numOfDeadPart++;
				}
			}

			if (curLLegHP > 0)
			{
				curLLegHP -= damage;
				if (curLLegHP <= 0)
				{
					curLLegHP = 0;
					numOfDeadPart++;
				}
			}

			if (curRLegHP > 0)
			{
				curRLegHP -= damage;
				if (curRLegHP <= 0)
				{
					curRLegHP = 0;
					numOfDeadPart++;
				}
			}

			curTotalHP -= damage;
			if (curTotalHP < 0)
			{
				curTotalHP = 0;
			}

			if (isDead())
			{
				if (zombieSbApEffControl != null)
				{
					zombieSbApEffControl.DeActiveEffect();
				}

				if ((myRagdollState & RagdollState.DeadSpecialState) != 0 && isSpecialState())
				{
					if (myRagdollEff != null)
					{
						myRagdollEff = null;
					}

					myRagdollEff = new RagdollEffect();
					myRagdollEff.SetForceEffect(Vector3.zero, transform.position);
				}
				else if (myRagdollState != RagdollState.None && myRagdollEff != null)
				{
					myRagdollEff = null;
				}

				Dead(BodyPart.None, skill, HitStrength.Normal);
			}
		}

		/// <summary>
		/// Restores the animated body: cleans up the ragdoll, turns the Animation component back on
		/// and drops any pending force.
		/// </summary>
		protected void RemoveRagdoll()
		{
			if (myRagdoll != null)
			{
				myRagdoll.Cleanup();
				myRagdoll = null;
				if (animation != null)
				{
					animation.enabled = true;
				}
			}

			if (myRagdollEff != null)
			{
				myRagdollEff = null;
			}
		}

		public virtual void ResumeSlowMotion()
		{
			if (!beingFrozen)
			{
				SetAnimationSpeed(1);
			}

			beingSlow = false;
		}

		/// <summary>
		/// Adds a Rigidbody to a spawned part and gives it the launch velocity; a null part is
		/// skipped.
		/// </summary>
		private void RigidbodyDropPart(GameObject partObj, Vector3 vel)
		{
			if (partObj != null)
			{
				var rigidbody = partObj.AddComponent<Rigidbody>();
				rigidbody.velocity = vel;
			}
		}

		/// <summary>
		/// Turns a small step toward dir and keeps only the yaw. The Slerp fraction is 0.2 times
		/// fixedDeltaTime, about 0.004 at 0.02 seconds, so each call moves only slightly.
		/// </summary>
		public void RotateTowards(Vector3 dir)
		{
			var from = transform.rotation;
			var to = Quaternion.LookRotation(dir);
			var res = Quaternion.Slerp(from, to, 0.2f * Time.fixedDeltaTime).eulerAngles;
			res.z = 0;
			res.x = 0;
			from = Quaternion.Euler(res);
			transform.rotation = from;
		}

		/// <summary>
		/// Scales from originalSpeed rather than the current speed, so repeated calls do not
		/// compound: originalSpeed 2 with 0.01 gives 0.02. Nothing happens without a state manager.
		/// </summary>
		public void SetAnimationSpeed(float animSp)
		{
			if (stateManager != null)
			{
				moveSpeed = originalSpeed * animSp;
				SetMoveSpeed(moveSpeed);
				stateManager.SetAnimationSpeed(animSp);
			}
		}

		public virtual void SetMoveSpeed(float newSpeed)
		{
			if (IsInitialized())
			{
				moveSpeed = newSpeed;
				if (stateManager != null)
				{
					stateManager.SetMoveSpeed(newSpeed);
				}
			}
		}

		public void SetOriginalSpeed(float speed)
		{
			originalSpeed = speed;
		}

		/// <summary>
		/// If despawn is already pending, the timer restarts with the full timeDestroying plus
		/// timePow, so bodies killed before slow motion stay longer.
		/// </summary>
		public virtual void SetSlowMotion(float animSp)
		{
			beingSlow = true;
			SetAnimationSpeed(animSp);
			if (isDestroying)
			{
				StopCoroutine("DestroyedMe");
				StartCoroutine("DestroyedMe", timeDestroying + SingletonMono<BattleManager>.instance.timePow);
			}
		}

		/// <summary>
		/// Creates a T handler if there is none, replaces a handler of a different type after
		/// deactivating it, or reuses the current handler when it already is a T.
		/// </summary>
		public void SetStateManager<T>() where T : StateManagerBase, new()
		{
			if (stateManager == null)
			{
				stateManager = new T();
				stateManager.SetHandler(this);
			}
			else if (stateManager.GetType() != typeof(T))
			{
				stateManager.Deactive();
				stateManager = null;
				stateManager = new T();
				stateManager.SetHandler(this);
			}
			else
			{
				stateManager.ReuseHandler(this);
			}
		}

		/// <summary>
		/// 30% of originalSpeed, so 2 becomes 0.6.
		/// </summary>
		public virtual void SlowDown()
		{
			SetMoveSpeed(originalSpeed * 0.3f);
		}

		/// <summary>
		/// Stores the appear type and position, then starts the zombie only if it is initialized:
		/// it turns on the collider, refreshes the pool's collider cache and prepares an empty
		/// _beHitPart. Otherwise it sets willStartAction and returns false.
		/// </summary>
		public virtual bool StartAction(AppearType appType, Vector3 pos)
		{
			zombieAppType = appType;
			zombieStartPos = pos;
			if (livingState == LivingState.ZOMBIE_INIT_PENDING)
			{
				livingState = LivingState.ZOMBIE_LIVING;
			}

			if (!IsInitialized())
			{
				willStartAction = true;
				return false;
			}
			else
			{
				isStartedAction = true;
				collider.enabled = true;
				SingletonMono<GameController>.instance.zombilePool.CacheActiveColliders();
				if (_beHitPart == null)
				{
					_beHitPart = new List<BodyPart>();
				}
				else
				{
					_beHitPart.Clear();
				}

				return true;
			}
		}

		/// <summary>
		/// Pays the headshot reward and updates headshot counters, quests, achievements and the
		/// popup only if the zombie was alive. Then it subtracts damage from the head and one and a
		/// half times the damage, rounded down, from total HP. Returns true when this hit caused
		/// the death; otherwise it returns the deadByHead it was given.
		/// </summary>
		private bool SubHeadHP(int damage, bool deadByHead)
		{
			bool isDeadbefore = isDead();
			if (!isDead())
			{
				var moneyReward = (ushort)(SingletonMono<GameController>.instance.headShotPlusGold *
				                           SingletonMono<BattleManager>.instance.GetBiasReward());
				RewardData reward = new RewardData();
				reward.typeGift = GiftType.GameMoney;
				reward.value = 0;
				reward.number = moneyReward;
				SingletonMono<BattleManager>.instance.AddTotalReward(reward);
				var posCenterTarget =
					SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.targetPanel.Center.transform.position;
				SingletonMono<GameController>.instance.achievementManager.Counter(AchievementType.Headshot);
				// Counts consecutive headshots; any non-head bullet hit in BeHit resets it, and
				// from two on the streak achievement is checked.
				BulletShotRegistry.headShotContinuously++;
				if (BulletShotRegistry.headShotContinuously >= 2)
				{
					SingletonMono<GameController>.instance.achievementManager.CheckProperty(AchievementType.HeadshotContinuously,
						BulletShotRegistry.headShotContinuously);
				}

				SingletonMono<GameController>.instance.questManager.Counter(QuestType.Headshot);
				SingletonMono<BattleManager>.instance.CounterHeadShotPerBattle += 1;
				SingletonMono<GameController>.instance.questManager.CheckProperty(QuestType.HeadshotPerBattle,
					SingletonMono<BattleManager>.instance.CounterHeadShotPerBattle);
				SingletonMono<GameController>.instance.achievementManager.CheckProperty(AchievementType.HeadShotXXXIn1Battle,
					SingletonMono<BattleManager>.instance.CounterHeadShotPerBattle);
				SingletonMono<GameController>.instance.questManager.Counter(QuestType.HeadshotZBByGunId,
					SingletonMono<GameController>.instance.player.gun.gunID);
				// The popup style depends on whether the reward multiplier is exactly 1.
				if (SingletonMono<BattleManager>.instance.GetBiasReward() == 1)
				{
					SingletonMono<MainUIManager>.instance.shotPopupController.shotPopup.CreateShotEffect(ShotEffectType.HeadShort10,
						posCenterTarget, moneyReward);
				}
				else
				{
					SingletonMono<MainUIManager>.instance.shotPopupController.shotPopup.CreateShotEffect(ShotEffectType.HeadShort20,
						posCenterTarget, moneyReward);

				}

				BulletShotRegistry.headShots++;
			}

			if (curHeadHP > 0)
			{
				curHeadHP -= damage;
				if (curHeadHP <= 0)
				{
					if (!isSpecialState())
					{
						curHeadHP = 0;
					}
					else
					{
						curHeadHP = 1;
					}
				}
			}

			// Example: damage 7 takes 21 / 2 = 10 from total HP.
			curTotalHP -= damage * 3/ 2;
			if (curTotalHP < 0)
			{
				curTotalHP = 0;
			}

			if (!isDeadbefore && isDead())
			{
				deadByHead = true;
			}

			return deadByHead;
		}

		public void Throw()
		{
			AttackType attType = AttackType.LeftHandDown;
			stateManager.Throw(attType);
		}

		public virtual void ThrowDone()
		{
		}

		public virtual void UnfreezeZombie()
		{
			beingFrozen = false;
			if (!beingSlow)
			{
				SetAnimationSpeed(1);
			}
		}

		public void UnlockBeHit()
		{
			if (stateManager != null)
			{
				stateManager.UnLock(StateLock.BeHitting);
			}
		}

		/// <summary>
		/// Each frame it runs the deferred hit batch on its scheduled frame, keeps the shadow at
		/// height 0.013 and shows at most one queued HP bar, so bars queued in one frame appear on
		/// successive frames.
		/// </summary>
		public void Update()
		{
			if (!isDespawned)
			{
				if (countFrameCheckDead == Time.frameCount)
				{
					BeHitDelay(_pointHit, ref _dir, _showHpType, _beHitPart);
				}

				if (shadow != null)
				{
					shadow.localPosition = new Vector3(shadow.localPosition.x, 0.013f,
						shadow.localPosition.z);
				}

				if (listHpShow.Count > indexShowHPBar)
				{
					var hp = listHpShow[indexShowHPBar];
					SingletonMono<HpBarManager>.instance.ShowHPBarZB(gameObject, hp.value, hp.hpType);
					indexShowHPBar++;
				}
			}
		}

		/// <summary>
		/// Advances setup one step per call. Step 1 turns on the shadow and equipment and applies
		/// the scale; step 2 sets the ragdoll flags and clears any leftover ragdoll; step 3 raises
		/// OnZombieInit; step 4 resets the HP bar queue and the one-shot baseline and moves to
		/// INIT_STEP_SUB_1. Other states pass through unchanged.
		/// </summary>
		public virtual void UpdateInit()
		{
			switch (initZombieState)
			{
				case InitState.INIT_STEP_BASE_1:
					if (shadowRenderer != null)
					{
						shadowRenderer.enabled = true;
					}

					if (zombieEquipment != null)
					{
						if (zombieConfig.hatId != 0 || zombieConfig.shieldId != 0)
						{
							zombieEquipment.InitEquipment(zombieConfig.hatId, zombieConfig.shieldId);
						}
					}

					transform.localScale = zombieConfig.localScale;
					initZombieState = InitState.INIT_STEP_BASE_2;
					break;
				case InitState.INIT_STEP_BASE_2:
					myRagdollState = RagdollState.DeadByShortGun | RagdollState.DeadNormally | RagdollState.DeadBySkill;
					if (myRagdollState != RagdollState.None)
					{
						RemoveRagdoll();
					}

					initZombieState = InitState.INIT_STEP_BASE_3;
					break;
				case InitState.INIT_STEP_BASE_3:
					if (OnZombieInit != null)
					{
						OnZombieInit();
					}

					initZombieState = InitState.INIT_STEP_BASE_4;
					break;
				case InitState.INIT_STEP_BASE_4:
					listHpShow.Clear();
					indexShowHPBar = 0;
					saveOldHPBulletHit = totalHP;
					SingletonMono<GameController>.instance.zombilePool.CacheActiveColliders();
					initZombieState = InitState.INIT_STEP_SUB_1;
					break;
			}
		}
	}
}
