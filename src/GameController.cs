/*
 * Runs one race scene. It loads the saved car and offers races from the track array. A race starts
 * with ChooseRaceTriggered, which freezes the game and shows the brief. StartRace or CancelRace
 * follows; StartRace copies the chosen track's settings into this component's fields, and
 * CountdownStarted calls StartTimer four seconds later. Checkpoint, finish and timeout handlers
 * then pay rewards or record a loss, and RivalWin flags a rival that finished first. Progress is
 * kept in the PlayerPrefs keys Track{n}, AllTrack and {level}Complete, and the car choice is read
 * from SelectedCarIndex, which GarageController writes.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public Track[] track;
	public Transform cam;
	public Transform startPoint;
	public float timeToWin;
	public int rewardForCheckpoint;
	public int rewardForWin;
	public GameObject rival;
	public Transform rivalStartPoint;
	public GameObject[] cars;
	private bool isPause;
	private string loadingScene = "loading";
	private string menuScene = "menu";
	private Transform resetPoint; 		// place to reset car
	private GameObject curCar;
	private Transform lookAtPoint; 		// additional option to control reset car position
	private GUIController guiCtrl;		
	private Timer timer;
	private PlayerMoney money;
	[HideInInspector] public bool timerStarted;
	/// <summary>
	/// Index into track. ChooseRaceTriggered sets it, and every later race step uses it, including
	/// the Track{n} completion key.
	/// </summary>
	public int curTrackIndex;
	private bool isRace;
	private bool isGameOver;
	private bool gameCompleted;
	/// <summary>
	/// RivalWin sets this flag. FinishLineTriggered reads it to choose between win and loss, then
	/// clears it after a loss.
	/// </summary>
	private bool rivalFinishedFirst;
	/// <summary>
	/// Near-zero time scale used for every freeze in this class. At this scale, physics, Invoke and
	/// WaitForSeconds barely advance.
	/// </summary>
	private float pauseTime = 1e-09f;
						
	void Awake () {
		LoadCar();
		guiCtrl = GetComponent<GUIController>();
		timer = GetComponent<Timer>();
		money = GetComponent<PlayerMoney>();
	}

	
	void Update () {
		// Escape toggles pause until GameOver has set isGameOver.
		if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver) {
			SetPause();
		}
	}

	private void SetCamera() {
		Transform target = null;
		// The first direct child named CoM becomes the camera target. If there is no such child,
		// the camera is never given a target.
		foreach(Transform child in curCar.transform) {
			if(child.name.Equals("CoM")) {
				target = child;
				
				cam.SendMessage("SetTarget", target);
				break;
			}
		}
	}

	public void SetPause() {
		// One flag drives audio, the pause GUI and the time scale, so each call flips all three
		// together.
		isPause = !isPause;
		AudioListener.pause = isPause;
		guiCtrl.Pause(isPause);
		if (isPause)
			Time.timeScale = pauseTime;
		else
			Time.timeScale = 1;
	}

	private void LoadCar() {
		// Defaults to the first car when no choice has been saved. A saved index must still fit
		// the cars array.
		int index = 0;
		if (PlayerPrefs.HasKey("SelectedCarIndex")) {
			index = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		
		foreach (GameObject car in cars) {
			car.SetActive(false);
		}
		curCar = cars[index];
		curCar.SetActive(true);
		
		curCar.transform.position = startPoint.position;
		curCar.transform.rotation = startPoint.rotation;
		SetResetPoint(startPoint);
		SetCamera();
		
		// Set CarController rpm sound
		SendMessage("SetCar", curCar);
	}

	// Reset place for reset car position
	public void SetResetPoint(Transform point) {
		resetPoint = point;
	}

	// ----------------------------- Races -----------------------------

	public void ChooseRaceTriggered(int num) {
		// Ignored while a race runs. StartRace and CancelRace are the calls that set time and
		// audio back to normal.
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

	public void StartTimer() {
		// Marks the race as running, hides the other start points and starts the timer, whose
		// limit StartRace has already set.
		isRace = true;
		ShowAnotherRaceIcons(false);
		guiCtrl.SetRaceHud(isRace);
		timerStarted = true;
		timer.StartTimer();
		guiCtrl.ShowExpandingMessage(Strings.go);
	}

	public void CheckpointTriggered(string msg) {
		// Checkpoints pay only once the timer has started, so touching one outside a race gives
		// nothing.
		if (timerStarted) {
			money.AddMoney(rewardForCheckpoint);
			guiCtrl.ShowFloatingMessage("+" + rewardForCheckpoint);
			guiCtrl.ShowCPCounter(msg);
		}
	}

	public void FinishLineTriggered(string msg) {
		// The player finished first. The track is saved as Track{curTrackIndex}=1, its check icon
		// is enabled, and its start point is shown or hidden according to hideAfterComplete.
		if (!rivalFinishedFirst) {
			PlayerPrefs.SetInt("Track" + curTrackIndex, 1);
			
			Track tr = track[curTrackIndex];
			tr.completedCheckIcon.enabled = true;
			if (!tr.hideAfterComplete)
				tr.startPoint.gameObject.SetActive(true);
			else
				tr.startPoint.gameObject.SetActive(false);
			
			if (timerStarted) {
				// The win and its reward need time left on the timer, but the track was already
				// marked complete above either way.
				if (timer.GetTime() > 0f) {
					timer.SaveTime();
					
					guiCtrl.ShowCPCounter(msg);
					StartCoroutine("PlayerWin");
				}
			}
			// Runs after the Track key is written, so this race already counts toward the
			// all-tracks check.
			CheckForGameComplete();
			if (gameCompleted) {
				// All races completed: show every race start point
				foreach (Track trk in track)
					trk.startPoint.gameObject.SetActive(true);
			}
			// Both delays use scaled time, so pausing before they fire postpones them.
			Invoke("ShowAds", 1f);
			Invoke("HideRival", 5f);
		} else {
			// The rival was first. The time is still saved if positive, the start point is shown
			// again so the race can be retried, and the flag is reset.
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
		// With show true, a finished hideAfterComplete track keeps its start point as it is, so
		// the gameCompleted loop above can still have turned it on.
		ShowAnotherRaceIcons(true);
		guiCtrl.SetRaceHud(isRace);
	}

	void ShowAds () {
		if (AdsManager.Instance)
			AdsManager.Instance.ShowAds(Location.MainMenu);
	}

	public void AddMoney(int _money) {
		money.AddMoney(_money);
	}
	
	void TimeIsOut() {
		track[curTrackIndex].startPoint.gameObject.SetActive(true);
		StartCoroutine("PlayerLoseCoroutine");
		Invoke("HideRival", 5f);
	}
	
	IEnumerator PlayerWin() {
		guiCtrl.WinMessage();
		money.AddMoney(rewardForWin);
		guiCtrl.ShowFloatingMessage("+" + rewardForWin);
		// Marks the whole loaded level as complete under the key {level name}Complete.
		PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);
		
		yield return new WaitForSeconds(1f);
		if (AdsManager.Instance)
			AdsManager.Instance.ShowAds(Location.MissionEnd);
	}
	
	IEnumerator PlayerLoseCoroutine() {
		// Ends the race and hides this track's checkpoints; the next StartRace turns them back on.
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
		// Setting isGameOver blocks Escape pausing. Time and audio stay frozen until a button
		// handler resets them.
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
		// Time scale and listener pause are global and outlive the scene, so both are restored
		// before loading.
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


	// ----------------------------- Reset Car -----------------------------
	public void SetLookAtPoint(Transform point) {
		lookAtPoint = point;
	}

	public void ResetCar() {
		// With a look-at point, the car turns toward it only horizontally, because its own height
		// is used. Otherwise it faces along the negative right axis of the reset point.
		curCar.transform.position = resetPoint.position;
		if (lookAtPoint)
			curCar.transform.LookAt(new Vector3(lookAtPoint.position.x, curCar.transform.position.y, lookAtPoint.position.z));
		else
			curCar.transform.rotation = Quaternion.LookRotation(-resetPoint.right);
	}


	// ----------------------------- Change Camera -----------------------------

	public void ChangeCamera() {
		gameObject.SendMessage("ChangeCam");
	}

	// ----------------------------- Race -----------------------------

	public void StartRace() {
		// A rival left over from the last race is hidden now and its delayed HideRival is
		// cancelled, so that call can't later hide the new race's rival.
		if (rival != null) {
			CancelInvoke("HideRival"); // Just in case 
			HideRival();
		}
		
		Track tr = track[curTrackIndex];
		guiCtrl.SetBriefPic(tr.image);
		startPoint = tr.startPoint;
		timeToWin = tr.timeToWin;
		rewardForCheckpoint = tr.rewardForCheckpoint;
		rewardForWin = tr.rewardForWin;
		rival = tr.rival;
		rivalStartPoint = tr.rivalStartPoint;
		
		// Time is unfrozen before the countdown, so its four seconds pass normally.
		Time.timeScale = 1;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
		
		track[curTrackIndex].checkpoints.gameObject.SetActive(true);
		track[curTrackIndex].startPoint.gameObject.SetActive(false);
		rival.SetActive(true);
		rival.transform.position = rivalStartPoint.position;
		rival.transform.rotation = rivalStartPoint.rotation;
		
		timer.SetTime(timeToWin);
		
		curCar.GetComponent<Rigidbody>().velocity = Vector3.zero;		// set initial speed of player
		curCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;	// set initial angularVelocity of player
		
				
		curCar.transform.rotation = startPoint.rotation;
		// The car keeps its current height and takes only x and z from the start point.
		curCar.transform.position = new Vector3(startPoint.position.x, curCar.transform.position.y, startPoint.position.z);
		cam.SendMessage("Reset");
		// Car resets during this race return to the race start.
		SetResetPoint(startPoint);
		
		guiCtrl.Countdown();
		StartCoroutine("CountdownStarted");
	}
	
	IEnumerator CountdownStarted() {
		// Player controls stay off for the countdown, and the rival AI is switched on only after
		// it ends.
		SendMessage("CarControlOn", false); // Stop car controls during countdown
		yield return new WaitForSeconds(4f);
		StartTimer();
		rival.GetComponent<SmartAICar2_3>().enabled = true;
		SendMessage("CarControlOn", true); // Switch Controls back on (default)
	}

	public void CancelRace() {
		Time.timeScale = 1;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
	}


	private void ShowAnotherRaceIcons(bool show) {
		foreach (Track tr in track) {
			// Empty branch on purpose: when showing, a completed hideAfterComplete track is left
			// untouched.
			if (show && tr.hideAfterComplete && PlayerPrefs.HasKey("Track" + tr.trackNum) && PlayerPrefs.GetInt("Track" + tr.trackNum) == 1) {
			} else {
				tr.startPoint.gameObject.SetActive(show);
			}
		}
	}
		
	private void CheckForGameComplete() {
		// If all events completed
		if (PlayerPrefs.HasKey("AllTrack") && PlayerPrefs.GetInt("AllTrack") == 1) {
			// A saved AllTrack flag skips the count.
			gameCompleted = true;
			return;
		}
		int count = 0;
		// Counts keys Track0 to Track{n-1}. For example, with 3 tracks and only Track0 and Track2
		// set, count is 2 and the game is not complete. Once all three are set, AllTrack=1 is
		// saved.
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

	public void RivalWin() {
		// The outcome is applied only when the player reaches the finish line.
		rivalFinishedFirst = true;
		Invoke("HideRival", 5f);
	}
	
	private void HideRival() {
		// Stops the rival, disables its AI and returns it to its start. Clearing the reference
		// afterwards tells StartRace that no rival is pending.
		rival.rigidbody.velocity = Vector3.zero;
		rival.rigidbody.angularVelocity = Vector3.zero;
		rival.GetComponent<SmartAICar2_3>().enabled = false;
		rival.SetActive(false);
		rival.transform.position = rivalStartPoint.position;
		rival.transform.rotation = rivalStartPoint.rotation;
		rival = null;
	}
}
