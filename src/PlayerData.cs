using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs so it outlives every scene. carSelected is the
/// active car that QueryCars.setActiveCar and getActiveCar store.
/// </summary>
public class PlayerData {

	private static PlayerData _instance = null;

	public static PlayerData Instance{
		get{
			if(_instance == null)
				_instance = new PlayerData();
			return _instance;
		}
	}

	public int carSelected{
		get{ return PlayerPrefs.GetInt("ACTIVECAR"); }
		set{ PlayerPrefs.SetInt("ACTIVECAR", value); }
	}

	public int points{
		get{ return PlayerPrefs.GetInt("POINTS"); }
		set{ PlayerPrefs.SetInt("POINTS", value); }
	}

	public int coins{
		get{ return PlayerPrefs.GetInt("COINS"); }
		set{ PlayerPrefs.SetInt("COINS", value); }
	}

	public void setCarColorId(int carId, int colorId)
	{
		PlayerPrefs.SetInt("CARCOLOR" + carId, colorId);
	}

	public int getCarColorId(int carId)
	{
		return PlayerPrefs.GetInt("CARCOLOR" + carId);
	}

	public void setCarTireColorId(int carId, int colorId)
	{
		PlayerPrefs.SetInt("CARTIRECOLOR" + carId, colorId);
	}

	public int getCarTireColorId(int carId)
	{
		return PlayerPrefs.GetInt("CARTIRECOLOR" + carId);
	}
}
