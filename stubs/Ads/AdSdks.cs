// Stand-in for the ad and publisher SDKs: calls return; the quit dialog quits.
using UnityEngine;

public class CytarenSdk
{
	public static readonly CytarenSdk Instance = new CytarenSdk();

	public void ShowInterstitial() { }
}

public class SochoSdk
{
	public static readonly SochoSdk Instance = new SochoSdk();

	public void OpenQuitGame() { Application.Quit(); }
}

public class AdmobManager : MonoBehaviour { }

public class AdColonyManager : MonoBehaviour { }
