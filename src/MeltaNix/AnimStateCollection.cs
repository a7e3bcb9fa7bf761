/*
 * Gives an animation controller a view of the shared animation state table for one global state.
 * The table lives in the game controller's AnimationLoader and is indexed by the GlobalState
 * value. The constructor and the stateData getter create the loader and load states when they are
 * missing, so a collection holds only that index and its owner. The constructor and Reset point
 * the owner at the state set's default state and zero its elapsed time. Lookups then go through
 * stateData, which fetches the shared array again on every access.
 */
namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    public class AnimStateCollection
    {
        /// <summary>
        /// Index into the loader's animStates array, taken from the GlobalState cast to int.
        /// </summary>
        private int globalStateIdx;
        public AnimationController owner;

        public AnimStateCollection(GlobalState gState, AnimationController _owner)
        {
            this.globalStateIdx = (int) gState;
            this.owner = _owner;
            if (SingletonMono<GameController>.instance.animLoader == null)
            {
                SingletonMono<GameController>.instance.animLoader = new AnimationLoader();
            }
            if (SingletonMono<GameController>.instance.animLoader.animStates == null)
            {
                SingletonMono<GameController>.instance.animLoader.LoadAllStates();
            }
            // If the table exists but has no entry for this index, only that one state set is
            // loaded.
            if (SingletonMono<GameController>.instance.animLoader.animStates[this.globalStateIdx] == null)
            {
                SingletonMono<GameController>.instance.animLoader.LoadStates(this.globalStateIdx);
            }
            // The owner starts from the state set's default state with zero elapsed time, so the
            // constructor needs a non-null owner.
            this.owner.curStateID = SingletonMono<GameController>.instance.animLoader.animStates[this.globalStateIdx].defaultState;
            this.owner.curDeltaTime = 0f;
        }

        public List<int> GetListStateType(StateType stype)
        {
            if (SingletonMono<GameController>.instance.animLoader == null)
            {
                SingletonMono<GameController>.instance.animLoader = new AnimationLoader();
            }
            if (SingletonMono<GameController>.instance.animLoader.animStates == null)
            {
                SingletonMono<GameController>.instance.animLoader.LoadAllStates();
            }
            // Unlike the constructor, this does not load a missing entry for this index, so the
            // entry must already be loaded.
            return SingletonMono<GameController>.instance.animLoader.animStates[this.globalStateIdx].GetListStateType(stype);
        }

        public float GetStateTime(int stateID)
        {
            if (this.owner != null)
            {
                // stateID indexes the shared stateData array, and the owner supplies the clip time
                // for that state's animID. Without an owner the time is 0.
                return this.owner.GetClipTime(this.stateData[stateID].animID);
            }
            return 0f;
        }

        /// <summary>
        /// Returns the index of the first state of the given type, and only the listed types are
        /// searched. Any other type, or no match, gives -1. Example: if stateData[2] is the first
        /// Attack state, GetStateType(Attack) returns 2.
        /// </summary>
        public int GetStateType(StateType stype)
        {
            switch (stype)
            {
                case StateType.Move:
                case StateType.Attack:
                case StateType.Throw:
                case StateType.BeHit:
                case StateType.AppearClimbUp:
                case StateType.AppearCreepOut:
                case StateType.AppearFallDown:
                case StateType.AppearJumpLeft:
                case StateType.AppearJumpRight:
                case StateType.PowHit:
                {
                    int index = 0;
                    while (index < this.stateData.Length)
                    {
                        if (this.stateData[index].type == stype)
                        {
                            return index;
                        }
                        index++;
                    }
                    break;
                }
                default:
                    break;
            }
            return -1;
        }

        /// <summary>
        /// Reuses the collection for another state set. Unlike the constructor, it assumes the
        /// loader and the entry for gState are already loaded.
        /// </summary>
        public void Reset(GlobalState gState, AnimationController _owner)
        {
            this.globalStateIdx = (int) gState;
            this.owner = _owner;
            this.owner.curStateID = SingletonMono<GameController>.instance.animLoader.animStates[this.globalStateIdx].defaultState;
            this.owner.curDeltaTime = 0f;
        }

        public int count
        {
            get
            {
                // The length of the shared array, or 0 when the entry has no array.
                return ((this.stateData != null) ? this.stateData.Length : 0);
            }
        }

        public StateData[] stateData
        {
            get
            {
                if (SingletonMono<GameController>.instance.animLoader == null)
                {
                    SingletonMono<GameController>.instance.animLoader = new AnimationLoader();
                }
                if (SingletonMono<GameController>.instance.animLoader.animStates == null)
                {
                    SingletonMono<GameController>.instance.animLoader.LoadAllStates();
                }
                return SingletonMono<GameController>.instance.animLoader.animStates[this.globalStateIdx].stateData;
            }
        }
    }
}
