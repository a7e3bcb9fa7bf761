namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The rank badge of the quest screen.
    /// </summary>
    public class RankIconControl : MonoBehaviour
    {
        public UISprite spRank;

        private Vector3 startPos;

        private void Awake()
        {
            startPos = transform.localPosition;
        }

        public void InitIcon(int level)
        {
            spRank.spriteName = "Rank" + level;
            spRank.MakePixelPerfect();
        }

        /// <summary>
        /// Puts the badge back where it started, before the entry tweens play.
        /// </summary>
        public void InitPos()
        {
            transform.localPosition = startPos;
        }
    }
}
