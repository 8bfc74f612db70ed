using UnityEngine;

/// <summary>
/// One row of the achievements table. achievementid is the text key used for lookups and updates.
/// </summary>
public class Achievements {
	
	// Add a [PrimaryKey] attribute under ID if you want ID to auto-increment
	[SimpleSQL.PrimaryKey]
	public int id { get; set; }
	
	public int trackid {get; set; }
	
	public int carid {get; set; }
	
	public string type { get; set; }
	
	public int value { get; set; }
	
	public string achievementid { get; set; }
	
	public bool achieved { get; set; }
	
	public int progressValue { get; set; }

}
