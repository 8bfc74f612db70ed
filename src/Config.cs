using UnityEngine;

/// <summary>
/// One row of the config table: a text value stored under a key.
/// </summary>
public class Config {

	[SimpleSQL.PrimaryKey]
	public int id { get; set; }

	public string key { get; set; }

	public string value { get; set; }
}
