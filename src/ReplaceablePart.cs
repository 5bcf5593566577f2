/*
 * Adds or removes a tuning part when OnBtnPart reports selection. Showing clones the part at the
 * chassis pose, applies the corrections and parents it to the chassis. It then gives untextured
 * renderers the ColorSetting material and colour and hands its meshes to the car through
 * SetDeformMeshes. Hiding destroys the clone.
 */
using UnityEngine;

public class ReplaceablePart : MonoBehaviour {
	public Transform tuningPart;					// tuning part
	public Transform chassis;						// installation location
	public Vector3 correctionAngle = Vector3.zero;	// angle correction when installed
	public Vector3 correctionPos = Vector3.zero;
	public ColorSetting colorSetting;

	Transform installedPart;	// установленная деталь
	Transform car;

	void OnEnable() {	
		// The car is taken as the great-grandparent of this object, so the hierarchy depth must
		// stay the same.
		car = transform.parent.parent.parent;
	}

	void OnBtnPart (bool selected) {
		if (selected) {
			ShowTuningPart();
		} else {
			HideTuningPart();
		}
	}
	
	void HideTuningPart() {
		if (installedPart != null) {
			Destroy(installedPart.gameObject);
		}
	}
	
	void ShowTuningPart() {
		if (tuningPart) {
			// Only one clone exists at a time; selecting again while one is installed does
			// nothing.
			if (installedPart != null) { // если установлена уже деталь, то выходим
				return;
			}
			// тут отображаем тюнинговую деталь
			installedPart = (Transform)Instantiate(tuningPart, chassis.position, chassis.rotation);
			// Rotate and Translate use the clone's own axes here, so correctionPos is applied
			// along axes already turned by correctionAngle.
			installedPart.Rotate(correctionAngle);
			installedPart.Translate(correctionPos);
			installedPart.SetParent(chassis);
			
			PaintPart();
			SetDeformation(installedPart);
		}
	}
	
	// покраска детали
	void PaintPart () {
		if (installedPart != null) {
			Renderer mainR = null;
			try {
				mainR = installedPart.renderer;
			} catch {}
			if (mainR && mainR.material.mainTexture == null) {
				mainR.material = colorSetting.carMaterial;
				mainR.material.SetColor("_Color", colorSetting.carColor);
			}
			// Painting and deformation reach only the root and its direct children, not deeper
			// descendants.
			foreach (Transform child in installedPart) {
				Renderer r = null;
				try {
					r = child.renderer;
				} catch {}
				if (r && r.material.mainTexture == null) {
					r.material = colorSetting.carMaterial;
					r.material.SetColor("_Color", colorSetting.carColor);
				}
			}
		}
	}
	
	void SetDeformation(Transform part) {
		if (part.GetComponent<MeshFilter>()) {
			car.SendMessage("SetDeformMeshes", part.GetComponent<MeshFilter>(), SendMessageOptions.DontRequireReceiver);
		}
		if (part.childCount > 0) {
			foreach (Transform child in part) {
				if (child.GetComponent<MeshFilter>()) {
					car.SendMessage("SetDeformMeshes", child.GetComponent<MeshFilter>(), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
