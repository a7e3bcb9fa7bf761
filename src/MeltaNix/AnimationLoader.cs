/*
 * Builds and releases animation data for numbered config slots. For each slot whose
 * AnimConfigTable.animCof entry has isNeedLoaded set, it creates an AnimationMap, an AnimStateSet
 * and an AnimTransitionSet from the file names in that entry. It also keeps one shared
 * AnimVariableSet loaded from a fixed path. LoadAll loads the variables first, then the maps, then
 * the states, then the transitions. The UnLoadAll* methods release only the slots whose flag is
 * false, while UnLoad releases everything and ignores the flags.
 */
namespace MeltaNix
{
    public class AnimationLoader
    {
        public AnimVariableSet animVars;
        /// <summary>
        /// The three arrays are indexed by slot number, and a null entry means that slot is not
        /// loaded. Every per-slot method indexes them directly, so the slot number must be in the
        /// range 0 to 10.
        /// </summary>
        public AnimationMap[] animMap = new AnimationMap[11];
        public AnimStateSet[] animStates = new AnimStateSet[11];
        public AnimTransitionSet[] animTrans = new AnimTransitionSet[11];

        public void LoadAll()
        {
            this.LoadAllVariables();
            this.LoadAllAnimation();
            this.LoadAllStates();
            this.LoadAllTransitions();
        }

        public void LoadAllAnimation()
        {
            // This loop visits slots 0 to 9 only, so slot 10 of each array is filled only by
            // calling a per-slot Load method directly.
            for (int i = 0; i < 10; i++)
            {
                if (AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.LoadAnimation(i);
                }
            }
        }

        public void LoadAllStates()
        {
            for (int i = 0; i < 10; i++)
            {
                if (AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.LoadStates(i);
                }
            }
        }

        public void LoadAllTransitions()
        {
            for (int i = 0; i < 10; i++)
            {
                if (AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.LoadTransitions(i);
                }
            }
        }

        public void LoadAllVariables()
        {
            this.LoadVariables();
        }

        public void LoadAnimation(int gStates)
        {
            // An existing set is unloaded and dropped before it is rebuilt. Reloading a slot
            // therefore replaces its data and does not add to it.
            if (this.animMap[gStates] != null)
            {
                this.animMap[gStates].UnLoad();
                this.animMap[gStates] = null;
            }
            // The new map receives its slot number, then reads every animation named in that
            // slot's map file.
            this.animMap[gStates] = new AnimationMap(gStates);
            this.animMap[gStates].LoadAllAnimationInFile(AnimConfigTable.animCof[gStates].animMapFilename);
        }

        public void LoadStates(int gStates)
        {
            if (this.animStates[gStates] != null)
            {
                this.animStates[gStates].UnLoad();
                this.animStates[gStates] = null;
            }
            this.animStates[gStates] = new AnimStateSet(gStates);
            this.animStates[gStates].LoadAllState(AnimConfigTable.animCof[gStates].animStateFilename);
        }

        public void LoadTransitions(int gState)
        {
            if (this.animTrans[gState] != null)
            {
                this.animTrans[gState].UnLoad();
                this.animTrans[gState] = null;
            }
            this.animTrans[gState] = new AnimTransitionSet(gState);
            this.animTrans[gState].LoadAllTransition(AnimConfigTable.animCof[gState].animTransFilename);
        }

        private void LoadVariables()
        {
            // Unlike the per-slot sets, the variable set is unloaded and then reused as the same
            // instance, and an instance is created only on the first load.
            if (this.animVars != null)
            {
                this.animVars.UnLoad();
            }
            else
            {
                this.animVars = new AnimVariableSet();
            }
            this.animVars.LoadVariable("Config/Animation/Variables");
        }

        /// <summary>
        /// Releases every non-null slot and the variable set whatever their isNeedLoaded flags,
        /// leaving every entry null so that LoadAll can rebuild from scratch.
        /// </summary>
        public void UnLoad()
        {
            if (this.animVars != null)
            {
                this.animVars.UnLoad();
                this.animVars = null;
            }
            for (int i = 0; i < this.animMap.Length; i++)
            {
                if (this.animMap[i] != null)
                {
                    this.animMap[i].UnLoad();
                    this.animMap[i] = null;
                }
            }
            for (int i = 0; i < this.animStates.Length; i++)
            {
                if (this.animStates[i] != null)
                {
                    this.animStates[i].UnLoad();
                    this.animStates[i] = null;
                }
            }
            for (int i = 0; i < this.animTrans.Length; i++)
            {
                if (this.animTrans[i] != null)
                {
                    this.animTrans[i].UnLoad();
                    this.animTrans[i] = null;
                }
            }
        }

        public void UnLoadAllAnimation()
        {
            // Only slots whose isNeedLoaded is false are released, the opposite of the LoadAll*
            // filter. After a flag change, calling this and then LoadAll* keeps exactly the
            // flagged slots loaded.
            for (int i = 0; i < AnimConfigTable.animCof.Length; i++)
            {
                if (!AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.UnLoadAnimation(i);
                }
            }
        }

        public void UnLoadAllStates()
        {
            for (int i = 0; i < AnimConfigTable.animCof.Length; i++)
            {
                if (!AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.UnLoadStates(i);
                }
            }
        }

        public void UnLoadAllTransitions()
        {
            for (int i = 0; i < AnimConfigTable.animCof.Length; i++)
            {
                if (!AnimConfigTable.animCof[i].isNeedLoaded)
                {
                    this.UnLoadTransitions(i);
                }
            }
        }

        /// <summary>
        /// Does nothing if the slot is already empty, so repeated calls are harmless.
        /// </summary>
        public void UnLoadAnimation(int gStates)
        {
            if (this.animMap[gStates] != null)
            {
                this.animMap[gStates].UnLoad();
                this.animMap[gStates] = null;
            }
        }

        public void UnLoadStates(int gStates)
        {
            if (this.animStates[gStates] != null)
            {
                this.animStates[gStates].UnLoad();
                this.animStates[gStates] = null;
            }
        }

        public void UnLoadTransitions(int gState)
        {
            if (this.animTrans[gState] != null)
            {
                this.animTrans[gState].UnLoad();
                this.animTrans[gState] = null;
            }
        }
    }
}
