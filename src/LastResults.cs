using UnityEngine;

/// <summary>
/// Stores the result of the last run on a circuit. time_played and ranking are kept as text.
/// </summary>
public class LastResults  {
	// Add a [PrimaryKey] attribute under ID if you want ID to auto-increment
	[SimpleSQL.PrimaryKey]
	public int id { get; set; }
	
	public int circuitId { get; set; }
	
	public string time_played { get; set; }
	
	public int collisions { get; set; }
	
	public int laps { get; set; }
	
	public string ranking { get; set; }

	public int lastWayPoint { get; set; }

	public float distance { get; set; }
}
