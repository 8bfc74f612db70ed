using UnityEngine;
using SimpleSQL;
using System.Collections.Generic;

/// <summary>
/// Reads the results stored at the end of each race.
/// </summary>
public class QueryResults : MonoBehaviour {

	public SimpleSQLManager dbManager;

	/// <summary>
	/// Every stored result, newest first.
	/// </summary>
	public List<LastResults> getResults()
	{
		return dbManager.Query<LastResults>("SELECT * FROM last_results ORDER BY id DESC");
	}
}
