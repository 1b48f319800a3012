/*
 * Builds the menu and game scenes in code, filling in the public fields that the game's scripts
 * read, and registers both builders with Host under the names that Application.LoadLevel uses.
 * Host runs a builder while it is loading, so the objects made here only record their active flag.
 * They get no Awake or OnEnable until the builder returns and LoadLevel activates the root objects
 * that are active. Panels and animal prefabs are built inactive, which also keeps them out of
 * FindObjectsOfType until something shows or copies them.
 */
using UnityEngine;

/// <summary>
/// The two scenes, built as their scene files would hold them. Art and sound are blank
/// placeholders named for what they stand for.
/// </summary>
public static class Scenes {

	public static void Register(){
		Host.AddScene("MenuScene", BuildMenu);
		Host.AddScene("GameScene", BuildGame);
	}

	/// <summary>
	/// The parent is set before SetActive, so the flag takes effect under that parent. A null
	/// parent leaves the object at the root.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true){
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// AddComponent skips Awake during a load, so a component added here starts only when LoadLevel
	/// activates its object.
	/// </summary>
	static T Make<T>(string name, Transform parent, bool active = true) where T : Component, new() {
		return Make(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = ""){
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static void BuildMenu(){
		Transform root = Make("UI Root", null).transform;
		Menu menu = Make<Menu>("Menu", root);
		// The handler gets the Menu it acts on before any script starts.
		Make<MenuClickHandler>("MenuClickHandler", root).menu = menu;
		menu.currencyLabel = Label("CurrencyLabel", root);
		menu.mainPanel = Make("MainPanel", root);
		menu.battlesPanel = Make("BattlesPanel", root, false);

		menu.adventuresPanel = Make("AdventuresPanel", root, false);
		// Both arrays have Controller.maxAdventures slots. Menu reads slot level - 1 for level
		// numbers that start at 1, so button i is named LevelButton_(i + 1).
		menu.levelButtons = new UIButton[Controller.maxAdventures];
		menu.levelStarsLabels = new UILabel[Controller.maxAdventures];
		for(int i = 0; i < Controller.maxAdventures; i++){
			menu.levelButtons[i] = Make<UIButton>("LevelButton_" + (i + 1), menu.adventuresPanel.transform);
			menu.levelStarsLabels[i] = Label("Level" + (i + 1) + "Stars", menu.levelButtons[i].transform);
		}

		menu.killsPanel = Make("KillsPanel", root, false);
		// Menu.ShowKillsMenu fills label i from Controller.GetKills(i + 1), so this order fixes
		// each label's kind number: SeaGull is 1, Eagle 8 and Deer 9.
		string[] animals = { "SeaGull", "Stork", "Deer", "Warthog", "Duck", "SmallCroc", "BigCroc", "Owl", "Eagle" };
		menu.killsLabels = new UILabel[animals.Length];
		for(int i = 0; i < animals.Length; i++)
			menu.killsLabels[i] = Label(animals[i] + "Kills", menu.killsPanel.transform);
		menu.totalKillsLabel = Label("TotalKills", menu.killsPanel.transform);

		menu.upgradesPanel = Make("UpgradesPanel", root, false);
		Transform upgrades = menu.upgradesPanel.transform;
		menu.strengthLabel = Label("StrengthPoints", upgrades);
		menu.strengthPriceLabel = Label("StrengthPrice", upgrades);
		menu.speedLabel = Label("SpeedPoints", upgrades);
		menu.speedPriceLabel = Label("SpeedPrice", upgrades);
		menu.staminaLabel = Label("StaminaPoints", upgrades);
		menu.staminaPriceLabel = Label("StaminaPrice", upgrades);
		// The popup sits inside the upgrades panel, so it shows only when that panel is open and
		// its own flag is set.
		menu.upgradesPopup = Make("UpgradesPopup", upgrades, false);
	}

	static void BuildGame(){
		GameController game = Make<GameController>("GameController", null);

		KTPlayer player = Make<KTPlayer>("Player", null);
		// The player stands at (500, 13, 500). With SmoothFollow's default distance of 10 and
		// height of 5, the followed camera point is (500, 18, 490), which is the same as
		// CameraMove's target below.
		player.transform.position = new Vector3(500.0f, 13.0f, 500.0f);
		// Player input is built switched off; KTPlayer.Die also switches it off.
		player.gameObject.AddComponent<FPSInputController>().enabled = false;
		player.audioSource = player.gameObject.AddComponent<AudioSource>();
		player.beginSounds = new AudioClip[] { new AudioClip("Begin1"), new AudioClip("Begin2"), new AudioClip("Begin3") };
		// "View" is the player's first child.
		Make("View", player.transform);
		game.player = player;

		EnemyGenerator generator = Make<EnemyGenerator>("EnemyGenerator", null);
		// The pool is a child of the generator, so destroying the generator also takes the pool
		// and everything in it.
		generator.enemyPool = Make("EnemyPool", generator.transform).transform;
		generator.placementDifference = 40.0f;
		generator.maxSeagull = 6;
		generator.maxSmallCroc = 2;
		generator.maxDuck = 5;
		generator.maxStork = 3;
		generator.maxBigCroc = 1;
		generator.maxOwl = 3;
		generator.maxWarthog = 1;
		generator.maxEagle = 3;
		generator.maxDeer = 1;
		// In the order GenerateAllEnemies uses: type, health, reward, damage, whether it can be provoked.
		generator.enemies = new KTEnemy[] {
			Prefab(Constants.EnemyType.kEnemySeaGull, 20, 10, 0, false),
			Prefab(Constants.EnemyType.kEnemySmallCroc, 40, 30, 5, true),
			Prefab(Constants.EnemyType.kEnemyDuck, 20, 15, 0, false),
			Prefab(Constants.EnemyType.kEnemyStork, 20, 20, 0, false),
			Prefab(Constants.EnemyType.kEnemyBigCroc, 60, 50, 10, true),
			Prefab(Constants.EnemyType.kEnemyOwl, 20, 25, 5, true),
			Prefab(Constants.EnemyType.kEnemyWarthog, 40, 40, 10, true),
			Prefab(Constants.EnemyType.kEnemyEagle, 20, 30, 5, true),
			Prefab(Constants.EnemyType.kEnemyDeer, 40, 60, 0, false),
		};
		game.enemyGenerator = generator;

		game.soundManager = Make<SoundManager>("SoundManager", null);
		// The sound manager plays through its own AudioSource on the same object.
		game.soundManager.audioSource = game.soundManager.gameObject.AddComponent<AudioSource>();
		game.soundManager.battleStartSound = new AudioClip("BattleStart");
		game.soundManager.winSound = new AudioClip("Win");
		game.soundManager.loseSound = new AudioClip("Lose");
		game.soundManager.daySound = new AudioClip("DayLoop");
		game.soundManager.nightSound = new AudioClip("NightLoop");

		Transform ui = Make("UI Root", null).transform;
		game.currencyLabel = Label("CurrencyLabel", ui);
		game.staminaSlider = Make<KTSlider>("StaminaSlider", ui);
		// KTSlider.Reduce writes slider.value, so the UISlider must be set here. Program.View
		// reads the same value as the stamina percentage.
		game.staminaSlider.slider = game.staminaSlider.gameObject.AddComponent<UISlider>();

		AdventuresPanel adventures = Make<AdventuresPanel>("AdventuresPanel", ui, false);
		adventures.titleLabel = Label("TitleLabel", adventures.transform);
		adventures.headingLabel = Label("HeadingLabel", adventures.transform);
		adventures.descriptionLabel = Label("DescriptionLabel", adventures.transform);
		// The three stars start with the sprite name "Star".
		adventures.stars = new UISprite[3];
		for(int i = 0; i < 3; i++){
			adventures.stars[i] = Make<UISprite>("Star" + (i + 1), adventures.transform);
			adventures.stars[i].spriteName = "Star";
		}
		adventures.restartButton = Make<UIButton>("RestartButton", adventures.transform);
		adventures.homeButton = Make<UIButton>("HomeButton", adventures.transform);
		adventures.playButton = Make<UIButton>("PlayButton", adventures.transform);
		game.adventuresPanel = adventures;

		game.pausePanel = Make("PausePanel", ui, false);
		game.gameOverPanel = Make("GameOverPanel", ui, false);
		// The game-over label starts with the text "Game Over".
		game.gameOverLabel = Label("GameOverLabel", game.gameOverPanel.transform, "Game Over");
		game.gameOverSpriteTransform = Make("GameOverSprite", game.gameOverPanel.transform).transform;
		game.gameOverExtraItems = Make("GameOverExtraItems", game.gameOverPanel.transform, false);
		game.messagePanel = Make("MessagePanel", ui, false);
		// LoadingPanel is the only panel built active in the game scene.
		game.loadingPanel = Make("LoadingPanel", ui);
		game.terrain = Make("Terrain", null, false);
		game.radarSystem = Make<RadarSystem>("Radar", ui);
		// Disabling the radar before the load finishes only records the flag; OnDisable does not
		// run, because the radar has not been awoken yet.
		game.radarSystem.enabled = false;
		game.gunHandle = Make<GunHanddle>("Gun", player.transform);
		Make<GameplayClickHandler>("GameplayClickHandler", ui);

		// This is the only camera built, so Camera.main returns it.
		Camera camera = Make<Camera>("Main Camera", null);
		camera.transform.position = new Vector3(500.0f, 30.0f, 470.0f);
		camera.gameObject.AddComponent<KTCamera>();
		CameraMove move = camera.gameObject.AddComponent<CameraMove>();
		move.targetPos = new Vector3(500.0f, 18.0f, 490.0f);
		move.targetAngles = new Vector3(10.0f, 0.0f, 0.0f);
		SmoothFollow follow = camera.gameObject.AddComponent<SmoothFollow>();
		follow.target = player.transform;
		// SmoothFollow is built switched off, so it does not pull the camera to the player while
		// it stays off.
		follow.enabled = false;

		EffectsHandler effects = Make<EffectsHandler>("Effects", null);
		// Both rain objects start inactive.
		effects.rainEffects = new GameObject[] { Make("LightRain", effects.transform, false), Make("HeavyRain", effects.transform, false) };
	}

	static KTEnemy Prefab(Constants.EnemyType type, int health, int reward, int damage, bool canProvoke){
		// Substring(6) drops the six-letter prefix of the enum name, so kEnemySeaGull gives
		// "SeaGull". Prefabs are made inactive at the root, so they get no Awake and
		// FindObjectsOfType does not find them; only their copies are found.
		KTEnemy enemy = Make<KTEnemy>(type.ToString().Substring(6), null, false);
		enemy.type = type;
		enemy.health = health;
		enemy.reward = reward;
		enemy.damage = damage;
		enemy.canProvoke = canProvoke;
		// The renderer is child 0 of each animal, which Program's "unseen" command relies on.
		Make<EnemyRenderer>("Renderer", enemy.transform).parent = enemy;
		return enemy;
	}
}
