/*
 * Restores the saved control type: 0, 1 and 2 switch on the G-sensor, arrows or wheel toggle, and
 * any other value is treated as 0. It saves each new choice and, on OK, passes it to
 * GameController2 and GUIController on the MAIN object.
 */
using UnityEngine;

public class ToggleControls : MonoBehaviour {
	public GameObject toggleGSensor;
	public GameObject toggleArrows;
	public GameObject toggleWheel;	// wheel

	int controlType = 0;
	bool isInit;

	void Awake () {
		if (PlayerPrefs.HasKey("ControlType")) {
			controlType = PlayerPrefs.GetInt("ControlType");
		}
		if (controlType > 2 || controlType < 0) {
			controlType = 0;
		}
		switch (controlType) {
		case 0:
			toggleGSensor.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		case 1:
			toggleArrows.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		case 2:
			toggleWheel.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			break;
		}
		isInit = true;
	}

	public void OnSelectControls (int type) {
		// Calls that arrive before Awake completes are ignored, including one raised while the
		// saved toggle is being switched on.
		if (isInit) {
			if (type > 2 || type < 0) {
				type = 0;
			}
			PlayerPrefs.SetInt("ControlType", type);
			controlType = type;
		}
	}

	public void OnBtnOkSelectedControls () {
		GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		main.GetComponent<GameController2>().SetControlType(controlType);
		main.GetComponent<GUIController>().SetControlType(controlType);
	}
}
