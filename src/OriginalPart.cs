/*
 * Shows every listed stock part when OnBtnPart reports selection and hides them otherwise.
 */
using UnityEngine;

public class OriginalPart : MonoBehaviour {
	public Transform[] originalPart;

	void OnBtnPart (bool selected) {
		foreach (Transform part in originalPart) {
			part.gameObject.SetActive(selected);
		}
	}
}
