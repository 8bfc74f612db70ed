// Builds each scene's objects in code, as the editor's scenes and prefabs would, wired as the inspector would.
using System.Collections.Generic;
using System.Globalization;
using SimpleSQL;
using UnityEngine;

public static class Scenes
{
	/// <summary>The game database used by every scene; null keeps SimpleSQLManager's own default.</summary>
	public static string DatabaseFile;

	/// <summary>
	/// The name matters because StoreResult and GeneralFunctions find this object by the path
	/// "/GameDataManager". Five Query scripts share the one SimpleSQLManager; QueryCars and
	/// QueryTracks are given none here.
	/// </summary>
	public static GameObject GameData()
	{
		GameObject g = new GameObject("GameDataManager");
		SimpleSQLManager db = g.AddComponent<SimpleSQLManager>();
		if (DatabaseFile != null) db.databaseFile = DatabaseFile;
		// dbManager is set before DataManagerController is added. That controller's Awake seeds
		// config values through this QueryConfig and looks up QueryCars with GetComponent.
		g.AddComponent<QueryConfig>().dbManager = db;
		g.AddComponent<QueryAchievements>().dbManager = db;
		g.AddComponent<QueryCarcolors>().dbManager = db;
		g.AddComponent<QueryExtraTimes>().dbManager = db;
		g.AddComponent<QueryResults>().dbManager = db;
		g.AddComponent<QueryCars>();
		g.AddComponent<QueryTracks>();
		g.AddComponent<DataManagerController>();
		return g;
	}

	/// <summary>
	/// The child takes the given tag and sits at its parent's origin.
	/// </summary>
	static GameObject Child(GameObject parent, string name, string tag)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		return g;
	}

	/// <summary>A car: body, four wheels and shadow plane; painted cars tag body and wheels for the tuning scripts.
	/// With a prefab path it is registered for Resources instead of being put in the scene.</summary>
	public static GameObject Car(string name, bool painted, string prefabPath)
	{
		GameObject car = new GameObject(name);
		// The car is registered before its children and components are added, so the registered
		// object is the finished car.
		if (prefabPath != null) PlayerLoop.RegisterPrefab(prefabPath, car);
		// The BodyMeshRender and WheelMeshRender tags are what CarSceneController.Start and
		// GameController.Start search for. Untagged AI cars never get repainted.
		Child(car, "body", painted ? "BodyMeshRender" : "Untagged").AddComponent<Renderer>().material.name = name + "_paint";
		for (int i = 0; i < 4; i++)
			Child(car, "wheel" + i, painted ? "WheelMeshRender" : "Untagged").AddComponent<Renderer>();
		Child(car, "shadowplane", "Untagged");
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.4f, 4.5f);
		// Six gear speeds, from 0 for the first entry up to 220.
		car.AddComponent<RCCCarControllerV2>().gearSpeed = new float[] { 0, 60, 100, 140, 180, 220 };
		return car;
	}

	public static string Paint(GameObject body, GameObject[] wheels)
	{
		// Only wheels[0] is read, so the array needs at least one entry.
		return "body " + body.renderer.material.GetColor("_Color") + ", wheels " + wheels[0].renderer.material.GetColor("_Color");
	}

	// ---- car selection ----

	public static CarSceneController CarScene()
	{
		PlayerLoop.LoadLevel("carscene");
		// carSelected counts from 0, so car 0 is named playerCar1.
		Car("playerCar" + (PlayerData.Instance.carSelected + 1), true, null);
		GameObject tuning = new GameObject("CarSceneController");
		tuning.AddComponent<BodyCarColorController>();
		tuning.AddComponent<WheelsColorController>();
		// The colour controllers share this object with CarSceneController, whose Start calls
		// their Instance properties.
		return tuning.AddComponent<CarSceneController>();
	}

	// ---- the race ----

	public class Race
	{
		public GameController game;
		public AICarV2 ai;
		public RCCCarControllerV2 aiCar;
		public GameObject resetButton, startPoint, obstacle, tunnel;
		public Transform[] waypoints;
		public WeatherController weather;
		public Renderer[] scenery;
	}

	public static Race RaceScene()
	{
		PlayerLoop.LoadLevel("race");
		Race r = new Race();
		GameData();
		// The player car stands at x -8, to the left of the AI car, which stays at the origin.
		Car("playerCar" + (PlayerData.Instance.carSelected + 1), true, null).transform.position = new Vector3(-8, 0, 0);

		r.resetButton = new GameObject("ResetButton");
		r.resetButton.AddComponent<ResetManager>();
		GameObject paint = new GameObject("Tuning");
		paint.AddComponent<BodyCarColorControllerInRace>();
		paint.AddComponent<WheelsColorControllerInRace>();
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<CountDownTimer>();
		r.game = controller.AddComponent<GameController>();
		// CountDownEnded writes resetStatus through this reference, so it must be set before the
		// countdown ends.
		r.game.resetManager = r.resetButton.GetComponent<ResetManager>();

		// Twelve waypoints on a circle of radius 60 to the car's right, the first one where the car stands.
		GameObject route = new GameObject("Waypoints");
		r.waypoints = new Transform[12];
		for (int i = 0; i < 12; i++)
		{
			// Each step is 30 degrees. wp0 lands at (0,0,0), wp3 at (60,0,60) and wp6 at
			// (120,0,0).
			double a = i * System.Math.PI / 6;
			r.waypoints[i] = Child(route, "wp" + i, "Untagged").transform;
			r.waypoints[i].position = new Vector3(60 - 60 * (float)System.Math.Cos(a), 0, 60 * (float)System.Math.Sin(a));
		}

		GameObject ai = Car("AICar1", false, null);
		r.aiCar = ai.GetComponent<RCCCarControllerV2>();
		r.aiCar.AIController = true;
		// The car stays kinematic until the race starts; DriveAI skips it until then.
		ai.rigidbody.isKinematic = true;
		r.ai = ai.AddComponent<AICarV2>();
		r.ai.waypointContainer = route;
		r.ai.waypointContainerTakeover = route;
		r.ai.resetScene = r.resetButton;
		// A mask with one bit, for the Obstacle layer only.
		r.ai.raycastLayers = 1 << LayerMask.NameToLayer("Obstacle");

		r.startPoint = new GameObject("StartPoint");
		r.startPoint.layer = LayerMask.NameToLayer("StartPoint");
		r.startPoint.AddComponent<BoxCollider>();
		r.obstacle = new GameObject("Obstacle");
		r.obstacle.layer = LayerMask.NameToLayer("Obstacle");
		r.obstacle.AddComponent<BoxCollider>().size = new Vector3(4, 3, 4);
		// Inactive until the race run places it in front of the AI car.
		r.obstacle.SetActive(false);

		GameObject weather = new GameObject("Weather");
		r.weather = weather.AddComponent<WeatherController>();
		r.weather.snowStarter = Child(weather, "snow", "Untagged").AddComponent<ParticleSystem>();
		r.weather.snowSmallStarter = Child(weather, "snowSmall", "Untagged").AddComponent<ParticleSystem>();
		r.weather.snowStormGround = Child(weather, "snowStorm", "Untagged").AddComponent<ParticleSystem>();
		r.weather.rain = Child(weather, "rain", "Untagged");
		// Rain starts off so that the weather report begins with rain false.
		r.weather.rain.SetActive(false);

		GameObject scenery = new GameObject("TunnelScenery");
		Child(scenery, "walls", "Untagged").AddComponent<Renderer>();
		Child(scenery, "lamps", "Untagged").AddComponent<Renderer>();
		// The parent has no Renderer of its own, so this array holds just the walls and lamps
		// renderers.
		r.scenery = scenery.GetComponentsInChildren<Renderer>();
		r.tunnel = new GameObject("TunnelTrigger");
		r.tunnel.AddComponent<BoxCollider>();
		r.tunnel.AddComponent<DisableObjects>().theObject = scenery;
		return r;
	}

	/// <summary>What physics would do with the AI car's inputs for one frame: speed from torque, heading from steer.</summary>
	public static void DriveAI(Race r)
	{
		if (r.ai.rigidbody.isKinematic) return;
		float dt = Time.deltaTime;
		// Speed grows by torque × 40 × dt and is clamped to 0–100; torque 1 at dt 0.02 adds 0.8.
		r.aiCar.speed = System.Math.Max(0, System.Math.Min(100, r.aiCar.speed + r.aiCar.AIController_TorquePower * 40 * dt));
		Transform t = r.ai.transform;
		// The car yaws by steer × 60 × dt degrees about world up, so full steer at dt 0.02 turns
		// it 1.2°.
		t.rotation = Quaternion.AngleAxis(r.aiCar.AIController_InputSteer * 60 * dt, Vector3.up) * t.rotation;
		// Dividing by 3.6 turns km/h into metres per second: 100 gives 27.8, or 0.56 per frame at
		// dt 0.02.
		t.position = t.position + t.forward * (r.aiCar.speed / 3.6f * dt);
	}

	// ---- the parallel race ----

	public class Parallel
	{
		public ParallelRaceController race;
		public GameObject popup, finishLine;
		public UISprite shiftHint;
		public UILabel speedPlayer, speedAI, gearPlayer, gearAI;
	}

	const string CarsPath = "Prefabs/GamePlay/";

	/// <summary>With fromBundle, the cars come from the level's asset bundle, loaded by InitRealLevelController;
	/// otherwise (DevelopmentMode) from Resources.</summary>
	public static Parallel ParallelScene(bool fromBundle)
	{
		PlayerLoop.LoadLevel("parallel");
		Dictionary<string, Object> bundle = new Dictionary<string, Object>();
		// Sixteen AI and sixteen player prefabs are registered under "AssetBundleGameBase/" plus
		// their path. The same cars go into the bundle under the path plus ".prefab".
		for (int i = 1; i <= 16; i++)
		{
			string ai = CarsPath + "AICars/AICar" + i, player = CarsPath + "PlayerCars/playerCar" + i;
			GameObject aiPrefab = Car("AICar" + i, false, "AssetBundleGameBase/" + ai);
			GameObject playerPrefab = Car("playerCar" + i, true, "AssetBundleGameBase/" + player);
			aiPrefab.AddComponent<AICarV2>();
			playerPrefab.AddComponent<CarAdditionalController>();
			bundle[ai + ".prefab"] = aiPrefab;
			bundle[player + ".prefab"] = playerPrefab;
		}
		GameData();
		if (fromBundle)
		{
			// The bundle name is the level name plus ".unity3d", which is what
			// InitRealLevelController's Awake asks for once "parallel" is loaded.
			PlayerLoop.RegisterBundle("parallel.unity3d", bundle);
			// Created before the race controller, so the bundle is already loaded when the race
			// controller starts.
			new GameObject("InitRealLevel").AddComponent<InitRealLevelController>();
		}
		Parallel p = new Parallel();
		p.shiftHint = Hud("GearShiftIndicator").AddComponent<UISprite>();
		p.shiftHint.enabled = false;
		p.speedPlayer = Hud("SpeedLabel").AddComponent<UILabel>();
		p.speedAI = Hud("SpeedLabelAI").AddComponent<UILabel>();
		p.gearPlayer = Hud("CurrentGearLabelPlayer").AddComponent<UILabel>();
		p.gearAI = Hud("CurrentGearLabelAI").AddComponent<UILabel>();
		// The MainCamera tag lets Camera.main find this camera.
		GameObject cam = Hud("MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CamSmoothFollow>();
		p.popup = new GameObject("MissionInfoPopup");
		p.popup.AddComponent<MissionInfoPopupController>();
		p.finishLine = new GameObject("FinishLine");
		p.finishLine.AddComponent<BoxCollider>();
		p.finishLine.AddComponent<checkpoint>();
		GameObject paint = new GameObject("Tuning");
		paint.AddComponent<BodyCarColorControllerInParallel>();
		paint.AddComponent<WheelsColorControllerInParallel>();

		GameObject controller = new GameObject("ParallelRaceController");
		p.race = controller.AddComponent<ParallelRaceController>();
		// fromBundle false means DevelopmentMode, so the cars load from Resources.
		p.race.DevelopmentMode = !fromBundle;
		p.race.StartAIPosition = Child(controller, "StartAI", "Untagged").transform;
		p.race.StartAIPosition.position = new Vector3(4, 0, 0);
		p.race.StartPlayerPosition = Child(controller, "StartPlayer", "Untagged").transform;
		p.race.StartPlayerPosition.position = new Vector3(-4, 0, 0);
		return p;
	}

	static GameObject Hud(string tag)
	{
		GameObject g = new GameObject(tag);
		g.tag = tag;
		return g;
	}

	// ---- the results screen ----

	/// <summary>Stores a race's result as the end of a race does: the last-results row and the active track.</summary>
	public static void StoreResult(float timePlayed, float distance, int collisions, int laps, int track)
	{
		// GameData must already have run, or Find returns null.
		GameObject data = GameObject.Find("/GameDataManager");
		// The time is passed as an invariant-culture string, so it is stored with a decimal point
		// whatever the machine's culture. The other values are passed as they are.
		data.GetComponent<SimpleSQLManager>().Execute("INSERT INTO last_results (circuitId, time_played, collisions, laps, distance) VALUES (?, ?, ?, ?, ?)",
			track, timePlayed.ToString(CultureInfo.InvariantCulture), collisions, laps, distance);
		data.GetComponent<QueryTracks>().setActiveTrack(track);
	}

	public static CodeStatsScene StatsScene(float timePlayed, float distance, int collisions, int laps, int track)
	{
		PlayerLoop.LoadLevel("stats");
		// The database object must exist before StoreResult looks it up.
		GameData();
		StoreResult(timePlayed, distance, collisions, laps, track);
		GameObject screen = new GameObject("Stats");
		screen.AddComponent<AudioSource>();
		CodeDataResults results = screen.AddComponent<CodeDataResults>();
		results.TotalCoinsScore = new GameObject("TotalCoins").AddComponent<UILabel>();
		results.TotalPointsScore = new GameObject("TotalPoints").AddComponent<UILabel>();
		CodeStatsScene stats = screen.AddComponent<CodeStatsScene>();
		stats.codeDataResults = results;
		stats.urlRate = "https://store.example/rate-this-game";
		// Every public GameObject field of CodeStatsScene, labels and buttons alike, gets its own
		// new object with a UILabel, named after the field.
		foreach (System.Reflection.FieldInfo f in typeof(CodeStatsScene).GetFields())
			if (f.FieldType == typeof(GameObject))
			{
				GameObject label = new GameObject(f.Name);
				label.AddComponent<UILabel>();
				f.SetValue(stats, label);
			}
		stats.PerfectLapsVar.GetComponent<UILabel>().text = "0";
		stats.PlayerNameVar.AddComponent<BoxCollider>().enabled = false;
		// Both buttons start hidden, so the frame loop can see when the screen reveals them.
		stats.RestartButton.SetActive(false);
		stats.SelectCar.SetActive(false);
		return stats;
	}

	// ---- the menu ----

	public class Menu
	{
		public GameObject moreGames, promo, popup;
		public UILabel popupMessage;
	}

	public static Menu MenuScene(PromoServer server)
	{
		PlayerLoop.LoadLevel("menu");
		Menu m = new Menu();
		new GameObject("CLSingleton").AddComponent<CLSingleton>().appId = "racinggame";
		m.moreGames = new GameObject("MoreGamesButton");
		m.moreGames.AddComponent<BoxCollider>();
		m.moreGames.AddComponent<MoreGames>();
		m.promo = new GameObject("PromoGame");
		m.promo.AddComponent<UITexture>();
		PromoGame promo = m.promo.AddComponent<PromoGame>();
		// Both URLs point at the caller's PromoServer, which serves the image and counts the
		// tracked clicks.
		promo.promoImageBaseUrl = server.BaseUrl + "getPromo.php";
		promo.promoTrackBaseUrl = server.BaseUrl + "trackPromo.php";
		GameObject popups = new GameObject("MessagePopup");
		MessagePopupController controller = popups.AddComponent<MessagePopupController>();
		// The chained assignment puts the same window object on the controller and on the returned
		// Menu.
		controller.popup = m.popup = Child(popups, "window", "Untagged");
		// Inactive until showQueuedPopup fills the labels and sets it active.
		m.popup.SetActive(false);
		controller.titleLabel = Child(m.popup, "title", "Untagged").AddComponent<UILabel>();
		controller.messageLabel = m.popupMessage = Child(m.popup, "message", "Untagged").AddComponent<UILabel>();
		// Added after the controller's popup and labels are set.
		new GameObject("ShowQueuedPopup").AddComponent<ShowQueuedPopup>();
		return m;
	}
}
