using UnityEngine;

public static class GeneralFunctions {

	/// <summary>
	/// Whether touching terrain counts as being off the road on the active track: on every track
	/// but track 4, whose run-off areas are terrain.
	/// </summary>
	public static bool GetEvalTerrainBasedOnTrack(){
		return GameObject.Find("/GameDataManager").GetComponent<QueryTracks>().getActiveTrack() != "track4";
	}
}
