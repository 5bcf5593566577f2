using UnityEngine;

/// <summary>
/// Shows the ad configured for loc when the scene starts, provided an AdsManager exists.
/// </summary>
public class AdsRunAtStart : MonoBehaviour
{
	public Location loc;
	// Use this for initialization
	void Start ()
    {
		if(AdsManager.Instance)
			AdsManager.Instance.ShowAds(loc);
	}
}
