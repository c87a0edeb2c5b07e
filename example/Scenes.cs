// The engine's part: the two scenes, built in code with only the objects the game's scripts use, wired as the
// game's scenes would wire them. No art: blank objects and labels stand for what the player sees.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Kept across calls, so loading a scene again reuses the same two materials.
	/// </summary>
	static Material[] bendMaterials;

	/// <summary>
	/// The main menu gets index 0 and lelevel index 1, each paired with the method that builds it.
	/// </summary>
	public static void Register()
	{
		// The curved materials are assets, made once, that the curvature managers find
		bendMaterials = bendMaterials ?? new[] { new Material(new Shader { name = "Custom/bend spec" }), new Material(new Shader { name = "Custom/Curved lightmapped" }) };
		Engine.AddScene("main menu", 0, MainMenu);
		Engine.AddScene("lelevel", 1, Level);
	}

	/// <summary>
	/// A null parent leaves the object at the root. Player.Find and Player.Screen skip inactive
	/// objects and their children.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Sets the position relative to the parent and hands the object back, so it can be chained
	/// after Box or Obj.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

	static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Puts a UIButton, a UIPlaySound and the script T on one object and returns T; callers reach
	/// the UIButton through GetComponent.
	/// </summary>
	static T Button<T>(string name, Transform parent) where T : Component
	{
		var button = Add<UIButton>(name, parent);
		button.gameObject.AddComponent<UIPlaySound>();
		return button.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Panels start inactive unless asked otherwise, so a panel and everything under it stays
	/// hidden until something activates it.
	/// </summary>
	static Transform Panel(string name, Transform parent, bool active = false) => Add<UIPanel>(name, parent, active).transform;

	/// <summary>
	/// A solid object with a Collider of the given size; the tag is what the game's scripts and
	/// Player.Screen test, such as Obstacle or Pillar.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 size, string tag = "Untagged")
	{
		var go = Obj(name, parent);
		go.tag = tag;
		go.AddComponent<Collider>().size = size;
		return go;
	}

	/// <summary>
	/// Builds the menu scene: a UI Root holding a PanelSwitcher and its panels, each wired to its
	/// script, then the shop screens, the ad controllers and the menu curvature manager. Every
	/// panel is created inactive.
	/// </summary>
	static void MainMenu()
	{
		Transform ui = Obj("UI Root").transform;
		var switcher = Add<PanelSwitcher>("panels", ui);
		Transform cash = Panel("cash", ui), free = Panel("free coins", ui), gameOver = Panel("game over", ui), menu = Panel("menu", ui);
		Transform powerup = Panel("powerups", ui), start = Panel("car choice", ui), upgrade = Panel("upgrades", ui);
		// The switcher receives seven panels in this order; no cash and bottom bar are kept apart,
		// in their own fields.
		switcher.panels = new[] { cash, free, gameOver, menu, powerup, start, upgrade }.Select(t => t.gameObject).ToArray();
		switcher.noCashPanel = Panel("no cash", ui).gameObject;
		Label("message", switcher.noCashPanel.transform, "Not enough coins");
		// The close button sits inside the no cash panel, beside its message.
		Button<CloseNoCashPanelButton>("close", switcher.noCashPanel.transform);
		Transform bottom = Panel("bottom bar", ui);
		switcher.bottomPanel = bottom.gameObject;
		Button<HomeButton>("home", bottom);
		// Three bottom-bar buttons share PanelStartButtons and differ only by action.
		Button<PanelStartButtons>("get cash", bottom).action = PanelStartButtons.Action.getCash;
		Button<PanelStartButtons>("get free coins", bottom).action = PanelStartButtons.Action.getFreeCash;
		Button<PanelStartButtons>("get powerups", bottom).action = PanelStartButtons.Action.powerups;

		var panelMenu = menu.gameObject.AddComponent<PanelMenu>();
		// Each steering mode gets a mark label and a blank off object; the label text is what
		// Player.Screen prints when that mark is active.
		panelMenu.accelOn = Label("accelerometer mark", menu, "steering: accelerometer").gameObject;
		panelMenu.buttonOn = Label("touch buttons mark", menu, "steering: touch buttons").gameObject;
		panelMenu.wheelOn = Label("wheel mark", menu, "steering: wheel").gameObject;
		panelMenu.accelOff = Obj("accelerometer off", menu);
		panelMenu.buttonOff = Obj("touch buttons off", menu);
		panelMenu.wheelOff = Obj("wheel off", menu);
		panelMenu.soundOn = Label("sound mark", menu, "sound: on").gameObject;
		// The one button wired through onClick instead of a script of its own.
		Button<UIButton>("play", menu).onClick = () => PanelSwitcher.instance.ShowPanel("start");
		Button<BuyPowerupsButton>("power-ups", menu);
		Button<DrivingModeButtons>("accelerometer", menu).drivingMode = DrivingModeButtons.DrivingMode.accel;
		Button<DrivingModeButtons>("touch buttons", menu).drivingMode = DrivingModeButtons.DrivingMode.touch;
		Button<DrivingModeButtons>("wheel", menu).drivingMode = DrivingModeButtons.DrivingMode.wheel;

		var panelStart = start.gameObject.AddComponent<PanelStart>();
		// The cars' anchor is a root object created inactive, so the four car labels under it stay
		// out of Player.Screen while it is inactive.
		panelStart.carsAnchor = Obj("cars", null, false).transform;
		// All four labels share the name car; only their text, Car 0 to Car 3, tells them apart.
		panelStart.cars = Enumerable.Range(0, 4).Select(i => Label("car", panelStart.carsAnchor, "Car " + i).gameObject).ToArray();
		panelStart.carCamera = Obj("car camera", start);
		panelStart.hearts = Enumerable.Range(1, 5).Select(i => Label("heart " + i, start, "<3").gameObject).ToArray();
		// The price of each car by index: the first car costs 0.
		panelStart.carPrizes = new[] { 0, 10000, 20000, 30000 };
		panelStart.buyButton = Button<PanelStartButtons>("buy", start).gameObject;
		panelStart.buyButton.GetComponent<PanelStartButtons>().action = PanelStartButtons.Action.buy;
		// The price label sits inside the buy button, so it counts as shown only while that button
		// is active.
		panelStart.carPrizeOnButton = Label("price", panelStart.buyButton.transform);
		var race = Button<PanelStartButtons>("race", start);
		race.action = PanelStartButtons.Action.play;
		// race and upgrade are handed over as their UIButton, but buy as its object.
		panelStart.startButton = race.GetComponent<UIButton>();
		var upgradeButton = Button<PanelStartButtons>("upgrade", start);
		upgradeButton.action = PanelStartButtons.Action.upgrade;
		panelStart.upgradeButton = upgradeButton.GetComponent<UIButton>();
		Button<PanelStartButtons>("left", start).action = PanelStartButtons.Action.left;
		Button<PanelStartButtons>("right", start).action = PanelStartButtons.Action.right;
		// Six sprites per panel: the three current stats and their max bars, named speed through
		// braking max.
		StatBars(start, out panelStart.speed, out panelStart.handling, out panelStart.braking, out panelStart.speedU, out panelStart.handlingU, out panelStart.brakingU);
		Counters(start, out panelStart.nukes, out panelStart.nitros, out panelStart.score);

		var panelUpgrade = upgrade.gameObject.AddComponent<PanelUpgrade>();
		StatBars(upgrade, out panelUpgrade.speed, out panelUpgrade.handling, out panelUpgrade.braking, out panelUpgrade.speedU, out panelUpgrade.handlingU, out panelUpgrade.brakingU);
		Counters(upgrade, out panelUpgrade.nukes, out panelUpgrade.nitros, out panelUpgrade.score);
		// The enum member's name builds each name, for example speed upgrade, with a speed cost
		// label and a coin icon inside.
		foreach (var type in new[] { BuyUpgradeButton.UpgradeType.speed, BuyUpgradeButton.UpgradeType.handling, BuyUpgradeButton.UpgradeType.braking }) {
			var buy = Button<BuyUpgradeButton>(type + " upgrade", upgrade);
			buy.upgradeType = type;
			buy.costText = Label(type + " cost", buy.transform);
			buy.monetkaIcon = Add<UISprite>("coin icon", buy.transform);
		}

		var panelPowerup = powerup.gameObject.AddComponent<PanelPowerup>();
		Counters(powerup, out panelPowerup.nukes, out panelPowerup.nitros, out panelPowerup.score);
		// The lives script gets the lives count label as its text field.
		Add<RevivesHuehue>("lives", powerup).text = Label("lives count", powerup);
		Button<BuyBonus>("buy life", powerup).powerup = BuyBonus.Powerup.life;
		Button<BuyBonus>("buy nuke", powerup).powerup = BuyBonus.Powerup.nuke;
		Button<BuyBonus>("buy nitro", powerup).powerup = BuyBonus.Powerup.nitro;

		var panelCash = cash.gameObject.AddComponent<PanelCash>();
		Counters(cash, out panelCash.nukes, out panelCash.nitros, out panelCash.score);
		// The ShopController is created at the root first, since its productIdentifiers decide the
		// cash buttons: one BuyCashButton per identifier, named after it.
		var shop = Add<ShopController>("ShopController");
		foreach (string product in shop.productIdentifiers)
			Button<BuyCashButton>(product, cash).remoteName = product;

		var panelFree = free.gameObject.AddComponent<PanelFree>();
		Counters(free, out panelFree.nukes, out panelFree.nitros, out panelFree.score);
		var facebook = Button<SocialButtons>("facebook", free);
		panelFree.facebook = facebook.GetComponent<UIButton>();
		var video = Button<SocialButtons>("video", free);
		// The video button is set to Vungle and also carries ButtonVideos.
		video.watButton = SocialButtons.WatButton.Vungle;
		video.gameObject.AddComponent<ButtonVideos>();
		panelFree.video = video.GetComponent<UIButton>();

		var panelGameOver = gameOver.gameObject.AddComponent<PanelGameOver>();
		Counters(gameOver, out panelGameOver.nukes, out panelGameOver.nitros, out panelGameOver.score);
		panelGameOver.hiscore = Label("high score", gameOver);
		panelGameOver.currscore = Label("run score", gameOver);
		panelGameOver.cash = Label("run coins", gameOver);
		panelGameOver.watchForCash = Label("watch for cash", gameOver, "Watch a video for cash").gameObject;

		// The ad controllers sit at the root, outside the UI.
		Add<VungleController>("VungleController");
		Add<ADColonyController>("ADColonyController");

		// Both shop screens are active root objects, apart from the panel switcher.
		GameObject main = Obj("main screen"), shopScreen = Obj("shop screen");
		var shopPanel = shopScreen.AddComponent<ShopPanel>();
		shopPanel.carSelection = Enumerable.Range(0, 4).Select(i => Label("car " + i + " selected", shopScreen.transform, "selected: car " + i).gameObject).ToArray();
		shopPanel.priceTag = Label("price tag", shopScreen.transform, "1000");
		// Every MenuButtons gets its type and both screen objects.
		MenuButtons Shop(string name, Transform parent, MenuButtons.ButtonType type)
		{
			var button = Button<MenuButtons>(name, parent);
			button.buttonType = type;
			button.shop = shopScreen;
			button.main = main;
			return button;
		}
		Shop("shop", main.transform, MenuButtons.ButtonType.shop);
		Shop("shop play", shopScreen.transform, MenuButtons.ButtonType.play);
		shopPanel.buyButton = Shop("shop buy", shopScreen.transform, MenuButtons.ButtonType.buy).gameObject;
		// car0 + i gives car0 for i = 0 and the three enum values after it.
		for (int i = 0; i < 4; i++)
			Shop("car" + i, shopScreen.transform, MenuButtons.ButtonType.car0 + i);
		// Each power-up button holds an ON label, created hidden, and an OFF label that shows, for
		// example "shield: OFF".
		shopPanel.powerups = new[] { ("double score", MenuButtons.ButtonType.doublescore), ("shield", MenuButtons.ButtonType.shield), ("boost", MenuButtons.ButtonType.boost) }
			.Select(p => {
				var button = Shop(p.Item1, shopScreen.transform, p.Item2);
				Label("ON", button.transform, p.Item1 + ": ON").gameObject.SetActive(false);
				Label("OFF", button.transform, p.Item1 + ": OFF");
				return button.gameObject;
			}).ToArray();

		Add<CurvatureManagerMenu>("CurvatureManagerMenu").Parameters = new CurvatureManagerMenu.CurveParameters();
	}

	static void StatBars(Transform panel, out UISprite speed, out UISprite handling, out UISprite braking, out UISprite speedU, out UISprite handlingU, out UISprite brakingU)
	{
		speed = Add<UISprite>("speed", panel);
		handling = Add<UISprite>("handling", panel);
		braking = Add<UISprite>("braking", panel);
		speedU = Add<UISprite>("speed max", panel);
		handlingU = Add<UISprite>("handling max", panel);
		brakingU = Add<UISprite>("braking max", panel);
	}

	static void Counters(Transform panel, out UILabel nukes, out UILabel nitros, out UILabel coins)
	{
		nukes = Label("nukes", panel);
		nitros = Label("nitros", panel);
		coins = Label("coins", panel);
	}

	/// <summary>
	/// Builds the level: managers, the player car on track 20, the camera, the sounds, three road
	/// segments fed to two generators, the UI with touch steering and the HUD, and the curvature
	/// objects.
	/// </summary>
	static void Level()
	{
		var game = Add<GameManager>("GameManager");
		Add<BonusManager>("BonusManager");
		Add<PlayerInput>("PlayerInput");

		var car = Box("player", null, new Vector3(0.4f, 0.5f, 1f)).AddComponent<CarBehaviour>();
		car.currentTrack = 20;
		// Places the car at track 20's x from TrackX, 10 m past startingGenerationZ; since
		// Player.Screen counts distance from the same value, it reads 10.0 before the car moves.
		At(car.gameObject, StraightEndlessGenerator.TrackX(20), 0, StraightEndlessGenerator.startingGenerationZ + 10);
		car.gameObject.AddComponent<Rigidbody>();
		// Four wheels at the corners, at x ±0.15 and z ±0.35 from the car's center.
		foreach (var x in new[] { -0.15f, 0.15f })
			foreach (var z in new[] { -0.35f, 0.35f })
				At(Add<WheelBehaviour>("wheel", car.transform).gameObject, x, 0, z);
		// The car's own rocket is friendly and is made through Engine.Prefab.
		car.rocket = Rocket(false).gameObject;
		game.playerCarBehaviour = car;

		var camera = Add<Camera>("Main Camera");
		// Tagged MainCamera, it follows the car's rigidbody through StraightEndlessCamera.
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<StraightEndlessCamera>().target = car.rigidbody;

		var sound = Add<SoundManager>("SoundManager");
		sound.coin = Add<AudioSource>("coin sound", sound.transform);
		sound.hitSounds = new[] { Add<AudioSource>("hit sound", sound.transform) };
		sound.deathSounds = new[] { Add<AudioSource>("death sound", sound.transform) };
		sound.turboSound = Add<AudioSource>("turbo sound", sound.transform);

		// Three segment prefabs: road holds coin points on track 20 at 5, 10 and 15 m; traffic
		// holds a car on track 26, a truck on track 8 and a coin point; pillars holds a pillar on
		// track 30 and a turret on track 14.
		GameObject road = Segment("road"), traffic = Segment("traffic"), pillars = Segment("pillars");
		CoinPoint(road, 20, 5);
		CoinPoint(road, 20, 10);
		CoinPoint(road, 20, 15);
		At(Box("car", traffic.transform, new Vector3(0.4f, 0.5f, 1f), "Obstacle"), StraightEndlessGenerator.TrackX(26), 0, 10).AddComponent<MobBehaviour>();
		var truck = At(Box("truck", traffic.transform, new Vector3(0.5f, 1f, 2f), "Obstacle"), StraightEndlessGenerator.TrackX(8), 0, 10);
		truck.AddComponent<MobBehaviour>();
		// Only the truck has DetachableWheel children, so it is the one mob with wheels for
		// MobBehaviour.NukeMobs to detach.
		foreach (var x in new[] { -0.3f, 0.3f }) {
			var wheel = At(Obj("truck wheel", truck.transform), x, 0, 0);
			wheel.AddComponent<DetachableWheel>();
			wheel.AddComponent<MeshCollider>().size = new Vector3(0.1f, 0.3f, 0.3f);
		}
		CoinPoint(traffic, 20, 10);
		At(Box("pillar", pillars.transform, new Vector3(0.4f, 3f, 0.4f), "Pillar"), StraightEndlessGenerator.TrackX(30), 0, 5);
		var turret = Add<TurretBehaviour>("turret", pillars.transform);
		At(turret.gameObject, StraightEndlessGenerator.TrackX(14), 0, 15);
		turret.rocket = Rocket(true).gameObject;
		// Two generators get the same three segments in different orders; only the first is the
		// starting generator.
		Generator("first", true, road, traffic, pillars);
		Generator("second", false, traffic, pillars, road);

		Transform ui = Obj("UI Root").transform;
		// The UI camera sits 100 m up under the UI Root; Player.ScreenPoint projects objects
		// through it to place a held finger.
		var uiCamera = At(Obj("UI Camera", ui), 0, 100, 0);
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		var steering = Add<TouchSteering>("TouchSteering", ui);
		// The wheel carries its top, right and left marks 0.5 m from its center, for
		// TouchSteering.
		steering.steeringWheel = At(Obj("steering wheel", ui), -1.5f, 98.5f, 5).transform;
		At(Obj("wheel top", steering.steeringWheel), 0, 0.5f, 0);
		At(Obj("wheel right", steering.steeringWheel), 0.5f, 0, 0);
		At(Obj("wheel left", steering.steeringWheel), -0.5f, 0, 0);

		var hud = Add<HUD>("HUD", ui);
		hud.hud = Add<UIPanel>("hud", hud.transform);
		// The pause menu starts inactive, with the resume, restart and home buttons inside it.
		hud.pause = Add<UIPanel>("pause menu", hud.transform, false);
		Transform panel = hud.hud.transform;
		hud.doublePoints = Label("double points", panel, "x2").gameObject;
		hud.gold = Label("coins", panel);
		hud.score = Label("score", panel);
		hud.time = Label("time", panel);
		hud.nukes = Label("nukes", panel);
		hud.nitros = Label("nitros", panel);
		hud.lives = Label("lives", panel);
		hud.speedArrow = Add<UISprite>("speed arrow", panel);
		hud.bonusPowerSlider = Add<UISprite>("bonus bar", panel);
		// Five heart sprites, each with a full sprite inside, named for example heart 1 full.
		hud.hearts = Enumerable.Range(1, 5).Select(i => Add<UISprite>("heart " + i, panel)).ToArray();
		hud.heartsOn = hud.hearts.Select(h => Add<UISprite>(h.name + " full", h.transform)).ToArray();
		hud.life = Add<UISprite>("life icon", panel);
		hud.nuke = Add<UISprite>("nuke icon", panel);
		hud.nitro = Add<UISprite>("nitro icon", panel);
		hud.nitrobutton = HudButton("nitro", panel, HUDButtons.Action.nitro);
		hud.nukebutton = HudButton("nuke", panel, HUDButtons.Action.nuke);
		HudButton("shoot", panel, HUDButtons.Action.shoot);
		HudButton("pause", panel, HUDButtons.Action.pause);
		HudButton("left", panel, HUDButtons.Action.left);
		HudButton("right", panel, HUDButtons.Action.right);
		// The revive offer starts inactive; GameManager.Die turns it on, and it holds the
		// countdown label and the revive button.
		hud.reviveButton = Obj("revive offer", panel, false);
		hud.reviveText = Label("revive countdown", hud.reviveButton.transform);
		hud.lifebutton = HudButton("revive", hud.reviveButton.transform, HUDButtons.Action.revive);
		HudButton("resume", hud.pause.transform, HUDButtons.Action.resume);
		HudButton("restart", hud.pause.transform, HUDButtons.Action.restart);
		HudButton("home", hud.pause.transform, HUDButtons.Action.home);

		Add<CurvatureManager>("CurvatureManager").Parameters = new CurvatureManager.CurveParameters();
		var anchor = Add<GUIPositionController>("HUD anchor");
		anchor.transform.localRotation = Quaternion.Euler(0, 180, 0); // facing the camera, as the edit-mode controller leaves it
		Add<HudElementController>("score corner", anchor.transform).IsScreenAligned = true;
	}

	/// <summary>
	/// Sets the HUDButtons action and returns the UIButton, which is the type the HUD's fields
	/// take.
	/// </summary>
	static UIButton HudButton(string name, Transform parent, HUDButtons.Action action)
	{
		var button = Button<HUDButtons>(name, parent);
		button.action = action;
		return button.GetComponent<UIButton>();
	}

	/// <summary>
	/// Builds a rocket prefab with a body, a renderer and a boom particle child. Hostile ones are
	/// named hostile rocket and go to the turret.
	/// </summary>
	static RocketBehaviour Rocket(bool hostile)
	{
		var rocket = Box(hostile ? "hostile rocket" : "rocket", null, new Vector3(0.2f, 0.2f, 0.5f)).AddComponent<RocketBehaviour>();
		rocket.hostile = hostile;
		rocket.gameObject.AddComponent<Rigidbody>();
		rocket.gameObject.AddComponent<MeshRenderer>();
		Add<ParticleSystem>("boom", rocket.transform);
		Engine.Prefab(rocket.gameObject);
		return rocket;
	}

	/// <summary>
	/// A blank root object made into a prefab; Level fills it before handing it to a generator.
	/// </summary>
	static GameObject Segment(string name) => Engine.Prefab(Obj(name));

	/// <summary>
	/// Puts a coin point at the track's x and the given z inside the segment, and gives it its own
	/// coin prefab: a Coin-tagged trigger 0.3 m on each side.
	/// </summary>
	static void CoinPoint(GameObject segment, int track, float z)
	{
		var point = At(Add<CoinGenerationPoint>("coin point", segment.transform).gameObject, StraightEndlessGenerator.TrackX(track), 0, z);
		var coin = Obj("coin");
		coin.tag = "Coin";
		var trigger = coin.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(0.3f, 0.3f, 0.3f);
		point.GetComponent<CoinGenerationPoint>().coin = Engine.Prefab(coin);
	}

	static void Generator(string name, bool starting, params GameObject[] segments)
	{
		var generator = Add<StraightEndlessGenerator>("generator " + name);
		generator.generatorName = name;
		generator.isStartingGenerator = starting;
		// Each segment goes in paired with the value 20.
		generator.segmentPrefabList = segments.Select(s => new StraightEndlessGenerator.Segment(s, 20)).ToArray();
	}
}
