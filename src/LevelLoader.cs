/*
 * Loads a scene five seconds after Start: levelName, or with readLevelFromPrefs the saved
 * playerLevel, falling back to menu. WaitAds(true) cancels the pending load and WaitAds(false)
 * loads at once.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public bool readLevelFromPrefs;
	public string levelName;

	void Start () {
		Invoke("LoadLevel", 5);
	}

	void LoadLevel () {
		if (!readLevelFromPrefs) {
			Application.LoadLevel(levelName);
		} else {
			levelName = "menu";
			if (PlayerPrefs.HasKey("playerLevel")) {
				levelName = PlayerPrefs.GetString("playerLevel");
			}
			Application.LoadLevel(levelName);
		}
	}

	public void WaitAds (bool wait) {
		if (wait) {
			CancelInvoke("LoadLevel");
		} else {
			LoadLevel();
		}
	}

}
