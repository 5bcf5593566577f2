// Stand-in for the AdColony SDK (AdColony): no ad network; the configured zones have videos,
// ShowVideoAd prints, and OfferV4VC prints and reports a successful reward.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action<bool, string, int> OnV4VCResult;
	static string[] zones = new string[0];

	public static void Configure(string version, string appId, params string[] zoneIds) { zones = zoneIds; }
	public static bool IsVideoAvailable(string zone) { return !string.IsNullOrEmpty(zone) && Array.IndexOf(zones, zone) >= 0; }
	public static bool IsV4VCAvailable(string zone) { return IsVideoAvailable(zone); }
	public static void ShowVideoAd(string zone) { Debug.Log("AdColony: video played in zone " + zone); }

	public static void OfferV4VC(bool showPopup, string zone)
	{
		Debug.Log("AdColony: rewarded video played in zone " + zone);
		if (OnV4VCResult != null) OnV4VCResult(true, zone, 1);
	}
}
