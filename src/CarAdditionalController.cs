using UnityEngine;

/// <summary>
/// The player car's waypoint counters: the waypoint last passed and the one ahead.
/// </summary>
public class CarAdditionalController : MonoBehaviour {

	public int oldCurrentWaypoint = 0;
	public int currentWaypoint = 1;
}
