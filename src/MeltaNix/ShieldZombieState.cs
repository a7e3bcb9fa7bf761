/*
 * Drives the animator of a zombie that carries a shield. The request methods check StateLock
 * flags, set nextState and the action fields, often take a lock, and call UpdateState.
 * OnStateChanged then reacts to the animator entering named states: it updates currentState, plays
 * the matching shield animation and releases locks. An explosion on the shield or a leg goes
 * through a ChangeState transition, which ends by handing control to the stand or crawl state
 * manager.
 */
using UnityEngine;
using System;

namespace MeltaNix{
[System.Serializable]
public class ShieldZombieState : StateManagerBase {
	
	public ShieldZombieState():base(){
	
	}
	
	/// <summary>
	/// An attack starts only when no lock is held. BeHit and Dead drop the Attacking lock set here,
	/// so a hit or a death can interrupt it.
	/// </summary>
	public override void Attack(AttackType atType)
	{
		if(!IsLock()){
			nextState = ZombieStateType.Attack;
			attackType = atType;
			SetLock(StateLock.Attacking);
			UpdateState();
		}
	}
	
	/// <summary>
	/// Hits are resolved in priority order. An explosion on the shield switches to the Normal
	/// manager, an explosion on any leg part switches to Crawl, and anything else becomes an
	/// ordinary hit. Neither switch happens while the zombie is changing state, dying, disappearing
	/// or appearing.
	/// </summary>
	public override void BeHit (BodyPart beHitPart,  SkillType beHitSkill, bool isExplode)
	{
		
		if (beHitPart == BodyPart.Shield && isExplode && !IsLock (StateLock.ChangingState) && !IsLock (StateLock.BeingDead) && !IsLock (StateLock.Disappear) && !IsLock (StateLock.Appear)) {
			nextState = ZombieStateType.ChangeState;
			nextStateManager = StateManagerType.Normal;
			if (IsLock (StateLock.Attacking)) {
				UnLock (StateLock.Attacking);
			}
			SetLock (StateLock.ChangingState);
			UpdateState ();
		} 
		else 
		{
			if( (beHitPart == BodyPart.LeftLegUpper || beHitPart == BodyPart.LeftLegBelow || beHitPart == BodyPart.RightLegUpper || beHitPart == BodyPart.RightLegBelow) && isExplode && !IsLock (StateLock.ChangingState) && !IsLock (StateLock.BeingDead) && !IsLock (StateLock.Disappear) && !IsLock (StateLock.Appear) ){
				nextState = ZombieStateType.ChangeState;
				nextStateManager = StateManagerType.Crawl;
				if(IsLock(StateLock.Attacking)){
					UnLock(StateLock.Attacking);
				}
				SetLock(StateLock.ChangingState);
				UpdateState();
			}else{
				// A plain hit needs a zombie body part or a skill and is dropped while an earlier
				// hit still holds BeHitting. A shield hit without an explosion never reacts,
				// because the shield part is excluded below.
				if (IsZombiePart (beHitPart) || beHitSkill != SkillType.None) {
					if (!IsLock (StateLock.BeHitting) && !IsLock (StateLock.ChangingState) && !IsLock (StateLock.BeingDead) && !IsLock (StateLock.Disappear) && !IsLock (StateLock.Appear) && beHitPart != BodyPart.Shield ) {
						nextState = ZombieStateType.BeHit;
						actionPart = beHitPart;
						actionSkill = beHitSkill;
						if (IsLock (StateLock.Attacking)) {
							UnLock (StateLock.Attacking);
						}
						SetLock (StateLock.BeHitting);
						UpdateState ();
					}
				}	
			}
		}
	}
	
	
	/// <summary>
	/// Death has two routes. The normal one applies to a zombie part or a skill hit. The forced one
	/// applies during a state change, disappear or appear: it clears those locks and uses SpecState
	/// with no body part.
	/// </summary>
	public override void Dead(BodyPart beDeadPart,  SkillType beHitSkill, HitStrength beHitStrength)
	{
		if(IsZombiePart(beDeadPart) || beHitSkill != SkillType.None){
			// Disappear or Appear blocks this route but not the forced one below, so a zombie that
			// is appearing or disappearing still dies through that path.
			if(!IsLock(StateLock.BeingDead) && !IsLock(StateLock.Disappear) && !IsLock(StateLock.Appear)){
				
				nextState = ZombieStateType.Dead;
				actionPart = beDeadPart;
				actionSkill = beHitSkill;
				actionStrength = beHitStrength; 
				
				if(IsLock(StateLock.Attacking)){
					UnLock(StateLock.Attacking);
				}
				if(IsLock(StateLock.BeHitting)){
					UnLock(StateLock.BeHitting);
				}
				SetLock(StateLock.BeingDead);
				UpdateState();
				return;
			}
		}
		if(IsLock(StateLock.ChangingState) || IsLock(StateLock.Disappear) || IsLock(StateLock.Appear)){
			
			nextState = ZombieStateType.Dead;
			actionPart = BodyPart.None;
			actionSkill = SkillType.SpecState;
			actionStrength = beHitStrength;
			
			if(IsLock(StateLock.ChangingState)){
				
				UnLock(StateLock.ChangingState);
			}
			
			if(IsLock(StateLock.Disappear)){
				UnLock(StateLock.Disappear);
			}
			
			if(IsLock(StateLock.Appear)){
				UnLock(StateLock.Appear);
			}
			
			
			SetLock(StateLock.BeingDead);
			UpdateState();
		}
		
		
	}
	
	public override void Idle()
	{
		// Idle and Move are requested only when IsLock() is false and nextState is None, so they
		// never replace an attack, hit or death already queued.
		if(!IsLock() && nextState == ZombieStateType.None){
			nextState = ZombieStateType.Idle;
			UpdateState();
		}
	}
	
	/// <summary>
	/// Resets this manager to BringShield with no pending switch, then copies the tracked fields
	/// into the animator parameters so the animator graph starts from the same values.
	/// </summary>
	public override void InitCurrentLayer ()
	{
		currentStateManager = StateManagerType.BringShield;
		nextStateManager = StateManagerType.None;
		if(animManager != null){
			animManager.SetInteger("CurrentStatus", (int)currentState);
			animManager.SetInteger("ActionPart", GetPartNum(actionPart));
			animManager.SetInteger("ActionSkill", (int)actionSkill);
			// ActionStrength is an animator float parameter and receives the enum's integer value.
			animManager.SetFloat("ActionStrength", (int)actionStrength);
			animManager.SetInteger("CurrentState", (int)currentStateManager);
			animManager.SetInteger("NextState", (int)nextStateManager);
			animManager.SetInteger("AppearType", (int)appearType);
			animManager.SetInteger("MoveType", moveType);
		}
		SetMoveSpeed(zombie.moveSpeed);
	}
	
	public override void Move()
	{
		if(!IsLock() && nextState == ZombieStateType.None){
			nextState = ZombieStateType.Move;
			UpdateState();
		}
	}
	
	/// <summary>
	/// The animator's state names decide currentState, the shield animation, and when locks are
	/// released, so they must match the names used in the animator controller.
	/// </summary>
	public override void OnStateChanged(AnimatorState previous, AnimatorState current) {
		currentAnimationInfo = current;
		if( current.IsName("BringShield.Idle") ){
			prevState = currentState;
			currentState = ZombieStateType.Idle;
			zombie.PlayShieldAnimation(ShieldAnimation.AnimIdle, current.speed);
			// A return to Idle ends an action. After an attack it starts WaitForAttackDone. After
			// any BeHitBS state it releases BeHitting, which lets the next plain hit react.
			if(previous.IsName("BringShield.Attack")){
				zombie.StartCoroutine(WaitForAttackDone());
			}else if(previous.IsName("BeHitBS.Head") || previous.IsName("BeHitBS.BodyUpper") || previous.IsName("BeHitBS.BodyBelow") || previous.IsName("BeHitBS.LeftArmUpper") || previous.IsName("BeHitBS.LeftArmBelow") || previous.IsName("BeHitBS.RightArmUpper") || previous.IsName("BeHitBS.RightArmBelow") || previous.IsName("BeHitBS.LeftLegUpper") || previous.IsName("BeHitBS.LeftLegBelow") || previous.IsName("BeHitBS.RightLegUpper") || previous.IsName("BeHitBS.RightLegBelow") || previous.IsName("BeHitBS.Fire") || previous.IsName("BeHitBS.Ice") || previous.IsName("BeHitBS.Lightning") || previous.IsName("BeHitBS.Shield") ){
				UnLock(StateLock.BeHitting);
			}
		}else if( current.IsName("BringShield.Move") ){
			prevState = currentState;
			currentState = ZombieStateType.Move;
			zombie.PlayShieldAnimation(ShieldAnimation.AnimMove, current.speed);
		}else if( current.IsName("BringShield.Attack") ){
			prevState = currentState;
			currentState = ZombieStateType.Attack;
			zombie.PlayShieldAnimation(ShieldAnimation.AnimAttack, current.speed);
			if(animManager != null){
				// AttackType is reset to 0 once the attack state has been entered.
				animManager.SetInteger("AttackType", 0);
			}
		}else if( current.IsName("BeHitBS.Head") || current.IsName("BeHitBS.BodyUpper") || current.IsName("BeHitBS.BodyBelow") || current.IsName("BeHitBS.LeftArmUpper") || current.IsName("BeHitBS.LeftArmBelow") || current.IsName("BeHitBS.RightArmUpper") || current.IsName("BeHitBS.RightArmBelow") || current.IsName("BeHitBS.LeftLegUpper") || current.IsName("BeHitBS.LeftLegBelow") || current.IsName("BeHitBS.RightLegUpper") || current.IsName("BeHitBS.RightLegBelow") || current.IsName("BeHitBS.Fire") || current.IsName("BeHitBS.Ice") || current.IsName("BeHitBS.Lightning") || current.IsName("BeHitBS.Shield") ){
			prevState = currentState;
			currentState = ZombieStateType.BeHit;
			actionSkill = SkillType.None;
			zombie.PlayShieldAnimation(ShieldAnimation.AnimBehit, current.speed);
			// The part and the animator's ActionPart and ActionSkill parameters are cleared only
			// when no death is pending. A death requested during a hit therefore keeps its
			// parameters.
			if(!IsLock(StateLock.BeingDead)){
				actionPart = BodyPart.None;
				actionSkill = SkillType.None;
				if(animManager != null){
					animManager.SetInteger("ActionPart", GetPartNum(BodyPart.None));
					animManager.SetInteger("ActionSkill", (int)actionSkill);
				}
			}
		}else if( current.IsName("DeadBS.Head") || current.IsName("DeadBS.BodyUpper") || current.IsName("DeadBS.BodyBelow") || current.IsName("DeadBS.LeftArmUpper") || current.IsName("DeadBS.LeftArmBelow") || current.IsName("DeadBS.RightArmUpper") || current.IsName("DeadBS.RightArmBelow") || current.IsName("DeadBS.LeftLegUpper") || current.IsName("DeadBS.LeftLegBelow") || current.IsName("DeadBS.RightLegUpper") || current.IsName("DeadBS.RightLegBelow") || current.IsName("DeadBS.Fire") || current.IsName("DeadBS.Ice") || current.IsName("DeadBS.Lightning") ){
			prevState = currentState;
			currentState = ZombieStateType.Dead;
			zombie.PlayShieldAnimation(ShieldAnimation.AnimDead, current.speed);
			actionPart = BodyPart.None;
			actionSkill = SkillType.None;
			if(animManager != null){
				animManager.SetInteger("ActionPart", GetPartNum(BodyPart.None));
				animManager.SetInteger("ActionSkill", (int)actionSkill);
			}
			
			// On death the hat and the shield are removed if the zombie still has them.
			if( zombie.zombieEquipment != null && zombie.zombieEquipment.hasHat  ){
				zombie.zombieEquipment.Remove(EquipmentType.Hat);
			} 
			
			if( zombie.zombieEquipment != null && zombie.zombieEquipment.hasShield ){
				zombie.zombieEquipment.Remove(EquipmentType.Shield);
			}
		}else if( current.IsName("BringShield.BeforeCrawl") ){
			prevState = currentState;
			currentState = ZombieStateType.ChangeState;
			nextStateManager = StateManagerType.None;
			if(animManager != null){
				animManager.SetInteger("NextState", (int)nextStateManager);
			}
		}else if( current.IsName("BringShield.NormalIde") ){
			nextStateManager = StateManagerType.None;
			if(animManager != null){
				animManager.SetInteger("NextState", (int)nextStateManager);
			}
			if(!IsLock(StateLock.BeingDead)){
				UnLock(StateLock.ChangingState);
				ChangeStateManager<ZombieStandState>();
			}	
		}else if( current.IsName("BringShield.CrawlIde") ){
			if(!IsLock(StateLock.BeingDead)){
				UnLock(StateLock.ChangingState);
				ChangeStateManager<CrawIdleState>();
				// Crawling slows the zombie and drops its shield.
				zombie.SlowDown();
				if( zombie.zombieEquipment != null && zombie.zombieEquipment.hasShield ){
					zombie.zombieEquipment.Remove(EquipmentType.Shield);
				}
			}		
		}
	}
	
	/// <summary>
	/// Writes the Speed float parameter and does nothing when there is no animator.
	/// </summary>
	public override void SetMoveSpeed(float speed)
	{
		if(animManager != null){
			animManager.SetFloat("Speed", speed );
		}
	}
	
}
}
