/*
 * Keeps this object offsetY units above its target, copying the target's rotation every physics
 * step. The target defaults to the Player-tagged object.
 */
using UnityEngine;

public class CarArrow : MonoBehaviour
{
	public Transform		target;
	public float			offsetY = 20;
	private Transform		myTransform;
	private Vector3			offset;
	
	void			Start ()
	{
		myTransform = this.transform;
		offset = new Vector3(0, offsetY, 0);
		if(!target)
		{
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}

	public void			SetTarget(Transform _target)
	{
		target = _target;
	}

	void			FixedUpdate ()
	{
		// Requires a target, either set in the inspector, found in Start or passed to SetTarget.
		myTransform.position = target.position + offset;
		myTransform.rotation = target.rotation;
	}
}
