namespace MeltaNix
{
    /// <summary>
    /// A state as reported by AnimationController.OnStateChanged: its full "Layer.State" name and
    /// the speed of its clip.
    /// </summary>
    public class AnimatorState
    {
        private string name;
        public float speed;

        public AnimatorState(string name, float speed)
        {
            this.name = name;
            this.speed = speed;
        }

        public bool IsName(string stateName)
        {
            return name == stateName;
        }
    }
}
