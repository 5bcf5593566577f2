/*
 * Runs the level pick. On a press, every other LevelButton-tagged object is hidden and the pressed
 * one slides at speed units per second to local origin. On arrival the loading label replaces the
 * select label, and the level loads five seconds later unless WaitAds holds it.
 */
using UnityEngine;

public class SelectLevelController : MonoBehaviour {
    public float speed = 100;
    public GameObject loadingLbl;
    public GameObject selectLevelLbl;

    GameObject[] buttons;
    Vector3 end = Vector3.zero;
	Vector3 start;
	bool isMoving;
	float startTime;
	float journeyLength;
	GameObject pressedButton;
	
	void Start () {
		buttons = GameObject.FindGameObjectsWithTag("LevelButton");
	}
	
	void Update () {
		if (isMoving) {
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			
			// Lerp clamps fractions above 1, so the button lands exactly on end and the equality
			// test stops the move; from (200, 0, 0) at speed 100 this takes two seconds.
			pressedButton.transform.localPosition = Vector3.Lerp(start, end, fracJourney);
			if (pressedButton.transform.localPosition == end) {
				isMoving = false;
				loadingLbl.SetActive(true);
				selectLevelLbl.SetActive(false);
				Invoke("LoadGame", 5);
			}
		}
	}

	void OnBtnLevelPressed (GameObject _pressedButton) {
		pressedButton = _pressedButton;
		foreach (GameObject button in buttons) {
			if (pressedButton != button) {
				button.SetActive(false);
			}
		}
		start = pressedButton.transform.localPosition;
		startTime = Time.time;
		journeyLength = Vector3.Distance(start, end);
		isMoving = true;
	}

	void LoadGame () {
        Application.LoadLevel(pressedButton.GetComponent<Level>().levelName);
	}

	public void WaitAds (bool wait) {
		if (wait) {
			CancelInvoke("LoadGame");
		} else {
			LoadGame();
		}
	}

}
