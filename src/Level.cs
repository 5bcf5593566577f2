/*
 * Locks a level button until the PlayerPrefs value openingLevelName + "Complete" equals 1, showing
 * each child named Lock and disabling the button while locked. A press sends this object to
 * OnBtnLevelPressed on the object tagged MAIN.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public string levelName;
	public bool isLocked;
	public string openingLevelName;

	void Start () {
		if (isLocked) {
			int complete = 0;
			if (PlayerPrefs.HasKey(openingLevelName + "Complete")) {
				complete = PlayerPrefs.GetInt(openingLevelName + "Complete");
			}
			if (complete == 1) {
				isLocked = false;
			} else {
				isLocked = true;
			}
		}
		foreach (Transform child in transform) {
			if (child.gameObject.name == "Lock") {
				child.gameObject.SetActive(isLocked);
			}
		}
		this.GetComponent<Button>().interactable = !isLocked;
	}

	public void OnBtnLevel () {
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed", this.gameObject);
	}
}
