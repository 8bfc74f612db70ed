/*
 * Drives the results scene through simulated frames and checks its staged score reveal, point and
 * coin payouts, level badge, ad requests, rating prompt and button timing. Each test builds the
 * scene with Scenes.StatsScene, advances PlayerLoop by seconds, then reads UILabel text, active
 * flags, PlayerData and PlayerPrefs. Player points, coins and config values carry over between
 * visits inside one test.
 */
using UnityEngine;
using Xunit;

public class StatsTests : GameTest
{
	/// <summary>
	/// Runs 7.5 seconds, well past the 4.75 seconds by which the first test sees points paid, so
	/// callers only inspect settled results.
	/// </summary>
	CodeStatsScene Visit(float time, float distance, int collisions, int laps, int track)
	{
		CodeStatsScene stats = Scenes.StatsScene(time, distance, collisions, laps, track);
		PlayerLoop.Run(7.5f);
		return stats;
	}

	static string Label(GameObject g) { return g.GetComponent<UILabel>().text; }

	[Fact]
	public void ScoreIsRevealedInStagesAndPaysPointsAndCoins()
	{
		PlayerData.Instance.points = 1000;
		PlayerData.Instance.coins = 7;
		CodeStatsScene stats = Scenes.StatsScene(83.7f, 412.6f, 20, 3, 3);
		PlayerLoop.Run(0.75f);
		Assert.True(stats.PlayTimeVar.activeSelf);
		Assert.False(stats.CollisionsVar.activeSelf);
		Assert.Equal("0", Label(stats.TotalScoreVar));
		Assert.True(stats.TotalScoreLbl.activeSelf && stats.TotalScoreVar.activeSelf);
		// After the first 0.75 seconds the total label moves one stage per second, reaching 88330
		// before the payout second.
		string[] expected = { "83000", "87130", "88330" };
		foreach (string stage in expected)
		{
			PlayerLoop.Run(1f);
			Assert.Equal(stage, Label(stats.TotalScoreVar));
			Assert.True(stats.TotalScoreLbl.activeSelf && stats.TotalScoreVar.activeSelf);
		}
		Assert.Equal("20 %", Label(stats.CollisionsVar));
		Assert.True(stats.LapsVar.activeSelf);
		PlayerLoop.Run(1f);
		Assert.Equal(1000 + 123662, PlayerData.Instance.points);
		// The coin label then reads 135: the starting 7 plus the 123 and 5 paid on this visit.
		Assert.Equal(7 + 123 + 5, PlayerData.Instance.coins);
		Assert.Equal((1000 + 123662).ToString("n0"), Label(stats.TotalScoreVar));
		Assert.Equal("135", stats.codeDataResults.TotalCoinsScore.text);
	}

	[Fact]
	public void DamageIsClampedAndLapsAndTrackWeightTheScore()
	{
		CodeStatsScene stats = Visit(10.2f, 0f, 250, 1, 4);
		Assert.Equal("100 %", Label(stats.CollisionsVar));
		Assert.Equal(Mathf.RoundToInt((10000 + 5000) * 1.8f), PlayerData.Instance.points);
		stats = Visit(10f, 0f, -7, 0, 7);
		Assert.Equal("0 %", Label(stats.CollisionsVar));
		// Points accumulate across visits: 27000 from the first visit plus 9900 from this one,
		// with negative collisions shown as 0 %.
		Assert.Equal(27000 + 9900, PlayerData.Instance.points);
	}

	[Fact]
	public void NewLevelShowsTheBadgeThenARewardedVideoOtherwiseAnInterstitial()
	{
		Visit(83.7f, 412.6f, 20, 3, 3);
		Assert.Contains("Congratulations! New badge achieved!!", NativeDialogs.Instance.OpenTitles());
		// No ad is requested while the badge dialog is open; pressing OK then asks for a rewarded
		// video.
		Assert.Null(InitHeyZap.LastRequest);
		Assert.True(NativeDialogs.Instance.Press("OK"));
		Assert.Equal(InitHeyZap.AdsType.RewardedVideo, InitHeyZap.LastRequest);
		Assert.Equal(3, PlayerPrefs.GetInt("PLAYERLEVEL"));
		int coins = PlayerData.Instance.coins;

		Visit(83.7f, 412.6f, 20, 3, 3);
		Assert.Equal(InitHeyZap.AdsType.Interstitial, InitHeyZap.LastRequest);
		Assert.False(NativeDialogs.Instance.Press("OK"));
		// A repeat visit with no new badge adds only the 123 coins, without the extra 5 seen in
		// the first test.
		Assert.Equal(coins + 123, PlayerData.Instance.coins);
		Visit(1f, 0f, 0, 1, 1);
		// A weaker run does not lower the stored level.
		Assert.Equal(3, PlayerPrefs.GetInt("PLAYERLEVEL"));
	}

	[Fact]
	public void VisitsAreCountedAndTheRatingPromptAsksUntilAnswered()
	{
		Visit(50f, 0f, 0, 1, 1);
		Assert.Equal("1", Data<QueryConfig>().getConfigValue("rateGameCounter"));
		Assert.True(NativeDialogs.Instance.Press("No, thanks"));
		Assert.Equal("2", Data<QueryConfig>().getConfigValue("rateAlreadyRequested"));
		Assert.Empty(PlayerLoop.OpenedUrls);

		// Clearing the stored answer makes the prompt appear again on the next visit.
		Data<QueryConfig>().updateConfigValue("rateAlreadyRequested", string.Empty);
		CodeStatsScene stats = Visit(50f, 0f, 0, 1, 1);
		Assert.True(NativeDialogs.Instance.Press("Yes"));
		Assert.Equal("1", Data<QueryConfig>().getConfigValue("rateAlreadyRequested"));
		Assert.Equal(new[] { stats.urlRate }, PlayerLoop.OpenedUrls);

		Visit(50f, 0f, 0, 1, 1);
		Assert.DoesNotContain("Rate our Game!", NativeDialogs.Instance.OpenTitles());
		// The visit counter keeps rising even after the prompt stops appearing.
		Assert.Equal("3", Data<QueryConfig>().getConfigValue("rateGameCounter"));
	}

	[Fact]
	public void RestartAndCarSelectionAppearThreeSecondsAfterTheReveal()
	{
		CodeStatsScene stats = Scenes.StatsScene(50f, 0f, 0, 1, 1);
		PlayerLoop.Run(7f);
		Assert.False(stats.RestartButton.activeSelf || stats.SelectCar.activeSelf);
		PlayerLoop.Run(0.6f);
		Assert.True(stats.RestartButton.activeSelf && stats.SelectCar.activeSelf);
	}
}
