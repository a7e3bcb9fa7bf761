namespace MeltaNix
{
    /// <summary>
    /// How a zombie enters the battle.
    /// </summary>
    public enum ZombieAppearType
    {
        Normal,
        ClimbUp,
        ClimbUpRightLeft,
        Falldown,
        FalldownLeft,
        JumpLeft,
        JumpRight,
        CreepOutTop,
        CreepOutButtom,
        CreepOutLeft,
        CreepOutRight
    }
}
