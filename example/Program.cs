// The host: `dotnet run --project example -- SCENE` builds that scene, runs its frames, clicks what a
// player would click and prints what the scene shows. Scenes: menu, carscene, race, parallel, stats.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Returns 0 once the scene named by the first argument has run. It returns 2 and prints the
	/// usage when that argument is missing or names no known scene.
	/// </summary>
	public static int Main(string[] args)
	{
		switch (args.Length > 0 ? args[0] : string.Empty)
		{
			case "menu": Menu(); break;
			case "carscene": CarScene(); break;
			case "race": Race(); break;
			case "parallel": Parallel(); break;
			case "stats":
				// arg(i) parses args[i] in the invariant culture, so a decimal point always works.
				// When fewer arguments were given it takes entry i of the default table instead;
				// entry 0 is a placeholder, since only indices 1 to 5 are asked for. Example:
				// "stats 90" gives time 90, distance 412.6, collisions 20, laps 3 and track 3.
				Func<int, float> arg = i => float.Parse(args.Length > i ? args[i] : new[] { "", "83.7", "412.6", "20", "3", "3" }[i], CultureInfo.InvariantCulture);
				// The casts to int truncate, so a collisions argument of 2.9 becomes 2.
				Stats(arg(1), arg(2), (int)arg(3), (int)arg(4), (int)arg(5));
				break;
			default:
				Console.WriteLine("usage: SCENE (menu | carscene | race | parallel | stats [time distance collisions laps track])");
				return 2;
		}
		return 0;
	}

	static void Show(string what) { Console.WriteLine(">> " + what); }

	static void Menu()
	{
		// The server is disposed when the using block ends, after the last click has been counted.
		using (PromoServer server = new PromoServer())
		{
			// The popup is queued before the scene exists; the queue is static in
			// MessagePopupController, so it waits for the menu's controller.
			MessagePopupController.queuePopup("Welcome back", "Your daily bonus is waiting.");
			Scenes.Menu m = Scenes.MenuScene(server);
			PlayerLoop.Step(1);
			Show("popup shown: " + m.popup.activeSelf + " \"" + m.popupMessage.text + "\"");
			m.moreGames.SendMessage("OnClick");
			// Frames are run until the promo's UITexture has a texture, so the next line reports
			// whether the image arrived within RunUntil's bound of 5.
			PlayerLoop.RunUntil(() => m.promo.GetComponent<UITexture>().mainTexture != null, 5);
			Show("promo image set: " + (m.promo.GetComponent<UITexture>().mainTexture != null));
			m.promo.SendMessage("OnClick");
			// The click is counted on the server side, so frames run until server.Clicks moves.
			PlayerLoop.RunUntil(() => server.Clicks > 0, 5);
			Show("promo clicks counted by the server: " + server.Clicks);
		}
	}

	static void CarScene()
	{
		CarSceneController scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		// SelectedCarIdx reads carSelected from PlayerPrefs, and Paint reads the body colour and
		// the first wheel's colour.
		Show("selected car " + scene.SelectedCarIdx + ": " + Scenes.Paint(scene.BodyCarTunning, scene.WheelsTunning));
		BodyCarColorController.Instance.ChangeColor();
		BodyCarColorController.Instance.ChangeColor();
		WheelsColorController.Instance.ChangeColor();
		Show("after body x2, wheels x1: " + Scenes.Paint(scene.BodyCarTunning, scene.WheelsTunning));
		// A fresh scene repaints the car in CarSceneController.Start from GetCarColorStored. The
		// printed colours therefore show whether the earlier ChangeColor calls were stored.
		scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		Show("scene loaded again: " + Scenes.Paint(scene.BodyCarTunning, scene.WheelsTunning));
	}

	static void Race()
	{
		Scenes.Race r = Scenes.RaceScene();
		// RaceScene leaves the AI rigidbody kinematic and the countdown at startGame 0, and the
		// first frame shows that state.
		PlayerLoop.Step(1);
		Show("countdown running, startGame " + r.game.CountDownTimer.startGame + ", AI kinematic " + r.ai.rigidbody.isKinematic);
		// DriveAI runs after each frame's step and does nothing while the car is kinematic. The
		// car only starts moving once the race has started.
		for (int frame = 0; frame < 600; frame++)
		{
			PlayerLoop.Step(1);
			Scenes.DriveAI(r);
			// Every 50th frame is printed, which gives 12 lines for frames 0, 50, … 550.
			if (frame % 50 == 0)
				Show(string.Format(CultureInfo.InvariantCulture, "t={0:F2} startGame {1} steer {2:F2} torque {3:F2} waypoint {4} at {5}",
					Time.time, r.game.CountDownTimer.startGame, r.aiCar.AIController_InputSteer, r.aiCar.AIController_TorquePower, r.ai.currentWaypoint, r.ai.transform.position));
		}
		// TransformDirection turns the car's local x into world space, so the obstacle sits 8
		// units ahead of the car and 2.5 units to its right.
		r.obstacle.transform.position = r.ai.transform.position + r.ai.transform.forward * 8 + r.ai.transform.TransformDirection(new Vector3(2.5f, 0, 0));
		// The obstacle's layer is the only bit in the AI's raycastLayers mask, so only this object
		// is seen by its raycasts.
		r.obstacle.SetActive(true);
		PlayerLoop.Step(1);
		Show(string.Format(CultureInfo.InvariantCulture, "obstacle ahead on the right: steer {0:F2} fast turn {1} torque {2:F2}", r.aiCar.AIController_InputSteer, r.aiCar.AIController_TurnFast, r.aiCar.AIController_TorquePower));
		// Deactivated again so later frames do not keep steering around it.
		r.obstacle.SetActive(false);
		// SendMessage calls the AI's OnTriggerEnter directly with the start point's collider; no
		// physics contact is needed.
		r.ai.gameObject.SendMessage("OnTriggerEnter", r.startPoint.GetComponent<Collider>());
		Show("start point crossed: lap " + r.ai.LapCounter);
		r.ai.transform.rotation = Quaternion.Euler(0, 0, 180);
		PlayerLoop.Step(1);
		Show("upside down, put back at " + r.ai.transform.position + " facing waypoint " + r.ai.currentWaypoint + ", up " + r.ai.transform.up);
		r.resetButton.SendMessage("OnClick");
		PlayerLoop.Step(1);
		Show("reset pressed: startGame " + r.game.CountDownTimer.startGame + ", resetStatus " + r.resetButton.GetComponent<ResetManager>().resetStatus + ", AI car at " + r.ai.transform.position);
		// Slightly more than CountDownTimer's 3 second default, so the countdown reaches zero and
		// CountDownEnded clears resetStatus.
		PlayerLoop.Run(3.1f);
		Show("countdown again: startGame " + r.game.CountDownTimer.startGame + ", resetStatus " + r.resetButton.GetComponent<ResetManager>().resetStatus);
		Show("weather before: " + Weather(r.weather));
		r.weather.SnowEnable(true);
		r.weather.SnowSmallEnable(true);
		r.weather.SnowStormEnable(true);
		r.weather.RainStorm(true);
		Show("weather on: " + Weather(r.weather));
		r.weather.ResetWeather();
		Show("weather reset: " + Weather(r.weather));
		// TunnelTrigger carries a DisableObjects whose theObject is the scenery parent. scenery[0]
		// and scenery[1] are its walls and lamps renderers.
		r.tunnel.SendMessage("OnTriggerEnter", r.ai.GetComponent<Collider>());
		Show("in the tunnel, scenery shown: " + r.scenery[0].enabled + "/" + r.scenery[1].enabled);
		r.tunnel.SendMessage("OnTriggerExit", r.ai.GetComponent<Collider>());
		Show("out of the tunnel, scenery shown: " + r.scenery[0].enabled + "/" + r.scenery[1].enabled);
	}

	static string Weather(WeatherController w)
	{
		// Reports isPlaying for the three particle systems and activeSelf for the rain object.
		return "snow " + w.snowStarter.isPlaying + ", small snow " + w.snowSmallStarter.isPlaying + ", storm " + w.snowStormGround.isPlaying + ", rain " + w.rain.activeSelf;
	}

	static void Parallel()
	{
		// false sets DevelopmentMode, so the cars come from Resources. Two frames are run before
		// the cars are inspected.
		Scenes.Parallel p = Scenes.ParallelScene(false);
		PlayerLoop.Step(2);
		ParallelRaceController race = p.race;
		RCCCarControllerV2 player = race.CarPlayer.GetComponent<RCCCarControllerV2>(), ai = race.AICar.GetComponent<RCCCarControllerV2>();
		Show("AI car " + race.AICar.name + " at " + race.AICar.transform.position + ", kinematic " + race.AICar.rigidbody.isKinematic + ", AICarV2 " + (race.AICar.GetComponent<AICarV2>() != null) + ", AICarV2Parallel " + (race.AICar.GetComponent<AICarV2Parallel>() != null));
		Show("player car " + race.CarPlayer.name + " at " + race.CarPlayer.transform.position + ", canControl " + player.canControl + ", max speed " + player.maxspeed + ", brake " + player.brake + ", camera follows " + Camera.main.GetComponent<CamSmoothFollow>().target.name);
		// The click raises MissionInfoPopupController.OnStartRaceClicked.
		p.popup.SendMessage("OnClick");
		Show("mission popup start: canControl " + player.canControl + ", AI kinematic " + race.AICar.rigidbody.isKinematic);
		// Speeds and gears are written straight into the controllers, for example player 91.2 and
		// AI 85.8 in gear 3 on the last pass. After each step the HUD labels show what they read.
		for (int i = 1; i <= 3; i++)
		{
			player.speed = 30.4f * i;
			player.currentGear = i;
			ai.speed = 28.6f * i;
			ai.currentGear = i;
			PlayerLoop.Step(1);
			Show("HUD: player " + p.speedPlayer.text + " km/h gear " + p.gearPlayer.text + ", AI " + p.speedAI.text + " km/h gear " + p.gearAI.text);
		}
		// Putting the engine at maxEngineRPM is meant to bring up the shift hint on the next
		// frame.
		player.engineRPM = player.maxEngineRPM;
		PlayerLoop.Step(1);
		Show("engine at top rpm: shift hint " + p.shiftHint.enabled + ", player gear " + player.currentGear + ", HUD gear " + p.gearPlayer.text);
		race.ShiftGearUP();
		Show("shift up: shift hint " + p.shiftHint.enabled);
		// The HUD gear label is read one frame after the shift, once the race controller has run
		// again.
		PlayerLoop.Step(1);
		Show("one frame later: player gear " + player.currentGear + ", HUD gear " + p.gearPlayer.text);
		race.ShiftGearDown();
		PlayerLoop.Step(1);
		Show("shift down: player gear " + player.currentGear + ", HUD gear " + p.gearPlayer.text);
		// The waypoint is set before the finish line is crossed, so the counters printed
		// afterwards show how checkpoint changed them.
		race.CarPlayer.GetComponent<CarAdditionalController>().currentWaypoint = 7;
		p.finishLine.SendMessage("OnTriggerEnter", race.CarPlayer.GetComponent<Collider>());
		CarAdditionalController counters = race.CarPlayer.GetComponent<CarAdditionalController>();
		Show("finish line crossed: waypoints " + counters.oldCurrentWaypoint + " -> " + counters.currentWaypoint);
	}

	static void Stats(float time, float distance, int collisions, int laps, int track)
	{
		CodeStatsScene stats = Scenes.StatsScene(time, distance, collisions, laps, track);
		Show("player before: " + PlayerData.Instance.points + " points, " + PlayerData.Instance.coins + " coins");
		// last starts as null, so the first frame is always printed.
		string last = null;
		for (int frame = 0; frame < 500; frame++)
		{
			PlayerLoop.Step(1);
			string now = "score " + stats.TotalScoreVar.GetComponent<UILabel>().text + ", damage " + stats.CollisionsVar.GetComponent<UILabel>().text
				+ ", shown: total " + stats.TotalScoreVar.activeSelf + " time " + stats.PlayTimeVar.activeSelf + " distance " + stats.DistanceVar.activeSelf + " collisions " + stats.CollisionsVar.activeSelf + " laps " + stats.LapsVar.activeSelf
				+ ", buttons " + stats.RestartButton.activeSelf + "/" + stats.SelectCar.activeSelf;
			// A line is printed only when the shown state changes, so the 500 frames of the
			// results reveal come out as a few lines.
			if (now != last) Show(string.Format(CultureInfo.InvariantCulture, "t={0:F2} {1}", Time.time, now));
			last = now;
		}
		Show("player after: " + PlayerData.Instance.points + " points, " + PlayerData.Instance.coins + " coins, coins label " + stats.codeDataResults.TotalCoinsScore.text);
		Show("dialogs open: " + string.Join(" | ", NativeDialogs.Instance.OpenTitles()));
		// Each line is printed only when Press reports that a dialog with that button was there to
		// press.
		if (NativeDialogs.Instance.Press("OK")) Show("badge dialog OK pressed");
		if (NativeDialogs.Instance.Press("Yes")) Show("rating: Yes pressed");
		// The visit count is read back from the config table through the QueryConfig on
		// /GameDataManager.
		Show("last ad requested: " + InitHeyZap.LastRequest + ", visits counted: " + GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("rateGameCounter"));
	}
}
