/*
 * Lists the upgrade categories, which its own comments split into value settings and texture or
 * colour settings. It also defines a component that labels one category with an enum name, an
 * index and an icon, and holds the parts offered in it.
 */
using UnityEngine;

public enum CarPartCategories {
	// values
	None,
	WheelLength,
	color,
	// textures
	tex1,
	tex2,
	texColored,
	camberTex,
	tyresTex,
	discsTex,
	cyllindersTex,
	stintTex,
	cockpitTex,
	steeringWheelTex,
	seatTex,
	ledsTex,
	leftLedsTex,
	rightLedsTex,
	siren1Tex,
	siren2Tex,
	innerTex,
	glassTex,
	exhaustColor,
	stripesColor,
	hubTex,
	bodyTex,
	bodyColor,
	discColor,
	doorsTex,
	doorsColor,
	plasticColor,
	rubberTex,
	adcallsTex,
	lantern1TypeTex,
	lantern2TypeTex,
	heatedSeatsTex,
	cleaningLiquidTex,
	carbonFiberTex,
	lightsTex,
	selectHornTex,
	anlegTex,
	exhaustTex,
	underMotorTex,
	lanternTex,
	radioTex,
	selectRadioTex,
	hidenHeadlightsTex,
	innerPaintPartColor,
	innerPart1Color,
	innerPart2Color,
	innerPart3Color,
	plasticMatTex,
	plasticMatColor,
	innerManPartColor,
	struts,
	hitchTex // прицеp
}

// категория улучшения машин

public class CarPartCategory : MonoBehaviour {
	public CarPartCategories carPartCategoryName;
	public int carPartCategoryIndex;
	public Sprite carPartCategoryIcon;
	/// <summary>
	/// Each CommonPart also has its own carPartCategoryName field, separate from the category's.
	/// </summary>
	public CommonPart[] parts;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
