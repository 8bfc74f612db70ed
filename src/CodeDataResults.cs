using UnityEngine;

/// <summary>
/// Results screen data: the coin and point totals, and the player's level, reached by the score
/// of a single race.
/// </summary>
public class CodeDataResults : MonoBehaviour {

	public UILabel TotalCoinsScore;
	public UILabel TotalPointsScore;

	// The player's level when this screen opened, before this race counts.
	public static int CurrentLevelBeforeSumStats;

	// A race score of levelScores[i] or more reaches level i + 1.
	private int[] levelScores = { 10000, 50000, 100000, 250000, 500000, 1000000 };

	void Start(){
		CurrentLevelBeforeSumStats = PlayerPrefs.GetInt("PLAYERLEVEL");
	}

	/// <summary>
	/// The level a race score reaches. The score is already weighted by its track.
	/// </summary>
	public int getInterval(int score, int trackId){
		int level = 0;
		while(level < levelScores.Length && score >= levelScores[level])
			level++;
		return level;
	}

	/// <summary>
	/// Stores the level this race reached when it is above the stored one.
	/// </summary>
	public void SetPlayerStatus(int score, int trackId){
		int level = getInterval(score, trackId);
		if(level > PlayerPrefs.GetInt("PLAYERLEVEL"))
			PlayerPrefs.SetInt("PLAYERLEVEL", level);
	}
}
