using UnityEngine;

/// <summary>
/// Extra time given for a checkpoint, for one car on one track.
/// </summary>
public class ExtraTimes{

	// Add a [PrimaryKey] attribute under ID if you want ID to auto-increment
	[SimpleSQL.PrimaryKey]
	public int id { get; set; }

	public int idcar { get; set; }
	
	public int idtrack { get; set; }
	
	public int checkpoint { get; set; }
	
	public float time { get; set; }
}
