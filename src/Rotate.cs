/*
 * Spins around direction at speed degrees per second while its MeshRenderer is enabled; the
 * component switches itself off while out of every camera's view.
 */
using UnityEngine;

// вращение иконки трассы, если она видна

public class Rotate : MonoBehaviour {
	public Vector3 direction = Vector3.right;
	public float speed;
	
	Transform myTrans;
	MeshRenderer mr;

	void Start () {
		myTrans = transform;
		mr = myTrans.GetComponent<MeshRenderer>();
	}
	
	void Update () {
		if (mr.enabled) {
			myTrans.Rotate(direction, Time.deltaTime * speed);
		}
	}
	
	void OnBecameVisible () {
		enabled = true;
	}
	
	void OnBecameInvisible () {
		enabled = false;
	}
}
