namespace MeltaNix
{
    using System.Collections.Generic;

    /// <summary>
    /// One controller's view of its slot's transitions: those leaving the current state, and the
    /// fade of the current state's exit transition.
    /// </summary>
    public class AnimationTransitions
    {
        private int globalStateIdx;
        public List<int> curListTransID = new List<int>();
        public float curTransFadeLength;

        public AnimationTransitions(GlobalState gState, AnimationController owner)
        {
            Reset(gState, owner);
        }

        public List<TransitionData> transData
        {
            get
            {
                AnimationLoader loader = SingletonMono<GameController>.instance.animLoader;
                if (loader.animTrans[globalStateIdx] == null)
                {
                    loader.LoadTransitions(globalStateIdx);
                }
                return loader.animTrans[globalStateIdx].transData;
            }
        }

        public void Reset(GlobalState gState, AnimationController owner)
        {
            globalStateIdx = (int) gState;
            curListTransID.Clear();
            curTransFadeLength = 0f;
        }

        /// <summary>
        /// The first transition, in file order, out of the current state whose conditions hold;
        /// -1 when none does.
        /// </summary>
        public int TransEligibleOfCurState(int stateID, AnimationVariables vars)
        {
            foreach (int transID in curListTransID)
            {
                if (transData[transID].IsEligible(vars, curTransFadeLength))
                {
                    return transID;
                }
            }
            return -1;
        }

        public void UpdateCurTransition(int stateID)
        {
            curListTransID.Clear();
            curTransFadeLength = 0f;
            List<TransitionData> all = transData;
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].sourceStateID == stateID)
                {
                    curListTransID.Add(i);
                    if (all[i].hasExitTime)
                    {
                        curTransFadeLength = all[i].fadeLength;
                    }
                }
            }
        }
    }
}
