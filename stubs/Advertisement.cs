// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements.Advertisement): no ad network; a
// non-empty game id makes it ready and Show prints that a video played.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;

		public static void Initialize(string gameId, bool testMode) { ready = !string.IsNullOrEmpty(gameId); }
		public static bool IsReady() { return ready; }
		public static void Show() { Debug.Log("Unity Ads: video played"); }

		internal static void Clear() { ready = false; }
	}
}
