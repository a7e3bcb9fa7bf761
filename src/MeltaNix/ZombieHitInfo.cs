namespace MeltaNix
{
    /// <summary>
    /// A zombie caught by a skill and its distance from the skill's centre.
    /// </summary>
    public class ZombieHitInfo
    {
        public float distance;
        public ZombieBase zombie;

        public ZombieHitInfo(float distance, ZombieBase zombie)
        {
            this.distance = distance;
            this.zombie = zombie;
        }
    }
}
