using UnityEngine;

// базовый класс для улучшения машин

public class CommonPart : MonoBehaviour {
	/// <summary>
	/// Identifies a tuning part by category and index.
	/// </summary>
	public CarPartCategories carPartCategoryName;
	public int carPartIndex;
	public Sprite carPartIcon;

	void Start () {
	}
	
	void Update () {
	}
}
