// Stand-in for the AdMob ad plugin (an ad service, not rebuilt): it shows no ad and prints what it
// would show.
using UnityEngine;

public class AdmobVNTIS : MonoBehaviour
{
	public void showBanner ()
	{
		System.Console.WriteLine ("Ad: banner shown");
	}
	public void hideBanner ()
	{
		System.Console.WriteLine ("Ad: banner hidden");
	}
}

public class AdmobVNTIS_Interstitial : MonoBehaviour
{
	public void showInterstitial ()
	{
		System.Console.WriteLine ("Ad: interstitial shown");
	}
}
