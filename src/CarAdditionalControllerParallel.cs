using UnityEngine;

/// <summary>
/// The waypoint counters of the player's car in the parallel race.
/// </summary>
public class CarAdditionalControllerParallel : CarAdditionalController {
}
