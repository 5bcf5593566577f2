using UnityEngine;
using System.Collections;

// панель с лейблом выигрыш/проигрыш
// выезжает снизу и через n времени прячется

public class TranslatingPanel : MonoBehaviour {
	public float translateSpeed;	// скорость выезда
	public float threshold;			// где выез останавливается
	public float delayBeforeHide;	// время, через которое панель убирается

	Transform myTrans;
	bool isTranslateUp;
	bool isTranslateDown;

	void Start () {
		myTrans = transform;
	}
	
	void Update () {
		// выезжаем вверх
		if (isTranslateUp) {
			myTrans.Translate(0, Time.deltaTime * translateSpeed, 0);
			if (myTrans.localPosition.y >= threshold) {
				isTranslateUp = false;
			}
		}
		// прячемся вниз
		if (isTranslateDown) {
			myTrans.Translate(0, -Time.deltaTime * translateSpeed, 0);
			if (myTrans.localPosition.y <= 0) {
				isTranslateDown = false;
				// Snaps to exactly 0 since the last step usually overshoots.
				myTrans.localPosition = Vector3.zero;
			}
		}
	}

	// показываем на экране
	public void Show (bool show) {
		// true slides the panel up until y reaches threshold; false waits delayBeforeHide seconds
		// and then slides it down to local y 0.
		if (show) {
			isTranslateUp = true;
		} else {
			StartCoroutine("HudRaceSetInactive");
		}
	}

	// прячем панель вниз, подождав задержку
	IEnumerator HudRaceSetInactive () {
		yield return new WaitForSeconds(delayBeforeHide);
		isTranslateDown = true;
	}

}
