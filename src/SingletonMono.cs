using UnityEngine;

/// <summary>
/// A scene singleton: instance finds the object in the scene on first use (and again once it is
/// destroyed). Duplicates are left alone.
/// </summary>
public abstract class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}
}
