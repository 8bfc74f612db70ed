/*
 * Drives an AI car along a loop of waypoints and writes throttle and steering into the
 * RCCCarControllerV2 on the same object. Start chooses the waypoint container, builds the waypoint
 * arrays and picks the starting target. Each physics step, FixedUpdate applies brake-zone state
 * and then calls NavigateTowardsWaypoint. That method steers toward the current waypoint, then
 * overrides the steering with raycast avoidance terms and sends the result through
 * PowerCarAIController and InputSteerCarAIController. Update polls the countdown's start flag and
 * the ResetManager, and reset or FlipCar put the car back on the path.
 */
using UnityEngine;
using System.Collections.Generic;
public class AICarV2 : MonoBehaviour
{
	/// <summary>
	/// Copy of the countdown's startGame flag; 1 means racing. It is refreshed each Update and read
	/// by FixedUpdate.
	/// </summary>
	int started;

	public int PositionTakeover;
	
	// LayerMask
	public LayerMask raycastLayers;
	bool processingTowards = false;
	float randomRange;
	
	int trackId;
	bool processingBrakes = false;

	public delegate void AICarDestroyed();
	public static event AICarDestroyed OnAICarDestroyed;
	public delegate void AICarPoliceDestroyed();
	public static event AICarPoliceDestroyed OnAICarPoliceDestroyed;

	/// <summary>
	/// 0 means idle, 1 is set on entering a BrakeZone layer object and 2 on leaving it. FixedUpdate
	/// brakes while this is 1, and on 2 releases the brake and sets it back to 0.
	/// </summary>
	int shouldApplyBrakesToAICar;

	public bool alreadyReseted = false;
	
	float steer = 0;
	
	// Obstruction Variables.
	public int preventCollisionDistance;
	float width;
	public float raycastElevation;
	public bool carOnTheTerrain = false;
	
	int lastWayPointReached = 0;
	/// <summary>
	/// Seconds since the car last reached a new waypoint while faster than 10. It grows in Update
	/// while racing and restarts at 0 when a new waypoint is reached or the car is moved back onto
	/// the path.
	/// </summary>
	public float waypointTimerToReach = 0f;

	float BrakePower = 0;
	public Vector3 modifiedPosition;
	bool rayCastQuery;
	public Transform resetTransform;
	public int resetCounterTimes = 0;

	bool tightTurn = false;
	bool wideTurn = false;
	bool tightTurn1 = false;
	bool wideTurn1 = false;
	
	public Vector3 fwd = Vector3.zero;
	public RaycastHit hit;
	public RaycastHit hitElevated;
	
	/// <summary>
	/// Steering terms from the angled rays, which NavigateTowardsWaypoint sums into inputSteer.
	/// Term 1 comes from the wide right ray, 4 from the wide left, 3 from the tight right and 2
	/// from the tight left; the side rays overwrite terms 1 and 2.
	/// </summary>
	float newinputSteer1;
	float newinputSteer2;
	float newinputSteer3;
	float newinputSteer4;
	
	RCCCarControllerV2 AICarController;
	float resetTimer;
	public GameObject waypointContainer;
	public GameObject waypointContainerTakeover;
	//The waypoints to follow
	Transform[] waypoints;
	[HideInInspector]
	public Transform[] waypointsTakeover;
	public int currentWaypoint;
	public int currentWaypointTakeover;
	
	public int wideRayDistance = 50;
	public int tightRayDistance = 50;
	public int longRayDistance = 50;
	public int sideRayDistance = 3;

	public int raycastWideAngle = 25;
	public int raycastTightAngle = 7;
	
	public float brakePowerWhenCollisionIncoming = -0.6f;
	public int LapCounter = 1;

	/// <summary>
	/// Multiplier on every avoidance steering term; FixedUpdate clamps it to 0.05..1.
	/// </summary>
	public float raycastThreshold = 0.6f;
	
	public float brakeZone = 50f;
	public float brakeRaycast = 100f;

	float waypointLostResetTime = 8f;
	public float resetTime = .5f;
	
	/// <summary>
	/// Distance within which the current waypoint counts as reached and the index advances. It is
	/// 20 by default and Start sets it to 12 on two levels.
	/// </summary>
	float incrementalWayPoint = 20F;
	bool initDynamicTrigger = true;
	
	float inputSteer;
	float inputTorque;
	public Transform myTransform;

	float initTimeCounter;

	float normPower;

	public GameObject resetScene;
	public GameObject shadowCar;

	Vector3 originalTransformPosition;
	Quaternion originalTransformRotation;
	
	/// <summary>
	/// For each index into waypoints, this holds the index of the nearest takeover waypoint. Start
	/// fills it only when the two containers differ, and NavigateTowardsWaypoint then reads it by
	/// currentWaypoint.
	/// </summary>
	List<int> WayPointsRelatedToTakeOverWaypath = new List<int>();
	
	private int SideOfTheRoad;

	void OnEnable()
	{
		// Subscribe functions to related events
		RCCCarControllerV2.OnCarResetToRoad += FlipCar;
		GameController.OnStartRace += HandleOnStartRace;

	}
	
	/// <summary>
	/// Lets the rigidbody respond to physics once GameController raises OnStartRace.
	/// </summary>
	void HandleOnStartRace ()
	{
		//Activamos el sleeping awake del rigidbody
		this.rigidbody.isKinematic = false;
	}
	
	/// <summary>
	/// Unsubscribes from the static events so a disabled car no longer receives resets or race
	/// starts.
	/// </summary>
	void OnDisable()
	{
		// UnSubscribe functions to related events
		RCCCarControllerV2.OnCarResetToRoad -= FlipCar;
		GameController.OnStartRace -= HandleOnStartRace;
	}

	/// <summary>
	/// Caches the transform and the spawn pose that reset() returns to. It needs a child named
	/// "shadowplane", because FindChild returns null otherwise and .gameObject then throws.
	/// </summary>
	void Awake() {
		myTransform = transform;
		originalTransformPosition = myTransform.position;
		originalTransformRotation = myTransform.rotation;

		AICarController = GetComponent<RCCCarControllerV2>();

		shadowCar = transform.FindChild ("shadowplane").gameObject;
	}

	void Start() {
		started = GameController.Instance.CountDownTimer.startGame;

		// The ray origin sits 0.5 above the inspector value.
		raycastElevation += 0.5f;

		//Si es el coche que soy dynamic trigger o no

		if(myTransform.name.Contains("_D_"))
		{
            if (Application.loadedLevelName == "LEVEL_0_0_0" || Application.loadedLevelName == "LEVEL_0_0_2")
			{
				if(waypointContainer == null)
				{
					// Rounding Random.Range(0,1) gives 0 or 1 with about equal odds; 1 selects
					// RightRoad.
					SideOfTheRoad = Mathf.RoundToInt(Random.Range(0f,1f));
					if(SideOfTheRoad == 1)
						waypointContainer = GameObject.Find ("/RightRoad");
					else
						waypointContainer = GameObject.Find ("/LeftRoad");
				}
			}
            if (Application.loadedLevelName == "LEVEL_0_0_1")
			{
				if(waypointContainer == null)
				{
					// Rounding Random.Range(0,2) gives 0 below 0.5, 1 from 0.5 to 1.5 and 2 above,
					// so MainRoadWay1 is picked about half the time and each of the others about a
					// quarter.
					SideOfTheRoad = Mathf.RoundToInt(Random.Range(0f,2f));
					switch(SideOfTheRoad)
					{
						case 0:
							waypointContainer = GameObject.Find ("/MainRoadWay0");
							break;
						case 1:
							waypointContainer = GameObject.Find ("/MainRoadWay1");
							break;
						case 2:
							waypointContainer = GameObject.Find ("/MainRoadWay2");
							break;
					}
				}
			}
		}



		// Both arrays must exist before the mapping below is built. GetWaypoints also needs
		// waypointContainer to be set by now.
		GetWaypoints();
		GetWaypointsTakeover();
		// When the car follows the takeover path itself, no mapping is built and the takeover
		// index simply mirrors currentWaypoint.
		if(waypointContainer != waypointContainerTakeover)
		{
			for(int i = 0; i < waypoints.Length; i++)
			{
				WayPointsRelatedToTakeOverWaypath.Add(getClosestWayPointTakeOverFromPosition(waypoints[i].position));
			}
		}

		carOnTheTerrain = false;
		preventCollisionDistance = 15;
		
		// If its the dynamic trigger car, it will start in a random
		if(myTransform.name.Contains("_D_"))
		{
			// With 10 waypoints this rounds a value in 0..9, so indices 0 and 9 are half as likely
			// as the rest. The car spawns 2.5 units above the chosen waypoint.
			int RandomWayPoint = Mathf.RoundToInt(Random.Range(0f,waypoints.Length-1));
			Vector3 newWaypointPosition = waypoints[RandomWayPoint].position;
			newWaypointPosition.y += 2.5f;
			myTransform.position = newWaypointPosition;
			
			// The target is the waypoint after the spawn point, wrapping to 0 past the last one,
			// and the car is turned to face it.
			currentWaypoint = RandomWayPoint + 1;
			
			if(currentWaypoint > waypoints.Length - 1)
				currentWaypoint = 0;
			myTransform.LookAt(waypoints[currentWaypoint]); 
			
			//WEE!! Empieza con el dynamic trigger
			initDynamicTrigger = true;
			initTimeCounter = 0;
		}
		else
		{
			currentWaypoint = getClosestWayPoint();
			if(waypointContainer != waypointContainerTakeover)
				currentWaypointTakeover = WayPointsRelatedToTakeOverWaypath[currentWaypoint];
			initDynamicTrigger = false;
		}
        if (Application.loadedLevelName == "LEVEL_0_0_2")
		{
			incrementalWayPoint = 12F;
		}
        if (Application.loadedLevelName == "LEVEL_0_0_1")
		{
			incrementalWayPoint = 12F;
		}
		// Matching the current target keeps the first navigation step from counting as reaching a
		// new waypoint.
		lastWayPointReached = currentWaypoint;
	} 

	/// <summary>
	/// Returns the car to its Awake pose, targets the waypoint after the nearest one and faces it.
	/// </summary>
	void reset() {
		int choose = 0;
		Debug.Log ("************ RESETEANDO COCHE AI: " + myTransform.name);
		modifiedPosition = Vector3.zero;
		fwd = Vector3.zero;
		myTransform.position = originalTransformPosition;
		
		currentWaypoint = getClosestWayPoint();
		lastWayPointReached = currentWaypoint;
		if((currentWaypoint + 1) > waypoints.Length - 1)
			choose = 0;
		else
			choose = currentWaypoint + 1;
		myTransform.LookAt(waypoints[choose]);
	} 
	
	void FixedUpdate() {
		if(started == 1)
		{
			//If it has to brake, the car has to turn and go to the direction of the waypoints
			if(shouldApplyBrakesToAICar == 1)
			{
				applyBrakesToAICar();
			}
			else if(shouldApplyBrakesToAICar == 2)
			{
				stopApplyingBrakesToAICar();
			}
			
			if(!processingTowards)
			{
				NavigateTowardsWaypoint();
			}

			if(raycastThreshold > 1f)
				raycastThreshold = 1f;
			else if(raycastThreshold < 0.05f)
				raycastThreshold = 0.05f;
		}
	}
	
	void Update () {
		started = GameController.Instance.CountDownTimer.startGame;
		if(started == 1)
		{
			alreadyReseted = false;
			waypointTimerToReach += Time.deltaTime;
		}
		
		// reset runs once per ResetManager signal. alreadyReseted blocks repeats until the race
		// runs again, and setting startGame to 0 stops FixedUpdate from driving.
		if(resetScene.GetComponent<ResetManager>().resetStatus && !alreadyReseted)
		{
			alreadyReseted = true;
			reset();
			GameController.Instance.CountDownTimer.startGame = 0;
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren lists the container's own transform first, then its descendants in
	/// hierarchy order. That is why the array is one shorter and each index is shifted down by one,
	/// and why the scene's child order sets the lap order.
	/// </summary>
	private void GetWaypoints() {
		Transform[] wps = waypointContainer.GetComponentsInChildren<Transform>();
		waypoints = new Transform[wps.Length-1];
		
		foreach(Transform wp in wps) {
			if(wp != waypointContainer.transform)
				waypoints[System.Array.IndexOf(wps, wp)-1] = wp;
		}
		
	}
	private void GetWaypointsTakeover() {
		Transform[] wps = waypointContainerTakeover.GetComponentsInChildren<Transform>();
		waypointsTakeover = new Transform[wps.Length-1];
		
		foreach(Transform wp in wps) {
			if(wp != waypointContainerTakeover.transform)
				waypointsTakeover[System.Array.IndexOf(wps, wp)-1] = wp;
		}
		
	}

	// Moves car to closest waypoint.
	// Will also change waypoint target to next in line.
	private void moveToClosestWayPoint() 
	{
		int choose = 0;
		Transform closestWp = null;
		float closestDist = 1000000;
		
		int index = 0;
		int realWayPoint = 0;
		
		foreach(Transform wp in waypoints) {
			
			Vector3 diff = myTransform.position-wp.position;
			float curDist = diff.sqrMagnitude;
			
			if(curDist < closestDist) 
			{
				closestWp = wp;
				closestDist = curDist;
				realWayPoint = index;
				
			}
			index++;
		}
		
		if(closestWp == null)
		{
			myTransform.position = waypoints[0].position;
		}
		else
		{
			myTransform.position = closestWp.position;
		}
		
		if((realWayPoint + 1) > waypoints.Length - 1)
			choose = 0;
		else
			choose = realWayPoint + 1;
		Vector3 tmpWayPoint = waypoints[choose].position;
		
		currentWaypoint = choose;
		myTransform.LookAt(tmpWayPoint);
		
		// -1 matches no index, so the next step at speed above 10 records the current waypoint and
		// restarts the timer.
		lastWayPointReached = -1;
		
		waypointTimerToReach = 0;
		
	}
	

	
	// NavigateTowardsWaypoint using relative position and steering.
	 private void NavigateTowardsWaypoint() {
		
		// Find the relative position of the desired waypoint.
		Vector3 tmpRelativeWP;
		// The waypoint is flattened to the car's height so the local vector is horizontal; z
		// divided by magnitude is then the cosine of the angle to it.
		Vector3 relativeWP = myTransform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, myTransform.position.y, waypoints[currentWaypoint].position.z));
		
		randomRange = Random.Range(-0.25f, 0.25f);
		
		// Example: the waypoint is nearly ahead with z/magnitude 0.95 and the last steer is 0.3,
		// so torque is 0.95 - 0.3 = 0.65. A steer of 0.5 or more cuts torque to 0.
		if(Mathf.Abs(inputSteer) < 0.5f)
			inputTorque = (relativeWP.z / relativeWP.magnitude) - Mathf.Abs(inputSteer);
		else
			inputTorque = 0f;
		
		PowerCarAIController(inputTorque);
		
		if(relativeWP.magnitude < incrementalWayPoint) {
			currentWaypoint++;
			if(currentWaypoint >= waypoints.Length) {
				currentWaypoint = 0;
			}
		}
		// When the containers differ, this needs the mapping list built in Start.
		if(waypointContainer != waypointContainerTakeover)
			currentWaypointTakeover = WayPointsRelatedToTakeOverWaypath[currentWaypoint];
		else
			currentWaypointTakeover = currentWaypoint;
		
		// The timer restarts only when the target index changed and speed exceeds 10.
		if(currentWaypoint != lastWayPointReached && AICarController.speed > 10)
		{
			lastWayPointReached = currentWaypoint;
			waypointTimerToReach = 0;
		}
		
		// Recomputed because currentWaypoint may have just advanced.
		tmpRelativeWP = myTransform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, myTransform.position.y, waypoints[currentWaypoint].position.z));

		// x divided by magnitude is the sine of the heading error, in -1..1; a positive value
		// means the waypoint lies to the right.
		inputSteer = (tmpRelativeWP.x / tmpRelativeWP.magnitude);
		
		if(Mathf.Abs(inputSteer) < 0.5f) {
			inputTorque = (tmpRelativeWP.z / tmpRelativeWP.magnitude) - Mathf.Abs(inputSteer);
		} else {
			inputTorque = 1f;
		}
		
		// Later steps in this method may replace this torque. The tight right ray sets 1 when
		// clear, or braking torque when close and fast, and any ray hit ends with -0.4 inside
		// InputSteerCarAIController.
		PowerCarAIController(inputTorque);

		fwd = myTransform.TransformDirection(new Vector3(0,0,1));
		
		modifiedPosition = myTransform.position;
		// Cars named Car4 and Car6 cast from their pivot height without the elevation.
		if(myTransform.name != "Car4" && myTransform.name != "Car6"){
			modifiedPosition.y += raycastElevation;
		}
		
		//Raycast para los 4 detectores (con un vector,origen, las capas, etc)
		bool rayCastQuery = false;
		
		// A positive angle turns the ray to the right, and a nearer hit steers harder left: at 10
		// units with threshold 0.6 the term is -10/10*0.6 = -0.6. Any hit replaces the waypoint
		// steer with the sum, and terms 2 and 3 still hold last step's values at this point.
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(raycastWideAngle, transform.up) * fwd, out hit, wideRayDistance, raycastLayers)) {
			newinputSteer1 = (-10f/hit.distance) * raycastThreshold;
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			wideTurn = true;
			rayCastQuery = true;
		}
		else{
			newinputSteer1 = 0;
			wideTurn = false;
		}
		
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(-raycastWideAngle, transform.up) * fwd, out hit, wideRayDistance, raycastLayers)) {
			newinputSteer4 = (10f/hit.distance) * raycastThreshold;
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			wideTurn1 = true;
			rayCastQuery = true;
		} else {
			
			newinputSteer4 = 0;
			wideTurn1 = false;
		}
		
		
		// Tight right ray. When speed exceeds 50 and the hit is under 20 units, braking torque is
		// applied; at 10 units BrakePower is 100/10*4 = 40 with the default brakeRaycast.
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(raycastTightAngle, transform.up) * fwd, out hit, tightRayDistance, raycastLayers)) {
			newinputSteer3 = (-8f/hit.distance) * raycastThreshold;
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			
			tightTurn = true;
			rayCastQuery = true;
			
			if(AICarController.speed > 50 && hit.distance < 20)
			{
				BrakePower = (brakeRaycast/hit.distance) * 4;
				PowerCarAIController(brakePowerWhenCollisionIncoming);
			}
		}
		else
		{
			newinputSteer3 = 0;
			tightTurn = false;
			BrakePower = 0;
			PowerCarAIController(1f);
		}
		
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(-raycastTightAngle, transform.up) * fwd, out hit, tightRayDistance, raycastLayers)) {
			newinputSteer2 = (8f/hit.distance) * raycastThreshold;
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			
			tightTurn1 = true;
			rayCastQuery = true;
			
			if(AICarController.speed > 50 && hit.distance < 20)
			{
				BrakePower = (brakeRaycast/hit.distance) * 4;
				PowerCarAIController(brakePowerWhenCollisionIncoming);
			}
		}
		else{
			
			newinputSteer2 = 0;
			tightTurn1 = false;
		}
		
		// Side rays at 90 degrees replace the wide and tight terms. A wall 1.5 units to the right
		// gives -3/1.5*0.6 = -1.2, which is later clamped to -1.
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(90f, transform.up) * fwd, out hit, sideRayDistance, raycastLayers)) {
			
			newinputSteer1 = (-3f/hit.distance) * raycastThreshold;
			
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			
			rayCastQuery = true;
		}
		
		if (Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(-90f, transform.up) * fwd, out hit, sideRayDistance, raycastLayers)) {
			
			newinputSteer2 = (3f/hit.distance) * raycastThreshold;
			
			inputSteer = newinputSteer1 + newinputSteer2 + newinputSteer3 + newinputSteer4;
			rayCastQuery = true;
		}
		
		// The straight-ahead ray only acts when all four angled rays missed. It picks a random
		// steer within ±0.25 and applies torque -0.6*1.4 = -0.84 with the defaults.
		if(!tightTurn && !wideTurn && !tightTurn1 && !wideTurn1 && Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(0, transform.up) * fwd, out hit, longRayDistance, raycastLayers))
		{
			inputSteer = randomRange; //Meter aleatoriedad de que vaya más hacia un lado
			
			rayCastQuery = true;
			
			PowerCarAIController(brakePowerWhenCollisionIncoming*1.4f);
		}
		
		
		// Above speed 50, any hit straight ahead brakes; at 25 units BrakePower is 100/25*10 = 40.
		if(AICarController.speed > 50 && Physics.Raycast(modifiedPosition, Quaternion.AngleAxis(0, transform.up) * fwd, out hit, longRayDistance, raycastLayers))
		{
			BrakePower = (brakeRaycast/hit.distance) * 10;
			PowerCarAIController(brakePowerWhenCollisionIncoming);
		}
		InputSteerCarAIController(inputSteer, rayCastQuery);
	} 


	// called from car's wrong way gizmo...
	void FlipCar(GameObject car)
	{
		if(car.name == this.gameObject.name)
		{
			moveToClosestWayPoint();
			myTransform.position += Vector3.up * 0.5f;
			this.rigidbody.velocity = Vector3.zero;
			this.rigidbody.angularVelocity = Vector3.zero;
			waypointTimerToReach = 0;
			PowerCarAIController(0f);
		}
	}

	/// <summary>
	/// Pressing R runs the same reset as FlipCar for this car.
	/// </summary>
	void CheckRestartCarPosition()
	{
		if (Input.GetKeyDown ("r"))
		{
			FlipCar(this.gameObject);
		}
	}

	/// <summary>
	/// Returns the index after the nearest waypoint, wrapping to 0; with 8 waypoints and 7 nearest,
	/// it returns 0.
	/// </summary>
	int getClosestWayPoint()
	{
		Transform closestWp = null;
		float closestDist = 1000000;
		
		int index = 0;
		int realWayPoint = 0;
		
		foreach(Transform wp in waypoints) {
			
			Vector3 diff = myTransform.position-wp.position;
			float curDist = diff.sqrMagnitude;
			
			if(curDist < closestDist) 
			{
				closestWp = wp;
				closestDist = curDist;
				realWayPoint = index;
				
			}
			index++;
		}
		
		int choose = 0;
		if((realWayPoint + 1) > waypoints.Length - 1)
			choose = 0;
		else
			choose = realWayPoint + 1;
		
		return choose;
	}
	
	/// <summary>
	/// Same search over the takeover waypoints. The wrap compares against the last index of
	/// waypoints.
	/// </summary>
	int getClosestWayPointTakeOver()
	{
		Transform closestWp = null;
		float closestDist = 1000000;
		
		int index = 0;
		int realWayPoint = 0;
		
		foreach(Transform wp in waypointsTakeover) {
			
			Vector3 diff = myTransform.position-wp.position;
			float curDist = diff.sqrMagnitude;
			
			if(curDist < closestDist) 
			{
				closestWp = wp;
				closestDist = curDist;
				realWayPoint = index;
				
			}
			index++;
		}
		
		int choose = 0;
		if((realWayPoint + 1) > waypoints.Length - 1)
			choose = 0;
		else
			choose = realWayPoint + 1;
		
		return choose;
	}
	/// <summary>
	/// Returns the nearest takeover index itself rather than the next one. A result of 0 is
	/// replaced by the last index of waypoints.
	/// </summary>
	int getClosestWayPointTakeOverFromPosition(Vector3 thisPosition)
	{
		Transform closestWp = null;
		float closestDist = 1000000;
		
		int index = 0;
		int realWayPoint = 0;
		
		foreach(Transform wp in waypointsTakeover) {
			
			Vector3 diff = thisPosition-wp.position;
			float curDist = diff.sqrMagnitude;
			
			if(curDist < closestDist) 
			{
				closestWp = wp;
				closestDist = curDist;
				realWayPoint = index;
				
			}
			index++;
		}
		if(realWayPoint == 0)
			realWayPoint = waypoints.Length - 1;
		
		return realWayPoint;
	}

	/// <summary>
	/// Solid contacts: a BrakeZone object raises the brake flag, and a T4MObj object sets
	/// carOnTheTerrain from GeneralFunctions.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if(other.gameObject.layer == LayerMask.NameToLayer("BrakeZone"))
		{			
			shouldApplyBrakesToAICar = 1;
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("T4MObj")){
			carOnTheTerrain = GeneralFunctions.GetEvalTerrainBasedOnTrack();
		}
	}


	void OnCollisionExit(Collision other){
		if(other.gameObject.layer == LayerMask.NameToLayer("BrakeZone"))
		{
			shouldApplyBrakesToAICar = 2;
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("T4MObj")){
			carOnTheTerrain = false;
		}
	}

	/// <summary>
	/// Trigger version of the brake zone. Each entry into a StartPoint trigger adds one to
	/// LapCounter, which starts at 1.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		
		if(other.gameObject.layer == LayerMask.NameToLayer("BrakeZone"))
		{
			shouldApplyBrakesToAICar = 1;
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("StartPoint"))
		{
			//Aquí podemos incrementar el lap
			LapCounter++; //Esto incrementará el contador de la cantidad de lap en la que va el corredor.
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("BrakeZone"))
		{
			shouldApplyBrakesToAICar = 2;
		}
	}
	
	
	/// <summary>
	/// Runs every physics step while the flag is 1, setting braking torque and BrakePower to
	/// brakeZone.
	/// </summary>
	void applyBrakesToAICar()
	{
		processingBrakes = true;
		PowerCarAIController(brakePowerWhenCollisionIncoming);
		BrakePower = brakeZone;
		processingBrakes = false;
	}
	
	void stopApplyingBrakesToAICar()
	{
		// Restores full torque once, since clearing the flag stops further calls.
		PowerCarAIController(1f);
		BrakePower = 0;
		shouldApplyBrakesToAICar = 0;
	}
	
	
	/// <summary>
	/// Every torque change in this class passes through here, so the last call in a step wins.
	/// </summary>
	void PowerCarAIController(float power){
			AICarController.AIController_TorquePower = power;
	}
	
	/// <summary>
	/// Clamps steer to -1..1. A fastTurn forces torque to -0.4, overriding any torque set earlier
	/// in the step.
	/// </summary>
	void InputSteerCarAIController(float steer, bool fastTurn = false){
		
		if(steer > 1)
		{
			steer = 1;
		}
		else if(steer < -1)
		{
			steer = -1;
		}
		
		AICarController.AIController_InputSteer = steer;
		AICarController.AIController_TurnFast = fastTurn;
		
		if(fastTurn)
			AICarController.AIController_TorquePower = -0.4f;
	}


}
