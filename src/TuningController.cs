using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Garage tuning: applies the chosen part of each category of the shown car. Choices are kept for
/// every car changed and written to PlayerPrefs only by SaveConfig.
/// </summary>
public class TuningController : MonoBehaviour {
	Transform curCar;
	Dictionary<string, int> choices = new Dictionary<string, int>();

	/// <summary>
	/// Applies the car's choices, saved ones or else part index 0, to each category under car/Tuning.
	/// </summary>
	public void SetCurrentCar (Transform car) {
		curCar = car;
		foreach (Transform category in car.Find("Tuning")) {
			CarPartCategory cat = category.GetComponent<CarPartCategory>();
			if (cat) {
				SelectPart(cat, GetChoice(cat));
			}
		}
	}

	// кнопка детали
	public void OnBtnTuningPart (CommonPart part) {
		CarPartCategory cat = part.transform.parent.GetComponent<CarPartCategory>();
		choices[Key(cat)] = part.carPartIndex;
		SelectPart(cat, part.carPartIndex);
	}

	public void SaveConfig () {
		foreach (KeyValuePair<string, int> choice in choices) {
			PlayerPrefs.SetInt(choice.Key, choice.Value);
		}
	}

	int GetChoice (CarPartCategory cat) {
		string key = Key(cat);
		if (choices.ContainsKey(key)) {
			return choices[key];
		}
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : 0;
	}

	// e.g. "Car1WheelLength"
	string Key (CarPartCategory cat) {
		return "Car" + curCar.GetComponent<CarLocked>().carIndex + cat.carPartCategoryName;
	}

	/// <summary>
	/// The other parts of the category are told first, then the chosen one.
	/// </summary>
	void SelectPart (CarPartCategory cat, int index) {
		foreach (CommonPart part in cat.parts) {
			if (part.carPartIndex != index) {
				part.SendMessage("OnBtnPart", false);
			}
		}
		foreach (CommonPart part in cat.parts) {
			if (part.carPartIndex == index) {
				part.SendMessage("OnBtnPart", true);
			}
		}
	}
}
