// Stand-in for the AdMob banner and interstitial component (ads, not rebuilt): it shows the banner
// when it starts and prints what it shows or hides.
using System;
using UnityEngine;

public class ShowAdMob : MonoBehaviour
{
	void Start()
	{
		showBanner();
	}

	public void showBanner()
	{
		Console.WriteLine("[ads] banner shown");
	}

	public void hideBanner()
	{
		Console.WriteLine("[ads] banner hidden");
	}

	public void showInterstitial()
	{
		Console.WriteLine("[ads] interstitial shown");
	}
}
