/*
 * Counts a race time down and shows it through the GUIController on the same object. SetTime
 * stores the limit, StartTimer resets to it, SaveTime freezes the count until the next StartTimer,
 * and AddTimer extends it. At zero it shows timeIsOut and sends TimeIsOut once.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
    public string preface = "Time: ";
	public string timeFormat = "00.00";
	public bool testMode;

	float timeToWin;
	float timeLeft;
	bool isSaveTime;
	bool startTimer;
	bool msgSend;
	GUIController guiCtrl;
	
	void Start () {
		guiCtrl = GetComponent<GUIController>();
	}

	public void SetTime (float time) {
		timeToWin = time;
	}

	public float GetTime () {
		return timeLeft;
	}

	public void SaveTime () {
		isSaveTime = true;
	}
	
	public void StartTimer() {
		startTimer = true;
		timeLeft = timeToWin;
		isSaveTime = false;
		msgSend = false;
	}
	
	public void AddTimer (float _timeToWin) {
		timeLeft += _timeToWin;
	}
	
	void Update () {
		if (!testMode) {
			if (startTimer) {
				if (!isSaveTime) {
					timeLeft -= Time.deltaTime;
				}
				if (timeLeft > 0) {
					// With the default format, 7.5 seconds shows as Time: 07.50.
					guiCtrl.ShowTimer(preface + timeLeft.ToString(timeFormat));
				} else {
					guiCtrl.ShowTimer(Strings.timeIsOut);
					if (!msgSend) {
						SendMessage("TimeIsOut");
						msgSend = true;
					}
				}
			} else {
				guiCtrl.ShowTimer(preface + timeToWin.ToString(timeFormat));
			}
		} else {
			// Test mode ignores the countdown and shows the seconds since the level loaded.
			guiCtrl.ShowTimer(preface + Time.timeSinceLevelLoad.ToString(timeFormat));
		}
	}
}
