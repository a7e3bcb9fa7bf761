/*
 * Loads one slot's transition file into a list whose positions are the transition ids used
 * elsewhere. Each record is built against the loader's shared variable set, which is loaded first
 * when it is absent.
 */
namespace MeltaNix
{
    using System.Collections.Generic;

    /// <summary>
    /// The transitions of one GlobalState slot, indexed by row order.
    /// </summary>
    public class AnimTransitionSet
    {
        public List<TransitionData> transData;

        public AnimTransitionSet(int gState)
        {
        }

        public void LoadAllTransition(string file)
        {
            TransitionDataTable table = null;
            FendaRel.ConfigLoader.LoadDataConfig(ref table, file);
            AnimationLoader loader = SingletonMono<GameController>.instance.animLoader;
            // TransitionData takes the variables, so they must exist before any record is built.
            if (loader.animVars == null)
            {
                loader.LoadAllVariables();
            }
            transData = new List<TransitionData>();
            foreach (TransitionRecord record in table.records)
            {
                transData.Add(new TransitionData(record, loader.animVars));
            }
        }

        public void UnLoad()
        {
            transData = null;
        }
    }
}
