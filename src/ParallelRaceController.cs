/*
 * Runs a two-car side-by-side race: it builds one random AI car and the player's selected car from
 * prefabs, tunes both from the selected car's stats, and starts the race when the mission popup's
 * start is clicked. Cars are built once, through HandleOnStartRealLevel, which runs AI first and
 * then the player. The start click goes through StartRacingGame to onClickStart, which sets
 * _startedRace; Update then refreshes both cars' speed and gear labels each frame. Other scripts
 * reach this object through the static Instance, and the wheel color controller reads its
 * WheelsTunning, so Awake must run before either is used.
 */
using UnityEngine;

public class ParallelRaceController : MonoBehaviour {

	
	
	
	public delegate void CarPlayerCreated();
	/// <summary>
	/// Raised near the end of initCarPlayer, before RCCCarPlayerController is assigned, so during
	/// this event that field still holds its earlier value (null on the first build).
	/// </summary>
	public static event CarPlayerCreated OnCarPlayerCreated;
	
	/// <summary>
	/// Set at the end of initCarPlayer; Update and onClickStart read it, so neither works before
	/// the player car exists.
	/// </summary>
	[HideInInspector]
	public RCCCarControllerV2 RCCCarPlayerController;
	private RCCCarControllerV2 RCCCarAIController;
	/// <summary>
	/// False until onClickStart; it gates the per-frame label updates in Update.
	/// </summary>
	private bool _startedRace; 
	public GameObject  CarPlayer;
	public GameObject AICar;
	public GameObject[] playerCars;//array de coches del player
	public GameObject[] AICars;//array de Cars AI
	public GameObject SpeedLabelPlayer;
	public GameObject SpeedLabelAI;
	public GameObject GearLabelPlayer;//Label del cambio de marcha del player
	public GameObject GearLabelAI;
	public GameObject GearShiftIndicator;
	/// <summary>
	/// Given to the player's car controller as its brake pedal in onClickStart.
	/// </summary>
	public RCCNGUIController FakeBrakePedal = new RCCNGUIController();
	public delegate void StartRace();
	public static event StartRace OnStartRace;
	public delegate void ShiftGearUPRequested();
	public static event ShiftGearUPRequested OnShiftGearUPRequested;
	public  delegate void ShiftGearDownRequested();
	public static event ShiftGearDownRequested OnShiftGearDownRequested;
	public  bool DevelopmentMode = false;

	public GameObject BodyCarTunning;
	public GameObject[] WheelsTunning;
	public Transform StartAIPosition;
	public Transform StartPlayerPosition;
	
	
	/*SINGLETON IMPLEMANTION*/
	private static ParallelRaceController _instance = null;
	
	/// <summary>
	/// Before Awake has set _instance this logs an error and still returns null, so callers fail on
	/// their next member access.
	/// </summary>
	public static ParallelRaceController Instance{
		get{
			if(_instance ==null){
				Debug.LogError("ERROR: No se puede llamar a la instancia de ParallelRaceController hasta que no se haya hecho el Awake del gameobject que contiene el script de ParallelRaceController. Una causa probable es que se esté llamando a ParallelRaceController desde un método Awake.");
			}
			return _instance;
		}
	}
	/// <summary>
	/// The events are static, so these handlers are added on enable and removed in OnDisable;
	/// otherwise a disabled or destroyed controller would still be called.
	/// </summary>
	void OnEnable(){
		RCCCarControllerV2.OnCarGearChange += OnCarShiftGear;
		InitRealLevelController.OnStartRealLevel +=HandleOnStartRealLevel;
		checkpoint.OnFinishLineCrossed += HandleOnFinishLineCrossed;
		MissionInfoPopupController.OnStartRaceClicked += HandleOnStartRaceClicked;
		RCCCarControllerV2.OnSuggestShiftGear += HandleOnSuggestShiftGear;
	}

	void HandleOnSuggestShiftGear ()
	{
	    // The indicator shown here is hidden again by ShiftGearUP and ShiftGearDown.
	    GearShiftIndicator.GetComponent<UISprite>().enabled = true;
	}

	/// <summary>
	/// Builds both cars on Start as well as on the real-level event, so a scene that never raises
	/// that event still gets its cars; whichever comes second finds the player car built and
	/// builds nothing.
	/// </summary>
	void Start(){
		HandleOnStartRealLevel();
	}
	
	void HandleOnStartRaceClicked ()
	{
		StartRacingGame();
	}
	
	void HandleOnFinishLineCrossed ()
	{
		// Sets the player's old and current waypoint back to 0 and 1 whenever the finish line is
		// crossed.
		CarPlayer.GetComponent<CarAdditionalController>().oldCurrentWaypoint = 0;
		CarPlayer.GetComponent<CarAdditionalController>().currentWaypoint = 1;
	}

	void OnDisable(){
		RCCCarControllerV2.OnCarGearChange -= OnCarShiftGear;
		InitRealLevelController.OnStartRealLevel -=HandleOnStartRealLevel;
		checkpoint.OnFinishLineCrossed -= HandleOnFinishLineCrossed;
		MissionInfoPopupController.OnStartRaceClicked -= HandleOnStartRaceClicked;
		RCCCarControllerV2.OnSuggestShiftGear -= HandleOnSuggestShiftGear;
	}
	
	void HandleOnStartRealLevel ()
	{
		// A built player car means both cars already exist, so a second call builds nothing.
		if(CarPlayer != null)
			return;
		initAICars();
		initCarPlayer();
        // The camera can only follow the player once initCarPlayer has created it.
        Camera.main.GetComponent<CamSmoothFollow>().target = CarPlayer.transform;
	}

	void OnCarShiftGear ()
	{
	}
	
	void HandleOnEndTimeGame ()
	{
		RCCCarPlayerController.canControl = false;
	}
	void Awake(){
		_instance = this;
		// Replaces any array set in the inspector with 16 empty slots, which LoadCarAIResources
		// fills one at a time.
		AICars = new GameObject[16];
		GearShiftIndicator = GameObject.FindGameObjectWithTag("GearShiftIndicator");
		SpeedLabelPlayer = GameObject.FindGameObjectWithTag ("SpeedLabel");
		SpeedLabelAI = GameObject.FindGameObjectWithTag ("SpeedLabelAI");
		GearLabelPlayer = GameObject.FindGameObjectWithTag("CurrentGearLabelPlayer");
		GearLabelAI = GameObject.FindGameObjectWithTag("CurrentGearLabelAI");
	}

	void StartRacingGame ()
	{
		onClickStart();
	}


	void SetupCarAndRace ()
	{
	}

	void Update(){
		if(_startedRace){
            // Speeds are rounded for display, e.g. 87.6 shows as "88".
            SpeedLabelPlayer.GetComponent<UILabel>().text = Mathf.RoundToInt ( RCCCarPlayerController.speed).ToString ();
			SpeedLabelAI.GetComponent<UILabel>().text = Mathf.RoundToInt ( AICar.GetComponent<RCCCarControllerV2>().speed).ToString ();
            GearLabelPlayer.GetComponent<UILabel>().text = RCCCarPlayerController.currentGear.ToString ();
            GearLabelAI.GetComponent<UILabel>().text = AICar.GetComponent<RCCCarControllerV2>().currentGear.ToString ();
			Debug.Log("Motor Input AI: " + AICar.GetComponent<RCCCarControllerV2>().engineRPM + " Motor Input Player: " + RCCCarPlayerController.engineRPM );

		}
	}

	void initAICars(){
		// The integer Random.Range excludes its max, so random is 1 to 15; it maps to AICars[0] to
		// AICars[14], and slot 15 is never used.
		int random = Random.Range(1,16);
		Debug.Log("Car AI a instanciar: "+random);
		LoadCarAIResources(random);
		AICar = Instantiate(AICars[random -1]) as GameObject;
		// Destroy with a zero delay still removes the component only at the end of the frame; the
		// parallel AI script is added in its place.
		Destroy (AICar.GetComponent<AICarV2>(),0f);
		AICar.AddComponent<AICarV2Parallel>();

		// The AI car takes the stats of the player's selected car, so both cars run with the same
		// engine, gearing, top speed and traction.
		AICar.GetComponent<RCCCarControllerV2>().minEngineRPM = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.minrpm);
		AICar.GetComponent<RCCCarControllerV2>().maxEngineRPM = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.rpm);
		AICar.GetComponent<RCCCarControllerV2>().engineTorque = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.torque);
		AICar.GetComponent<RCCCarControllerV2>().gearShiftRate = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.gearshiftrate);
		AICar.GetComponent<RCCCarControllerV2>().maxspeed = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.gametopspeed);
		AICar.GetComponent<RCCCarControllerV2>()._wheelTypeChoise = (RCCCarControllerV2.WheelType) DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.traction);
		// Brake is top speed plus a third of it, e.g. maxspeed 200 gives 200 + 66 = 266.
		AICar.GetComponent<RCCCarControllerV2>().brake = AICar.GetComponent<RCCCarControllerV2>().maxspeed + ( AICar.GetComponent<RCCCarControllerV2>().maxspeed * 33f / 100);
		// Kinematic, so physics does not move the AI car after it is placed at its start point.
		AICar.rigidbody.isKinematic = true;
		AICar.GetComponent<RCCCarControllerV2>().AIController = true;
		AICar.transform.position = StartAIPosition.position;
		AICar.transform.localRotation = StartAIPosition.localRotation;
	}



	void initCarPlayer(){
		
		
		//Cargar asset de car desde el PlayerDataBase
		LoadCarPlayerResources(PlayerData.Instance.carSelected);
		// playerCars has 16 slots and only the selected index is loaded, so carSelected must be 0
		// to 15.
		CarPlayer = Instantiate(playerCars[PlayerData.Instance.carSelected]) as GameObject;
		Destroy (CarPlayer.GetComponent<CarAdditionalController>(),0f);
		CarPlayer.AddComponent<CarAdditionalControllerParallel>();
		CarPlayer.name = "playerCar" + (PlayerData.Instance.carSelected +1);

		// Control stays off until onClickStart turns it on.
		CarPlayer.GetComponent<RCCCarControllerV2>().canControl = false;
		CarPlayer.GetComponent<RCCCarControllerV2>().minEngineRPM = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.minrpm);
		CarPlayer.GetComponent<RCCCarControllerV2>().maxEngineRPM = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.rpm);
		CarPlayer.GetComponent<RCCCarControllerV2>().engineTorque = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.torque);
        CarPlayer.GetComponent<RCCCarControllerV2>().gearShiftRate = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected, QueryCars.infotype.gearshiftrate);
		CarPlayer.GetComponent<RCCCarControllerV2>().maxspeed = DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.gametopspeed);
		CarPlayer.GetComponent<RCCCarControllerV2>()._wheelTypeChoise = (RCCCarControllerV2.WheelType) DataManagerController.Instance.queryCars.getValueCarInfo(PlayerData.Instance.carSelected,QueryCars.infotype.traction);
		CarPlayer.GetComponent<RCCCarControllerV2>().brake = CarPlayer.GetComponent<RCCCarControllerV2>().maxspeed + ( CarPlayer.GetComponent<RCCCarControllerV2>().maxspeed * 33f / 100);
		
		/*FORCE CONFIGURATION*/
		CarPlayer.GetComponent<RCCCarControllerV2>().automaticGear = false;
		CarPlayer.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
		CarPlayer.transform.position = StartPlayerPosition.position;
		CarPlayer.transform.localRotation = StartPlayerPosition.localRotation;
		// Runs after the car is instantiated so its tagged body and wheel parts exist for the tag
		// search.
		SetTunningParts();
		if(OnCarPlayerCreated != null)
			OnCarPlayerCreated();
		
		RCCCarPlayerController = CarPlayer.GetComponent<RCCCarControllerV2>();
		
	}


	public void LoadCarPlayerResources(int idx){
		// Releases assets no longer referenced before the next prefab is loaded.
		Resources.UnloadUnusedAssets();
		
		// A new array each call, so only slot idx holds a prefab afterwards.
		playerCars = new GameObject[16];
		if(DevelopmentMode){
			// idx is zero-based while the prefab names are one-based, e.g. idx 0 loads
			// "AssetBundleGameBase/Prefabs/GamePlay/PlayerCars/playerCar1".
			string routeTemp = "Prefabs/GamePlay/PlayerCars/playerCar"+(idx+1).ToString();
			routeTemp = "AssetBundleGameBase/"+ routeTemp;
			playerCars[idx] =  Resources.Load(routeTemp, typeof(GameObject)) as GameObject;
		}
		else{
			// Outside development mode the same path, without the folder prefix and with ".prefab"
			// added, is loaded from the level's asset bundle.
			string routeTemp = "Prefabs/GamePlay/PlayerCars/playerCar" + (idx + 1).ToString() + ".prefab";
			
			playerCars[idx] = InitRealLevelController.Instance.bundle.Load(routeTemp, typeof(GameObject)) as GameObject;
		}
	}

	public void LoadCarAIResources(int idx){
		Resources.UnloadUnusedAssets();
		if(DevelopmentMode){
			// Here idx is one-based, e.g. idx 3 loads "AICar3" and stores it at AICars[2].
			string routeTemp = "Prefabs/GamePlay/AICars/AICar"+idx.ToString();
			routeTemp = "AssetBundleGameBase/"+ routeTemp;
			AICars[idx-1] = Resources.Load(routeTemp,typeof(GameObject)) as GameObject;
		}
		else{
			string routeTemp = "Prefabs/GamePlay/AICars/AICar" + idx.ToString() + ".prefab";
			AICars[idx-1] = InitRealLevelController.Instance.bundle.Load(routeTemp, typeof(GameObject)) as GameObject;
		}
	}

	void SetTunningParts ()
	{
		 BodyCarTunning = GameObject.FindGameObjectWithTag("BodyMeshRender");
		 // WheelsTunning must be filled before the next calls, since the wheel color controller
		 // loops over it to repaint the wheels with the stored color.
		 WheelsTunning = GameObject.FindGameObjectsWithTag("WheelMeshRender");
		BodyCarColorControllerInParallel.Instance.GetCarColorStored(PlayerData.Instance.carSelected);
		WheelsColorControllerInParallel.Instance.GetCarColorStored(PlayerData.Instance.carSelected);
		
		if(BodyCarTunning != null) 
			Debug.Log ("Body Car Tunning Found");
		Debug.Log ("Body Wheels Count: "+WheelsTunning.Length);
	}

	public void ShiftGearUP ()
	{
		// Raises the request for listeners and hides the shift suggestion shown by
		// HandleOnSuggestShiftGear.
		if(OnShiftGearUPRequested !=null)
			OnShiftGearUPRequested();
		GearShiftIndicator.GetComponent<UISprite>().enabled = false;
	}

	public void ShiftGearDown ()
	{
		if(OnShiftGearDownRequested !=null)
			OnShiftGearDownRequested();
		GearShiftIndicator.GetComponent<UISprite>().enabled = false;
	}

	public void onClickStart(){
		// Logs both cars' gear speed tables, then switches on the HUD updates and the player's
		// mobile, accelerometer-steered controls.
		DebugLogGearSpeedArray(AICar);
		DebugLogGearSpeedArray(CarPlayer);
		_startedRace = true;
		RCCCarPlayerController.mobileController = true;
		RCCCarPlayerController.useAccelerometerForSteer = true;
		RCCCarPlayerController.steeringWheelControl = false;
		RCCCarPlayerController.brakePedal = FakeBrakePedal;
		RCCCarPlayerController.ParallelRace = true;
		// Turns control on after the setup above, reversing the canControl = false set in
		// initCarPlayer.
		RCCCarPlayerController.canControl = true;
		if(OnStartRace != null) OnStartRace();
		// OnStartRace listeners run before the AI car's torque power is set to 1.
		AICar.GetComponent<RCCCarControllerV2>().AIController_TorquePower = 1;
		
	}

    /// <summary>
    /// Writes one log line per gear with its index and speed from the car's gearSpeed table.
    /// </summary>
    private void DebugLogGearSpeedArray(GameObject car)
    {
        Debug.Log("Gear Speed Array Car: " + car.name);
        for (int i = 0; i < car.GetComponent<RCCCarControllerV2>().gearSpeed.Length; i++)
        {
            Debug.Log("Gear: " + i + " Speed: " + car.GetComponent<RCCCarControllerV2>().gearSpeed[i]);
        }
    }
}
