namespace MeltaNix
{
    /// <summary>
    /// Kind of an animation state, read by name from the state files; None for states with no
    /// clip event or speed scaling (idle, stand).
    /// </summary>
    public enum StateType
    {
        None,
        Move,
        Attack,
        Throw,
        BeHit,
        Dead,
        ChangeState,
        PowHit,
        AppearClimbUp,
        AppearCreepOut,
        AppearFallDown,
        AppearJumpLeft,
        AppearJumpRight
    }
}
