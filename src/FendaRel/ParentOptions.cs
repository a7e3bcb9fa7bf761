using System;

namespace FendaRel
{
    /// <summary>
    /// What SetParent keeps: the local transform, and the parent's layer.
    /// </summary>
    [Flags]
    public enum ParentOptions
    {
        None = 0,
        PreserveLocalTransform = 1,
        SetParentLayer = 2
    }
}
