/*
 * Runs the garage. The player cycles through car models and can buy, select or earn coins. Every
 * browse step goes through ShowCar, which activates one car, checks its lock against the
 * PlayerPrefs key Car{i}Open and passes it to the tuning controller. The chosen index is saved as
 * SelectedCarIndex, which the race controllers read when loading.
 */
using UnityEngine;

public class GarageController : MonoBehaviour {
	
	public GameObject[] cars;
	public TuningController tuningCtrl;
	public int freeCoinsReward = 1000;
	private int curCarIndex;
	private int selCarIndex;
	private string menuSceneName = "menu";
	private GarageGUIController guiController;
	private PlayerMoney money;
		
	void Start () {
		guiController = GetComponent<GarageGUIController>();
		money = GetComponent<PlayerMoney>();
		if (PlayerPrefs.HasKey("SelectedCarIndex")) {
			selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		curCarIndex = selCarIndex;
		ShowCar(curCarIndex);
	}
	
	void Update () {
		// Escape loads the menu directly, without the SaveConfig call that OnBtnExit makes.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel(menuSceneName);
		}
	}

	public void OnBtnExit() {
		tuningCtrl.SaveConfig();
		Application.LoadLevel(menuSceneName);
	}

	public void OnBtnNext() {
		curCarIndex ++;
		// Wraps around the array. For example, with 3 cars, index 2 becomes 3 and then 0.
		if (curCarIndex == cars.Length) {
			curCarIndex = 0;
		}
		ShowCar (curCarIndex);
	}

	public void OnBtnPrev() {
		curCarIndex --;
		// With 3 cars, index 0 becomes -1 and then 2.
		if (curCarIndex == -1) {
			curCarIndex = cars.Length - 1;
		}
		ShowCar (curCarIndex);
	}
	
	// Check how money players has
	public void OnBtnBuy() {
		int playerMoney = money.GetMoney();
		int carMoney = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		// Only opens a dialog; PlayerBuyCar is the step that takes the money.
		if (playerMoney >= carMoney)
			guiController.ShowDialogBuying();
		else {
			guiController.ShowDialogNoMoney();
		}
	}

	public void FreeCoinsReward() {
		money.AddMoney(freeCoinsReward);
	}

	public void OnBtnFreeCoins() {
		guiController.ShowDialogFreeCoins();
	}
	
	public void OnBtnShowRewardedVideo() {
		// The no-video dialog is shown when ShowAdsReward returns false.
		if(!AdsManager.Instance.ShowAdsReward()) {
			guiController.ShowDialogNoVideo();
		}
	}
	
	public void OnBtnSelect() {
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
		ShowCar(curCarIndex);
	}

	private void ShowCar(int index) {
		foreach (GameObject car in cars) {
			car.SetActive(false);
		}
		cars[index].SetActive(true);
		CheckCarLock();
		tuningCtrl.SetCurrentCar(cars[index].transform);
	}

	private void CheckCarLock() {
		CarLocked carLock = cars[curCarIndex].GetComponent<CarLocked>();
		// if car not open yet
		if (carLock.carLocked) {
			// Only a car marked locked checks PlayerPrefs. A missing key or 0 keeps it locked, 1
			// unlocks it, and any other value changes nothing.
			int open = 0;
			if (PlayerPrefs.HasKey("Car" + curCarIndex + "Open")) {
				open = PlayerPrefs.GetInt("Car"  + curCarIndex + "Open");
			}
			if (open == 0) {
				carLock.carLocked = true;
			} else if (open == 1) {
				carLock.carLocked = false;
			}
		}
		// Check is it locked
		if (carLock.carLocked) {
			guiController.CarLocked(true);
			guiController.SetPrice(carLock.carPrice);
		} else {
			guiController.CarLocked(false);
			CheckCarSelect();
		}
	}

	private void CheckCarSelect() {
		if (curCarIndex == selCarIndex)
			guiController.CarSelected(true);
		else
			guiController.CarSelected(false);
	}
	
	public void PlayerBuyCar() {
		int price = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
		// Spending is done by adding a negative amount, and the unlock is then saved before the
		// car is shown again.
		money.AddMoney(-price);
		PlayerPrefs.SetInt("Car" + curCarIndex + "Open", 1);
		cars[curCarIndex].GetComponent<CarLocked>().carLocked = false;
		ShowCar(curCarIndex);
	}

	public Transform GetCarTransform() {
		return cars[curCarIndex].transform;
	}
}
