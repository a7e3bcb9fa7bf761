/*
 * Extends AnimStateDefinition with a numeric state ID and an exit time.
 */
namespace MeltaNix
{
    using UnityEngine;

    public class AnimStateBase : AnimStateDefinition
    {
        public int stateID;
        public float exitTime;
    }
}
