/*
 * Builds the parallel-race scene with car 4 selected and checks how ParallelRaceController sets up
 * the player and AI cars. It also covers starting the race from the mission popup, the HUD's speed
 * and gear text, gear shifts with their static events, the finish line's waypoint reset, and
 * loading the cars from the level bundle when development mode is off. Begin runs two frames
 * before it returns the controller, and it keeps the scene in the p field.
 */
using UnityEngine;
using Xunit;

public class ParallelTests : GameTest
{
	Scenes.Parallel p;

	ParallelRaceController Begin(bool fromBundle)
	{
		PlayerData.Instance.carSelected = 4;
		p = Scenes.ParallelScene(fromBundle);
		PlayerLoop.Step(2);
		return p.race;
	}

	[Fact]
	public void SceneStartsWithASwappedKinematicAICarAndTheSelectedPlayerCar()
	{
		// The AI car's AICarV2 is replaced by AICarV2Parallel, and the car stays kinematic at its
		// start point until the race begins.
		ParallelRaceController race = Begin(false);
		Assert.Null(race.AICar.GetComponent<AICarV2>());
		Assert.NotNull(race.AICar.GetComponent<AICarV2Parallel>());
		Assert.True(race.AICar.rigidbody.isKinematic);
		Assert.StartsWith("AICar", race.AICar.name);
		Assert.Equal(race.StartAIPosition.position, race.AICar.transform.position);

		RCCCarControllerV2 player = race.CarPlayer.GetComponent<RCCCarControllerV2>();
		QueryCars cars = Data<QueryCars>();
		// Car id 4 is named playerCar5, starts without control or automatic gears, and takes its
		// top speed and RPM limit from QueryCars.
		Assert.Equal("playerCar5", race.CarPlayer.name);
		Assert.False(player.canControl);
		Assert.False(player.automaticGear);
		Assert.Equal(cars.getValueCarInfo(4, QueryCars.infotype.gametopspeed), player.maxspeed);
		Assert.Equal(cars.getValueCarInfo(4, QueryCars.infotype.rpm), player.maxEngineRPM);
		// The brake is expected to be 187 × 1.33 ≈ 248.71, compared to three decimal places.
		Assert.Equal(187f * 1.33f, player.brake, 3);
		Assert.IsType<CarAdditionalControllerParallel>(race.CarPlayer.GetComponent<CarAdditionalController>());
		Assert.Equal(race.StartPlayerPosition.position, race.CarPlayer.transform.position);
		Assert.Same(race.CarPlayer.transform, Camera.main.GetComponent<CamSmoothFollow>().target);
		// After PlayerLoop.Run(5f) the follow camera sits within 0.1 of a point 6 units behind the
		// car and 2.5 above it.
		PlayerLoop.Run(5f);
		Transform car = race.CarPlayer.transform;
		Assert.True((Camera.main.transform.position - (car.position - car.forward * 6f + Vector3.up * 2.5f)).magnitude < 0.1f);
	}

	[Fact]
	public void MissionPopupStartStartsTheRaceAndTheHudFollowsBothCars()
	{
		ParallelRaceController race = Begin(false);
		RCCCarControllerV2 player = race.CarPlayer.GetComponent<RCCCarControllerV2>(), ai = race.AICar.GetComponent<RCCCarControllerV2>();
		// Until the popup is clicked, the HUD stays blank even with the player car moving at 50.
		player.speed = 50;
		PlayerLoop.Step(1);
		Assert.Equal(string.Empty, p.speedPlayer.text);

		// The popup click gives the player control, turns on ParallelRace, releases the AI car's
		// rigidbody and sets the AI's torque to full.
		p.popup.SendMessage("OnClick");
		Assert.True(player.canControl);
		Assert.True(player.ParallelRace);
		Assert.False(race.AICar.rigidbody.isKinematic);
		Assert.Equal(1f, ai.AIController_TorquePower);
		player.speed = 87.6f;
		player.currentGear = 3;
		ai.speed = 91.4f;
		ai.currentGear = 4;
		PlayerLoop.Step(1);
		// Speeds are shown rounded, 87.6 → 88 and 91.4 → 91, and gears as plain numbers.
		Assert.Equal(new[] { "88", "3", "91", "4" }, new[] { p.speedPlayer.text, p.gearPlayer.text, p.speedAI.text, p.gearAI.text });
	}

	[Fact]
	public void ShiftHintShowsAtTopRpmAndShiftsRaiseTheirEventsHideItAndShiftThePlayersGear()
	{
		ParallelRaceController race = Begin(false);
		p.popup.SendMessage("OnClick");
		RCCCarControllerV2 player = race.CarPlayer.GetComponent<RCCCarControllerV2>(), ai = race.AICar.GetComponent<RCCCarControllerV2>();
		player.currentGear = ai.currentGear = 2;
		// The shift hint appears only when engine RPM reaches maxEngineRPM; one below that leaves
		// it off.
		player.engineRPM = player.maxEngineRPM - 1;
		PlayerLoop.Step(1);
		Assert.False(p.shiftHint.enabled);
		player.engineRPM = player.maxEngineRPM;
		PlayerLoop.Step(1);
		Assert.True(p.shiftHint.enabled);

		int up = 0, down = 0;
		ParallelRaceController.ShiftGearUPRequested onUp = () => up++;
		ParallelRaceController.ShiftGearDownRequested onDown = () => down++;
		ParallelRaceController.OnShiftGearUPRequested += onUp;
		ParallelRaceController.OnShiftGearDownRequested += onDown;
		// ShiftGearUP hides the hint, raises OnShiftGearUPRequested and moves the player from gear
		// 2 to 3 while the AI stays in 2. ShiftGearDown also hides the hint, raises its own event
		// and takes the player back to 2.
		race.ShiftGearUP();
		Assert.False(p.shiftHint.enabled);
		PlayerLoop.Step(1);
		Assert.Equal(new[] { "3", "2" }, new[] { p.gearPlayer.text, p.gearAI.text });
		p.shiftHint.enabled = true;
		race.ShiftGearDown();
		// The events are static, so the handlers are removed here or they would stay attached for
		// later tests.
		ParallelRaceController.OnShiftGearUPRequested -= onUp;
		ParallelRaceController.OnShiftGearDownRequested -= onDown;
		Assert.False(p.shiftHint.enabled);
		Assert.Equal(new[] { 1, 1 }, new[] { up, down });
		Assert.Equal(2, player.currentGear);

		// In the top gear, gearSpeed.Length - 1, another shift up leaves the gear where it is.
		player.currentGear = player.gearSpeed.Length - 1;
		race.ShiftGearUP();
		Assert.Equal(player.gearSpeed.Length - 1, player.currentGear);
	}

	[Fact]
	public void FinishLineResetsThePlayersWaypointCountersOnlyForThePlayer()
	{
		ParallelRaceController race = Begin(false);
		CarAdditionalController counters = race.CarPlayer.GetComponent<CarAdditionalController>();
		counters.oldCurrentWaypoint = 6;
		counters.currentWaypoint = 7;
		// The AI car crossing the line leaves the player's counters at 6 and 7; the player
		// crossing sets them to 0 and 1.
		p.finishLine.SendMessage("OnTriggerEnter", race.AICar.GetComponent<Collider>());
		Assert.Equal(7, counters.currentWaypoint);
		p.finishLine.SendMessage("OnTriggerEnter", race.CarPlayer.GetComponent<Collider>());
		Assert.Equal(new[] { 0, 1 }, new[] { counters.oldCurrentWaypoint, counters.currentWaypoint });
	}

	[Fact]
	public void OutsideDevelopmentModeTheCarsComeFromTheLevelsBundle()
	{
		// With fromBundle set, development mode is off and InitRealLevelController keeps the
		// loaded bundle; the cars still get the same names and AI component.
		ParallelRaceController race = Begin(true);
		Assert.False(race.DevelopmentMode);
		Assert.NotNull(InitRealLevelController.Instance.bundle);
		Assert.Equal("playerCar5", race.CarPlayer.name);
		Assert.NotNull(race.AICar.GetComponent<AICarV2Parallel>());

		GameObject player = race.CarPlayer, ai = race.AICar;
		// A second InitRealLevelController does not replace the cars. The same objects stay
		// assigned, and only one object carries the BodyMeshRender tag.
		new GameObject("InitRealLevelAgain").AddComponent<InitRealLevelController>();
		PlayerLoop.Step(1);
		Assert.Same(player, race.CarPlayer);
		Assert.Same(ai, race.AICar);
		Assert.Single(GameObject.FindGameObjectsWithTag("BodyMeshRender"));
	}
}
