/*
 * Shows or hides a foreground and a background child by rotating them about Y: showPos is no
 * rotation and hidePos is 90 degrees. Show and Hide always set the foreground and let the flag
 * decide the background, so the background can stay shown behind a hidden foreground. Init names
 * the object and hides both children.
 */
using UnityEngine;

public class SkullController : MonoBehaviour
{
	#region FUNCTION
	public void DestroyMe()
	{
		// Both parts are hidden, while isShowBackGround and the object itself stay as they are.
		foreGround.transform.localRotation = Quaternion.Euler(hidePos);
		backGround.transform.localRotation = Quaternion.Euler(hidePos);
	}
	
	
	public void Hide(bool _isShowBackground)
	{
		isShowBackGround = _isShowBackground;
		foreGround.transform.localRotation = Quaternion.Euler(hidePos);
		if(!isShowBackGround)
			backGround.transform.localRotation = Quaternion.Euler(hidePos);
		else 
			backGround.transform.localRotation = Quaternion.Euler(showPos);;
	}
	
	public void Init(int _index, bool _isShowBackground)
	{
		index = _index;
		// Index 3 names the object "Skull3".
		gameObject.name = SkullName + index.ToString();
		isShowBackGround = _isShowBackground;
		foreGround.transform.localRotation = Quaternion.Euler(hidePos);
		backGround.transform.localRotation = Quaternion.Euler(hidePos);
		
	}
	
	public void Show(bool _isShowBackground)
	{
		isShowBackGround = _isShowBackground;
		foreGround.transform.localRotation = Quaternion.Euler(showPos);
		
		if(!isShowBackGround)
			backGround.transform.localRotation = Quaternion.Euler(hidePos);
		else 
			backGround.transform.localRotation = Quaternion.Euler(showPos);
	}
	#endregion
	
	#region VARIABLE	
	private bool isShowBackGround;
	
	private int index;
	
	private static Vector3 hidePos = new Vector3(0, 90f, 0);
	
	private static Vector3 showPos = new Vector3(0, 0, 0);
	
	public GameObject foreGround;
	
	public GameObject backGround;
	
	private static string SkullName = "Skull";
	#endregion
	
	void Start () {
		
	}
	
}
