using UnityEngine;

/// <summary>
/// The active track, stored in PlayerPrefs as QueryCars stores the active car.
/// </summary>
public class QueryTracks : MonoBehaviour {

	public void setActiveTrack(int track)
	{
		PlayerPrefs.SetInt("ACTIVETRACK", track);
	}

	/// <summary>
	/// "track" followed by the active track's number; track1 when none was stored.
	/// </summary>
	public string getActiveTrack()
	{
		return "track" + PlayerPrefs.GetInt("ACTIVETRACK", 1);
	}
}
