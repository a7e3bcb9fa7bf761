/*
 * None is zero, so an unset AppearType value means None.
 */
namespace MeltaNix
{
    public enum AppearType
    {
        None,
        ClimbUp,
        CreepOut,
        FallDown,
        JumpLeft,
        JumpRight
    }
}
