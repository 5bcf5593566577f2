// Stand-in for the Chartboost SDK (ChartboostSDK): no ad network; an interstitial prints, then is
// reported displayed and closed; the more-apps page prints.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial shown at " + location);
			if (didDisplayInterstitial != null) didDisplayInterstitial(location);
			if (didCloseInterstitial != null) didCloseInterstitial(location);
		}

		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost: more apps shown at " + location); }
	}
}
