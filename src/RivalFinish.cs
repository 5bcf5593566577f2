/*
 * Hides its own mesh and, when a collider tagged RivalCollider enters, sends
 * RivalFinishLineTriggered to its parent.
 */
using UnityEngine;

public class RivalFinish : MonoBehaviour {
	
	void Start () {
		// прячем финишный маркер соперника
		if (GetComponent<MeshRenderer>()) {
			GetComponent<MeshRenderer>().enabled = false;
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "RivalCollider") {
			transform.parent.SendMessage("RivalFinishLineTriggered");
		}
	}
}
