/*
 * Shows the garage's lock, price and selection widgets and its dialogs as GarageController asks,
 * and can briefly recolour the money text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GarageGUIController : MonoBehaviour {
	
	public GameObject selectBtn;
	public GameObject selectLbl;
	public GameObject priceLbl;
	public GameObject buyBtn;
	public GameObject lockIcon;
	
	public GameObject dialogBuying;
	public GameObject dialogNoMoney;
	public GameObject dialogNoVideo;
	public GameObject dialogFreeCoins;
	
	public Text moneyTxt;
	Color moneyColor;
	
	void Awake() {
		moneyColor = moneyTxt.color;
	}
	
	private string prefacePrice = "price : ";
	
	public void CarLocked(bool locked) {
		selectBtn.SetActive(!locked);
		// The selected label is hidden on every lock change; CarSelected shows it again for the
		// chosen car.
		selectLbl.SetActive(false);
		priceLbl.SetActive(locked);
		buyBtn.SetActive(locked);
		lockIcon.SetActive(locked);
	}

	public void SetPrice(int price) {
		// For example, a price of 2500 is shown as "price : 2500".
		priceLbl.GetComponent<Text>().text = prefacePrice + price;
	}
	
	public void CarSelected(bool selected) {
		selectBtn.SetActive(!selected);
		selectLbl.SetActive(selected);
	}
	
	public void ShowDialogBuying() {
		dialogBuying.SetActive(true);
	}
	
	public void ShowDialogNoMoney() {
		dialogNoMoney.SetActive(true);
	}

	public void ShowDialogNoVideo() {
		dialogNoVideo.SetActive(true);
	}
	
	public void ShowDialogFreeCoins() {
		dialogFreeCoins.SetActive(true);
	}

	public void ShowMoney(string message) {
		moneyTxt.text = message;
	}
	
	public void ShowMoney(string message, Color clr) {
		moneyTxt.text = message;
		// The new colour lasts one second of scaled time, then the colour saved in Awake is put
		// back.
		StartCoroutine("ChangeColor", clr);
	}
	
	IEnumerator ChangeColor(Color clr) {
		// Restores the text's own colour, kept in Awake.
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1f);
		moneyTxt.color = moneyColor;
	}
}
