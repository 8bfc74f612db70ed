using UnityEngine;

/// <summary>
/// Car selection scene: finds the shown car's body and wheels by tag and paints them with the
/// colours stored for the selected car.
/// </summary>
public class CarSceneController : MonoBehaviour {

	public GameObject BodyCarTunning;
	public GameObject[] WheelsTunning;

	private static CarSceneController _instance = null;

	public static CarSceneController Instance{
		get{
			if(_instance == null)
				Debug.LogError("ERROR: CarSceneController is used before the Awake of its GameObject.");
			return _instance;
		}
	}

	public int SelectedCarIdx{
		get{ return PlayerData.Instance.carSelected; }
	}

	void Awake(){
		_instance = this;
	}

	void Start(){
		BodyCarTunning = GameObject.FindGameObjectWithTag("BodyMeshRender");
		WheelsTunning = GameObject.FindGameObjectsWithTag("WheelMeshRender");
		BodyCarColorController.Instance.GetCarColorStored(SelectedCarIdx);
		WheelsColorController.Instance.GetCarColorStored(SelectedCarIdx);
	}
}
