namespace MeltaNix
{
    using FileHelpers;
    using UnityEngine;

    /// <summary>
    /// One clip of an animation map file, in column order: name (also the clip's name), length in
    /// seconds, layer, wrap mode, the move speed the clip was made for, and the share of the clip
    /// at which an attack or throw lands.
    /// </summary>
    [IgnoreFirst(1), IgnoreCommentedLines("//"), DelimitedRecord("\t")]
    public class AnimationData
    {
        public string name;
        public float length;
        public int layer;
        public WrapMode wrapMode;
        public float speed;
        public float attackDonePercent;

        [FieldIgnored]
        public AnimationClip clip;

        /// <summary>
        /// Clip events added so far; the clip is shared by every controller of its slot.
        /// </summary>
        [FieldIgnored]
        public int eventCount;
    }
}
