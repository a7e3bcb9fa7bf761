/*
 * Keeps a static table of animation file paths, one entry per GlobalState slot, built once by the
 * static constructor before first use. A slot's three file names matter only when isNeedLoaded is
 * true.
 */
namespace MeltaNix
{
    /// <summary>
    /// The map, state and transition files of each GlobalState slot. Only Alive has data.
    /// </summary>
    public class AnimConfigTable
    {
        public bool isNeedLoaded;
        public string animMapFilename;
        public string animStateFilename;
        public string animTransFilename;

        /// <summary>
        /// Indexed by (int)GlobalState; it has eleven slots.
        /// </summary>
        public static AnimConfigTable[] animCof = new AnimConfigTable[11];

        static AnimConfigTable()
        {
            // Every slot gets an empty entry first, so unused slots read as not needing a load
            // instead of being null.
            for (int i = 0; i < animCof.Length; i++)
            {
                animCof[i] = new AnimConfigTable();
            }
            animCof[(int) GlobalState.Alive] = new AnimConfigTable
            {
                isNeedLoaded = true,
                animMapFilename = "Config/Animation/AliveMap",
                animStateFilename = "Config/Animation/AliveStates",
                animTransFilename = "Config/Animation/AliveTransitions"
            };
        }
    }
}
