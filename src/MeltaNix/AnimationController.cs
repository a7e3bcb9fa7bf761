/*
 * Drives a GameObject's legacy Animation component from a data-driven state machine. animMap
 * supplies clip data, animStates the states and animTrans the transitions, while animVars holds
 * the parameters and the current and previous state and animation IDs that the properties at the
 * bottom expose. The constructor builds those four objects, attaches callback events to clips of
 * certain state types and registers every clip with the Animation component. SetBool, SetFloat and
 * SetInteger mark the controller dirty; Update, run each frame, advances the state timer and, when
 * dirty, asks animTrans for an eligible transition and plays the destination clip.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

using System.Collections.Generic;
using DDebug = System.Diagnostics.Debug;

using FileHelpers;

// Animation Manager
namespace MeltaNix
{
	public class AnimationController
	{
		public AnimationMap				animMap;

		public AnimationVariables				animVars;

		public AnimStateCollection				animStates;

		public AnimationTransitions				animTrans;

		public GlobalState				globalState = GlobalState.Alive;


		private GameObject			     owner = null;
		
		/// <summary>
		/// Speed parameter last applied to Move states; Update compares against it so Move speeds
		/// are recomputed only on change.
		/// </summary>
		private float				curMoveSpeed = 1.0f;
		/// <summary>
		/// Global playback multiplier set by SetAnimationSpeed and reapplied to every animation
		/// state after each transition.
		/// </summary>
		private float				curAnimSpeed = 1.0f;
		/// <summary>
		/// Dirty flag: while false, Update returns after the timer step without looking for a
		/// transition.
		/// </summary>
		private bool				isNeedUpdateAnimation = false;
		/// <summary>
		/// Stays false until InitAppearState finishes a supported case; until then Update calls
		/// InitAppearState(AppearType.None) instead of running.
		/// </summary>
		private bool				isSetDefaultState = false;

		public delegate void StateChangeHandler(AnimatorState previous, AnimatorState current);
		/// <summary>
		/// Raised by SwitchState with the names and current playback speeds of the states left and
		/// entered, only when both have valid animation IDs and clips.
		/// </summary>
		public event StateChangeHandler OnStateChanged;

		public AnimationController (GlobalState gState, GameObject _owner)
		{
			globalState = gState;

			owner = _owner;
			
			// animVars is built first because curStateID, GetFloat and the other accessors used
			// below read from it.
			if (animVars == null)
				animVars = new AnimationVariables(gState, this);
			if (animMap == null)
				animMap = new AnimationMap(gState, this);
			if (animStates == null)
				animStates = new AnimStateCollection(gState, this);
			if (animTrans == null)
			{
				animTrans = new AnimationTransitions(gState, this);
				// Loads the transition list for the starting state held in animVars.
				animTrans.UpdateCurTransition(curStateID);
			}

			curMoveSpeed = GetFloat("Speed");
			curAnimSpeed = 1.0f;
			
			// register an event to anim-clip

			AnimationEvent evt = new AnimationEvent();
			// Unity calls an animation event's functionName on the owner's scripts when playback
			// passes its time; each Attack clip gets "AttackDone" at attackDonePercent of its
			// length, e.g. 1.5 s × 0.6 = 0.9 s.
			evt.functionName = "AttackDone";
			// Attack
			foreach (int stateID in animStates.GetListStateType(StateType.Attack))
			{
				int animID = stateData[stateID].animID;
				// eventCount guards each clip: once a clip holds an event, later states using the
				// same clip add none, so the first listed state fixes the time.
				if (animData[animID].eventCount == 0)
				{
					evt.time = animData[animID].clip.length * stateData[stateID].attackDonePercent;
					animData[animID].clip.AddEvent(evt);
					animData[animID].eventCount++;
				}
			}

			AnimationEvent evt1 = new AnimationEvent();
			evt1.functionName = "ThrowDone";
			// Throw
			foreach (int stateID in animStates.GetListStateType(StateType.Throw))
			{
				int animID = stateData[stateID].animID;
				if (animData[animID].eventCount == 0)
				{
					evt1.time = animData[animID].clip.length * stateData[stateID].attackDonePercent;
					animData[animID].clip.AddEvent(evt1);
					animData[animID].eventCount++;
				}
			}

			AnimationEvent evt2 = new AnimationEvent();
			evt2.functionName = "PowHitDone";
			foreach (int stateID in animStates.GetListStateType(StateType.PowHit))
			{
				int animID = stateData[stateID].animID;
				if (animData[animID].eventCount == 0)
				{
					// PowHit clips take their "PowHitDone" time from attackDonePercent too.
					evt2.time = animData[animID].clip.length * stateData[stateID].attackDonePercent;
					animData[animID].clip.AddEvent(evt2);
					animData[animID].eventCount++;
				}
			}

			// BeHit
			foreach (int stateID in animStates.GetListStateType(StateType.BeHit))
			{
				int animID = stateData[stateID].animID;
				if (animData[animID].eventCount == 0)
				{
					// "UnlockBeHit" fires at 20% of the clip, e.g. 0.4 s into a 2 s clip.
					evt1.functionName = "UnlockBeHit";
					evt1.time = animData[animID].clip.length * 0.2f;
					animData[animID].clip.AddEvent(evt1);
					animData[animID].eventCount++;
				}
			}

			// Dead
			AnimationEvent dEvt = new AnimationEvent();
			foreach (int stateID in animStates.GetListStateType(StateType.Dead))
			{
				int animID = stateData[stateID].animID;
				if (animData[animID].eventCount == 0)
				{
					// "DeadDone" fires at the clip's start and carries the clip length as its
					// float parameter.
					dEvt.functionName = "DeadDone";
					dEvt.time = 0.0f;
					dEvt.floatParameter = animData[animID].clip.length;
					animData[animID].clip.AddEvent(dEvt);
					animData[animID].eventCount++;
				}
			}
			// Change state
			AnimationEvent evElec = new AnimationEvent();
			foreach (int stateID in animStates.GetListStateType(StateType.ChangeState))
			{
				int animID = stateData[stateID].animID;
				if (animData[animID].eventCount == 0)
				{
					evElec.functionName = "ChangeStateDone";
					// "ChangeStateDone" fires 0.2 s before the end, e.g. at 0.8 s of a 1 s clip,
					// and also carries the full length.
					evElec.time = animData[animID].clip.length - 0.2f;
					evElec.floatParameter = animData[animID].clip.length;
					animData[animID].clip.AddEvent(evElec);
					animData[animID].eventCount++;
				}
			}

			// A missing Animation component is added; AlwaysAnimate keeps it running off-screen,
			// and with playAutomatically off the Play call below picks the first clip.
			if (owner.animation == null)
				owner.AddComponent<Animation>();
			owner.animation.cullingType = AnimationCullingType.AlwaysAnimate;
			owner.animation.playAutomatically = false;
			owner.animation.wrapMode = WrapMode.Default;

			foreach (AnimationData anim in animData)
			{
                // Entries without a clip or clip name are logged and skipped, so they never become
                // playable.
                if (anim.clip == null)
                {
                    Debug.Log("we");
                    continue;
                }

                if (anim.clip.name == null)
                {
                    Debug.Log("ssw");
                    continue;
                }
                
				owner.animation.AddClip(anim.clip, anim.clip.name);
				// Clips are added under clip.name but looked up by anim.name, so the two must
				// match; every clip plays once by default, and Update switches looping clips to
				// Loop when they are entered.
				owner.animation[anim.name].layer = anim.layer;
				owner.animation[anim.name].wrapMode = WrapMode.Once;
			}

			// Sample applies the current animation state to the pose before "Idle" starts; a clip
			// of that name must be among those added.
			owner.animation.Sample();
			owner.animation.Play("Idle");

			// Makes the first full Update look for a transition.
			isNeedUpdateAnimation = true;
		}
		
		private void Blend (string animName, float fadeLength)
		{
			owner.animation.Blend(animName);
		}
		
		private void CrossFade (string animName, float fadeLength)
		{
			owner.animation.CrossFade(animName, fadeLength);
		}
		
		private void CrossFadeQueued (string animName, float fadeLength)
		{
			owner.animation.CrossFadeQueued(animName, fadeLength, QueueMode.PlayNow);
		}

		/// <summary>
		/// Stops playback, removes every clip and drops the four sub-objects; afterwards the
		/// properties fall back to null, -1 or 0, while Reset and the Get/Set parameter methods
		/// need those objects and cannot run.
		/// </summary>
		public void Deactive ()
		{
			if (owner.animation != null)
			{
				owner.animation.Stop();
				foreach (AnimationData anim in animData)
				{
					owner.animation.RemoveClip(anim.name);
				}
			}
			animTrans = null;
			animStates = null;
			animMap = null;
			animVars = null;
		}

		public bool GetBool (string name)
		{
			return animVars.GetBool(name);
		}
		public float GetClipTime (int animID)
		{
			if (animMap != null)
				return animMap.GetClipTime(animID);
			return 0.0f;
		}
		public float GetFloat (string name)
		{
			return animVars.GetFloat(name);
		}
		public int GetInteger (string name)
		{
			return animVars.GetInteger(name);
		}
		public float GetStateTime (int stateID)
		{
			if (animStates != null)
				return animStates.GetStateTime(stateID);
			return 0.0f;
		}

		/// <summary>
		/// Outside Alive the current clip starts at a random point and cross-fades in over 0.1 s;
		/// in Alive, None only randomizes the current clip's start, while the other types set
		/// curStateID, whose setter resets timer and transitions, then play the current animation
		/// with all others stopped.
		/// </summary>
		public void InitAppearState (AppearType apType)
		{
			if (globalState != GlobalState.Alive)
			{
				owner.animation[animData[curAnimID].name].time = UnityEngine.Random.Range(0.0f, owner.animation[animData[curAnimID].name].length);
				owner.animation.CrossFade(animData[curAnimID].name, 0.1f);
			}
			else
			{
				switch (apType)
				{
					case AppearType.None:
						owner.animation[animData[curAnimID].name].time = UnityEngine.Random.Range(0.0f, owner.animation[animData[curAnimID].name].length);
						break;
					case AppearType.ClimbUp:
						curStateID = animStates.GetStateType(StateType.AppearClimbUp);
						break;
					case AppearType.CreepOut:
						curStateID = animStates.GetStateType(StateType.AppearCreepOut);
						break;
					case AppearType.FallDown:
						curStateID = animStates.GetStateType(StateType.AppearFallDown);
						break;
					case AppearType.JumpLeft:
						curStateID = animStates.GetStateType(StateType.AppearJumpLeft);
						break;
					case AppearType.JumpRight:
						curStateID = animStates.GetStateType(StateType.AppearJumpRight);
						break;
					default:
						// Returning here leaves isSetDefaultState false, so Update calls this
						// again with None next frame.
						Debug.LogError("Appear type not supported!!!");
						return;
				}
				owner.animation.Play(animData[curAnimID].name, PlayMode.StopAll);
			}
			isSetDefaultState = true;
		}
		
		private void Play (string animName, float fadeLength)
		{
			owner.animation.Play(animName, PlayMode.StopAll);
		}
		
		private void PlayQueued (string animName, float fadeLength)
		{
			owner.animation.PlayQueued(animName, QueueMode.PlayNow);
		}

		/// <summary>
		/// Reinitializes the existing sub-objects in place in the constructor's order; clips and
		/// events are not added again, so the owner's Animation component must still hold those the
		/// constructor registered, including "Idle".
		/// </summary>
		public void Reset (GlobalState gState, GameObject _owner)
		{
			globalState = gState;
			
			owner = _owner;
			
			animVars.Reset(gState, this);
			animMap.Reset(gState, this);
			animStates.Reset(gState, this);
			animTrans.Reset(gState, this);
			animTrans.UpdateCurTransition(curStateID);

			animTrans.UpdateCurTransition(curStateID);
			curMoveSpeed = GetFloat("Speed");
			curAnimSpeed = 1.0f;
				
			owner.animation.cullingType = AnimationCullingType.AlwaysAnimate;
			owner.animation.playAutomatically = false;
			owner.animation.wrapMode = WrapMode.Default;
			owner.animation.Play("Idle");

			isNeedUpdateAnimation = true;
		}

		/// <summary>
		/// Every state plays at animSp, then Move states are rescaled to animSp × Speed ÷ the
		/// state's own speed: animSp 1, Speed 2 and state speed 4 give 0.5. The owner must carry a
		/// ZombieBase, whose shield animations follow the global speed.
		/// </summary>
		public void SetAnimationSpeed (float animSp)
		{
			curAnimSpeed = animSp;

			foreach (AnimationState state in owner.animation)
			{
				state.speed = curAnimSpeed;
			}

			foreach (int stateID in animStates.GetListStateType(StateType.Move))
			{
				int animID = stateData[stateID].animID;
				owner.animation[animData[animID].name].speed = curAnimSpeed * curMoveSpeed / stateData[stateID].speed;
			}
			ZombieBase zombie = owner.GetComponent<ZombieBase>();
			if (zombie.zombieEquipment != null && zombie.zombieEquipment.hasShield)
			{
				foreach (AnimationState state in zombie.zombieEquipment.ShieldObject.animation)
				{
					state.speed = curAnimSpeed;
				}
			}
		}

		/// <summary>
		/// Each setter marks the controller dirty so the next Update checks transitions against the
		/// new value.
		/// </summary>
		public void SetBool (string name, bool value)
		{
			isNeedUpdateAnimation = true;
			animVars.SetBool(name, value);
		}
		public void SetFloat (string name, float value)
		{
			isNeedUpdateAnimation = true;
			animVars.SetFloat(name, value);
		}
		public void SetInteger (string name, int value)
		{
			isNeedUpdateAnimation = true;
			animVars.SetInteger(name, value);
		}

		/// <summary>
		/// The curStateID setter stores the old state as previous, zeroes curDeltaTime, loads the
		/// new state's length and refreshes transitions; the event is raised afterwards, so
		/// prevStateID already names the state just left.
		/// </summary>
		private void SwitchState(int nextStateID)
		{
			curStateID = nextStateID;

			if (OnStateChanged != null && prevAnimID != -1 && curAnimID != -1 && animData[prevAnimID].clip != null && animData[curAnimID].clip != null)
			{
				AnimatorState previousState = new AnimatorState(
					stateData[prevStateID].name,
					owner.animation[animData[prevAnimID].name].speed );

				AnimatorState currentState = new AnimatorState(
					stateData[curStateID].name,
					owner.animation[animData[curAnimID].name].speed );

				OnStateChanged(previousState, currentState);
			}
		}

		public void Update ()
		{
            // For animation IDs 18 through 25 a pending parameter change is dropped, so only
            // reaching the state's end below can start a transition check this frame.
            if (curAnimID == 19 || curAnimID == 18 || curAnimID == 20 ||
                curAnimID == 21 || curAnimID == 22 || curAnimID == 23 ||
                curAnimID == 24 || curAnimID == 25)
            {
                isNeedUpdateAnimation = false;
            }

			if (isSetDefaultState == false)
			{
				InitAppearState(AppearType.None);
				return;
			}

			// check to see whether current animation is completed or not
			if (curDeltaTime < curStateTime - animTrans.curTransFadeLength)
			{
				// update delta time
				curDeltaTime += Time.deltaTime * curAnimSpeed;

				// The flag rises once, when scaled time reaches the state length minus the current
				// fade, e.g. 0.8 s into a 1.0 s state with a 0.2 s fade; the outer test then fails
				// and the timer stops until the setter resets it.
				if (curDeltaTime >= curStateTime - animTrans.curTransFadeLength)
				{
					// set flag for extra play same animation
					// because some animation need repeat!!!
					isNeedUpdateAnimation = true;
				}
			}


			// check flag to set it's time to update or not
			if (isNeedUpdateAnimation == false)
			{
				return;
			}

			// check to see whether there is any changing in SPEED
			float tempSpeed = GetFloat("Speed");
			if (tempSpeed != curMoveSpeed)
			{
				curMoveSpeed = tempSpeed;

				foreach (int stateID in animStates.GetListStateType(StateType.Move))
				{
					int animID = stateData[stateID].animID;
					owner.animation[animData[animID].name].speed = curAnimSpeed * curMoveSpeed / stateData[stateID].speed;
				}
			}

			// Find some trans that can fit current condition
			int newTransID = animTrans.TransEligibleOfCurState(curStateID, animVars);
			// TransEligibleOfCurState returns -1 when no transition of the current state matches
			// animVars.
			if (newTransID != -1)
			{
				SwitchState(transData[newTransID].destStateID);

				// A destination state without an animation stops here, leaving the dirty flag set
				// for the next frame.
				if (curAnimID == -1)
					return;

				// set layer of anim
				if (prevAnimID != -1)
					owner.animation[animData[prevAnimID].name].layer = 0;

				// The new clip goes on layer 1 and the old one on layer 0, so the new one takes
				// precedence while both play.
				if (curAnimID != -1)
					owner.animation[animData[curAnimID].name].layer = 1;

				if (prevAnimID != -1)
				{
                    owner.animation[animData[prevAnimID].name].wrapMode = WrapMode.Default;
                    // Entering a Dead state stops every clip before the death clip starts.
                    if (stateData[curStateID].type == StateType.Dead)
                        owner.animation.Stop();
                    else// tat xac nen bien mat nguyen cai state trc di 
					    if (owner.animation[animData[prevAnimID].name].wrapMode == WrapMode.Loop)
					    {
						    owner.animation.Play(animData[prevAnimID].name);
					    }
                        
				}

				if (animData[curAnimID].wrapMode == WrapMode.Loop)
					owner.animation[animData[curAnimID].name].wrapMode = WrapMode.Loop;


				// Each play mode starts the new clip its own way and then sets every state's speed
				// to curAnimSpeed; an unknown mode falls back to a plain cross-fade.
				switch (transData[newTransID].playMode)
				{
					case TransitionPlayMode.CrossFade:
						// QueueMode.PlayNow starts the fade at once instead of after the current
						// clip ends.
						owner.animation.CrossFadeQueued(animData[curAnimID].name, transData[newTransID].fadeLength, QueueMode.PlayNow);
						foreach (AnimationState state in owner.animation)
						{
							state.speed = curAnimSpeed;
						}
						break;
					case TransitionPlayMode.Blend:
						owner.animation.Blend(animData[curAnimID].name, 1.0f, transData[newTransID].fadeLength);
						foreach (AnimationState state in owner.animation)
						{
							state.speed = curAnimSpeed;
						}
						break;
					case TransitionPlayMode.Play:
						owner.animation.Play(animData[curAnimID].name, PlayMode.StopAll);
						foreach (AnimationState state in owner.animation)
						{
							state.speed = curAnimSpeed;
						}
						break;
					default:
						owner.animation.CrossFade(animData[curAnimID].name, transData[newTransID].fadeLength);
					    foreach (AnimationState state in owner.animation)
					    {
						    state.speed = curAnimSpeed;
					    }
						break;
				}
			}

			// Cleared after a check, so later frames return early until a setter or the state
			// timer sets it again.
			isNeedUpdateAnimation = false;
		}


		/// <summary>
		/// These accessors forward to the sub-objects and return null, -1 or 0 once Deactive has
		/// dropped them.
		/// </summary>
		[HideInInspector]
		public List<AnimationData>	animData
		{ get { return animMap != null ? animMap.animData : null; } }

		[HideInInspector]
		public int			curAnimID
		{ get { return animVars != null ? animVars.curAnimID : -1; } }

		[HideInInspector]
		public float		curDeltaTime
		{
			get
			{
				return animVars != null ? animVars.curDeltaTime : 0;
			}
			set
			{
				animVars.curDeltaTime = value;
			}
		}

		/// <summary>
		/// Refreshes the transition list for the current state before returning it; null without
		/// animTrans or with a negative state.
		/// </summary>
		[HideInInspector]
		public List<int>	curListTransID
		{
			get
			{
				if (animTrans == null || curStateID < 0)
					return null;
				animTrans.UpdateCurTransition(curStateID);
				return animTrans.curListTransID;
			}
		}

		/// <summary>
		/// The setter needs animVars; every state change goes through it, saving the old ID as
		/// prevStateID, restarting the timer at 0 and loading the new state's length (0 without
		/// animStates).
		/// </summary>
		[HideInInspector]
		public int			curStateID
		{
			get
			{
				return animVars != null ? animVars.curStateID : -1;
			}
			set
			{
				animVars.prevStateID = animVars.curStateID;
				animVars.curStateID = value;
				animVars.curDeltaTime = 0;
				animVars.curStateTime = GetStateTime(value);
				if (animTrans != null)
					animTrans.UpdateCurTransition(value);
			}
		}

		[HideInInspector]
		public float		curStateTime
		{ get { return animVars != null ? animVars.curStateTime : 0; } }

		[HideInInspector]
		public int			prevAnimID
		{ get { return animVars != null ? animVars.prevAnimID : -1; } }

		[HideInInspector]
		public int			prevStateID
		{ get { return animVars != null ? animVars.prevStateID : -1; } }

		[HideInInspector]
		public StateData[]		stateData
		{ get { return animStates != null ? animStates.stateData : null; } }

		[HideInInspector]
		public List<TransitionData>	transData
		{ get { return animTrans != null ? animTrans.transData : null; } }
	}
}
