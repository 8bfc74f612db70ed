using UnityEngine;

public static class GeneralFunctions {

	/// <summary>
	/// Whether touching terrain counts as being off the road on the active track: tracks 1 to 3
	/// run between terrain verges, track 4 has terrain inside its run-off areas.
	/// </summary>
	public static bool GetEvalTerrainBasedOnTrack(){
		return GameObject.Find("/GameDataManager").GetComponent<QueryTracks>().getActiveTrack() != "track4";
	}
}
