/*
 * Builds a URL from a base address plus the platform and app id that Start reads from CLSingleton,
 * and opens that URL in the browser on each OnClick.
 */
using UnityEngine;

public class MoreGames: MonoBehaviour {

	private string _platform;
	private string _appId;

	public string moreGamesBaseUrl = "http://publisher.example/more_games.php";

	private string _moreGamesFullUrl;

    // Use this for initialization
    void Start()
	{
		_platform = CLSingleton.sharedInstance.currentPlatform.ToString();
		_appId = CLSingleton.sharedInstance.appId;
		_moreGamesFullUrl = moreGamesBaseUrl + "?platform=" + _platform + "&appIdFrom=" + _appId;
	}

	void OnClick()
	{
		Debug.Log("CLICK: " + _moreGamesFullUrl);
		Application.OpenURL(_moreGamesFullUrl);
	}
}
