/*
 * Builds each scene from code when the engine loads it. Register maps scene names to builder
 * methods. Each builder creates objects, sets tags, adds components, fills their fields and
 * parents them; small helpers make plain, UI, button, label, dialog and car-part objects. Builders
 * run while the engine is loading, so no Awake or OnEnable fires until the whole scene exists.
 * Objects passed through Engine.Prefab stay out of the scene's object list, and the racing scenes
 * share one builder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the game, built from its real classes as the Unity editor would save them: objects,
/// tags, components with their inspector values, and parents. They hold data and links only.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These names are the ones that LoadLevel, the levelName fields and the Level buttons
		// refer to.
		Engine.AddScene("start", Start);
		Engine.AddScene("logo", Logo);
		Engine.AddScene("menu", Menu);
		Engine.AddScene("garage", Garage);
		Engine.AddScene("levels", Levels);
		Engine.AddScene("loading", Loading);
		// The city and city2 scenes are built identically by Race; only the loaded level name
		// tells them apart.
		Engine.AddScene("city", Race);
		Engine.AddScene("city2", Race);
		// The exit scene holds nothing but an ads object set to the Quit location.
		Engine.AddScene("exit", () => Add<AdsRunAtStart>(Obj("Ads")).loc = Location.Quit);
	}

	static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		// The constructor adds one component of each type listed in types.
		GameObject go = new GameObject(name, types);
		// Passing false keeps the local transform values instead of preserving the world position.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject Ui(string name, Transform parent) { return Obj(name, parent, typeof(RectTransform)); }

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// A deactivated object is skipped when the loaded scene is woken, so its components get no
	/// Awake or OnEnable until something activates it.
	/// </summary>
	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

	// A UI object with a text.
	static GameObject Label(string name, Transform parent, string text = "")
	{
		GameObject go = Ui(name, parent);
		Add<Text>(go).text = text;
		return go;
	}

	// A UI button with its caption.
	static GameObject Btn(string name, Transform parent)
	{
		// The caption equals the name, which lets show leave it out.
		GameObject go = Label(name, parent, name);
		Add<Image>(go);
		Add<Button>(go);
		return go;
	}

	static void Btns(Transform parent, params string[] names) { foreach (string n in names) Btn(n, parent); }

	/// <summary>
	/// Each call makes a new root Canvas, and each builder uses one.
	/// </summary>
	static Transform Canvas() { return Ui("Canvas", null).transform; }

	/// <summary>
	/// The name defaults to MAIN, but the tag is always MAIN. Levels and Loading pass
	/// "PreviewSceneController", which is still tagged MAIN.
	/// </summary>
	static GameObject Tagged(string name = "MAIN")
	{
		GameObject go = Obj(name);
		go.tag = "MAIN";
		return go;
	}

	static T Mesh<T>(GameObject go, string material) where T : Renderer
	{
		T r = Add<T>(go);
		// Each call makes its own Material, so no two renderers share one.
		r.material = new Material { name = material };
		return r;
	}

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static void Start()
	{
		AdsManager ads = Add<AdsManager>(Obj("AdsManager"));
		ads.unityadsGameId = "1012345";
		ads.bundleVersion = "1.0";
		ads.adcolonyAppId = "app0001";
		ads.adcolonyZone = "vz0001";
		ads.adcolonyZoneV4VC = "vz0002";
		ads.unityadsZoneV4VC = "rewardedVideoZone";
		// A chained assignment sets all six placement flags to true.
		ads.adsInMainMenu = ads.adsInGarage = ads.adsInPreview = ads.adsAtPause = ads.adsAtMissionEnd = ads.adsAtQuit = true;
		ads.autoLoadNextScene = true;
		// Scene names run start → logo (this field) → menu (nextLevelName in Logo).
		ads.levelName = "logo";
		// The Chartboost object is kept out of the scene as a prefab asset.
		ads.chartboostPrefab = Engine.Prefab(Obj("ChartboostPrefab"));
	}

	static void Logo()
	{
		GameObject logo = Ui("Logo", Canvas());
		Add<Image>(logo).sprite = new Sprite { name = "logo" };
		Add<ScreenFader>(logo).nextLevelName = "menu";
	}

	static void Menu()
	{
		Transform canvas = Canvas();
		GameObject menu = Ui("Menu", canvas);
		// Nine buttons go under Menu, each captioned with its name.
		Btns(menu.transform, "Play", "Garage", "FreeRide", "Options", "Rate", "Join", "Join2", "More", "Exit");
		// Options starts hidden.
		GameObject options = Inactive(Ui("Options", canvas));
		Btn("Back", options.transform);
		AudioOff audio = Add<AudioOff>(Ui("AudioOff", options.transform));
		audio.AudioOnBtn = Btn("AudioOnBtn", audio.transform);
		// The audio-on button starts shown and the audio-off button starts hidden.
		audio.AudioOffBtn = Inactive(Btn("AudioOffBtn", audio.transform));

		MainMenuController ctrl = Add<MainMenuController>(Tagged());
		ctrl.menuGUI = menu;
		ctrl.optionsGUI = options;
		ctrl.playLevel = "levels";
		ctrl.freeRideLevel = "city";
		ctrl.garageLevel = "garage";
		ctrl.exitLevel = "exit";
		ctrl.bundleIdentifier = "com.example.citycar";
		ctrl.socialGroupLink = "https://example.com/group";
		ctrl.socialGroupLink2 = "";
		Add<AdsRunAtStart>(Obj("Ads")).loc = Location.MainMenu;
	}

	static void Garage()
	{
		Transform canvas = Canvas();
		GameObject main = Tagged();
		// All four garage components sit on the one MAIN object, and tuningCtrl links to the
		// TuningController added there.
		GarageGUIController gui = Add<GarageGUIController>(main);
		GarageController ctrl = Add<GarageController>(main);
		PlayerMoney money = Add<PlayerMoney>(main);
		money.withSound = true;
		ctrl.tuningCtrl = Add<TuningController>(main);

		Btns(canvas, "Next", "Prev", "FreeCoins", "Exit");
		gui.selectBtn = Btn("Select", canvas);
		gui.selectLbl = Label("Selected", canvas, "SELECTED");
		gui.priceLbl = Label("Price", canvas);
		gui.buyBtn = Btn("Buy", canvas);
		gui.lockIcon = Ui("LockIcon", canvas);
		gui.moneyTxt = Add<Text>(Ui("Money", canvas));
		// Buttons are named after the dialog plus caption, for example DialogBuyingYes and
		// DialogBuyingNo.
		gui.dialogBuying = Dialog("DialogBuying", canvas, "Yes", "No");
		gui.dialogNoMoney = Dialog("DialogNoMoney", canvas, "Ok");
		gui.dialogNoVideo = Dialog("DialogNoVideo", canvas, "Ok");
		gui.dialogFreeCoins = Dialog("DialogFreeCoins", canvas, "Watch", "Close");
		Transform[] colorBtns = new Transform[3];
		// The three colour buttons are made once and shared by every car's ColorSetting.
		for (int i = 0; i < 3; i++) colorBtns[i] = Btn("Color" + i, canvas).transform;

		Texture stripes = new Texture { name = "stripes" };
		// One Hitch prefab serves as the tow-hitch part of all three cars.
		GameObject hitch = Engine.Prefab(Obj("Hitch", null, typeof(MeshFilter)));
		Mesh<MeshRenderer>(hitch, "hitch");
		ctrl.cars = new GameObject[3];
		// Car 0 is free and unlocked; cars 1 and 2 cost 500 and 5000 and start locked.
		int[] prices = { 0, 500, 5000 };
		for (int i = 0; i < 3; i++) {
			GameObject car = Obj("car" + i);
			car.transform.localPosition = V(0, 0.5f, 0);
			CarLocked locked = Add<CarLocked>(car);
			locked.carIndex = i;
			locked.carPrice = prices[i];
			locked.carLocked = i > 0;
			Transform body = Obj("Body", car.transform).transform;
			Mesh<MeshRenderer>(body.gameObject, "body");
			Transform bumper = Obj("StockBumper", car.transform).transform;
			Mesh<MeshRenderer>(bumper.gameObject, "bumper");
			Transform chassis = Obj("Chassis", car.transform).transform;
			chassis.localPosition = V(0, 0.3f, -2);
			Transform[] wheels = { Obj("WheelL", car.transform).transform, Obj("WheelR", car.transform).transform };

			ColorSetting paint = Add<ColorSetting>(car);
			paint.carMaterial = new Material { name = "paint" + i };
			paint.carColor = new Color(1, 1, 1);
			// The paint starts white, with red, blue and green offered as choices.
			paint.carColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0) };
			paint.colorableParts = new[] { body, bumper };
			paint.colorBtns = colorBtns;
			paint.btnOpacity = 0.8f;

			Transform tuning = Obj("Tuning", car.transform).transform;
			// TuningController stores a choice under "Car" + carIndex + category kind. For
			// example, car 1's Height category is stored under Car1WheelLength.
			CarPartCategory rear = Category(tuning, "Rear", CarPartCategories.hitchTex);
			// In the Rear category, index 0 restores the stock bumper and index 1 fits the tow
			// hitch.
			Add<OriginalPart>(Part(rear, "StockRear", 0)).originalPart = new[] { bumper };
			ReplaceablePart tow = Add<ReplaceablePart>(Part(rear, "TowHitch", 1));
			tow.tuningPart = hitch.transform;
			tow.chassis = chassis;
			tow.colorSetting = paint;
			CarPartCategory look = Category(tuning, "Look", CarPartCategories.bodyTex);
			Add<TexturedPart>(Part(look, "Plain", 0)).texturingModel = body;
			TexturedPart striped = Add<TexturedPart>(Part(look, "Stripes", 1));
			striped.texturingModel = body;
			striped.tuningTexture = stripes;
			CarPartCategory height = Category(tuning, "Height", CarPartCategories.WheelLength);
			// Part 0 leaves the wheels in place and part 1 lowers them by 0.1.
			float[] deltas = { 0, -0.1f };
			string[] names = { "StockHeight", "Lowered" };
			for (int p = 0; p < 2; p++) {
				LengthSetting length = Add<LengthSetting>(Part(height, names[p], p));
				length.wheelDeltaPosY = deltas[p];
				length.wheels = wheels;
				length.isGarage = true;
				// An empty array means no extra body parts move with the wheels.
				length.carParts = new Transform[0];
			}
			ctrl.cars[i] = car;
		}

		MouseOrbitImproved orbit = Add<MouseOrbitImproved>(Obj("Camera", null, typeof(Camera)));
		// The camera orbits an empty object at the origin.
		orbit.target = Obj("CarSpot").transform;
		orbit.useTouch = true;
		orbit.pinchSpeed = 0.1f;
		orbit.yStart = 20;
		orbit.transform.rotation = Quaternion.Euler(20, 0, 0);
		Add<AdsRunAtStart>(Obj("Ads")).loc = Location.Garage;
	}

	static GameObject Dialog(string name, Transform parent, params string[] buttons)
	{
		// Dialogs start hidden; their buttons are children and are hidden with them.
		GameObject go = Inactive(Ui(name, parent));
		foreach (string b in buttons) Btn(name + b, go.transform);
		return go;
	}

	static CarPartCategory Category(Transform tuning, string name, CarPartCategories kind)
	{
		CarPartCategory cat = Add<CarPartCategory>(Obj(name, tuning));
		cat.carPartCategoryName = kind;
		// The list starts empty and each Part call appends to it.
		cat.parts = new CommonPart[0];
		return cat;
	}

	static GameObject Part(CarPartCategory cat, string name, int index)
	{
		GameObject go = Obj(name, cat.transform);
		CommonPart part = Add<CommonPart>(go);
		// A part copies its category's kind and carries its own index, which is the value a choice
		// stores.
		part.carPartCategoryName = cat.carPartCategoryName;
		part.carPartIndex = index;
		// Growing the array by one keeps parts in creation order, which is the order SelectPart
		// walks them.
		Array.Resize(ref cat.parts, cat.parts.Length + 1);
		cat.parts[cat.parts.Length - 1] = part;
		return go;
	}

	static void Levels()
	{
		Transform canvas = Canvas();
		// The object is named PreviewSceneController but is tagged MAIN by Tagged.
		SelectLevelController select = Add<SelectLevelController>(Tagged("PreviewSceneController"));
		select.selectLevelLbl = Label("SelectLevelLabel", canvas, "SELECT LEVEL");
		select.loadingLbl = Inactive(Label("LoadingLabel", canvas, "LOADING..."));
		LevelButton(canvas, "city", V(-150, 0, 0), false, "");
		// city2 starts locked, and city is named as the level that opens it.
		LevelButton(canvas, "city2", V(150, 0, 0), true, "city");
	}

	static void LevelButton(Transform canvas, string name, Vector3 pos, bool locked, string opening)
	{
		GameObject go = Btn(name, canvas);
		go.tag = "LevelButton";
		go.transform.localPosition = pos;
		Level level = Add<Level>(go);
		level.levelName = name;
		level.isLocked = locked;
		level.openingLevelName = opening;
		// Each level button gets a Lock image child.
		Add<Image>(Ui("Lock", go.transform));
	}

	static void Loading()
	{
		Label("LoadingLabel", Canvas(), "LOADING...");
		GameObject pc = Tagged("PreviewSceneController");
		Add<LevelLoader>(pc).readLevelFromPrefs = true;
		// The loader and the preview ads component share one object.
		Add<AdsRunAtStart>(pc).loc = Location.Preview;
	}

	static void Race()
	{
		Transform canvas = Canvas();
		GameObject main = Tagged();
		// The MAIN object carries the GUI, the game logic, the timer and the player's money.
		GUIController gui = Add<GUIController>(main);
		GameController2 game = Add<GameController2>(main);
		Add<Timer>(main);
		Add<PlayerMoney>(main).withSound = true;

		gui.controlGUICommon = Ui("ControlsCommon", canvas);
		// All six controls start hidden. CarControllerV2.SetControlType shows the arrows unless
		// the accelerometer or the wheel is chosen, shows the wheel only for wheel control, and
		// always shows the pedals and handbrake.
		Controlsy controls = Add<Controlsy>(Ui("Controls", gui.controlGUICommon.transform));
		Transform ct = controls.transform;
		controls.gasPedal1 = Inactive(Btn("Gas", ct));
		controls.brakePedal1 = Inactive(Btn("Brake", ct));
		controls.leftArrow1 = Inactive(Btn("Left", ct));
		controls.rightArrow1 = Inactive(Btn("Right", ct));
		controls.handBrakeGui1 = Inactive(Btn("HandBrake", ct));
		controls.steeringWheel1 = Inactive(Btn("SteeringWheel", ct));

		gui.selectControl = Ui("SelectControl", canvas);
		ToggleControls toggles = Add<ToggleControls>(gui.selectControl);
		// A toggle is a button with a Toggle added, so it also has a Text, an Image and a Button.
		toggles.toggleGSensor = Toggle("GSensor", gui.selectControl.transform);
		toggles.toggleArrows = Toggle("Arrows", gui.selectControl.transform);
		toggles.toggleWheel = Toggle("Wheel", gui.selectControl.transform);
		Btn("OK", gui.selectControl.transform);

		gui.pauseGUI = Inactive(Ui("Pause", canvas));
		// Pause is inactive, so this component's Start waits until the panel is first shown.
		Add<AdsRunAtStart>(gui.pauseGUI).loc = Location.Pause;
		Btns(gui.pauseGUI.transform, "Resume", "Restart", "Menu");
		gui.gameOverGUI = Inactive(Label("GameOver", canvas, "GAME OVER"));
		gui.messagesGUI = Ui("Messages", canvas);
		gui.messages = Inactive(Label("Message", gui.messagesGUI.transform));
		gui.hudGUI = Ui("Hud", canvas);
		gui.money = Label("Money", gui.hudGUI.transform);
		gui.speedometr = Label("Speed", gui.hudGUI.transform);
		gui.hudFreeRide = Label("FreeRide", gui.hudGUI.transform, "FREE RIDE");
		gui.hudRace = Ui("HudRace", canvas);
		TranslatingPanel slide = Add<TranslatingPanel>(gui.hudRace);
		slide.translateSpeed = 400;
		slide.threshold = 200;
		slide.delayBeforeHide = 2;
		gui.cpCounter = Label("CpCounter", gui.hudRace.transform);
		gui.timer = Label("Timer", gui.hudRace.transform);
		gui.briefing = Inactive(Ui("Briefing", canvas));
		Add<Image>(Ui("Image", gui.briefing.transform));
		Btns(gui.briefing.transform, "StartRace", "CancelRace");
		// Both message objects are prefabs, and components added after Prefab still belong to
		// them.
		gui.floatingMessages = Engine.Prefab(Label("FloatingMessage", null));
		Add<FloatingMessages>(gui.floatingMessages);
		gui.expandingMessages = Engine.Prefab(Label("ExpandingMessage", null));
		Add<ExpandingMessages>(gui.expandingMessages).color = new Color(1, 1, 0);

		// game.cam is the transform of a camera that follows a car once CarSelected is called on
		// it.
		game.cam = Add<CarChange>(Obj("Camera", null, typeof(Camera))).transform;
		game.startPoint = Obj("StartPoint").transform;
		game.startPoint.position = V(0, 0.5f, 0);
		game.cars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject car = Obj("Car" + i, null, typeof(Rigidbody), typeof(Collider));
			car.tag = "Player";
			// All three cars share the single Controlsy from the HUD.
			Add<CarControllerV2>(car).controls = controls;
			game.cars[i] = car;
		}
		// Track 0 has 2 checkpoints and shows them all, at (100,0,0). Track 1 has 3 checkpoints
		// and shows only the near one, at (-100,0,300).
		game.track = new[] { Track(0, 2, false, V(100, 0, 0)), Track(1, 3, true, V(-100, 0, 300)) };
		Add<CarArrow>(Obj("Arrow")).offsetY = 20;
	}

	static GameObject Toggle(string name, Transform parent)
	{
		GameObject go = Btn(name, parent);
		Add<Toggle>(go);
		return go;
	}

	// A race: its road icon, checkpoints, finish, completed icon and rival, placed at pos.
	static Track Track(int n, int checkpointCount, bool nearOnly, Vector3 pos)
	{
		Track track = Add<Track>(Obj("Track" + n));
		track.transform.position = pos;
		track.trackNum = n;
		track.image = new Sprite { name = "track" + n };
		track.timeToWin = 60;
		track.rewardForCheckpoint = 50;
		track.rewardForWin = 500;
		Transform t = track.transform;
		GameObject icon = Obj("Icon" + n, t, typeof(Collider));
		Mesh<MeshRenderer>(icon, "icon");
		Add<RoadIcon>(icon).roadIconType = RoadIconType.Racing;
		Rotate spin = Add<Rotate>(icon);
		spin.direction = Vector3.up;
		spin.speed = 90;
		// The race's start point is its spinning road icon.
		track.startPoint = icon.transform;

		Checkpoints cps = Add<Checkpoints>(Obj("Checkpoints" + n, t));
		cps.showOnlyNearCheckpoint = nearOnly;
		track.checkpoints = cps.transform;
		// Track 0 gives Start0 at z 0 (index 0), CP0.1 at 100, CP0.2 at 200, and Finish0 at 300
		// (index 3).
		Checkpoint(cps.transform, "Start" + n, CheckpointType.StartLine, 0, 0);
		for (int i = 1; i <= checkpointCount; i++)
			Checkpoint(cps.transform, "CP" + n + "." + i, CheckpointType.Checkpoint, i, 100 * i);
		Checkpoint(cps.transform, "Finish" + n, CheckpointType.FinishLine, checkpointCount + 1, 100 * (checkpointCount + 1));
		// With no position set, the rival's finish sits at the Checkpoints origin, the same spot
		// as the start line.
		GameObject rivalFinish = Obj("RivalFinish" + n, cps.transform, typeof(Collider));
		Mesh<MeshRenderer>(rivalFinish, "rivalFinish");
		Add<RivalFinish>(rivalFinish);

		// The completed icon is a SpriteRenderer, though it is still made through Mesh.
		track.completedCheckIcon = Mesh<SpriteRenderer>(Obj("Completed" + n, t), "completed");
		track.rivalStartPoint = Obj("RivalStart" + n, t).transform;
		// The rival starts 4 units to the side of the track's origin.
		track.rivalStartPoint.localPosition = V(4, 0, 0);
		// The rival is a root object, not a child of the track. It starts inactive with its AI
		// disabled, and its child collider is tagged RivalCollider.
		GameObject rival = Inactive(Obj("Rival" + n, null, typeof(Rigidbody)));
		Add<SmartAICar2_3>(rival).enabled = false;
		Obj("RivalCollider" + n, rival.transform, typeof(Collider)).tag = "RivalCollider";
		track.rival = rival;
		return track;
	}

	static void Checkpoint(Transform parent, string name, CheckpointType type, int index, float z)
	{
		GameObject go = Obj(name, parent, typeof(Collider));
		go.transform.localPosition = V(0, 0, z);
		Mesh<MeshRenderer>(go, "checkpoint");
		// Each checkpoint has an arrow sprite as a child.
		Mesh<SpriteRenderer>(Obj(name + "Arrow", go.transform), "checkpointArrow");
		Checkpoint cp = Add<Checkpoint>(go);
		cp.checkpointType = type;
		cp.index = index;
	}
}
