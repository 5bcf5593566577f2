/*
 * Runs one xUnit test per job a player meets in the game, each starting from the engine reset that
 * GameTest performs and driving scenes through Host commands such as click, enter, wait, touch,
 * key and velocity. A test loads a scene with Boot, or with BootToMenu when it needs the bootstrap
 * path and its ads. It then checks objects found by name, Text contents, positions, PlayerPrefs
 * values and the captured console log. Several timings are checked by waiting just short of a
 * threshold and then just past it. GameTest's Dispose also fails any test whose log holds
 * "Error:".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, as a player would meet it.
/// </summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Once the bootstrap has moved on to logo, loading start must keep the same AdsManager
	/// instance and leave exactly one object of that name, so the manager outlives the scene change
	/// without being duplicated.
	/// </summary>
	[Fact]
	public void BootSetsUpAdsOnceAndGoesOn()
	{
		Host.Boot();
		AdsManager first = AdsManager.Instance;
		Run("wait 0.1");
		Assert.Equal("logo", Application.loadedLevelName);
		Engine.LoadLevel("start");
		Assert.Same(first, AdsManager.Instance);
		Assert.Single(System.Array.FindAll(Engine.Objects, g => g.name == "AdsManager"));
	}

	/// <summary>
	/// Alpha is sampled mid fade-in at 0.5 s and near full at 5 s; the scene is still logo at 6 s
	/// and menu by 7 s.
	/// </summary>
	[Fact]
	public void LogoFadesInThenOutToMenu()
	{
		Boot("logo");
		Run("wait 0.5");
		Assert.InRange(Find("Logo").GetComponent<Image>().color.a, 0.3f, 0.7f);
		Run("wait 4.5");
		Assert.True(Find("Logo").GetComponent<Image>().color.a > 0.8f);
		Run("wait 1");
		Assert.Equal("logo", Application.loadedLevelName);
		Run("wait 1");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuButtons()
	{
		Boot("menu");
		Run("click MAIN OnBtnOptions true", "click AudioOff OnBtnAudio false", "click MAIN OnBtnRate", "click MAIN OnBtnJoin", "click MAIN OnBtnJoin2");
		Assert.True(Shown("Options") && !Shown("Menu"));
		Assert.True(Shown("AudioOffBtn") && !Shown("AudioOnBtn"));
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.citycar", Log);
		Assert.Contains("Open URL: https://example.com/group", Log);
		Assert.Contains("Social Group Link not defined", Log);
		Run("click MAIN OnBtnOptions false", "click MAIN OnBtnGarage");
		Assert.Equal("garage", Application.loadedLevelName);
	}

	/// <summary>
	/// Request order is read from positions in the log: Chartboost first, Unity Ads second. The
	/// Split count covers every "more apps" since boot, not only those after OnBtnMore.
	/// </summary>
	[Fact]
	public void MainMenuAdsTakeTurns()
	{
		BootToMenu();
		Assert.Contains("AdColony: video played", Log);
		Run("click AdsManager ShowAds MainMenu", "click AdsManager ShowAds MainMenu");
		int chartboost = Log.IndexOf("Chartboost: interstitial"), unity = Log.IndexOf("Unity Ads: video played");
		Assert.True(chartboost > 0 && unity > chartboost);
		Run("click MAIN OnBtnMore", "wait 1.1");
		Assert.Equal(2, Log.Split("more apps").Length - 1);
	}

	/// <summary>
	/// With no stored progress city2 starts locked. Pressing city hides the other buttons, centres
	/// city within 2 s, swaps the labels, and loads the level within 5 s more.
	/// </summary>
	[Fact]
	public void LevelPressSlidesToCentreThenLoads()
	{
		Boot("levels");
		Assert.True(Find("city2").transform.Find("Lock").gameObject.activeSelf);
		Assert.False(Find("city2").GetComponent<Button>().interactable);
		Run("click city OnBtnLevel");
		Assert.False(Shown("city2"));
		Run("wait 2");
		Assert.Equal(Vector3.zero, Find("city").transform.localPosition);
		Assert.True(Shown("LoadingLabel") && !Shown("SelectLevelLabel"));
		Run("wait 5");
		Assert.Equal("city", Application.loadedLevelName);
	}

	/// <summary>
	/// At 4.8 s the loading scene is still up; by 5.1 s the scene named in playerLevel has replaced
	/// it.
	/// </summary>
	[Fact]
	public void LoadingLoadsStoredLevelAfterFiveSeconds()
	{
		PlayerPrefs.SetString("playerLevel", "city2");
		Boot("loading");
		Run("wait 4.8");
		Assert.Equal("loading", Application.loadedLevelName);
		Run("wait 0.3");
		Assert.Equal("city2", Application.loadedLevelName);
	}

	[Fact]
	public void GarageBrowsesAndSelects()
	{
		PlayerPrefs.SetInt("Car1Open", 1);
		Boot("garage");
		Assert.True(Shown("car0") && Shown("Selected") && !Shown("Select"));
		Run("click MAIN OnBtnNext", "click MAIN OnBtnNext");
		Assert.True(Shown("car2") && Shown("LockIcon") && Shown("Buy"));
		Assert.Equal("price : 5000", Text("Price"));
		Run("click MAIN OnBtnPrev", "click MAIN OnBtnSelect");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCarIndex"));
		Assert.True(Shown("car1") && Shown("Selected") && !Shown("Buy"));
		Run("click MAIN OnBtnExit");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	/// <summary>
	/// From 600 the purchase leaves 100, so car1 costs 500 here; the dialog is closed before
	/// PlayerBuyCar, as a player would close it.
	/// </summary>
	[Fact]
	public void BuyingACar()
	{
		StoreMoney(600);
		Boot("garage");
		Run("click MAIN OnBtnNext", "click MAIN OnBtnBuy");
		Assert.True(Shown("DialogBuying"));
		Run("click DialogBuying SetActive false", "click MAIN PlayerBuyCar");
		Assert.Equal("100", Text("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Car1Open"));
		Assert.True(Shown("Select") && !Shown("Buy") && !Shown("LockIcon"));
	}

	/// <summary>
	/// Each video adds 1000. An empty Unity Ads zone makes UnityAdsHelper.IsReady false, so the
	/// second video comes from AdColony; with both zones empty only the no-video dialog appears.
	/// </summary>
	[Fact]
	public void FreeCoinsByRewardedVideo()
	{
		BootToMenu();
		Run("click MAIN OnBtnGarage", "click MAIN OnBtnFreeCoins");
		Assert.True(Shown("DialogFreeCoins"));
		Run("click MAIN OnBtnShowRewardedVideo");
		Assert.Equal("1000", Text("Money"));
		AdsManager.Instance.unityadsZoneV4VC = "";
		Run("click MAIN OnBtnShowRewardedVideo");
		Assert.Equal("2000", Text("Money"));
		Assert.Contains("AdColony: rewarded video", Log);
		AdsManager.Instance.adcolonyZoneV4VC = "";
		Run("click MAIN OnBtnShowRewardedVideo");
		Assert.True(Shown("DialogNoVideo"));
		Assert.Equal("2000", Text("Money"));
	}

	/// <summary>
	/// After adding 25 to 300, the save must write the Md5Sum of "325" under the verify field.
	/// </summary>
	[Fact]
	public void MoneyLoadsAddsAndSaves()
	{
		StoreMoney(300);
		Boot("city");
		Assert.Equal("300", Text("Money"));
		Run("click MAIN AddMoney 25");
		Assert.Equal("325", Text("Money"));
		Assert.Contains("Sound: coin_bay", Log);
		Assert.Equal(Utilities.Md5Sum("325"), PlayerPrefs.GetString(Utilities.moneyVerifyField));
	}

	/// <summary>
	/// Lowered puts the wheels at y -0.1 and the car at 0.65. Switching cars and back must restore
	/// the hitch and the height; the parts are checked in PlayerPrefs only after leaving the
	/// garage.
	/// </summary>
	[Fact]
	public void TuningPartsAreFittedAndRemembered()
	{
		Boot("garage");
		Run("click MAIN OnBtnTuningPart TowHitch", "click MAIN OnBtnTuningPart Stripes", "click MAIN OnBtnTuningPart Lowered");
		Assert.False(Shown("StockBumper"));
		Assert.True(Shown("Hitch(Clone)"));
		Assert.Equal("stripes", Find("Body").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal(-0.1f, Find("WheelL").transform.localPosition.y, 3);
		Assert.Equal(0.65f, Find("car0").transform.localPosition.y, 3);
		Run("click MAIN OnBtnTuningPart StockRear");
		Assert.True(Shown("StockBumper") && !Shown("Hitch(Clone)"));
		Run("click MAIN OnBtnTuningPart TowHitch", "click MAIN OnBtnNext", "click MAIN OnBtnPrev");
		Assert.True(Shown("Hitch(Clone)") && !Shown("StockBumper"));
		Assert.Equal(0.65f, Find("car0").transform.localPosition.y, 3);
		Run("click MAIN OnBtnExit");
		Assert.Equal(1, PlayerPrefs.GetInt("Car0hitchTex"));
		Assert.Equal(1, PlayerPrefs.GetInt("Car0WheelLength"));
	}

	/// <summary>
	/// Colours are compared as strings because this Color has no equality operator, and the
	/// two-place rounding hides float noise. The swatch keeps alpha 0.8 while the body is opaque.
	/// </summary>
	[Fact]
	public void PaintColoursCarAndButtons()
	{
		Boot("garage");
		Assert.Equal(new Color(0, 0, 1, 0.8f).ToString(), Find("Color1").GetComponent<Image>().color.ToString());
		Run("click car0 SetColor 1");
		Assert.Equal(new Color(0, 0, 1).ToString(), Find("Body").GetComponent<Renderer>().material.color.ToString());
	}

	/// <summary>
	/// A one-finger drag turns the camera 35 degrees, checked to the nearest degree. The two-finger
	/// commands set the distance to CarSpot to 1.5, then to 1.4. After a touch the spin holds for 4
	/// s and resumes within 2 s more.
	/// </summary>
	[Fact]
	public void GarageCameraSpinsAndFollowsTouches()
	{
		Boot("garage");
		float y0 = Find("Camera").transform.eulerAngles.y;
		Run("wait 1");
		float y1 = Find("Camera").transform.eulerAngles.y;
		Assert.True(y1 > y0);
		Run("touch 100 100 10 0");
		float y2 = Find("Camera").transform.eulerAngles.y;
		Assert.Equal(y1 + 35, y2, 0);
		Run("touch 100 100 5 0 200 100 -5 0");
		Assert.Equal(1.5f, Vector3.Distance(Pos("Camera"), Pos("CarSpot")), 3);
		Run("touch 100 100 5 0 150 100 -5 0");
		Assert.Equal(1.4f, Vector3.Distance(Pos("Camera"), Pos("CarSpot")), 3);
		Run("wait 4");
		Assert.Equal(y2, Find("Camera").transform.eulerAngles.y, 0);
		Run("wait 2");
		Assert.True(Find("Camera").transform.eulerAngles.y > y2 + 1);
	}

	/// <summary>
	/// A velocity of 10 along x reads 36, the speed times 3.6. Only the selected Car1 is shown, at
	/// StartPoint, with the camera 6 behind it and 3 above.
	/// </summary>
	[Fact]
	public void RaceKeepsSelectedCarWithCameraAndSpeed()
	{
		PlayerPrefs.SetInt("SelectedCarIndex", 1);
		Boot("city");
		Assert.True(!Shown("Car0") && Shown("Car1") && !Shown("Car2"));
		Assert.Equal(Pos("StartPoint"), Pos("Car1"));
		Transform car = Find("Car1").transform;
		Assert.Equal(car.position - car.forward * 6 + Vector3.up * 3, Pos("Camera"));
		Run("velocity Car1 10 0 0");
		Assert.Equal("36", Text("Speed"));
	}

	/// <summary>
	/// The briefing freezes time, and cancelling restores scale 1. One second into the start the
	/// countdown reads 3 with the car kinematic; 3.1 s later the rival is enabled and the car
	/// freed.
	/// </summary>
	[Fact]
	public void RoadIconBriefAndStart()
	{
		Boot("city");
		Run("enter Icon0 Car0");
		Assert.True(Time.timeScale < 0.001f && Shown("Briefing"));
		Assert.Equal("track0", Find("Briefing").transform.Find("Image").GetComponent<Image>().sprite.name);
		Run("click MAIN CancelRace");
		Assert.True(Time.timeScale == 1 && !Shown("Briefing"));
		Run("wait 2.1", "enter Icon0 Car0", "click MAIN StartRace", "wait 1");
		Assert.Equal(Pos("Track0").x, Pos("Car0").x);
		Assert.Equal(Pos("RivalStart0"), Pos("Rival0"));
		Assert.True(Find("Car0").GetComponent<Rigidbody>().isKinematic);
		Assert.Equal("3", Text("ExpandingMessage(Clone)"));
		Run("wait 3.1");
		Assert.True(Find("Rival0").GetComponent<SmartAICar2_3>().enabled);
		Assert.False(Find("Car0").GetComponent<Rigidbody>().isKinematic);
		Assert.False(Shown("Icon1"));
	}

	/// <summary>
	/// Each checkpoint pays 50 with a floating "+50", Finish0 appears only after CP0.2, and
	/// ResetCar puts the car back on the last checkpoint passed.
	/// </summary>
	[Fact]
	public void CheckpointsCountAndPay()
	{
		Boot("city");
		StartRace(0);
		Assert.Equal("0 /3", Text("CpCounter"));
		Assert.False(Shown("Finish0"));
		Run("enter CP0.1 Car0");
		Assert.Equal("1 /3", Text("CpCounter"));
		Assert.Equal("50", Text("Money"));
		Assert.Equal("+50", Text("FloatingMessage(Clone)"));
		Run("enter CP0.2 Car0");
		Assert.True(Shown("Finish0"));
		Run("click MAIN ResetCar");
		Assert.Equal(Pos("CP0.2"), Pos("Car0"));
	}

	/// <summary>
	/// At 50 each, the two checkpoints give 100 of the 600 shown after the win. The ad check
	/// searches only the log after city loaded.
	/// </summary>
	[Fact]
	public void PlayerWins()
	{
		BootToMenu();
		Run("click MAIN OnBtnFreeRide");
		StartRace(0);
		Run("enter CP0.1 Car0", "enter CP0.2 Car0", "enter Finish0 Car0");
		Assert.Equal("YOU WIN", Text("Message"));
		Assert.Equal("600", Text("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Track0"));
		Assert.Equal(1, PlayerPrefs.GetInt("cityComplete"));
		Assert.True(Find("Completed0").GetComponent<Renderer>().enabled);
		Assert.True(Shown("Icon0") && Shown("Icon1"));
		Run("wait 1.1");
		Assert.Contains("adsInMainMenu", Log.Substring(Log.IndexOf("Loaded scene: city")));
		Run("wait 3");
		Assert.Equal(0, Find("HudRace").transform.localPosition.y, 0);
	}

	/// <summary>
	/// Escape toggles pause, time scale and audio together. Restart passes through loading with
	/// playerLevel set to city, so city is running again by the time Menu is pressed.
	/// </summary>
	[Fact]
	public void PauseRestartMenu()
	{
		Boot("city");
		Run("key Escape");
		Assert.True(Shown("Pause") && !Shown("Hud") && Time.timeScale < 0.001f && AudioListener.pause);
		Run("key Escape");
		Assert.True(!Shown("Pause") && Shown("Hud") && Time.timeScale == 1 && !AudioListener.pause);
		Run("click MAIN OnBtnRestart");
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal("city", PlayerPrefs.GetString("playerLevel"));
		Run("wait 5.1", "click MAIN OnBtnMenu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	/// <summary>
	/// With no stored choice the G-sensor toggle is on. Booting city again shows the Arrows toggle
	/// on, so the saved choice is read back.
	/// </summary>
	[Fact]
	public void ControlTypeChosenAndShown()
	{
		Boot("city");
		Assert.True(Find("GSensor").GetComponent<Toggle>().isOn);
		Run("click SelectControl OnSelectControls 1", "click SelectControl OnBtnOkSelectedControls");
		Assert.Equal(1, PlayerPrefs.GetInt("ControlType"));
		Assert.True(Shown("Left") && Shown("Right") && Shown("Gas") && Shown("Brake") && Shown("HandBrake"));
		Assert.False(Shown("SteeringWheel") || Shown("SelectControl"));
		Boot("city");
		Assert.True(Find("Arrows").GetComponent<Toggle>().isOn);
		Run("click SelectControl OnSelectControls 2", "click SelectControl OnBtnOkSelectedControls");
		Assert.True(Shown("SteeringWheel") && !Shown("Left"));
		Run("click MAIN GameController2.SetControlType 1");
		Assert.True(Shown("Left") && !Shown("SteeringWheel"));
	}

	/// <summary>
	/// The arrow sits 20 above the car with its yaw of 90, and the icon turns 45 degrees in 0.5 s,
	/// which is 90 degrees a second.
	/// </summary>
	[Fact]
	public void ArrowFollowsCarAndIconsSpin()
	{
		Boot("city");
		Find("Car0").transform.position = new Vector3(5, 1, 7);
		Find("Car0").transform.rotation = Quaternion.Euler(0, 90, 0);
		float spin = Find("Icon0").transform.eulerAngles.y;
		Run("wait 0.5");
		Assert.Equal(new Vector3(5, 21, 7), Pos("Arrow"));
		Assert.Equal(90, Find("Arrow").transform.eulerAngles.y, 1);
		Assert.Equal(spin + 45, Find("Icon0").transform.eulerAngles.y, 0);
	}

	/// <summary>
	/// Half a second after a checkpoint the race HUD is at y 200 and the floating message has risen
	/// past 40 while fading below alpha 0.6; 2 s later both messages are gone.
	/// </summary>
	[Fact]
	public void HudMessagesPanelAndTimer()
	{
		Boot("city");
		StartRace(0);
		Run("enter CP0.1 Car0", "wait 0.5");
		Assert.Equal(200, Find("HudRace").transform.localPosition.y, 0);
		RectTransform floating = (RectTransform)Find("FloatingMessage(Clone)").transform;
		Assert.True(floating.localPosition.y > 40 && floating.GetComponent<Text>().color.a < 0.6f);
		Assert.True(Find("ExpandingMessage(Clone)").transform.localScale.x > 50);
		Assert.StartsWith("Time: 5", Text("Timer"));
		Run("wait 2");
		Assert.False(Shown("FloatingMessage(Clone)") || Shown("ExpandingMessage(Clone)"));
	}
}
