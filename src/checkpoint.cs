using UnityEngine;

/// <summary>
/// The finish line: raises OnFinishLineCrossed when the player's car enters its trigger.
/// </summary>
public class checkpoint : MonoBehaviour {

	public delegate void FinishLineCrossed();
	public static event FinishLineCrossed OnFinishLineCrossed;

	void OnTriggerEnter(Collider other){
		// Player cars are named "playerCar" followed by their number.
		if(other.gameObject.name.StartsWith("playerCar") && OnFinishLineCrossed != null)
			OnFinishLineCrossed();
	}
}
