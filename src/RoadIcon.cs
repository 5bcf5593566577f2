/*
 * Reports a player passing a racing road icon to GameController2 on the MAIN object, with the
 * parent Track's number; repair icons do nothing on entry.
 */
using UnityEngine;
using System.Collections;

public class RoadIcon : MonoBehaviour {

	public RoadIconType roadIconType;

	private Transform parent;
	private GameController2 gameCtrl;
	private bool triggered;

	void OnEnable () {
		triggered = false;
	}

	void Start () {
		parent = transform.parent;
		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>();
	}

	void OnTriggerEnter (Collider other) {
		switch (roadIconType) {
		case RoadIconType.Racing:
			if (other.gameObject.tag == "Player" && !triggered) {
				gameCtrl.RoadIconTriggered(parent.GetComponent<Track>().trackNum);
				StartCoroutine("Triggered");
			}
			break;
		case RoadIconType.Repair:
			break;
		}
	}

	/// <summary>
	/// Blocks further reports for two seconds after a trigger; OnEnable clears the flag when the
	/// icon is re-enabled.
	/// </summary>
	IEnumerator Triggered () {
		triggered = true;
		yield return new WaitForSeconds(2);
		triggered = false;
	}
}

public enum RoadIconType {
	Racing,
	Repair
}
