using UnityEngine;

/// <summary>
/// Race camera: keeps behind and above the selected car, looking at it.
/// </summary>
public class CarChange : MonoBehaviour {
	public float distance = 6;
	public float height = 3;

	Transform car;

	public void CarSelected (Transform _car) {
		car = _car;
	}

	void LateUpdate () {
		if (car) {
			transform.position = car.position - car.forward * distance + Vector3.up * height;
			transform.LookAt(car);
		}
	}
}
