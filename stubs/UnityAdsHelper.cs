// Stand-in for the Unity Ads helper script (UnityAdsHelper): a zone is ready when Unity Ads is
// initialized and the zone is named; ShowAd plays the video and reports its end.
using System;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
	public static bool IsReady(string zone) { return Advertisement.IsReady() && !string.IsNullOrEmpty(zone); }

	public static void ShowAd(string zone, Action onFinished)
	{
		Advertisement.Show();
		if (onFinished != null) onFinished();
	}
}
