using UnityEngine;

/// <summary>
/// Lives on /GameDataManager beside the Query scripts and seeds the config values that the
/// screens parse as numbers.
/// </summary>
public class DataManagerController : MonoBehaviour {

	public QueryCars queryCars;

	private static DataManagerController _instance = null;

	public static DataManagerController Instance{
		get{
			if(_instance == null)
				Debug.LogError("ERROR: DataManagerController is used before the Awake of its GameObject.");
			return _instance;
		}
	}

	void Awake(){
		_instance = this;
		queryCars = GetComponent<QueryCars>();
		QueryConfig config = GetComponent<QueryConfig>();
		config.insertConfigValue("extraLessSeconds", "0");
		config.insertConfigValue("extraMoreSeconds", "0");
		config.insertConfigValue("extraRepair", "0");
	}
}
