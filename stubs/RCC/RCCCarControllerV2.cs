// Stand-in for the vehicle physics asset's car controller: it keeps the values the scripts set and read,
// raises its three events from its own state, and shifts the player's manual gearbox on the parallel
// race's shift requests. The host plays physics: it sets speed, rpm, gear and pose.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public enum WheelType { FWD, RWD, AWD }

	public delegate void onSuggestShiftGear();
	public static event onSuggestShiftGear OnSuggestShiftGear;
	public delegate void onCarGearChange();
	public static event onCarGearChange OnCarGearChange;
	public delegate void onCarResetToRoad(GameObject car);
	public static event onCarResetToRoad OnCarResetToRoad;

	public float speed;
	public int currentGear;
	public float engineRPM;
	public float[] gearSpeed = new float[0];
	public float minEngineRPM;
	public float maxEngineRPM;
	public float engineTorque;
	public float gearShiftRate;
	public float maxspeed;
	public float brake;
	public WheelType _wheelTypeChoise;

	public bool canControl = true;
	public bool automaticGear = true;
	public bool useAccelerometerForSteer;
	public bool mobileController;
	public bool steeringWheelControl;
	public RCCNGUIController brakePedal;
	public bool ParallelRace;

	public bool AIController;
	public float AIController_TorquePower;
	public float AIController_InputSteer;
	public bool AIController_TurnFast;

	int lastGear;
	bool shiftSuggested;

	void OnEnable()
	{
		ParallelRaceController.OnShiftGearUPRequested += ShiftGearUp;
		ParallelRaceController.OnShiftGearDownRequested += ShiftGearDown;
	}

	void OnDisable()
	{
		ParallelRaceController.OnShiftGearUPRequested -= ShiftGearUp;
		ParallelRaceController.OnShiftGearDownRequested -= ShiftGearDown;
	}

	void ShiftGearUp() { ShiftGear(1); }

	void ShiftGearDown() { ShiftGear(-1); }

	// The player's manual gearbox in a parallel race answers the HUD's shift requests; Update then
	// raises OnCarGearChange from the new gear.
	void ShiftGear(int by)
	{
		if (!ParallelRace || automaticGear || AIController) return;
		currentGear = System.Math.Max(0, System.Math.Min(gearSpeed.Length - 1, currentGear + by));
	}

	void Update()
	{
		// A manual gearbox suggests a shift once each time the engine reaches its top rpm.
		bool atTop = !automaticGear && engineRPM >= maxEngineRPM;
		if (atTop && !shiftSuggested && OnSuggestShiftGear != null)
			OnSuggestShiftGear();
		shiftSuggested = atTop;

		if (currentGear != lastGear)
		{
			lastGear = currentGear;
			if (OnCarGearChange != null) OnCarGearChange();
		}

		if (transform.up.y < 0f && OnCarResetToRoad != null)
			OnCarResetToRoad(gameObject);
	}
}

/// <summary>An on-screen pedal or button: how far it is pressed.</summary>
public class RCCNGUIController : MonoBehaviour
{
	public float input;
}
