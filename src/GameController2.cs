/*
 * Runs a race scene whose car is driven through CarControllerV2. It keeps the saved car and
 * destroys the others, shows that car's speed every frame and lets the steering mode change. Races
 * flow from RoadIconTriggered, which freezes the game and shows the brief, to StartRace or
 * CancelRace. StartRace loads the track's settings, and CountdownStarted holds the car kinematic
 * for four seconds before StartTimer. Finish, checkpoint and timeout handlers then pay rewards or
 * record a loss, and RivalWin marks a rival that finished first. Completion is stored in
 * PlayerPrefs as Track{n}, AllTrack and {level}Complete.
 */
using UnityEngine;
using System.Collections;

public class GameController2 : MonoBehaviour {
	
	public Track[] track;
	public GameObject[] cars;
	public Transform cam;
	/// <summary>
	/// Chosen in RoadIconTriggered. It indexes track in every later step and forms the Track{n}
	/// completion key.
	/// </summary>
	private int curTrackIndex;
	public Transform startPoint;
	private float timeToWin;
	private int rewardForCheckpoint;
	private int rewardForWin;
	private GameObject rival;
	private Transform rivalStartPoint;
	private bool isPause;
	private string loadingScene = "loading";
	private string menuScene = "menu";
	
	private bool isRace;
	private bool gameCompleted;
	private bool isGameOver;
	private bool rivalFinishedFirst;
	private Transform resetPoint; 		// place to reset car
	private Transform lookAtPoint; 		// additional option to control reset car position
	[HideInInspector] public bool timerStarted;
	private GameObject curCar;
	
	private GUIController guiCtrl;		
	private Timer timer;
	private PlayerMoney money;
	
	/// <summary>
	/// Taken from the selected car in LoadCar. ShowSpeed and SetControlType depend on it, and
	/// Update calls ShowSpeed every frame.
	/// </summary>
	private CarControllerV2 carCtrl;
	
	/// <summary>
	/// Near-zero scale used to freeze the game. Physics, Invoke and WaitForSeconds barely advance
	/// while it holds.
	/// </summary>
	private float pauseTime = 1e-09f;

	// Use this for initialization
	void Awake () {
		LoadCar();
		guiCtrl = GetComponent<GUIController>();
		timer = GetComponent<Timer>();
		money = GetComponent<PlayerMoney>();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape toggles pause unless GameOver has run.
		if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver) {
			SetPause();
		}
		// Runs every frame, pause included, because Update does not depend on the time scale.
		ShowSpeed();
	}
	
	private void ShowSpeed() {
		int speed = carCtrl.GetSpeed();
		guiCtrl.ShowSpeed(speed.ToString());
	}
	
	public void SetPause() {
		isPause = !isPause;
		AudioListener.pause = isPause;
		guiCtrl.Pause(isPause);
		
		if (isPause)
			Time.timeScale = pauseTime;
		else
			Time.timeScale = 1;
	}

	public void RoadIconTriggered(int num) {
		// Ignored during a race. Otherwise it freezes time and audio until StartRace or CancelRace
		// sets them back.
		if (!isRace) {
			curTrackIndex = num;
			Time.timeScale = pauseTime;
			AudioListener.pause = true;
			
			guiCtrl.ShowBrief(true);
			
			Track tr = track[num];
			// Set later for each point. 
			guiCtrl.SetBriefPic(tr.image);
			
		}
	}
	
	private void LoadCar() {
		int index = 0;
		if (PlayerPrefs.HasKey("SelectedCarIndex")) {
			index = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		
		// The selected car is switched on and every other car is destroyed, so only the chosen one
		// remains in the scene.
		curCar = cars[index];
		curCar.SetActive(true);
		foreach (GameObject car in cars) {
			if (curCar != car) {
				car.SetActive(false);
				Destroy(car);
			}
		}

		curCar.transform.position = startPoint.position;
		curCar.transform.rotation = startPoint.rotation;
		// The camera's CarChange component is pointed at the chosen car.
		cam.GetComponent<CarChange>().CarSelected(curCar.transform);
		carCtrl = curCar.GetComponent<CarControllerV2>();
		SetResetPoint(startPoint);
	}

	public void StartRace() {
		// Hides a rival left over from the last race and cancels its delayed HideRival, so that
		// call can't hide the new race's rival.
		if (rival != null) {
			CancelInvoke("HideRival"); // Just in case 
			HideRival();
		}

		Time.timeScale = 1;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
		// Cleared here so a rival win from an earlier race can't decide this one.
		rivalFinishedFirst = false;
		
		
		Track tr = track[curTrackIndex];
		// The track's settings are copied into fields that the countdown, timer and reward code
		// read later.
		startPoint = tr.startPoint;
		timeToWin = tr.timeToWin;
		rewardForCheckpoint = tr.rewardForCheckpoint;
		rewardForWin = tr.rewardForWin;
		rival = tr.rival;
		rivalStartPoint = tr.rivalStartPoint;
		
		track[curTrackIndex].checkpoints.gameObject.SetActive(true);
		track[curTrackIndex].startPoint.gameObject.SetActive(false);
		rival.SetActive(true);
		rival.transform.position = rivalStartPoint.position;
		rival.transform.rotation = rivalStartPoint.rotation;
		
		timer.SetTime(timeToWin);
		
		curCar.GetComponent<Rigidbody>().velocity = Vector3.zero;		// set initial speed of player
		curCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;	// set initial angularVelocity of player
		
				
		curCar.transform.rotation = startPoint.rotation;
		// Only x and z come from the start point; the car keeps its current height.
		curCar.transform.position = new Vector3(startPoint.position.x, curCar.transform.position.y, startPoint.position.z);
		
		guiCtrl.Countdown();
		StartCoroutine("CountdownStarted");
	}
	
	IEnumerator CountdownStarted() {
		// A kinematic body ignores forces, so the car stays put until the countdown ends.
		curCar.GetComponent<Rigidbody>().isKinematic = true;		// car wait 4 second
		yield return new WaitForSeconds(4f);
		StartTimer();
		rival.GetComponent<SmartAICar2_3>().enabled = true;
		curCar.GetComponent<Rigidbody>().isKinematic = false;
	}
	
	public void StartTimer() {
		isRace = true;
		ShowAnotherRaceIcons(false);
		guiCtrl.SetRaceHud(isRace);
		timerStarted = true;
		timer.StartTimer();
		guiCtrl.ShowExpandingMessage(Strings.go);
	}
	
	private void ShowAnotherRaceIcons (bool show) {
		foreach (Track tr in track) {
			// Empty branch on purpose: when showing, completed tracks marked hideAfterComplete
			// keep their start points as they are.
			if (show && tr.hideAfterComplete && PlayerPrefs.HasKey("Track" + tr.trackNum) && PlayerPrefs.GetInt("Track" + tr.trackNum) == 1) {
			} else {
				tr.startPoint.gameObject.SetActive(show);
			}
		}
	}

	public void CancelRace() {
		Time.timeScale = 1;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
	}

	public void CheckpointTriggered(string msg) {
		// Rewards are paid only once the timer has started.
		if (timerStarted) {
			money.AddMoney(rewardForCheckpoint);
			guiCtrl.ShowFloatingMessage("+" + rewardForCheckpoint);
			guiCtrl.ShowCPCounter(msg);
		}
	}
	
	public void FinishLineTriggered(string msg) {
		if (!rivalFinishedFirst) {
			// The player finished first, so the track is saved as complete whatever the timer
			// says.
			PlayerPrefs.SetInt("Track" + curTrackIndex, 1);

			Track tr = track[curTrackIndex];
			tr.completedCheckIcon.enabled = true;
			if (!tr.hideAfterComplete)
				tr.startPoint.gameObject.SetActive(true);
			else
				tr.startPoint.gameObject.SetActive(false);
			
			
			if (timerStarted) {
				// The win message and reward need a positive time left on the timer.
				if (timer.GetTime() > 0f) {
					timer.SaveTime();
					
					guiCtrl.ShowCPCounter(msg);
					StartCoroutine("PlayerWin");
				}
			}
			CheckForGameComplete();
			if (gameCompleted) {
				// All races completed: show every race start point
				foreach (Track trk in track)
					trk.startPoint.gameObject.SetActive(true);
			}
			// These delays use scaled time, so a pause postpones them.
			Invoke("ShowAds", 1f);
			Invoke("HideRival", 5f);
		} else {
			// The rival was first: the time is saved if positive, the start point is shown for a
			// retry, and a loss is played.
			if (timerStarted) {
				if (timer.GetTime() > 0f) {
					timer.SaveTime();
					guiCtrl.ShowCPCounter(msg);
				}
			}
			track[curTrackIndex].startPoint.gameObject.SetActive(true);
			StartCoroutine("PlayerLoseCoroutine");
			rivalFinishedFirst = false;
		}
		isRace = false;
		// Completed hideAfterComplete tracks are not touched here, so the gameCompleted loop above
		// still decides their start points.
		ShowAnotherRaceIcons(true);
		guiCtrl.SetRaceHud(isRace);
	}

	public void RivalWin() {
		// Only flags the rival's win; the player's finish decides the outcome. The rival is hidden
		// five seconds later.
		rivalFinishedFirst = true;
		Invoke("HideRival", 5f);
	}
	
	private void HideRival() {
		rival.rigidbody.velocity = Vector3.zero;
		rival.rigidbody.angularVelocity = Vector3.zero;
		rival.GetComponent<SmartAICar2_3>().enabled = false;
		rival.SetActive(false);
		rival.transform.position = rivalStartPoint.position;
		rival.transform.rotation = rivalStartPoint.rotation;
		// A null rival tells StartRace that nothing is left to hide.
		rival = null;
	}

	void ShowAds () {
		if (AdsManager.Instance)
			AdsManager.Instance.ShowAds(Location.MainMenu);
	}

	public void SetResetPoint(Transform point) {
		resetPoint = point;
	}

	void TimeIsOut() {
		track[curTrackIndex].startPoint.gameObject.SetActive(true);
		StartCoroutine("PlayerLoseCoroutine");
		// A rival that finished first is already being hidden.
		if (!rivalFinishedFirst)
			Invoke("HideRival", 5f);
	}

	private void CheckForGameComplete() {
		// If all events completed
		if (PlayerPrefs.HasKey("AllTrack") && PlayerPrefs.GetInt("AllTrack") == 1) {
			gameCompleted = true;
			return;
		}
		int count = 0;
		// Counts Track0 to Track{n-1}. For example, with 4 tracks and three of them set, count is
		// 3 and nothing is saved. With all four set, AllTrack=1 is written and later calls stop at
		// the check above.
		for(int i = 0; i < track.Length; i++) {
			if (PlayerPrefs.HasKey("Track" + i) && PlayerPrefs.GetInt("Track" + i) == 1) {
				count++;
			}
		}
		if (count == track.Length) {
			gameCompleted = true;
			PlayerPrefs.SetInt("AllTrack", 1);
		}
	}
	
	IEnumerator PlayerWin() {
		guiCtrl.WinMessage();
		money.AddMoney(rewardForWin);
		guiCtrl.ShowFloatingMessage("+" + rewardForWin);
		// Marks the loaded level as complete under {level name}Complete.
		PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);
		
		yield return new WaitForSeconds(1f);
	}
	
	IEnumerator PlayerLoseCoroutine() {
		// Ends the race and hides the track's checkpoints until the next StartRace.
		isRace = false;
		ShowAnotherRaceIcons(true);
		guiCtrl.SetRaceHud(isRace);
		track[curTrackIndex].checkpoints.gameObject.SetActive(false);
		
		guiCtrl.LoseMessage();

		yield return new WaitForSeconds(1f);
		if (AdsManager.Instance)
			AdsManager.Instance.ShowAds(Location.MissionEnd);
	}
	
	public void GameOver() {
		// Setting isGameOver blocks Escape pausing, and time and audio stay frozen until a button
		// resets them.
		isGameOver = true;
		guiCtrl.GameOver();
		Time.timeScale = pauseTime;
		AudioListener.pause = true;
	}
	
	IEnumerator GameOverCoroutine() {
		isGameOver = true;
		yield return new WaitForSeconds(1f);
		guiCtrl.GameOver();
		
		yield return new WaitForSeconds(2f);
		Time.timeScale = pauseTime;
		AudioListener.pause = true;
	}

	// ----------------------------- Buttons -----------------------------

	public void OnBtnRestart() {
		// Time scale and listener pause are global, so they are restored before the scene changes.
		Time.timeScale = 1;
		AudioListener.pause = false;
		PlayerPrefs.SetString("playerLevel", Application.loadedLevelName);
		Application.LoadLevel(loadingScene);
	}

	public void OnBtnMenu() {
		Time.timeScale = 1;
		AudioListener.pause = false;

		Application.LoadLevel(menuScene);
	}

	public void AddMoney(int _money) {
		money.AddMoney(_money);
	}

	// ----------------------------- Reset Car -----------------------------
	public void SetLookAtPoint(Transform point) {
		lookAtPoint = point;
	}
	
	public void ResetCar() {
		// A look-at point turns the car only horizontally; without one, the car faces the reset
		// point's forward axis.
		curCar.transform.position = resetPoint.position;
		if (lookAtPoint)
			curCar.transform.LookAt(new Vector3(lookAtPoint.position.x, curCar.transform.position.y, lookAtPoint.position.z));
		else
			curCar.transform.rotation = Quaternion.LookRotation(resetPoint.forward);
	}
	
	/// <summary>
	/// 0 accelerometer, 2 steering wheel; 1 sets no flag. Earlier flags are cleared first.
	/// </summary>
	public void SetControlType(int type) {
		// Any value besides 0 and 2, such as 5, behaves like 1.
		carCtrl.useAccelerometerForSteer = false;
		carCtrl.steeringWheelControl = false;
		switch (type) {
		case 0: // Accelerometer
			carCtrl.useAccelerometerForSteer = true;
			break;
		case 1: // Simple touch
			break;
		case 2: // Steering wheel
			carCtrl.steeringWheelControl = true;
			break;
		}
		// Called once the flags hold the new mode.
		carCtrl.SetControlType();
	}
}
