using UnityEngine;

public class Track : MonoBehaviour {
	public int trackNum;
	public Sprite image;	// background image
	public Transform startPoint;		// A point where the car starts the race
	public float timeToWin;		// time to the end command
	public int rewardForCheckpoint;
	public int rewardForWin;	// prize money for the win
	public Transform checkpoints;	// parent
	public SpriteRenderer completedCheckIcon; // on win show this icon
	public GameObject rival;
	public Transform rivalStartPoint;
	public bool hideAfterComplete;

	/// <summary>
	/// Checkpoints start hidden. A track counts as done when "Track" + trackNum holds 1; then its
	/// icon shows and, with hideAfterComplete, the start point and rival are turned off. Without
	/// completedCheckIcon none of this runs.
	/// </summary>
	void Start () {
		if (checkpoints) {
			checkpoints.gameObject.SetActive(false);
		}
		
		// если игрок завершил трассу, то отображаем иконку
		if (completedCheckIcon) {
			if (PlayerPrefs.HasKey("Track" + trackNum) && PlayerPrefs.GetInt("Track" + trackNum) == 1) {
				completedCheckIcon.enabled = true;
				if (hideAfterComplete) {
					startPoint.gameObject.SetActive(false); // отключаем старт
					if (rival.activeSelf) {
						rival.SetActive(false);
					}
				}
			} else {
				completedCheckIcon.enabled = false;
			}
		}
	}
	
	void Update () {
		
	}
}
