/*
 * Keeps the coin balance in PlayerPrefs beside Utilities.Md5Sum of its decimal text, and reloads
 * and checks it on Start. It displays the balance through a GUIController or GarageGUIController
 * on the same object. AddMoney updates, saves and redraws it, and plays the coin clip when
 * withSound and the sound argument both allow.
 */
using UnityEngine;

// сохранение, отображение и управление игровой валютой

public class PlayerMoney : MonoBehaviour {
	public string preface;
	public bool withSound;
	
	string clickSound = "coin_bay";
	int money;
	
	GUIController guiCtrl;	// для отображения
	GarageGUIController garageGuiCtrl; // то же

	void Awake () {
		guiCtrl = GetComponent<GUIController>();
		garageGuiCtrl = GetComponent<GarageGUIController>();
	}

	void Start () {
		if (withSound) {
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
			GetComponent<AudioSource>().playOnAwake = false;
		}

		LoadMoney();
	}

	// загрузка
	void LoadMoney () {
		string verifyHash = null;
		string hash = null;
		var verifyField = Utilities.moneyVerifyField;

		if (PlayerPrefs.HasKey("money")) {
			money = PlayerPrefs.GetInt("money");
			hash = Utilities.Md5Sum(money.ToString());
		}
		if (PlayerPrefs.HasKey(verifyField)) {
			verifyHash = PlayerPrefs.GetString(verifyField);
		}
		// A saved balance whose hash differs from the stored one is reset to 0 and saved; with no
		// money key the hash stays null and no check runs.
		if (hash != null && !hash.Equals(verifyHash)) {
			money = 0;
			SaveMoney();
		}
		
		if (guiCtrl) {
			guiCtrl.ShowMoney(preface + money);
		} else if (garageGuiCtrl) {
			garageGuiCtrl.ShowMoney(preface + money);
		}
	}
	
	// обращение из вне для получения значения монет
	public int GetMoney () {
		return money;
	}

	// обращение из вне для установки значения монет
	public void AddMoney (int _money, bool sound = true) {
		// A negative amount lowers the balance; the new value is saved and passed to ShowMoney
		// with a half-transparent red.
		money += _money;
		SaveMoney();

		if (guiCtrl) {
			guiCtrl.ShowMoney(preface + money, new Color(1, 0, 0, 0.5f));
		}
		if (garageGuiCtrl) {
			garageGuiCtrl.ShowMoney(preface + money, new Color(1, 0, 0, 0.5f));
		}
		if (withSound && sound) {
			GetComponent<AudioSource>().Play();
		}
	}
	
	// сохранение
	void SaveMoney () {
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money.ToString()));
	}

}
