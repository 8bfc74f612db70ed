using UnityEngine;

/// <summary>
/// One colour option for a car. carid is the column used to filter the options.
/// </summary>
public class Carcolors{
	
	// Add a [PrimaryKey] attribute under ID if you want ID to auto-increment
	[SimpleSQL.PrimaryKey]
	public int id { get; set; }
	
	public int numcolor { get; set; }
	
	public string color { get; set; }
	
	public int carid {get; set;}

}
