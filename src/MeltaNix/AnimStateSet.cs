/*
 * Builds one slot's state array from a state file, pairing each row with its clip from the slot's
 * animation map, and answers which states have a given type. UnLoad drops the array, so
 * LoadAllState must run again before the set is used.
 */
namespace MeltaNix
{
    using System.Collections.Generic;
    using FendaRel;

    /// <summary>
    /// The states of one GlobalState slot, indexed by state id (the rows' ids run 0, 1, 2...). The
    /// first row is the default state.
    /// </summary>
    public class AnimStateSet
    {
        private int globalStateIdx;
        public int defaultState;
        public StateData[] stateData;

        public AnimStateSet(int gState)
        {
            globalStateIdx = gState;
        }

        /// <summary>
        /// Returns indices, which are the state ids; for example, types A, B, A give [0, 2] for A.
        /// </summary>
        public List<int> GetListStateType(StateType stype)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < stateData.Length; i++)
            {
                if (stateData[i].type == stype)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        public void LoadAllState(string file)
        {
            GunConfigTable table = null;
            ConfigLoader.LoadDataConfig(ref table, file);
            List<AnimationData> clips = new AnimationMap((GlobalState) globalStateIdx, null).animData;
            // Sized by row count, so each row id must lie in 0 to Count-1 or the store below
            // throws.
            stateData = new StateData[table.records.Count];
            foreach (AnimationRecord record in table.records)
            {
                stateData[record.id] = new StateData(record, clips[record.animID]);
            }
            // The table needs at least one row, since row 0 is read here.
            defaultState = table.records[0].id;
        }

        public void UnLoad()
        {
            stateData = null;
        }
    }
}
