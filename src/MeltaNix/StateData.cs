namespace MeltaNix
{
    using System;

    /// <summary>
    /// One state: its "Layer.State" name, kind and clip, with the clip's speed and attack point.
    /// </summary>
    public class StateData
    {
        public string name;
        public StateType type;
        public int animID;
        public float speed;
        public float attackDonePercent;

        public StateData(AnimationRecord record, AnimationData anim)
        {
            name = record.name;
            type = (StateType) Enum.Parse(typeof(StateType), record.type);
            animID = record.animID;
            speed = anim.speed;
            attackDonePercent = anim.attackDonePercent;
        }
    }
}
