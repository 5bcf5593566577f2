/*
 * Drives game scenes through a scripted runner and checks the results in UI text, visibility,
 * scene name, Time.timeScale, the log and PlayerPrefs. Boot starts a named scene, and Run takes
 * commands such as "click object method argument", "enter trigger collider", "wait seconds" and
 * "key name". PlayerPrefs values are written before Boot so that the scene reads them when it
 * starts. Each test covers one rule or edge case: money checks, level unlocking, ad waits,
 * checkpoint order, loss conditions, pause, control range and tuning.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void TamperedMoneyIsResetAndSavedButNoMoneyKeyIsLeftAlone()
	{
		// The raw money key is overwritten after StoreMoney, so it no longer matches its check
		// field; the garage must show 0, write 0 back and store Md5Sum("0") as the check.
		StoreMoney(300);
		PlayerPrefs.SetInt("money", 99999);
		Boot("garage");
		Assert.Equal("0", Text("Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal(Utilities.Md5Sum("0"), PlayerPrefs.GetString(Utilities.moneyVerifyField));

		// After Engine.Reset, the second boot must show 0 and must not create a money key.
		Engine.Reset();
		Boot("garage");
		Assert.Equal("0", Text("Money"));
		Assert.False(PlayerPrefs.HasKey("money"));
	}

	[Fact]
	public void LevelOpensOnlyWhenItsOpeningLevelIsComplete()
	{
		// A value of 2 leaves city2 locked, and clicking it keeps the city panel shown; only the
		// value 1 below makes it interactable and hides its Lock child.
		PlayerPrefs.SetInt("cityComplete", 2);
		Boot("levels");
		Assert.False(Find("city2").GetComponent<Button>().interactable);
		Run("click city2 OnBtnLevel");
		Assert.True(Shown("city"));

		PlayerPrefs.SetInt("cityComplete", 1);
		Boot("levels");
		Assert.True(Find("city2").GetComponent<Button>().interactable);
		Assert.False(Find("city2").transform.Find("Lock").gameObject.activeSelf);
	}

	[Fact]
	public void WaitAdsHoldsTheLevelAndItsEndLoadsAtOnce()
	{
		Boot("levels");
		// WaitAds is set after the level click, and it holds the load through the 8 seconds of
		// waiting; clearing it loads city at once.
		Run("click city OnBtnLevel", "wait 2", "click PreviewSceneController WaitAds true", "wait 6");
		Assert.Equal("levels", Application.loadedLevelName);
		Run("click PreviewSceneController WaitAds false");
		Assert.Equal("city", Application.loadedLevelName);
	}

	[Fact]
	public void InterstitialShownWhileWaitingLoadsTheLevelAtOnce()
	{
		BootToMenu();
		Run("click MAIN OnBtnPlay", "click city OnBtnLevel", "wait 2", "click AdsManager ShowAds Preview");
		Assert.Equal("city", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingFallsBackToMenuWithoutStoredLevel()
	{
		Boot("loading");
		// With no stored level, loading ends in the menu scene after 5.1 seconds.
		Run("wait 5.1");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void CarListWrapsBothWays()
	{
		Boot("garage");
		// From car0, Prev wraps round to car2, and Next from car2 wraps back to car0.
		Run("click MAIN OnBtnPrev");
		Assert.True(Shown("car2") && !Shown("car0"));
		Run("click MAIN OnBtnNext");
		Assert.True(Shown("car0") && !Shown("car2"));
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsOpensNoMoneyDialog()
	{
		// 499 coins must not buy car1; no Car1Open key may be written.
		StoreMoney(499);
		Boot("garage");
		Run("click MAIN OnBtnNext", "click MAIN OnBtnBuy");
		Assert.True(Shown("DialogNoMoney") && !Shown("DialogBuying"));
		Assert.False(PlayerPrefs.HasKey("Car1Open"));
	}

	[Fact]
	public void NearCheckpointModeShowsOneCheckpointAtATimeInOrder()
	{
		Boot("city");
		StartRace(1);
		// The counter reads "passed /total", and the total counts the finish: Track1's three
		// checkpoints give 4, a track with none gives 1, and Track0's two give 3.
		Assert.Equal("0 /4", Text("CpCounter"));
		Assert.True(Shown("CP1.1") && !Shown("CP1.2") && !Shown("CP1.3") && !Shown("Finish1"));
		Run("enter CP1.1 Car0");
		Assert.True(Shown("CP1.2") && !Shown("CP1.3") && !Shown("Finish1"));
		Assert.False(Find("CP1.1").GetComponent<Renderer>().enabled);
		// Entering CP1.1 a second time adds nothing, so CP1.2 brings the count to 2, not 3.
		Run("enter CP1.1 Car0", "enter CP1.2 Car0");
		Assert.Equal("2 /4", Text("CpCounter"));
		Assert.True(Shown("CP1.3") && !Shown("Finish1"));
		Run("enter CP1.3 Car0");
		Assert.True(Shown("Finish1"));
	}

	[Fact]
	public void TrackWithoutCheckpointsOpensTheFinishAtTheStart()
	{
		Boot("city");
		Transform checkpoints = Find("Track1").GetComponent<Track>().checkpoints;
		// DestroyImmediate removes the checkpoints at once, so StartRace already finds none.
		foreach (string cp in new[] { "CP1.1", "CP1.2", "CP1.3" }) Object.DestroyImmediate(checkpoints.Find(cp).gameObject);
		StartRace(1);
		Assert.Equal("0 /1", Text("CpCounter"));
		Run("enter Finish1 Car0");
		Assert.Equal("YOU WIN", Text("Message"));
	}

	[Fact]
	public void CheckpointsBeforeTheTimerStartsPayNothing()
	{
		Boot("city");
		// Here the race is entered by hand, and CP0.1 must neither pay nor count.
		Run("enter Icon0 Car0", "click MAIN StartRace", "enter Start0 Car0", "enter CP0.1 Car0");
		Assert.Equal("0", Text("Money"));
		Assert.Equal("0 /3", Text("CpCounter"));
	}

	[Fact]
	public void RivalFirstLoses()
	{
		Boot("city");
		StartRace(0);
		// The rival finishing first turns the player's later finish into a loss; the 100 coins
		// earned on the way stay, but cityComplete is not written.
		Run("enter RivalFinish0 RivalCollider0", "enter CP0.1 Car0", "enter CP0.2 Car0", "enter Finish0 Car0");
		Assert.Equal("YOU LOSE", Text("Message"));
		Assert.Equal("100", Text("Money"));
		Assert.False(PlayerPrefs.HasKey("cityComplete"));
		Assert.True(Shown("Icon0") && Shown("Icon1"));
		Run("wait 5.1");
		Assert.False(Shown("Rival0"));
	}

	[Fact]
	public void TimeRunningOutLoses()
	{
		Boot("city");
		StartRace(0);
		// Sixty seconds of waiting runs the timer out, which hides the checkpoints and brings back
		// both icons.
		Run("wait 60");
		Assert.Equal("ENDED", Text("Timer"));
		Assert.Equal("YOU LOSE", Text("Message"));
		Assert.False(Shown("Checkpoints0"));
		Assert.True(Shown("Icon0") && Shown("Icon1"));
	}

	[Fact]
	public void RivalFirstThenTimeOutLeavesTheNextRaceToWin()
	{
		Boot("city");
		StartRace(0);
		// A rival win in one race must not carry over into the next race.
		Run("enter RivalFinish0 RivalCollider0", "wait 60");
		Assert.Equal("YOU LOSE", Text("Message"));
		StartRace(0);
		Run("enter CP0.1 Car0", "enter CP0.2 Car0", "enter Finish0 Car0");
		Assert.Equal("YOU WIN", Text("Message"));
		Run("wait 5.1");
		Assert.False(Shown("Rival0"));
	}

	[Fact]
	public void PauseIsRefusedAfterGameOver()
	{
		Boot("city");
		Run("click MAIN GameController2.GameOver");
		Assert.True(Shown("GameOver") && Time.timeScale < 0.001f);
		// After game over, Escape must neither open Pause nor restore timeScale.
		Run("key Escape");
		Assert.False(Shown("Pause"));
		Assert.True(Time.timeScale < 0.001f);
	}

	[Fact]
	public void StoredControlTypeOutsideRangeCountsAsZero()
	{
		PlayerPrefs.SetInt("ControlType", 3);
		Boot("city");
		Assert.True(Find("GSensor").GetComponent<Toggle>().isOn);
		// Both the stored 3 and the selected -1 fall outside the range and resolve to 0, which
		// leaves only the Gas control shown.
		Run("click SelectControl OnSelectControls -1", "click SelectControl OnBtnOkSelectedControls");
		Assert.Equal(0, PlayerPrefs.GetInt("ControlType"));
		Assert.True(Shown("Gas") && !Shown("Left") && !Shown("SteeringWheel"));
	}

	[Fact]
	public void AdLocationWithFlagOffShowsNothingAndQuitAdQuitsLater()
	{
		BootToMenu();
		AdsManager.Instance.adsInGarage = false;
		int before = Log.Length;
		// With adsInGarage off, the Garage location must add nothing to the log.
		Run("click AdsManager ShowAds Garage");
		Assert.Equal("", Log.Substring(before));
		// Exit logs adsAtQuit at once, but the quit comes only between 4.9 and 5.1 seconds.
		Run("click MAIN OnBtnExit", "wait 4.9");
		Assert.Contains("adsAtQuit", Log);
		Assert.DoesNotContain("Application quit", Log);
		Run("wait 0.2");
		Assert.Contains("Application quit", Log);
	}

	[Fact]
	public void TuningChoicesKeptUntilSaveConfigAndLostOnEscape()
	{
		Boot("garage");
		// Escape leaves for the menu without saving the Stripes choice.
		Run("click MAIN OnBtnTuningPart Stripes", "key Escape");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("Car0bodyTex"));

		// A stored hitch choice of 1 replaces StockBumper with a Hitch clone, and the body texture
		// stays unset.
		PlayerPrefs.SetInt("Car0hitchTex", 1);
		Boot("garage");
		Assert.True(Shown("Hitch(Clone)") && !Shown("StockBumper"));
		Assert.Null(Find("Body").GetComponent<Renderer>().material.mainTexture);
	}

	[Fact]
	public void PaintSkipsTexturedParts()
	{
		Boot("garage");
		// Once Stripes has textured the body, colour 2 turns only the bumper green and leaves the
		// body white.
		Run("click MAIN OnBtnTuningPart Stripes", "click car0 SetColor 2");
		Assert.Equal(new Color(1, 1, 1).ToString(), Find("Body").GetComponent<Renderer>().material.color.ToString());
		Assert.Equal(new Color(0, 1, 0).ToString(), Find("StockBumper").GetComponent<Renderer>().material.color.ToString());
	}
}
