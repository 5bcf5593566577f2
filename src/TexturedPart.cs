/*
 * When OnBtnPart reports selection, sets tuningTexture as the main texture of texturingModel's
 * material; deselection leaves it unchanged.
 */
using UnityEngine;

public class TexturedPart : MonoBehaviour {
	public Texture tuningTexture;
	public Transform texturingModel;

	void Start () {
	
	}

	void OnBtnPart (bool selected) {
		if (selected) {
			texturingModel.renderer.material.mainTexture = tuningTexture;
		}
	}
}
