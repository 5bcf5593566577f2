/*
 * Grows and fades a UI text from the centre of its parent, then destroys it after lifeTime
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ExpandingMessages : MonoBehaviour
{
	public Color color;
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
		// Each axis grows by speed units per second.
		myRectTransform.localScale = new Vector3(myRectTransform.localScale.x+(Time.deltaTime*speed), myRectTransform.localScale.y+(Time.deltaTime*speed), myRectTransform.localScale.z+(Time.deltaTime*speed));
		// Alpha falls 0.5 per second, so with the default lifeTime of 2 it reaches 0 just as the
		// object is destroyed.
		alpha -= Time.deltaTime*0.5f;
		myText.color = new Color(color.r, color.g, color.b, alpha);
	}
}
