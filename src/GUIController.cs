/*
 * Drives the in-game UI. Other scripts call it to switch panels for pause, briefing and game over,
 * to show timed messages, and to update the checkpoint counter, timer, money and speed readouts.
 * Timed messages are coroutines that show the shared messages object and hide it after a fixed
 * delay. Short-lived floating and expanding texts are spawned from prefabs under messagesGUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
	public bool isRace=false;
	public GameObject controlGUICommon;
	public GameObject selectControl;
    public GameObject pauseGUI;
    public GameObject gameOverGUI;
    public GameObject messagesGUI;
    public GameObject hudGUI;
    public GameObject cpCounter;
    public GameObject timer;
    public GameObject money;
	public GameObject hudFreeRide;
	public GameObject hudRace;
    public GameObject briefing;
	public GameObject speedometr;

	Text messagesTxt;
	public GameObject messages;
	public GameObject restartBtn;
	
	Text cpCounterTxt;
	Text moneyTxt;
	Color moneyColor;
	Text timerTxt;
	Text speedTxt;
	/// <summary>
	/// Cleared by SetControlType, after which pausing and unpausing no longer bring back the
	/// control selector.
	/// </summary>
	private bool selectControlWasActive=true;

	void Awake()
	{
		// Caching in Awake makes these Text fields ready before any other object's Start runs.
		// moneyColor keeps the original colour for ChangeColor to restore.
		messagesTxt = messages.GetComponent<Text>();
		cpCounterTxt = cpCounter.GetComponent<Text>();
		moneyTxt = money.GetComponent<Text>();
		moneyColor = moneyTxt.color;
		timerTxt = timer.GetComponent<Text>();  
		speedTxt = speedometr.GetComponent<Text>();  
	}

	void Start()
	{
		selectControl.SetActive(true);
	}

	public void Pause(bool pause)
	{
		controlGUICommon.SetActive(!pause);
		if(selectControlWasActive) selectControl.SetActive(!pause);
		// isRace comes from SetRaceHud and decides whether pause also toggles the race HUD.
		if (isRace)	hudRace.SetActive(!pause);
		pauseGUI.SetActive(pause);
		hudGUI.SetActive(!pause);
		messagesGUI.SetActive(!pause);
	}

	public void WinMessage()
	{
		StartCoroutine("WinMessageCoroutine");
	}

	IEnumerator WinMessageCoroutine()
	{
		messagesTxt.text = Strings.playerWin;
        messages.SetActive(true);
		yield return new WaitForSeconds(4f);
        messages.SetActive(false);
	}

	public void LoseMessage()
	{
		StartCoroutine("LoseMessageCoroutine");
	}

	/// <summary>
	/// Shows the lose message for four seconds and leaves the game over panel open.
	/// </summary>
	public void GameOver()
	{
		LoseMessage();
		gameOverGUI.SetActive(true);
	}

	IEnumerator LoseMessageCoroutine()
	{
		messagesTxt.text = Strings.playerLose;
        messages.SetActive(true);
		yield return new WaitForSeconds(4f);
        messages.SetActive(false);
	}

	public void PlayerReward(string message)
	{
		messagesTxt.text = message;
		StartCoroutine("ShowAndHide");		
	}

	IEnumerator ShowAndHide()
	{
		messages.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		messages.SetActive(false);
	}

	public GameObject floatingMessages;
	public GameObject expandingMessages;
	public void ShowFloatingMessage(string msg)
	{
		GameObject go = (GameObject)Instantiate(floatingMessages, Vector3.zero, Quaternion.identity);
		// The message scripts reset localPosition to zero in their Start, so the text appears at
		// the centre of messagesGUI.
		go.transform.SetParent(messagesGUI.transform);
		go.GetComponent<Text>().text = msg;
	}

	public void ShowExpandingMessage(string msg)
	{
		GameObject go = (GameObject)Instantiate(expandingMessages, Vector3.zero, Quaternion.identity);
		go.transform.SetParent(messagesGUI.transform);
		go.GetComponent<Text>().text = msg;
	}

	public void ShowCPCounter(string message)
	{
	    cpCounterTxt.text = message;
	}

	public void ShowTimer(string message)
	{
		timerTxt.text = message;
	}

	public void ShowMoney(string message)
	{
		moneyTxt.text = message;
	}

	public void ShowMoney(string message, Color clr)
	{
		moneyTxt.text = message;
		// Restores the text's own colour after one second.
		StartCoroutine("ChangeColor", clr);
	}

	IEnumerator ChangeColor(Color clr)
	{
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}

	public void SetControlType(int type)
	{
		selectControl.SetActive(false);
		selectControlWasActive = false;
	}

	void DisableWheel()
	{
	}

	public void SetRaceHud(bool _isRace)
	{
		isRace=_isRace;
		// The stored flag also governs what Pause does with hudRace.
		hudRace.GetComponent<TranslatingPanel>().Show(isRace);
	}

	/// <summary>
	/// The briefing and the play UI are mutually exclusive: showing one hides the controls, HUD and
	/// messages, and hiding it brings them back.
	/// </summary>
	public void ShowBrief(bool show)
	{
		briefing.SetActive(show);

		controlGUICommon.SetActive(!show);
		hudGUI.SetActive(!show);
		messagesGUI.SetActive(!show);
	}

	public void SetBriefPic(Sprite pic)
	{
		// Expects a direct child of briefing named "Image" that carries an Image component.
		briefing.transform.Find("Image").GetComponent<Image>().sprite = pic;
	}

	public void Countdown()
	{
		StartCoroutine("CountdownCoroutine");
	}

	/// <summary>
	/// The numbers appear at 0.5 s, 1.62 s and 2.74 s after the call.
	/// </summary>
	IEnumerator CountdownCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		ShowExpandingMessage("3");
		yield return new WaitForSeconds(1.12f);
		ShowExpandingMessage("2");
		yield return new WaitForSeconds(1.12f);
		ShowExpandingMessage("1");
	}

	public void ShowSpeed(string txt)
	{
		// speedTxt was taken from speedometr in Awake, so the check on speedometr guards both.
		if(speedometr)
			speedTxt.text = txt;
	}
}
