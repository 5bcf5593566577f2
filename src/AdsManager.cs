/*
 * A persistent singleton that decides which ad to show from Unity Ads, AdColony and Chartboost
 * whenever a game location calls ShowAds, with inspector flags deciding which locations show
 * anything. Start initializes only the networks whose ids are filled in, then can load the next
 * scene. Rewarded ads from either video network end in a "FreeCoinsReward" message to the object
 * tagged MAIN. Chartboost interstitial display and close events send "WaitAds" true or false to a
 * PreviewSceneController object if one exists. The Quit location shows a video when one is ready
 * and quits the app five seconds later.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using ChartboostSDK; 

public class AdsManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first copy in Awake; any later copy destroys itself, so this keeps pointing at
	/// the original across scene loads.
	/// </summary>
	public static AdsManager Instance {  get;  private set; }
	public string unityadsGameId;
	public string bundleVersion;
    public string adcolonyAppId;
    public string adcolonyZone;
    public string adcolonyZoneV4VC;
    public string unityadsZoneV4VC;
	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInPreview;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool adsAtQuit;
	[System.NonSerialized]
	public bool isMoreGames;
	public bool autoLoadNextScene;
	public string levelName;
    public GameObject chartboostPrefab;
    /// <summary>
    /// Set once the main-menu AdColony video has been shown and never cleared here, so that video
    /// plays at most once per run.
    /// </summary>
    bool adcolonyOneShot;
	/// <summary>
	/// Flips on each main-menu call that skips AdColony, so calls alternate: first a Chartboost
	/// interstitial, then a Unity Ads video, falling back to Chartboost when Unity Ads is not
	/// ready.
	/// </summary>
	bool isVideoAds;
    
    void Awake()
    {
        // The Chartboost child is created before the duplicate check, so a duplicate's child is
        // destroyed together with it by DestroyImmediate.
        GameObject cb = (GameObject)Instantiate(chartboostPrefab, Vector3.zero, Quaternion.identity);
        cb.transform.parent = this.transform;
        cb.name = "Chartboost";
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        // Keeps the manager and its Chartboost child alive through the scene load that Start may
        // trigger.
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

	/// <summary>
	/// Chartboost events are static, so OnDisable removes the same handlers to stop callbacks into
	/// a disabled or destroyed manager.
	/// </summary>
	void OnEnable()
	{
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
	}
	
	void OnDisable()
	{
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
	}
	
	void Start () 
	{
        // The reward callback is assigned before AdColony is configured.
        AdColony.OnV4VCResult = OnV4VCResult;

		// A null or empty game id skips Unity Ads; the false argument turns test mode off.
		if(unityadsGameId != null && !unityadsGameId.Equals(string.Empty))
		{
			Advertisement.Initialize(unityadsGameId, false);
		}

        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            AdColony.Configure(bundleVersion, adcolonyAppId, adcolonyZone, adcolonyZoneV4VC);
        }

        if(autoLoadNextScene)
        {
            // Runs after the ad networks are set up, so the loaded scene can use ShowAds at once.
            Application.LoadLevel(levelName);
        }
	}
	
	public void ShowAds(Location loc)
	{
		switch(loc)
		{
		case Location.MainMenu:
			if(adsInMainMenu)
			{
				Debug.Log ("adsInMainMenu");
                if (!adcolonyOneShot && AdColony.IsVideoAvailable(adcolonyZone))
                {
                    AdColony.ShowVideoAd(adcolonyZone);
                    adcolonyOneShot = true;
                }
                else
                {
                    if (isVideoAds)
                    {
                        if (Advertisement.IsReady())
                        {
                            Advertisement.Show();
                        }
                        else
                        {
                            Chartboost.showInterstitial(CBLocation.Default);
                        }
                    }
                    else
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    isVideoAds = !isVideoAds;
                }
			}
			break;
		case Location.Garage:
			if(adsInGarage)
			{
				Debug.Log ("adsInGarage");
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Preview:
			if(adsInPreview)
			{
				Debug.Log ("adsInPreview");
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Pause:
			if(adsAtPause)
			{
				Debug.Log ("adsAtPause");
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.MissionEnd:
			if(adsAtMissionEnd)
			{
				Debug.Log ("adsAtMissionEnd");
				Chartboost.showInterstitial(CBLocation.Default);
			}
			break;
		case Location.Quit:
			if(adsAtQuit)
			{
				Debug.Log ("adsAtQuit");
				if(Advertisement.IsReady())
				{
					Advertisement.Show();
				}
				else if(AdColony.IsVideoAvailable(adcolonyZone))
                {
                    AdColony.ShowVideoAd(adcolonyZone);
                }
				// The quit timer starts whether or not any video was shown, giving the app five
				// seconds before it closes.
				Invoke("ExitFromApp", 5);
			}
			break;
		case Location.MoreGames:
			Debug.Log ("MoreGames");
			// MoreGames has no inspector flag and always runs.
			StartCoroutine("ShowMoreGames");
			break;
		}
	}

	IEnumerator ShowMoreGames()
	{
		Chartboost.showMoreApps(CBLocation.Default);
		yield return new WaitForSeconds(1);
		isMoreGames = true;
		Chartboost.showMoreApps(CBLocation.Default);
		yield return new WaitForSeconds(60);
		isMoreGames = false;
	}

    /// <summary>
    /// Returns true when a rewarded ad was started, preferring Unity Ads over AdColony V4VC, and
    /// false when neither is ready. The coins are granted later by RewardUser or OnV4VCResult, not
    /// by this return value.
    /// </summary>
    public bool ShowAdsReward()
    {
        bool result = false;

        if (UnityAdsHelper.IsReady(unityadsZoneV4VC))
        {
            result = true;
            UnityAdsHelper.ShowAd(unityadsZoneV4VC, RewardUser);
        }
        else
        {
            if (AdColony.IsV4VCAvailable(adcolonyZoneV4VC))
            {
                result = true;
                AdColony.OfferV4VC(true, adcolonyZoneV4VC);
            }
        }

        return result;
    }

    void RewardUser()
    {
        // Needs an object tagged MAIN in the current scene; otherwise FindGameObjectWithTag
        // returns null and this line throws.
        GameObject.FindGameObjectWithTag("MAIN").SendMessage("FreeCoinsReward");
    }

    void OnV4VCResult(bool success, string name, int amount)
    {
        // Only a successful AdColony result grants coins, and the same message is sent whatever
        // name or amount is reported.
        if (success)
        {
            GameObject.FindGameObjectWithTag("MAIN").SendMessage("FreeCoinsReward");
        }
    }

	/// <summary>
	/// Closing an interstitial sends false and displaying one sends true, so a preview scene can
	/// wait while an ad covers it. When no object by that name is loaded, nothing is sent.
	/// </summary>
	void didCloseInterstitial(CBLocation location)
	{
		GameObject pc = null;

		try{pc = GameObject.Find("PreviewSceneController");}
		catch{}
		if(pc)
			pc.SendMessage("WaitAds", false);
	}

	void didDisplayInterstitial(CBLocation location)
	{
		GameObject pc = null;
		
		try{pc = GameObject.Find("PreviewSceneController");}
		catch{}
		if(pc)
			pc.SendMessage("WaitAds", true);
	}

	/// <summary>
	/// Called by name through Invoke from the Quit case.
	/// </summary>
	void ExitFromApp()
	{
		Application.Quit();
	}
}

// places in the game where an ad may be shown
public enum Location {
	MainMenu,
	Garage,
	Preview,
	Pause,
	MissionEnd,
	Quit,
	MoreGames
}
