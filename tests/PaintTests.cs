/*
 * Checks how the tuning, race and parallel-race scenes paint the selected car and store its body
 * and wheel colour ids in PlayerData. Colours are read from the body and wheel renderers'
 * materials and compared by index with ColorManager's palette. Each ChangeColor call moves one
 * step through the palette, wraps to 0 after the last entry, and stores the new id under the
 * selected car.
 */
using System;
using UnityEngine;
using Xunit;

public class PaintTests : GameTest
{
	static Color Body(GameObject body) { return body.renderer.material.GetColor("_Color"); }
	/// <summary>
	/// The fourth wheel is read as the sample for all the wheels.
	/// </summary>
	static Color Wheel(GameObject[] wheels) { return wheels[3].renderer.material.GetColor("_Color"); }
	static Color Main(int id) { return ColorManager.Instance.MainColor[id]; }

	[Fact]
	public void CarSceneStepsColoursStoresThemAndAppliesThemAgainOnLoad()
	{
		// Car 2 has body colour 3 and no tire colour stored, so after the first frame the body
		// shows palette entry 3 and the wheels show entry 0.
		PlayerData.Instance.carSelected = 2;
		PlayerData.Instance.setCarColorId(2, 3);
		CarSceneController scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		Assert.Equal(Main(3), Body(scene.BodyCarTunning));
		Assert.Equal(Main(0), Wheel(scene.WheelsTunning));

		// Two body steps go 3 → 4 → 5 and one wheel step goes 0 → 1. The body also takes
		// ReflectionColor[5], and the wheels take the fixed WheelSpecularColor as their specular
		// colour.
		BodyCarColorController.Instance.ChangeColor();
		BodyCarColorController.Instance.ChangeColor();
		WheelsColorController.Instance.ChangeColor();
		Assert.Equal(Main(5), Body(scene.BodyCarTunning));
		Assert.Equal(ColorManager.Instance.ReflectionColor[5], scene.BodyCarTunning.renderer.material.GetColor("_ReflectColor"));
		Assert.Equal(ColorManager.Instance.WheelSpecularColor, scene.WheelsTunning[0].renderer.material.GetColor("_SpecColor"));
		Assert.Equal(Main(1), Wheel(scene.WheelsTunning));
		Assert.Equal(new[] { 5, 1 }, new[] { PlayerData.Instance.getCarColorId(2), PlayerData.Instance.getCarTireColorId(2) });

		// A new car scene reads the stored ids 5 and 1 back and paints them again.
		scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		Assert.Equal(Main(5), Body(scene.BodyCarTunning));
		Assert.Equal(Main(1), Wheel(scene.WheelsTunning));
	}

	[Fact]
	public void ChangeColorWrapsToTheFirstAfterTheLast()
	{
		// Both ids start at the last index, MAX_BODY_COLORS - 1, so a single step wraps each of
		// them to 0.
		PlayerData.Instance.setCarColorId(0, ColorManager.MAX_BODY_COLORS - 1);
		PlayerData.Instance.setCarTireColorId(0, ColorManager.MAX_BODY_COLORS - 1);
		CarSceneController scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		BodyCarColorController.Instance.ChangeColor();
		WheelsColorController.Instance.ChangeColor();
		Assert.Equal(Main(0), Body(scene.BodyCarTunning));
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerData.Instance.getCarColorId(0), PlayerData.Instance.getCarTireColorId(0) });
	}

	[Fact]
	public void BodyWithoutARendererIsLoggedAndKeepsItsStoredColour()
	{
		// With the body renderer destroyed, ChangeColor writes a line to the console and the
		// stored id stays at 3. Console output goes to a StringWriter only for that call, and
		// finally puts the real writer back even if the call throws.
		PlayerData.Instance.setCarColorId(0, 3);
		CarSceneController scene = Scenes.CarScene();
		PlayerLoop.Step(1);
		UnityEngine.Object.Destroy(scene.BodyCarTunning.renderer);
		PlayerLoop.Step(1);
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		try { BodyCarColorController.Instance.ChangeColor(); }
		finally { Console.SetOut(console); }
		Assert.Contains("El renderer es null", log.ToString());
		Assert.Equal(3, PlayerData.Instance.getCarColorId(0));
	}

	/// <summary>Both race scenes paint the selected car and store the colours under it.</summary>
	static void CyclesAndStores(Action changeBody, Action changeWheels, Func<GameObject> body, Func<GameObject[]> wheels)
	{
		// The scene is expected to start at body entry 2. After one step each, the body shows 3
		// and the wheels go from the stored 4 to 5. Both ids are stored under car 6, and car 0's
		// body id stays 0.
		Assert.Equal(Main(2), Body(body()));
		changeBody();
		changeWheels();
		Assert.Equal(Main(3), Body(body()));
		Assert.Equal(Main(5), Wheel(wheels()));
		Assert.Equal(new[] { 3, 5 }, new[] { PlayerData.Instance.getCarColorId(6), PlayerData.Instance.getCarTireColorId(6) });
		Assert.Equal(0, PlayerData.Instance.getCarColorId(0));
	}

	[Fact]
	public void RaceAndParallelRacePaintTheSelectedCar()
	{
		// Selecting car 6 gives the player object the name playerCar7, one above the id.
		PlayerData.Instance.carSelected = 6;
		PlayerData.Instance.setCarColorId(6, 2);
		PlayerData.Instance.setCarTireColorId(6, 4);
		Scenes.RaceScene();
		PlayerLoop.Step(1);
		CyclesAndStores(BodyCarColorControllerInRace.Instance.ChangeColor, WheelsColorControllerInRace.Instance.ChangeColor,
			() => GameController.Instance.BodyCarTunning, () => GameController.Instance.WheelsTunning);

		// The ids are set back to 2 and 4 so that the parallel scene starts from the state
		// CyclesAndStores expects.
		PlayerData.Instance.setCarColorId(6, 2);
		PlayerData.Instance.setCarTireColorId(6, 4);
		Scenes.Parallel p = Scenes.ParallelScene(false);
		PlayerLoop.Step(1);
		Assert.Equal("playerCar7", p.race.CarPlayer.name);
		CyclesAndStores(BodyCarColorControllerInParallel.Instance.ChangeColor, WheelsColorControllerInParallel.Instance.ChangeColor,
			() => p.race.BodyCarTunning, () => p.race.WheelsTunning);
	}
}
