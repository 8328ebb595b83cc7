// Stand-in for the ad service: no ads are shown here, each call only logs which ad it stands for.
using UnityEngine;

public class ADManager
{
	public static ADManager Instance = new ADManager();

	public void ShowInterstial()
	{
		Debug.Log("Ad: interstitial");
	}

	public void ShowLevelPauseCompleteQuitAds()
	{
		Debug.Log("Ad: full-screen (pause, complete, quit)");
	}

	public void ShowAdmobSmallBannerAtTopLeft()
	{
		Debug.Log("Ad: show small banner top left");
	}

	public void ShowAdmobSmallBannerAtTopRight()
	{
		Debug.Log("Ad: show small banner top right");
	}

	public void HideAdmobSmallBannerAtTopLeft()
	{
		Debug.Log("Ad: hide small banner top left");
	}

	public void HideAdmobSmallBannerAtTopRight()
	{
		Debug.Log("Ad: hide small banner top right");
	}

	public void BackPress()
	{
		Debug.Log("Ad: back press");
	}
}
