/*
 * Holds one controller's variable values by name, plus its current and previous state ids and
 * timing. Reset returns it to no state (-1) and refills the values from the loader's shared
 * variable set, loading that set on first use. State ids are turned into clip ids through the
 * owner's state data.
 */
namespace MeltaNix
{
    using System.Collections.Generic;

    /// <summary>
    /// One controller's variable values and state timing. Every value is kept as a float; bools
    /// are 0 or 1.
    /// </summary>
    public class AnimationVariables
    {
        private AnimationController owner;
        private Dictionary<string, float> values = new Dictionary<string, float>();

        public int curStateID;
        public int prevStateID;
        public float curDeltaTime;
        public float curStateTime;

        public AnimationVariables(GlobalState gState, AnimationController _owner)
        {
            Reset(gState, _owner);
        }

        public int curAnimID
        {
            // -1 means no state; otherwise the clip id comes from the owner's state data.
            get { return curStateID < 0 ? -1 : owner.stateData[curStateID].animID; }
        }

        public int prevAnimID
        {
            get { return prevStateID < 0 ? -1 : owner.stateData[prevStateID].animID; }
        }

        public bool GetBool(string name)
        {
            // Any non-zero value reads as true, so SetFloat(name, 0.5f) reads back as true.
            return values[name] != 0f;
        }

        public float GetFloat(string name)
        {
            // Reading a name that is neither in the variable set nor set since the last reset
            // throws KeyNotFoundException.
            return values[name];
        }

        public int GetInteger(string name)
        {
            // The cast truncates toward zero: 2.7 reads as 2, and -2.7 as -2.
            return (int) values[name];
        }

        /// <summary>
        /// Back to no state and every variable of the set at zero.
        /// </summary>
        public void Reset(GlobalState gState, AnimationController _owner)
        {
            owner = _owner;
            curStateID = -1;
            prevStateID = -1;
            curDeltaTime = 0f;
            curStateTime = 0f;
            AnimationLoader loader = SingletonMono<GameController>.instance.animLoader;
            if (loader.animVars == null)
            {
                loader.LoadAllVariables();
            }
            // Cleared first so names set outside the variable set do not survive a reset.
            values.Clear();
            foreach (NameTypeRecord variable in loader.animVars.records)
            {
                values[variable.name] = 0f;
            }
        }

        public void SetBool(string name, bool value)
        {
            values[name] = value ? 1f : 0f;
        }

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            values[name] = value;
        }
    }
}
