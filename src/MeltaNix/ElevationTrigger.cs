using UnityEngine;

namespace MeltaNix
{
    public class ElevationTrigger : MonoBehaviour
    {
        public float heightPlus;
        private float t = 0f;

        /// <summary>
        /// Every collider entering the zone must carry an ObjectHeightHandler.
        /// </summary>
        public void OnTriggerEnter(Collider order)
        {
            order.gameObject.GetComponent<ObjectHeightHandler>().ObjEnter(heightPlus);
        }

        public void OnTriggerExit(Collider order)
        {
            order.gameObject.GetComponent<ObjectHeightHandler>().ObjExit();
        }

        public void OnTriggerStay(Collider order)
        {
            order.gameObject.GetComponent<ObjectHeightHandler>().ObjStay(heightPlus);
        }
    }
}
