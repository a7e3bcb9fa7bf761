/*
 * Forwards trigger enter, stay and exit to the other object's ObjectHeightHandler, passing
 * heightPlus on enter and stay; every object entering must carry that component.
 */
using UnityEngine;

namespace MeltaNix
{
    public class ElevationTrigger : MonoBehaviour
    {
        public float heightPlus;
        private float t = 0f;

        public void OnTriggerEnter(Collider other)
        {
            other.gameObject.GetComponent<ObjectHeightHandler>().ObjEnter(heightPlus);
        }

        public void OnTriggerExit(Collider other)
        {
            other.gameObject.GetComponent<ObjectHeightHandler>().ObjExit();
        }

        public void OnTriggerStay(Collider other)
        {
            other.gameObject.GetComponent<ObjectHeightHandler>().ObjStay(heightPlus);
        }
    }
}
