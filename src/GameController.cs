using UnityEngine;

/// <summary>
/// Race scene: holds the countdown, raises OnStartRace when it ends and paints the player's car
/// with its stored colours.
/// </summary>
public class GameController : MonoBehaviour {

	public delegate void StartRace();
	public static event StartRace OnStartRace;

	public CountDownTimer CountDownTimer;
	public ResetManager resetManager;
	public GameObject BodyCarTunning;
	public GameObject[] WheelsTunning;

	private static GameController _instance = null;

	public static GameController Instance{
		get{
			if(_instance == null)
				Debug.LogError("ERROR: GameController is used before the Awake of its GameObject.");
			return _instance;
		}
	}

	/// <summary>
	/// The player's car: the same as PlayerData.carSelected.
	/// </summary>
	public static int selectedCarIdx{
		get{ return PlayerData.Instance.carSelected; }
	}

	void Awake(){
		_instance = this;
		CountDownTimer = GetComponent<CountDownTimer>();
	}

	// The player's car is in the scene by now.
	void Start(){
		BodyCarTunning = GameObject.FindGameObjectWithTag("BodyMeshRender");
		WheelsTunning = GameObject.FindGameObjectsWithTag("WheelMeshRender");
		BodyCarColorControllerInRace.Instance.GetCarColorStored(selectedCarIdx);
		WheelsColorControllerInRace.Instance.GetCarColorStored(selectedCarIdx);
	}

	/// <summary>
	/// Called by the countdown when it reaches zero: a reset in progress is over and the race starts.
	/// </summary>
	public void CountDownEnded(){
		resetManager.resetStatus = false;
		if(OnStartRace != null)
			OnStartRace();
	}
}
