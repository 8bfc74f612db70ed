using UnityEngine;

/// <summary>
/// Loads the level's asset bundle (the level's name + ".unity3d") as soon as it wakes, so scripts
/// that start later can load their prefabs from it, then raises OnStartRealLevel.
/// </summary>
public class InitRealLevelController : MonoBehaviour {

	public delegate void StartRealLevel();
	public static event StartRealLevel OnStartRealLevel;

	public AssetBundle bundle;

	private static InitRealLevelController _instance = null;

	public static InitRealLevelController Instance{
		get{
			if(_instance == null)
				Debug.LogError("ERROR: InitRealLevelController is used before the Awake of its GameObject.");
			return _instance;
		}
	}

	void Awake(){
		_instance = this;
		bundle = AssetBundle.CreateFromFile(Application.loadedLevelName + ".unity3d");
		if(OnStartRealLevel != null)
			OnStartRealLevel();
	}
}
