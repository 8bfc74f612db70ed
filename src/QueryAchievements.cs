using UnityEngine;
//Script to manage all querys related to Achievements

	
public class QueryAchievements : MonoBehaviour {

	//Reference to DB manager
	public SimpleSQL.SimpleSQLManager dbManager;
	
	//Reference to output label
	public GUIText outputText;

	public CarsTags carDataInfo;
	
	
	/// <summary>
	/// Only a value of exactly 100 marks the achievement as achieved. Any other value only updates
	/// the progress.
	/// </summary>
	public void setAchievementAchieved(string achievementID,int value)
	{
		//Set Achievement to Achieved in the DB if is complete 100%
		//If not then only update the progress value
		if(value == 100)
			dbManager.Execute("UPDATE achievements set achieved = 1, progressValue = ? where achievementid = ?",value, achievementID);
		else 
			dbManager.Execute("UPDATE achievements set progressValue = ? where achievementid = ?",value, achievementID);
	}
	
	/// <summary>
	/// Returns the first matching row.
	/// </summary>
	public Achievements getAchievementData(string achievementID)
	{
		bool tableExists;
		Achievements achievementInfo = dbManager.QueryFirstRecord<Achievements>(out tableExists,"SELECT * from achievements where achievementid = ?",achievementID); 
		return achievementInfo;
	}
	
	/// <summary>
	/// Builds the text key from type, track and car. For example, type "drift", track 2 and car 3
	/// end the key with "drifttrack2car3".
	/// </summary>
	public string buildAchievementIDString(int track, int car, string type)
	{

			return "grp.com.quadabex.fd"+type+"track"+track+"car"+car;
	}

	public Achievements getAchievementDataConsecutiveLaps(int track, int laps)
	{
		bool tableExists;
		
			// Only unachieved consecutive-lap achievements whose lap count exactly matches are
			// returned.
			Achievements achievementInfo = dbManager.QueryFirstRecord<Achievements>(out tableExists,"SELECT * FROM achievements WHERE type = 'consecutivelaps' AND trackid = ? AND value = ? AND achieved = 0",track,laps); 

		return achievementInfo;
	}

	public System.Collections.Generic.List<Achievements> getAchievementsList(string type)
	{
		// Only achievements that are not yet achieved are listed.
		System.Collections.Generic.List<Achievements> achievements = dbManager.Query<Achievements>("SELECT * FROM achievements WHERE type  = ? and achieved = 0",type);
		return achievements;
	}

}
