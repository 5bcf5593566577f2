/*
 * Paints the car's untextured parts with the car material and a chosen colour, and fills the
 * palette buttons from the colour list. Start paints once and sets up the buttons; SetColor, given
 * a button's index, picks that colour and repaints.
 */
using UnityEngine;
using UnityEngine.UI;

// цветовая насадка и настройка цветовой палитры

public class ColorSetting : MonoBehaviour {
	public Material carMaterial;
	public Color carColor;
	public Transform[] colorableParts;
	public Color[] carColors;					// инструменты для покраски
	public Transform[] colorBtns;
	[Range(0, 1)]
	public float btnOpacity;

	void Start () {
		PaintCar();
		SetColorButtons();
	}
	
	void PaintCar () {
		foreach (Transform part in colorableParts) {
			// Only renderers whose material has no main texture are repainted, so textured parts
			// keep their look.
			if (part.renderer && part.renderer.material.mainTexture == null) {
				part.renderer.material = carMaterial;
				part.renderer.material.SetColor("_Color", carColor);
			}
		}
	}

	void SetColorButtons () {
		// Button i shows carColors[i] at btnOpacity alpha. With 5 buttons and 3 colours, buttons 3
		// and 4 are hidden; null slots are skipped.
		for (int i = 0; i < colorBtns.Length; i++) {
			if (colorBtns[i] != null) {
				if (i < carColors.Length) {
					colorBtns[i].gameObject.SetActive(true);
					colorBtns[i].GetComponent<Image>().color = new Color(carColors[i].r,
					                                                     carColors[i].g,
					                                                     carColors[i].b,
					                                                     btnOpacity);
				} else {
					colorBtns[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetColor (int num) {
		carColor = carColors[num];
		PaintCar();
	}
}
