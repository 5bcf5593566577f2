/*
 * Handles the main menu buttons. Play, free ride, garage and exit load the scene named in their
 * field, and More asks AdsManager for the MoreGames placement when an instance exists. Rate and
 * the two Join buttons open the store page or the configured links, and Options swaps the menu and
 * options panels.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public GameObject menuGUI;
	public GameObject optionsGUI;
	public string playLevel;
	public string freeRideLevel;
	public string garageLevel;
	public string exitLevel;
	public string bundleIdentifier;
	public string socialGroupLink;
	public string socialGroupLink2;

	public void OnBtnPlay () {
		Application.LoadLevel(playLevel);
	}

	public void OnBtnMore () {
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MoreGames);
		}
	}

	public void OnBtnRate () {
		// An empty identifier only logs instead of opening the store page.
		if (!bundleIdentifier.Equals(string.Empty)) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
		} else {
			Debug.Log("Google Play Game Link not defined");
		}
	}

	public void OnBtnGarage () {
		Application.LoadLevel(garageLevel);
	}

	public void OnBtnExit () {
		Application.LoadLevel(exitLevel);
	}

	public void OnBtnFreeRide () {
		Application.LoadLevel(freeRideLevel);
	}

	public void OnBtnOptions (bool active) {
		// Passing true shows the options panel and hides the menu; false restores the menu.
		menuGUI.SetActive(!active);
		optionsGUI.SetActive(active);
	}

	public void OnBtnJoin () {
		// The link fields must not be null, since Equals is called on them; an empty string only
		// logs.
		if (!socialGroupLink.Equals(string.Empty)) {
			Application.OpenURL(socialGroupLink);
		} else {
			Debug.Log("Social Group Link not defined");
		}
	}

	public void OnBtnJoin2 () {
		if (!socialGroupLink2.Equals(string.Empty)) {
			Application.OpenURL(socialGroupLink2);
		} else {
			Debug.Log("Social Group Link not defined");
		}
	}

}
