/*
 * Drives a zombie's Animator for the Toad states through lock-guarded requests and Animator
 * state-change callbacks. The request methods Attack, Idle, Move and Dead only record the next
 * state and action details, set the matching lock, and call UpdateState. OnStateChanged later
 * reads the entered Animator state by name, updates currentState and prevState, and releases locks
 * or clears action parameters. Idle and Move need no lock held and no pending next state, Attack
 * needs only no lock, and Dead has its own two rules. BeHit does nothing in this class.
 */
namespace MeltaNix
{
    using UnityEngine;

    public class ZombieDeadState : StateManagerBase
    {
        public override void Attack(AttackType atType)
        {
            // Attack is ignored while any lock is held. Once accepted, the Attacking lock blocks
            // the other lock-checking requests.
            if (!base.IsLock())
            {
                this.nextState = ZombieStateType.Attack;
                this.attackType = atType;
                base.SetLock(StateLock.Attacking);
                this.UpdateState();
            }
        }

        public override void BeHit(BodyPart beHitPart, SkillType beHitSkill, bool isExplode)
        {
        }

        public override void Dead(BodyPart beDeadPart, SkillType beHitSkill, HitStrength beHitStrength)
        {
            // Normal death: needs a zombie body part or any skill, and none of the BeingDead,
            // Disappear or Appear locks. It overrides an attack or a hit in progress by dropping
            // those locks.
            if ((base.IsZombiePart(beDeadPart) || (beHitSkill != SkillType.None)) && (!base.IsLock(StateLock.BeingDead) && !base.IsLock(StateLock.Disappear) && !base.IsLock(StateLock.Appear)))
            {
                this.nextState = ZombieStateType.Dead;
                this.actionPart = beDeadPart;
                this.actionSkill = beHitSkill;
                this.actionStrength = beHitStrength;
                if (base.IsLock(StateLock.Attacking))
                {
                    base.UnLock(StateLock.Attacking);
                }
                if (base.IsLock(StateLock.BeHitting))
                {
                    base.UnLock(StateLock.BeHitting);
                }
                // Setting BeingDead makes later Dead calls fail the first branch.
                base.SetLock(StateLock.BeingDead);
                this.UpdateState();
            }
            else if (((base.IsLock(StateLock.ChangingState) || base.IsLock(StateLock.Disappear)) || base.IsLock(StateLock.Appear)))
            {
                this.nextState = ZombieStateType.Dead;
                this.actionPart = BodyPart.None;
                this.actionSkill = SkillType.SpecState;
                this.actionStrength = beHitStrength;
                if (base.IsLock(StateLock.ChangingState))
                {
                    base.UnLock(StateLock.ChangingState);
                }
                if (base.IsLock(StateLock.Disappear))
                {
                    base.UnLock(StateLock.Disappear);
                }
                if (base.IsLock(StateLock.Appear))
                {
                    base.UnLock(StateLock.Appear);
                }
                base.SetLock(StateLock.BeingDead);
                this.UpdateState();
            }
        }

        public override void Idle()
        {
            // Idle is accepted only when no lock is held and no next state is pending.
            if (!base.IsLock() && (this.nextState == ZombieStateType.None))
            {
                this.nextState = ZombieStateType.Idle;
                this.UpdateState();
            }
        }

        /// <summary>
        /// Pushes every current field into the Animator parameters, marks Toad as the current state
        /// manager with no next manager, then applies the zombie's move speed.
        /// </summary>
        public override void InitCurrentLayer()
        {
            this.currentStateManager = StateManagerType.Toad;
            this.nextStateManager = StateManagerType.None;
            if (this.animManager != null)
            {
                this.animManager.SetInteger("CurrentStatus", (int) this.currentState);
                this.animManager.SetInteger("ActionPart", this.GetPartNum(this.actionPart));
                this.animManager.SetInteger("ActionSkill", (int) this.actionSkill);
                // ActionStrength is written as a float parameter from the enum's integer value.
                this.animManager.SetFloat("ActionStrength", (int) this.actionStrength);
                this.animManager.SetInteger("CurrentState", (int) this.currentStateManager);
                this.animManager.SetInteger("NextState", (int) this.nextStateManager);
                this.animManager.SetInteger("AppearType", (int) this.appearType);
                this.animManager.SetInteger("MoveType", this.moveType);
            }
            this.SetMoveSpeed(this.zombie.moveSpeed);
        }

        public override void Move()
        {
            if (!base.IsLock() && (this.nextState == ZombieStateType.None))
            {
                this.nextState = ZombieStateType.Move;
                this.UpdateState();
            }
        }

        public override void OnStateChanged(AnimatorState previous, AnimatorState current)
        {
            // Reacts to the Animator entering a state, matched by full name.
            this.currentAnimationInfo = current;
            if (current.IsName("Toad.Idle"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Idle;
                if (previous.IsName("Toad.Attack"))
                {
                    // Leaving Attack for Idle starts WaitForAttackDone as a coroutine on the
                    // zombie component.
                    this.zombie.StartCoroutine(this.WaitForAttackDone());
                }
                else if (previous.IsName("BeHitToad.Head") || previous.IsName("BeHitToad.BodyUpper") || previous.IsName("BeHitToad.BodyBelow") || previous.IsName("BeHitToad.LeftArmUpper") || previous.IsName("BeHitToad.LeftArmBelow") || previous.IsName("BeHitToad.RightArmUpper") || previous.IsName("BeHitToad.RightArmBelow") || previous.IsName("BeHitToad.LeftLegUpper") || previous.IsName("BeHitToad.LeftLegBelow") || previous.IsName("BeHitToad.RightLegUpper") || previous.IsName("BeHitToad.RightLegBelow") || previous.IsName("BeHitToad.Fire") || previous.IsName("BeHitToad.Ice") || previous.IsName("BeHitToad.Lightning"))
                {
                    // Returning to Idle from any BeHitToad state ends the hit reaction and
                    // releases BeHitting.
                    base.UnLock(StateLock.BeHitting);
                }
            }
            else if (current.IsName("Toad.Move"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Move;
            }
            else if (current.IsName("Toad.Stand"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Stand;
            }
            else if (current.IsName("Toad.ToEarth"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Landing;
            }
            else if (current.IsName("Toad.Attack"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Attack;
                if (this.animManager != null)
                {
                    // AttackType is set back to 0 as soon as Attack is entered.
                    this.animManager.SetInteger("AttackType", 0);
                }
            }
            else if (current.IsName("BeHitToad.Head") || current.IsName("BeHitToad.BodyUpper") || current.IsName("BeHitToad.BodyBelow") || current.IsName("BeHitToad.LeftArmUpper") || current.IsName("BeHitToad.LeftArmBelow") || current.IsName("BeHitToad.RightArmUpper") || current.IsName("BeHitToad.RightArmBelow") || current.IsName("BeHitToad.LeftLegUpper") || current.IsName("BeHitToad.LeftLegBelow") || current.IsName("BeHitToad.RightLegUpper") || current.IsName("BeHitToad.RightLegBelow") || current.IsName("BeHitToad.Fire") || current.IsName("BeHitToad.Ice") || current.IsName("BeHitToad.Lightning"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.BeHit;
                // actionSkill is cleared in every case. Part and Animator parameters are cleared
                // only when BeingDead is not held, so a pending death keeps its body part.
                this.actionSkill = SkillType.None;
                if (!base.IsLock(StateLock.BeingDead))
                {
                    this.actionPart = BodyPart.None;
                    this.actionSkill = SkillType.None;
                    if (this.animManager != null)
                    {
                        this.animManager.SetInteger("ActionPart", this.GetPartNum(BodyPart.None));
                        this.animManager.SetInteger("ActionSkill", (int) this.actionSkill);
                    }
                }
            }
            else if (current.IsName("DeadToad.Head") || current.IsName("DeadToad.BodyUpper") || current.IsName("DeadToad.BodyBelow") || current.IsName("DeadToad.LeftArmUpper") || current.IsName("DeadToad.LeftArmBelow") || current.IsName("DeadToad.RightArmUpper") || current.IsName("DeadToad.RightArmBelow") || current.IsName("DeadToad.LeftLegUpper") || current.IsName("DeadToad.LeftLegBelow") || current.IsName("DeadToad.RightLegUpper") || current.IsName("DeadToad.RightLegBelow") || current.IsName("DeadToad.Fire") || current.IsName("DeadToad.Ice") || current.IsName("DeadToad.Lightning"))
            {
                this.prevState = this.currentState;
                this.currentState = ZombieStateType.Dead;
                // Entering any DeadToad state clears the action parameters and removes the hat and
                // shield if present.
                this.actionPart = BodyPart.None;
                this.actionSkill = SkillType.None;
                if (this.animManager != null)
                {
                    this.animManager.SetInteger("ActionPart", this.GetPartNum(BodyPart.None));
                    this.animManager.SetInteger("ActionSkill", (int) this.actionSkill);
                }
                if ((this.zombie.zombieEquipment != null) && this.zombie.zombieEquipment.hasHat)
                {
                    this.zombie.zombieEquipment.Remove(EquipmentType.Hat);
                }
                if ((this.zombie.zombieEquipment != null) && this.zombie.zombieEquipment.hasShield)
                {
                    this.zombie.zombieEquipment.Remove(EquipmentType.Shield);
                }
            }
        }

        /// <summary>
        /// Speed reaches the Animator only when one is attached; otherwise the call does nothing.
        /// </summary>
        public override void SetMoveSpeed(float speed)
        {
            if (this.animManager != null)
            {
                this.animManager.SetFloat("Speed", speed);
            }
        }
    }
}
