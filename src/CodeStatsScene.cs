/*
 * Runs the results screen after a race and turns the first stored race result into points and
 * coins. Start reads the active track, the config values and the stored results from the
 * GameDataManager object, counts one more played game and may show a rate prompt. It then starts
 * showStats, which reveals the stat labels one at a time and grows the score step by step. The
 * score is added to PlayerData and compared with the player's level to pick either a badge dialog
 * or an interstitial ad, and the buttons appear afterwards. showStats reads trackId and
 * dataResults, so it depends on Start having set them first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using RacingGameKit;
using System;

/// <summary>
/// Start and hideStatsLabels use every GameObject field without null checks, so each one must be
/// assigned in the Inspector.
/// </summary>
public class CodeStatsScene : MonoBehaviour
{
	public GameObject CollisionsLbl;
	public GameObject CollisionsVar;
	
	public GameObject PlayTimeLbl;
	public GameObject PlayTimeVar;
	
	public GameObject DistanceLbl;
	public GameObject DistanceVar;
	
	public GameObject LapsLbl;
	public GameObject LapsVar;
	
	public GameObject LessSeconds;
	
	public GameObject MoreSeconds;
	
	public GameObject Repair;

    //Total score
	public GameObject TotalScoreLbl;
	public GameObject TotalScoreVar;
	
	
	public GameObject TopSpeedVar;
	public GameObject TopSpeedLbl;
	
	public GameObject PerfectLapsVar;
	public GameObject PerfectLapsLbl;

    public GameObject PlayerNameVar;
	
	public GameObject MoreSecondsMultiplierLbl;
	public GameObject LessSecondsMultiplierLbl;
	public GameObject RepairMultiplierLbl;

    public GameObject AchievementsBadge;
	
	public GameObject TickerText;
	
	/*Buttons*/

    public GameObject RestartButton;
    public GameObject SelectCar;

	public GameObject Achievements;
	public GameObject LeaderBoard;
	
	/// <summary>
	/// Passed to both native dialogs, so neither dialog can be dismissed without pressing a button.
	/// </summary>
	private bool cancellable = false;
	
	private int lessSecondsCounter;
	private int moreSecondsCounter;
	private int repairCounter;
	private int topSpeedValue;
	private int totalScore;
	private List<LastResults> dataResults;
	private int totalDamage;
	private int trackId;
	private int timePlayed;
	private string rateRequest;
	public string urlRate = string.Empty;

    private string suggestionMessage;
	
	private string rateGameCounter;
	private int rateGameCounterInteger;

    private int track2Purchased;
    private int track3Purchased;

	private string practiseMode;

    public CodeDataResults codeDataResults;
	
	void Awake () {
		// Sets the global listener volume back to full each time this scene loads.
		AudioListener.volume = 1;
	}	
	
	// Use this for initialization
	void Start () {

		Debug.Log("Comenzando");

		// WaitForSeconds counts scaled time, so a timeScale of 0 left over from an earlier scene
		// would stop both coroutines from moving forward.
		Time.timeScale = 1;
		
		string activatedTrack = GameObject.Find("/GameDataManager").GetComponent<QueryTracks>().getActiveTrack();
        practiseMode = GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("practiseMode");
		Debug.Log("******************** TRACK NAME : " + activatedTrack + " ***********************");
		// Turns the track name into a number, for example "track3" becomes 3, and throws if what
		// is left is not an integer. The number picks the score multiplier and is also passed to
		// getInterval.
		trackId = int.Parse(activatedTrack.Replace("track", string.Empty));

        //Gamification API
        Social.localUser.Authenticate((bool success) =>
        {
            // The result is only logged; nothing later in this scene waits for sign-in.
            if (success)
            {
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
                Debug.Log("Authentication failed");
        });
        
        Achievements.SetActive(false);
        LeaderBoard.SetActive(false);
        PlayerNameVar.GetComponent<BoxCollider>().enabled = true;

        // Hides every stat label so showStats can reveal them in order; the total score labels are
        // shown again just below with "0".
        hideStatsLabels();
		
		lessSecondsCounter = int.Parse(GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("extraLessSeconds"));
		Debug.Log("Comenzando 1");
		moreSecondsCounter = int.Parse(GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("extraMoreSeconds"));
		Debug.Log("Comenzando 2");
		repairCounter = int.Parse(GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("extraRepair"));
		Debug.Log("Comenzando 3");
		Debug.Log("Comenzando 4");
		
        dataResults = GameObject.Find("/GameDataManager").GetComponent<QueryResults>().getResults();
		Debug.Log("Comenzando 5");
		
		rateRequest = GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("rateAlreadyRequested");
		Debug.Log("Comenzando 6");
		// An empty value means the player has not answered yet, so the prompt comes back on every
		// visit until rateApp stores "1" or "2".
		if (rateRequest == string.Empty)
			rateApp();
		
		rateGameCounter = GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().getConfigValue("rateGameCounter");
        // A missing counter counts as 0. It is then raised by one and saved, so each visit to this
        // scene adds one game.
        if (rateGameCounter == string.Empty)
            rateGameCounter = "0";

        rateGameCounterInteger = int.Parse(rateGameCounter);
        rateGameCounterInteger = rateGameCounterInteger + 1;

        GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().updateConfigValue("rateGameCounter", rateGameCounterInteger.ToString());

        TotalScoreVar.GetComponent<UILabel>().text = "0";
        TotalScoreLbl.SetActive(true);
        TotalScoreVar.SetActive(true);

        Debug.Log("Llamar a mostrar stats");
		StartCoroutine(showStats());
	}
	
	/// <summary>
	/// Adds about 4.25 seconds of waits. Each step shows a label, plays this object's AudioSource
	/// and rewrites TotalScoreVar. Only dataResults[0] is read, so an empty result list throws.
	/// </summary>
	IEnumerator showStats(){

        Debug.Log("Entro a mostrar Stats");

		yield return new WaitForSeconds(0.25f);
			
		PlayTimeLbl.SetActive(true);
        PlayTimeVar.SetActive(true);

		audio.Play();
				
		yield return new WaitForSeconds(1f);

        // Drops any decimal part before parsing, for example "83.7" becomes 83, and then 83 × 1000
        // gives 83000 points.
        if (dataResults[0].time_played.IndexOf(".") > 0)
        {
            timePlayed = int.Parse(dataResults[0].time_played.Substring(0, dataResults[0].time_played.IndexOf(".")));
        }
        else
        {
            timePlayed = int.Parse(dataResults[0].time_played);
        }

        totalScore = timePlayed * 1000;
		
        Debug.Log("************** TOTAL SCORE: " + totalScore + " *********************");
        Debug.Log("*************** TIME PLAYED: " + dataResults[0].time_played + " *********************");
		
		TotalScoreVar.GetComponent<UILabel>().text = totalScore.ToString();
		
		yield return new WaitForSeconds(1f);
		
		// Rounds the distance and adds 10 points per metre, for example 1234.6 m becomes 1235 and
		// adds 12350.
		totalScore = totalScore + (Mathf.RoundToInt(dataResults[0].distance) * 10);
		TotalScoreVar.GetComponent<UILabel>().text = totalScore.ToString();
		DistanceVar.GetComponent<UILabel>().text = Mathf.RoundToInt(dataResults[0].distance).ToString() + " m";
		DistanceLbl.SetActive(true);
		DistanceVar.SetActive(true);
		
		audio.Play();
		
        totalDamage = Mathf.RoundToInt(dataResults[0].collisions);
        // Limits damage to the range 0 to 100 before it is shown as a percentage and scored.
        if (totalDamage < 0)
            totalDamage = 0;
        if (totalDamage > 100)
            totalDamage = 100;
		
		CollisionsVar.GetComponent<UILabel>().text = totalDamage.ToString() + " %";
		
		CollisionsLbl.SetActive(true);
		CollisionsVar.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		
		// Adds 50 points for each damage percent.
		totalScore = totalScore + (totalDamage * 50);
		TotalScoreVar.GetComponent<UILabel>().text = totalScore.ToString();
		
		audio.Play();
		
		LapsLbl.SetActive(true);
		LapsVar.SetActive(true);
		
        // One lap adds nothing and zero laps takes away 100, which is why the total is floored at
        // 0.
        totalScore = totalScore + ((dataResults[0].laps - 1) * 100);
        if (totalScore < 0)
            totalScore = 0;
		
		TotalScoreVar.GetComponent<UILabel>().text = totalScore.ToString();
		
		yield return new WaitForSeconds(1f);
		
		audio.Play();
		
		// Reads the count from the hidden label's text, so that text must parse as an integer, and
		// each lap adds 25000.
		totalScore = totalScore + (int.Parse(PerfectLapsVar.GetComponent<UILabel>().text) * 25000);
		TotalScoreVar.GetComponent<UILabel>().text = totalScore.ToString();
		
		// Track 1 scores ×1, track 2 ×1.2, track 3 ×1.4 and track 4 ×1.8; any other id leaves the
		// score unchanged. For example, 100000 on track 3 becomes 140000.
		switch(trackId){
		
			case 1:		
				totalScore = Mathf.RoundToInt(totalScore * 1f);
				break;
			case 2:
				totalScore = Mathf.RoundToInt(totalScore * 1.2f);
				break;
			case 3:
				totalScore = Mathf.RoundToInt(totalScore * 1.4f);
				break;
			case 4:
				totalScore = Mathf.RoundToInt(totalScore * 1.8f);
				break;				
			
		}
		
		// Integer division gives one coin per full 1000 points, so 140000 gives 140 coins and
		// anything under 1000 gives none.
		int coinsReward = totalScore / 1000;

        PlayerData.Instance.points = PlayerData.Instance.points + totalScore;
        PlayerData.Instance.coins = PlayerData.Instance.coins + coinsReward;

        codeDataResults.TotalCoinsScore.text = string.Format("{0:n0}", PlayerData.Instance.coins);
		// From here these labels show the player's total points so far, not this race's score.
		TotalScoreVar.GetComponent<UILabel>().text = string.Format("{0:n0}", PlayerData.Instance.points);
        TopSpeedVar.GetComponent<UILabel>().text = string.Format("{0:n0}", PlayerData.Instance.points);
        codeDataResults.TotalPointsScore.text = string.Format("{0:n0}", PlayerData.Instance.points);

		// The interval comes from this race's score and track. It is checked against the static
		// level recorded before the stats were added.
		int CurrentIntervalGame = codeDataResults.getInterval(totalScore, trackId);

		Debug.Log("CurrentIntervalGame:" + CurrentIntervalGame);
		Debug.Log("LevelBeforeSumStats:" + CodeDataResults.CurrentLevelBeforeSumStats);

		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Stats Level", "Points Achieved", string.Format("{0:n0}", totalScore));
		
		// When the level goes up, the player gets 5 extra coins and the rewarded video is
		// requested only after OK is pressed. Otherwise an interstitial is requested at once.
		if (CurrentIntervalGame > CodeDataResults.CurrentLevelBeforeSumStats) {

			PlayerData.Instance.coins = PlayerData.Instance.coins + 5;
            codeDataResults.TotalCoinsScore.text = string.Format("{0:n0}", PlayerData.Instance.coins);
	        
	        NativeDialogs.Instance.ShowMessageBox("Congratulations! New badge achieved!!", "A new badge has been achieved. Your player rises one level.", 
		        new string[] {"OK"}, cancellable, 
		        (string button) => {	
			        InitHeyZap.AdRequest(InitHeyZap.AdsType.RewardedVideo,"FD_INTERSTITIAL_REWARDEDVIDEO",false);
	                	        Debug.Log("Show Video");
		});
	    } else {
		    InitHeyZap.AdRequest(InitHeyZap.AdsType.Interstitial,"FD_INTERSTITIAL_GAME",false);
	    }
		        
		// Receives the score after the track multiplier, the same value used for the interval
		// check.
		codeDataResults.SetPlayerStatus(totalScore, trackId);

		SuggestPurchases();

		StartCoroutine(EnableButtons());
		
	}

	/// <summary>
	/// Shows the restart and car-select buttons 3 seconds after scoring ends; nothing shown here
	/// hides them again.
	/// </summary>
	IEnumerator EnableButtons (){

	yield return new WaitForSeconds(3.0f);

	RestartButton.SetActive(true);

	SelectCar.SetActive(true);

	}
	
	/// <summary>
	/// Saves the answer so Start stops asking: "1" for Yes, which also opens urlRate, and "2" for
	/// any other button.
	/// </summary>
	private void rateApp(){
		NativeDialogs.Instance.ShowMessageBox("Rate our Game!", "Do you like our game? Please support us with 5 star rating.", 
			new string[] {"Yes", "No, thanks"}, cancellable, 
			(string button) => {
				if (button == "Yes")
				{
					GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().updateConfigValue("rateAlreadyRequested","1");
					Application.OpenURL(urlRate);
				}
				else
				{
					GameObject.Find("/GameDataManager").GetComponent<QueryConfig>().updateConfigValue("rateAlreadyRequested","2");
				}
			});
	}

    private void SuggestPurchases()
    {
    }
	
	// Hide Playerstats labels
	public void hideStatsLabels()
	{

		// Leaves the player name, badge, ticker and buttons as they are; only the stat and
		// multiplier labels are turned off.
		Debug.Log("Ocultar etiquetas");

		 CollisionsLbl.SetActive(false);
		 CollisionsVar.SetActive (false);
		
		 PlayTimeLbl.SetActive (false);
		 PlayTimeVar.SetActive (false);
		
		 DistanceLbl.SetActive (false);
		 DistanceVar.SetActive (false);		
		
		 LapsLbl.SetActive (false);
		 LapsVar.SetActive (false);
		
		 LessSeconds.SetActive (false);
		
		 MoreSeconds.SetActive (false);
		
		 Repair.SetActive (false);
		
		 TotalScoreLbl.SetActive (false);
		 TotalScoreVar.SetActive (false);
		
		 TopSpeedVar.SetActive (false);
		 TopSpeedLbl.SetActive (false);
		
		 PerfectLapsVar.SetActive (false);
		 PerfectLapsLbl.SetActive (false);
		
		 LessSecondsMultiplierLbl.SetActive (false);
		 MoreSecondsMultiplierLbl.SetActive (false);
		 RepairMultiplierLbl.SetActive (false);
		
	}
}
