/*
 * Moves a white UI text upward from its parent's centre while fading it out, then destroys it
 * after lifeTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FloatingMessages : MonoBehaviour
{
	public float speed=100;
	public float lifeTime=2;
	private RectTransform myRectTransform;
	private Text myText;
	private float alpha=1;

	IEnumerator Start () 
	{
		myRectTransform = GetComponent<RectTransform>();
		myText  = GetComponent<Text>();
		myRectTransform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}	

	void Update () 
	{
		myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myRectTransform.localPosition.y+(Time.deltaTime*speed), myRectTransform.localPosition.z);
		// Alpha falls 1 per second and reaches 0 after one second, so with the default lifeTime of
		// 2 the text is invisible for its last second.
		alpha -= Time.deltaTime;
		myText.color = new Color(1, 1, 1, alpha);
	}
}
