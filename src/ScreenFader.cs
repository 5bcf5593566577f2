/*
 * Fades a white image in, starts fading it out after showLogoDelay seconds, and loads
 * nextLevelName once it is nearly transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {
	public float fadeSpeed = 1.5f;
	public float showLogoDelay = 5;
	public string nextLevelName;

	Image image;
	Color32 colorTransparent = new Color32(255, 255, 255, 0);
	Color32 colorOpaque = new Color32(255, 255, 255, 255);
	bool up = true;

	void Awake() {
		image = GetComponent<Image>();
		image.color = colorTransparent;
		Invoke("ShowLogo", showLogoDelay);
	}

	void ShowLogo() {
		up = false;
	}
	
	void Update () {
		if (up) {
			// Each frame closes a fadeSpeed * deltaTime share of the remaining gap, so alpha
			// approaches its target but may not reach it exactly; loading therefore waits for
			// alpha at or below 0.01.
			image.color = Color32.Lerp(image.color, colorOpaque, fadeSpeed * Time.deltaTime);
		} else {
			image.color = Color32.Lerp(image.color, colorTransparent, fadeSpeed * Time.deltaTime);
			// можно загружать уровень по окончании прозрачности
			if (image.color.a <= 0.01f && nextLevelName != null && nextLevelName != string.Empty) {
				Application.LoadLevel(nextLevelName);
			}
		}
	}

}
