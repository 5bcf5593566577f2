using UnityEngine;

/// <summary>
/// Race car: its speed for the HUD and the on-screen controls of the chosen control type. The driving
/// itself is the engine's physics.
/// </summary>
public class CarControllerV2 : MonoBehaviour {
	public Controlsy controls;
	[HideInInspector] public bool useAccelerometerForSteer;
	[HideInInspector] public bool steeringWheelControl;

	/// <summary>
	/// Speed in km/h as a whole number.
	/// </summary>
	public int GetSpeed () {
		return (int)(rigidbody.velocity.magnitude * 3.6f);
	}

	/// <summary>
	/// Arrows for simple touch, the steering wheel for the wheel, neither for the accelerometer; the
	/// pedals and handbrake always.
	/// </summary>
	public void SetControlType () {
		bool arrows = !useAccelerometerForSteer && !steeringWheelControl;
		controls.leftArrow1.SetActive(arrows);
		controls.rightArrow1.SetActive(arrows);
		controls.steeringWheel1.SetActive(steeringWheelControl);
		controls.gasPedal1.SetActive(true);
		controls.brakePedal1.SetActive(true);
		controls.handBrakeGui1.SetActive(true);
	}
}
