/*
 * Runs the single-player race scene built in the constructor and checks the AI car: waiting for
 * the countdown, steering along its waypoints, avoiding obstacles, counting laps, the reset
 * button, recovery from being upside down, and terrain detection. It also checks the weather
 * effects and the tunnel's scenery. PlayerLoop.Run advances game time, Step advances a number of
 * frames, and collisions and triggers are sent as messages.
 */
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	readonly Scenes.Race r;

	public RaceTests()
	{
		r = Scenes.RaceScene();
	}

	/// <summary>
	/// startGame turns 1 between 2.5 and 3.1 of run time after the countdown starts, as the reset
	/// test also shows, so running 3.1 gets past it.
	/// </summary>
	void StartRace()
	{
		PlayerLoop.Run(3.1f);
		Assert.Equal(1, r.game.CountDownTimer.startGame);
	}

	[Fact]
	public void AICarWaitsForTheCountdownThenSteersToItsWaypointsInTurn()
	{
		PlayerLoop.Run(2.5f);
		Assert.Equal(0, r.game.CountDownTimer.startGame);
		// Before the start the AI car is kinematic and does not steer.
		Assert.True(r.ai.rigidbody.isKinematic);
		Assert.Equal(0f, r.aiCar.AIController_InputSteer);

		// Once the race has started the car is released, aims at waypoint 1 with full torque and
		// steers with a positive value of more than 0.2.
		StartRace();
		Assert.False(r.ai.rigidbody.isKinematic);
		Assert.Equal(1, r.ai.currentWaypoint);
		Assert.True(r.aiCar.AIController_InputSteer > 0.2f);
		Assert.Equal(1f, r.aiCar.AIController_TorquePower);
		Assert.False(r.aiCar.AIController_TurnFast);

		// Facing away from waypoint 1 with it on the left: the steer turns left.
		r.ai.transform.rotation = Quaternion.Euler(0, 90, 0);
		PlayerLoop.Step(1);
		Assert.True(r.aiCar.AIController_InputSteer < -0.5f);

		// Placed 10 units short of waypoint 1, the car counts it as reached and moves on to target
		// 2.
		r.ai.transform.position = r.waypoints[1].position - new Vector3(0, 0, 10);
		PlayerLoop.Step(1);
		Assert.Equal(2, r.ai.currentWaypoint);

		// Reaching the last waypoint, 11, wraps the target back to 0.
		r.ai.currentWaypoint = 11;
		r.ai.transform.position = r.waypoints[11].position;
		PlayerLoop.Step(1);
		Assert.Equal(0, r.ai.currentWaypoint);
	}

	[Fact]
	public void AICarDrivesTheLoopWithTheHostsPhysics()
	{
		StartRace();
		// Scenes.DriveAI moves the car after each frame, and 400 frames must take it at least as
		// far as waypoint 5.
		for (int i = 0; i < 400; i++)
		{
			PlayerLoop.Step(1);
			Scenes.DriveAI(r);
		}
		Assert.True(r.ai.currentWaypoint >= 5);
	}

	[Fact]
	public void ObstacleOnTheRightMakesItSteerLeftFast()
	{
		StartRace();
		// An obstacle ahead at x = 3, z = 8 gives a negative steer, TurnFast and torque −0.4;
		// moved to x = −3 it gives a positive steer.
		r.obstacle.transform.position = new Vector3(3, 0, 8);
		r.obstacle.SetActive(true);
		PlayerLoop.Step(1);
		Assert.True(r.aiCar.AIController_InputSteer < 0);
		Assert.True(r.aiCar.AIController_TurnFast);
		Assert.Equal(-0.4f, r.aiCar.AIController_TorquePower);

		r.obstacle.transform.position = new Vector3(-3, 0, 8);
		PlayerLoop.Step(1);
		Assert.True(r.aiCar.AIController_InputSteer > 0);

		// An obstacle on a layer the rays do not test is ignored.
		r.obstacle.layer = 0;
		PlayerLoop.Step(1);
		Assert.False(r.aiCar.AIController_TurnFast);
	}

	[Fact]
	public void StartPointAddsALap()
	{
		// Once the start-point trigger and then an obstacle trigger have been sent, LapCounter
		// reads 2.
		r.ai.gameObject.SendMessage("OnTriggerEnter", r.startPoint.GetComponent<Collider>());
		r.ai.gameObject.SendMessage("OnTriggerEnter", r.obstacle.GetComponent<Collider>());
		Assert.Equal(2, r.ai.LapCounter);
	}

	[Fact]
	public void ResetSendsTheAICarBackAndStopsTheRaceOnceUntilTheCountdownStartsItAgain()
	{
		Vector3 start = r.ai.transform.position;
		StartRace();
		r.ai.transform.position = r.waypoints[3].position;
		int starts = 0;
		GameController.StartRace counter = () => starts++;
		GameController.OnStartRace += counter;
		// The reset click stops the race (startGame goes back to 0), flags the AI car
		// alreadyReseted and puts it back where the scene placed it. The countdown then starts
		// again, OnStartRace fires once when it ends, resetStatus clears, and alreadyReseted
		// clears one frame later.
		r.resetButton.SendMessage("OnClick");
		PlayerLoop.Step(1);
		Assert.Equal(0, r.game.CountDownTimer.startGame);
		Assert.True(r.ai.alreadyReseted);
		Assert.Equal(start, r.ai.transform.position);
		PlayerLoop.Run(2.5f);
		Assert.Equal(0, r.game.CountDownTimer.startGame);
		PlayerLoop.Run(0.6f);
		GameController.OnStartRace -= counter;
		Assert.Equal(1, r.game.CountDownTimer.startGame);
		Assert.False(r.resetButton.GetComponent<ResetManager>().resetStatus);
		Assert.Equal(1, starts);
		PlayerLoop.Step(1);
		Assert.False(r.ai.alreadyReseted);
	}

	[Fact]
	public void UpsideDownCarIsPutBackAtItsClosestWaypoint()
	{
		StartRace();
		// The car is 3 units off waypoint 4, upside down and rising. One frame puts it 0.5 above
		// waypoint 4, upright and stopped, aiming at waypoint 5.
		r.ai.transform.position = r.waypoints[4].position + new Vector3(3, 0, 0);
		r.ai.transform.rotation = Quaternion.Euler(0, 0, 180);
		r.ai.rigidbody.velocity = new Vector3(0, 5, 0);
		PlayerLoop.Step(1);
		Assert.Equal(r.waypoints[4].position + Vector3.up * 0.5f, r.ai.transform.position);
		Assert.Equal(5, r.ai.currentWaypoint);
		Assert.True(r.ai.transform.up.y > 0.99f);
		Assert.Equal(Vector3.zero, r.ai.rigidbody.velocity);
	}

	[Fact]
	public void TerrainCountsAsOffRoadExceptOnTrackFour()
	{
		// A collider on the T4MObj layer sets carOnTheTerrain until the collision ends; with track
		// 4 active, the same contact leaves it false.
		GameObject terrain = new GameObject("Terrain");
		terrain.layer = LayerMask.NameToLayer("T4MObj");
		r.ai.gameObject.SendMessage("OnCollisionEnter", new Collision(terrain));
		Assert.True(r.ai.carOnTheTerrain);
		r.ai.gameObject.SendMessage("OnCollisionExit", new Collision(terrain));
		Assert.False(r.ai.carOnTheTerrain);
		Data<QueryTracks>().setActiveTrack(4);
		r.ai.gameObject.SendMessage("OnCollisionEnter", new Collision(terrain));
		Assert.False(r.ai.carOnTheTerrain);
	}

	[Fact]
	public void WeatherEffectsTurnOnAndOffAndResetTurnsAllOff()
	{
		// SnowStormEnable starts the ground storm only, and RainStorm shows the rain object. The
		// small snow plays only after SnowSmallEnable and keeps playing when the main snow is
		// turned off. ResetWeather turns off all four effects.
		WeatherController w = r.weather;
		w.SnowEnable(true);
		w.SnowStormEnable(true);
		w.RainStorm(true);
		Assert.Equal(new[] { true, false, true, true }, new[] { w.snowStarter.isPlaying, w.snowSmallStarter.isPlaying, w.snowStormGround.isPlaying, w.rain.activeSelf });
		w.SnowSmallEnable(true);
		w.SnowEnable(false);
		Assert.Equal(new[] { false, true }, new[] { w.snowStarter.isPlaying, w.snowSmallStarter.isPlaying });
		w.ResetWeather();
		Assert.Equal(new[] { false, false, false, false }, new[] { w.snowStarter.isPlaying, w.snowSmallStarter.isPlaying, w.snowStormGround.isPlaying, w.rain.activeSelf });
	}

	[Fact]
	public void TunnelTriggerHidesItsSceneryUntilLeft()
	{
		// After one frame, the AI car's collider entering the tunnel disables every scenery
		// renderer, and leaving enables them again.
		PlayerLoop.Step(1);
		r.tunnel.SendMessage("OnTriggerEnter", r.ai.GetComponent<Collider>());
		Assert.All(r.scenery, s => Assert.False(s.enabled));
		r.tunnel.SendMessage("OnTriggerExit", r.ai.GetComponent<Collider>());
		Assert.All(r.scenery, s => Assert.True(s.enabled));
	}
}
