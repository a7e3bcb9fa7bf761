/*
 * Thin static wrappers over GameObject's activeInHierarchy and SetActive, plus an empty
 * MonoBehaviour subclass.
 */
using UnityEngine;
public class SimpleBehaviour : MonoBehaviour {
}
public static class GameObjectUtil{
	internal static bool activeInHierarchy(GameObject obj){ return obj.activeInHierarchy; }
	internal static void SetActive(GameObject obj, bool state){ obj.SetActive(state); }
}
