using UnityEngine;
/// <summary>
/// Parallel-race opponent: only wakes its rigidbody when that race starts.
/// </summary>
public class AICarV2Parallel : MonoBehaviour
{

	void OnEnable()
	{
		// Subscribe functions to related events
		ParallelRaceController.OnStartRace += HandleOnStartRace;
	}
	
	/// <summary>
	/// Turning off isKinematic lets physics move the car from the start signal on.
	/// </summary>
	void HandleOnStartRace ()
	{
		//Activamos el sleeping awake del rigidbody
		this.rigidbody.isKinematic = false;
	}
	
	void OnDisable()
	{
		ParallelRaceController.OnStartRace -= HandleOnStartRace;
	}

	void Awake() {
	}

	void Start() {
	}

	void reset() {
	} 
	
	void FixedUpdate() {

	}
	
	void Update () {

	}

	void OnTriggerEnter(Collider other) {
		
	}
	
	void OnTriggerExit(Collider other) 
	{

	}
}
