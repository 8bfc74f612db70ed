/*
 * Checks the game-data components in a scene built on the per-test database that GameTest sets up.
 * The constructor loads the "data" level and builds the game-data scene, and Data<T> then finds
 * each query component on /GameDataManager. Rows a test depends on are written directly with
 * SimpleSQLManager.Execute, and the query classes are then checked as they read, filter, update
 * and purchase. The last test loads another level to check that PlayerData keeps its values.
 */
using SimpleSQL;
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
	/// <summary>
	/// C# runs the GameTest constructor first, so Scenes.DatabaseFile already names a new temp file
	/// when this scene is built.
	/// </summary>
	public GameDataTests()
	{
		PlayerLoop.LoadLevel("data");
		Scenes.GameData();
	}

	[Fact]
	public void ConfigSeedsOnlyMissingKeysAndUpdatesInPlace()
	{
		QueryConfig config = Data<QueryConfig>();
		Assert.Equal("0", config.getConfigValue("extraRepair"));
		// insertConfigValue leaves a key that already exists alone, so extraRepair stays "0" after
		// "5" is inserted, while updateConfigValue overwrites it.
		config.insertConfigValue("extraRepair", "5");
		Assert.Equal("0", config.getConfigValue("extraRepair"));
		config.updateConfigValue("extraRepair", "2");
		config.updateConfigValue("practiseMode", "1");
		Assert.Equal("2", config.getConfigValue("extraRepair"));
		Assert.Equal("1", config.getConfigValue("practiseMode"));
		// A key with no row reads back as an empty string, not null.
		Assert.Equal(string.Empty, config.getConfigValue("noSuchKey"));
		// Exactly one extraRepair row after an insert and an update shows that neither of them
		// added a duplicate.
		Assert.Single(Data<SimpleSQLManager>().Query<Config>("SELECT * FROM config WHERE key = ?", "extraRepair"));
	}

	[Fact]
	public void AchievementsRecordProgressAndListOnlyUnachieved()
	{
		QueryAchievements achievements = Data<QueryAchievements>();
		// The ID is built from the type, track 2 and car 3, placed after a fixed prefix.
		string drift = achievements.buildAchievementIDString(2, 3, "drift");
		Assert.Equal("grp.com.quadabex.fddrifttrack2car3", drift);
		SimpleSQLManager db = Data<SimpleSQLManager>();
		db.Execute("INSERT INTO achievements (trackid, carid, type, value, achievementid) VALUES (?, ?, ?, ?, ?)", 2, 3, "drift", 1, drift);
		db.Execute("INSERT INTO achievements (trackid, carid, type, value, achievementid) VALUES (?, ?, ?, ?, ?)", 1, 0, "consecutivelaps", 3, "laps3");
		db.Execute("INSERT INTO achievements (trackid, carid, type, value, achievementid) VALUES (?, ?, ?, ?, ?)", 1, 0, "consecutivelaps", 5, "laps5");

		// Progress 40 is stored without marking the row achieved, so it is still listed; 100 marks
		// it achieved and removes it from getAchievementsList.
		achievements.setAchievementAchieved(drift, 40);
		Assert.Equal(40, achievements.getAchievementData(drift).progressValue);
		Assert.False(achievements.getAchievementData(drift).achieved);
		Assert.Single(achievements.getAchievementsList("drift"));
		achievements.setAchievementAchieved(drift, 100);
		Assert.True(achievements.getAchievementData(drift).achieved);
		Assert.Empty(achievements.getAchievementsList("drift"));

		// The consecutive-laps lookup finds the unachieved row for track 1 with value 3, and
		// returns null once that row is achieved.
		Assert.Equal("laps3", achievements.getAchievementDataConsecutiveLaps(1, 3).achievementid);
		achievements.setAchievementAchieved("laps3", 100);
		Assert.Null(achievements.getAchievementDataConsecutiveLaps(1, 3));
		Assert.Equal("laps5", Assert.Single(achievements.getAchievementsList("consecutivelaps")).achievementid);
	}

	[Fact]
	public void CarColorsAndExtraTimesAreReadPerCarWithIdsClampedToThree()
	{
		SimpleSQLManager db = Data<SimpleSQLManager>();
		db.Execute("INSERT INTO carcolors (numcolor, color, carid) VALUES (?, ?, ?)", 1, "red", 2);
		db.Execute("INSERT INTO carcolors (numcolor, color, carid) VALUES (?, ?, ?)", 2, "blue", 2);
		db.Execute("INSERT INTO carcolors (numcolor, color, carid) VALUES (?, ?, ?)", 1, "black", 3);
		// Only car 2's rows come back, red then blue, and car 3's black is left out.
		Assert.Equal(new[] { "red", "blue" }, Data<QueryCarcolors>().getColorsOfCar(2).ConvertAll(c => c.color));

		db.Execute("INSERT INTO extra_times (idcar, idtrack, checkpoint, time) VALUES (?, ?, ?, ?)", 1, 1, 1, 4.5f);
		db.Execute("INSERT INTO extra_times (idcar, idtrack, checkpoint, time) VALUES (?, ?, ?, ?)", 3, 3, 2, 7.25f);
		QueryExtraTimes times = Data<QueryExtraTimes>();
		// (0, 0) returns the time stored under car 1 and track 1, and (9, 4) returns the one
		// stored under car 3 and track 3; (2, 2) at checkpoint 1 returns 0.
		Assert.Equal(4.5f, times.getExtratime(0, 0, 1));
		Assert.Equal(7.25f, times.getExtratime(9, 4, 2));
		Assert.Equal(0f, times.getExtratime(2, 2, 1));
	}

	[Fact]
	public void CarsGiveTheirSpecsAndAreBoughtOneByOneOrAll()
	{
		QueryCars cars = Data<QueryCars>();
		// Car ids run one below the object names: id 1 is playerCar2, with top speed 418, and
		// playerCar3 has idcar 2.
		Assert.Equal(418, cars.getValueCarInfo(1, QueryCars.infotype.speed));
		Assert.Equal(175, cars.getMinValue(QueryCars.infotype.speed));
		Assert.Equal(618, cars.getMaxValue(QueryCars.infotype.speed));
		CarsTags third = cars.getSpecCar("playerCar3");
		Assert.Equal(new object[] { 2, 295, "pro", "V8 F540", 2500 }, new object[] { third.idcar, third.topspeed, third.tiretype, third.model, third.moneyToUnlock });
		Assert.Equal(16, cars.getAllSpecCar().Count);
		Assert.Equal(418, cars.getTopSpeed("playerCar2"));
		Assert.Equal(6000, cars.getMoneyToUnlockCar("playerCar5"));

		// setActiveCar also writes PlayerData.carSelected.
		cars.setActiveCar(4);
		Assert.Equal(4, cars.getActiveCar());
		Assert.Equal(4, PlayerData.Instance.carSelected);

		// One car starts out bought. isPurchasedCar takes either an id or a name and returns 1 or
		// 0, and purchaseAllCars brings the count to 16.
		Assert.Equal(1, cars.numberOfCarsPurchased());
		Assert.Equal(0, cars.isPurchasedCar(2));
		cars.purchaseCar("playerCar3");
		Assert.Equal(1, cars.isPurchasedCar(2));
		Assert.Equal(0, cars.isPurchasedCar("playerCar4"));
		Assert.Equal(2, cars.numberOfCarsPurchased());
		cars.purchaseAllCars();
		Assert.Equal(16, cars.numberOfCarsPurchased());
	}

	[Fact]
	public void PlayerDataOutlivesTheScene()
	{
		// These values are read back after another level has loaded and the game-data scene has
		// been rebuilt.
		PlayerData.Instance.points = 1200;
		PlayerData.Instance.coins = 12;
		PlayerData.Instance.setCarColorId(3, 5);
		PlayerData.Instance.setCarTireColorId(3, 2);
		PlayerLoop.LoadLevel("next");
		Scenes.GameData();
		Assert.Equal(new[] { 1200, 12, 5, 2 }, new[] { PlayerData.Instance.points, PlayerData.Instance.coins, PlayerData.Instance.getCarColorId(3), PlayerData.Instance.getCarTireColorId(3) });
	}
}
