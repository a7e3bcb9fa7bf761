namespace MeltaNix {
	using System.Collections;

	/// <summary>
	/// Drives one animator layer of a zombie: actions are turned into the animator ints of the
	/// zombie's AnimationController, and its state changes back into currentState. Locks keep an
	/// action from being cut short. States are named "Layer.State"; hit and death states have a
	/// layer name starting with "BeHit" and "Dead".
	/// </summary>
	public abstract class StateManagerBase {
		public ZombieStateType currentState;
		public ZombieStateType prevState;
		protected ZombieStateType nextState;
		protected AttackType attackType;
		protected BodyPart actionPart;
		protected SkillType actionSkill;
		protected HitStrength actionStrength;
		protected StateManagerType currentStateManager = StateManagerType.Normal;
		protected StateManagerType nextStateManager;
		protected AnimatorState currentAnimationInfo;
		protected AnimationController animManager;
		protected AppearType appearType;
		protected int moveType;
		protected ZombieBase zombie;
		private StateLock locks;

		/// <summary>
		/// A zombie that is still initialising starts its animation afresh; one changing layer
		/// mid-life goes on from where it is.
		/// </summary>
		public void SetHandler(ZombieBase handler) {
			zombie = handler;
			if (zombie.animManager == null) {
				zombie.animManager = new AnimationController(GlobalState.Alive, zombie.gameObject);
			}
			else if (!zombie.IsInitialized()) {
				zombie.animManager.Reset(GlobalState.Alive, zombie.gameObject);
			}
			animManager = zombie.animManager;
			animManager.OnStateChanged += OnStateChanged;
			InitCurrentLayer();
		}

		/// <summary>
		/// Starts a new life of the zombie with this manager.
		/// </summary>
		public void ReuseHandler(ZombieBase handler) {
			locks = 0;
			currentState = ZombieStateType.None;
			prevState = ZombieStateType.None;
			nextState = ZombieStateType.None;
			attackType = AttackType.None;
			actionPart = BodyPart.None;
			actionSkill = SkillType.None;
			zombie.animManager.Reset(GlobalState.Alive, zombie.gameObject);
			InitCurrentLayer();
		}

		public void Deactive() {
			animManager.OnStateChanged -= OnStateChanged;
		}

		public virtual void InitCurrentLayer() {
			nextStateManager = StateManagerType.None;
			animManager.SetInteger("CurrentStatus", (int) currentState);
			animManager.SetInteger("ActionPart", GetPartNum(actionPart));
			animManager.SetInteger("ActionSkill", (int) actionSkill);
			animManager.SetFloat("ActionStrength", (int) actionStrength);
			animManager.SetInteger("CurrentState", (int) currentStateManager);
			animManager.SetInteger("NextState", (int) nextStateManager);
			animManager.SetInteger("AppearType", (int) appearType);
			animManager.SetInteger("MoveType", moveType);
			SetMoveSpeed(zombie.moveSpeed);
		}

		public virtual void Appear(AppearType apType) {
			appearType = apType;
			if (apType != AppearType.None) {
				currentState = ZombieStateType.Appear;
				SetLock(StateLock.Appear);
			}
			animManager.SetInteger("AppearType", (int) apType);
			animManager.InitAppearState(apType);
		}

		public virtual void Attack(AttackType atType) {
			if (!IsLock()) {
				nextState = ZombieStateType.Attack;
				attackType = atType;
				SetLock(StateLock.Attacking);
				UpdateState();
			}
		}

		public virtual void Buff(AttackType atType) {
			Attack(atType);
		}

		public virtual void Throw(AttackType atType) {
			Attack(atType);
		}

		public virtual void BeHit(BodyPart beHitPart, SkillType beHitSkill, bool isExplode) {
			if ((IsZombiePart(beHitPart) || beHitSkill != SkillType.None) &&
			    !IsLock(StateLock.BeHitting | StateLock.ChangingState | StateLock.BeingDead | StateLock.Disappear | StateLock.Appear)) {
				nextState = ZombieStateType.BeHit;
				actionPart = beHitPart;
				actionSkill = beHitSkill;
				UnLock(StateLock.Attacking);
				SetLock(StateLock.BeHitting);
				UpdateState();
			}
		}

		/// <summary>
		/// A death by a part or skill plays that death; one during a state change, appear or
		/// disappear is forced as SpecState.
		/// </summary>
		public virtual void Dead(BodyPart beDeadPart, SkillType beHitSkill, HitStrength beHitStrength) {
			if ((IsZombiePart(beDeadPart) || beHitSkill != SkillType.None) &&
			    !IsLock(StateLock.BeingDead | StateLock.Disappear | StateLock.Appear)) {
				actionPart = beDeadPart;
				actionSkill = beHitSkill;
			}
			else if (IsLock(StateLock.ChangingState | StateLock.Disappear | StateLock.Appear)) {
				actionPart = BodyPart.None;
				actionSkill = SkillType.SpecState;
			}
			else {
				return;
			}
			nextState = ZombieStateType.Dead;
			actionStrength = beHitStrength;
			UnLock(StateLock.Attacking | StateLock.BeHitting | StateLock.ChangingState | StateLock.Disappear | StateLock.Appear);
			SetLock(StateLock.BeingDead);
			UpdateState();
		}

		public virtual void Idle() {
			if (!IsLock() && nextState == ZombieStateType.None) {
				nextState = ZombieStateType.Idle;
				UpdateState();
			}
		}

		public virtual void Move() {
			if (!IsLock() && nextState == ZombieStateType.None) {
				nextState = ZombieStateType.Move;
				UpdateState();
			}
		}

		public virtual void Jump() {
			if (!IsLock() && nextState == ZombieStateType.None) {
				nextState = ZombieStateType.Stand;
				UpdateState();
			}
		}

		public void SetAnimationSpeed(float animSp) {
			animManager.SetAnimationSpeed(animSp);
		}

		public virtual void SetMoveSpeed(float speed) {
			animManager.SetFloat("Speed", speed);
		}

		public bool IsLock() {
			return locks != 0;
		}

		/// <summary>
		/// True when any of the given locks is held.
		/// </summary>
		public bool IsLock(StateLock stateLock) {
			return (locks & stateLock) != 0;
		}

		public void SetLock(StateLock stateLock) {
			locks |= stateLock;
		}

		public void UnLock(StateLock stateLock) {
			locks &= ~stateLock;
		}

		/// <summary>
		/// Follows the animator's state: hit, death, move and attack states; back in Idle an
		/// attack, hit, appear or layer change is over.
		/// </summary>
		public virtual void OnStateChanged(AnimatorState previous, AnimatorState current) {
			currentAnimationInfo = current;
			string name = animManager.stateData[animManager.curStateID].name;
			string prevName = animManager.stateData[animManager.prevStateID].name;
			prevState = currentState;
			if (name.StartsWith("Dead")) {
				currentState = ZombieStateType.Dead;
				ClearAction();
			}
			else if (name.StartsWith("BeHit")) {
				currentState = ZombieStateType.BeHit;
				if (!IsLock(StateLock.BeingDead)) {
					ClearAction();
				}
			}
			else if (name.EndsWith(".Attack")) {
				currentState = ZombieStateType.Attack;
				animManager.SetInteger("AttackType", 0);
			}
			else if (name.EndsWith(".Move")) {
				currentState = ZombieStateType.Move;
				UnLock(StateLock.Appear);
			}
			else if (name.EndsWith(".Idle")) {
				currentState = ZombieStateType.Idle;
				UnLock(StateLock.Appear);
				if (prevName.EndsWith(".Attack")) {
					zombie.StartCoroutine(WaitForAttackDone());
				}
				else if (prevName.StartsWith("BeHit")) {
					UnLock(StateLock.BeHitting);
				}
				if (IsLock(StateLock.ChangingState)) {
					UnLock(StateLock.ChangingState);
					if (nextStateManager == StateManagerType.Crawl) {
						ChangeStateManager<ZombieCrawlState>();
					}
					else {
						ChangeStateManager<ZombieStandState>();
					}
				}
			}
			else {
				currentState = IsLock(StateLock.Appear) ? ZombieStateType.Appear : ZombieStateType.ChangeState;
			}
		}

		/// <summary>
		/// Hands the pending action to the animator.
		/// </summary>
		protected void UpdateState() {
			animManager.SetInteger("CurrentStatus", (int) nextState);
			animManager.SetInteger("ActionPart", GetPartNum(actionPart));
			animManager.SetInteger("ActionSkill", (int) actionSkill);
			animManager.SetFloat("ActionStrength", (int) actionStrength);
			animManager.SetInteger("NextState", (int) nextStateManager);
			animManager.SetInteger("AttackType", (int) attackType);
			nextState = ZombieStateType.None;
		}

		/// <summary>
		/// The animator number of a part: 0 for none, else 1 + its bit index (Head 1, BodyUpper 2,
		/// ... Hat 13).
		/// </summary>
		protected int GetPartNum(BodyPart part) {
			int partNum = 0;
			for (int bits = (int) part; bits != 0; bits >>= 1) {
				partNum++;
			}
			return partNum;
		}

		protected bool IsZombiePart(BodyPart part) {
			return part != BodyPart.None && part <= BodyPart.RightLegBelow;
		}

		protected IEnumerator WaitForAttackDone() {
			yield return null;
			UnLock(StateLock.Attacking);
		}

		protected void ChangeStateManager<T>() where T : StateManagerBase, new() {
			zombie.ChangeStateManager<T>();
		}

		private void ClearAction() {
			actionPart = BodyPart.None;
			actionSkill = SkillType.None;
			animManager.SetInteger("ActionPart", 0);
			animManager.SetInteger("ActionSkill", 0);
		}
	}
}
