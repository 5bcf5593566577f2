/*
 * Changes the wheel stance when the option's OnBtnPart message arrives. In the garage it moves the
 * wheels and shifts the car body; in game it shifts the listed car parts.
 */
using UnityEngine;

public class LengthSetting : MonoBehaviour {
	public float wheelDeltaPosY;
	public Transform[] wheels;
	private float carPosY;
	private float wheelPosY;
	public Transform car;
	public bool isGarage;
	public Transform[] carParts;

	void Awake () {
		car = transform.parent.parent.parent;
		
		if (wheels.Length > 0) {
			wheelPosY = wheels[0].localPosition.y;
		}
	}

	void OnBtnPart (bool selected) {
		if (isGarage) {
			// The body's base height is captured on the first call, and a stored 0 counts as not
			// captured yet.
			if (carPosY == 0) {
				carPosY = car.localPosition.y;
			}
			if (selected) {
				foreach (Transform wheel in wheels) {
					wheel.localPosition = new Vector3(wheel.localPosition.x, wheelPosY + wheelDeltaPosY, wheel.localPosition.z);
				}
				float delta = Mathf.Abs(wheelDeltaPosY * 0.5f);
				// With wheelDeltaPosY = -0.2 the wheels drop 0.2 and the body ends at carPosY +
				// 0.2 + 0.1.
				car.localPosition = new Vector3(car.localPosition.x, carPosY - wheelDeltaPosY + delta, car.localPosition.z);
			}
		} else { // игра
			if (selected && carParts.Length > 0) {
				foreach (Transform carPart in carParts) {
					// This shift is added again on every selection and is not undone on
					// deselection.
					carPart.localPosition = new Vector3(carPart.localPosition.x, carPart.localPosition.y - wheelDeltaPosY, carPart.localPosition.z);
				}
			}
		}
	}
}
