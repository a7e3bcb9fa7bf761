using UnityEngine;

/// <summary>
/// Destroys its GameObject once at least time seconds have passed; a zero or negative time destroys
/// it on the first frame.
/// </summary>
public class TimedDestroy : MonoBehaviour {
	
	public float time;
	private float elapsedTime;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		elapsedTime += Time.deltaTime;
		if (elapsedTime >= time)	
		{
			Destroy(gameObject);
		}
	
	}
}
