using UnityEngine;

namespace FendaRel
{
    public static class VectorExtensions
    {
        /// <summary>
        /// True when a and b are at most dist apart.
        /// </summary>
        public static bool Approx(Vector3 a, Vector3 b, float dist)
        {
            return (a - b).sqrMagnitude <= dist * dist;
        }
    }
}
