/*
 * Orbits the camera around a target by keeping two angles, building a rotation from them and
 * placing the camera distance units behind the target along it. The camera turns on its own until
 * a one-finger drag or a two-finger pinch starts a manual period. That period ends about delay
 * seconds after the last touch input.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour {
	public bool useTouch;
	public float distance = 1.5f;
	public Transform target;
	public int cameraSpeed = 5;
	public float xSpeed = 175f;
	public float ySpeed = 75f;
	public float pinchSpeed;

	// фиксим начальный угол наклона камеры
	public int yStart;
	private float x = 0.0f;
	private float y = 0.0f;
	
	public int yMinLimit = 10;
	public int yMaxLimit = 80;
	
	public float minDistance = 0.5f;
	public float maxDistance = 1.5f;
	
	private float delay = 5.0f;
	
	// для мультитач
	private float lastDist;
	private float curDist;
	private Touch touch;

	private bool isManualRotate;
	private float startTime;
	private float endTime;

	private Transform myTransform;

	void Awake() {
		myTransform = transform;
	}
	
	// Use this for initialization
	void  Start (){
		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	void  Update (){
		if (target && GetComponent<Camera>())
		{
			if (!isManualRotate) {
				// Auto rotation adds a fixed step per frame, so its speed depends on frame rate:
				// 175 * 0.002 gives 0.35 degrees each frame.
				x += (xSpeed * 0.002f);
			} else {
				// startTime begins at the moment of the last touch and gains frame time until it
				// passes endTime, which lies delay seconds later.
				startTime += Time.deltaTime;
				if (startTime > endTime) {
					isManualRotate = false;
				}
			}
			// работаем с одним касанием
			// если тач ровно один
			if (Input.touchCount == 1) {
				if (Input.GetTouch(0).phase == TouchPhase.Moved && useTouch) {
					touch = Input.GetTouch(0);
					x += touch.deltaPosition.x * xSpeed * 0.02f;
					y -= touch.deltaPosition.y * ySpeed * 0.02f;
					ManualRotate();
				}
			}
			
			// Зумируем
			if (Input.touchCount > 1) {
				if ((Input.GetTouch(0).phase == TouchPhase.Moved) ||
				    (Input.GetTouch(1).phase == TouchPhase.Moved)) {
					if (useTouch) {
						// Store both touches.
						Touch touchZero = Input.GetTouch(0);
						Touch touchOne = Input.GetTouch(1);

						// Calculate the distance between the touches.
						curDist = Vector2.Distance(touchZero.position, touchOne.position);

						// Если пальцы раздвигаются
						if (curDist > lastDist) {
							distance += Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10;
						} else { // если сдвигаются
							distance -= Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10;
						}

						lastDist = curDist;
						distance = Mathf.Clamp(distance, minDistance, maxDistance);

						ManualRotate();
					}
				}
			}
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			var rotation = Quaternion.Euler(y, x, 0);
			// At zero angles the camera sits at target + (0, 0, -distance), facing the target
			// along +Z.
			var position = rotation * new Vector3(0, 0, -distance) + target.position;

			myTransform.rotation = rotation;
			myTransform.position = position;
		}
	}

	void ManualRotate () {
		isManualRotate = true;
		startTime = Time.timeSinceLevelLoad;
		endTime = Time.timeSinceLevelLoad + delay;
	}
	
	/// <summary>
	/// The angle is wrapped by at most one turn before clamping, so with the default limits y stays
	/// within 10 to 80 degrees.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
