/*
 * Sets Time.timeScale to timeScale once, on the first frame where isScale and scaleNow are both
 * true; setting scaleNow again applies it again.
 */
using UnityEngine;

public class TimeScaleController : MonoBehaviour
{
	public float timeScale = 0.1f;
	public bool isScale = true;
	public bool scaleNow = true;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isScale&&scaleNow) 
		{
			scaleNow=false;
			Time.timeScale = timeScale;		
		}
	}
}
