using UnityEngine;

/// <summary>
/// The app's identity for the publisher's services: this app's id and the platform it runs on.
/// </summary>
public class CLSingleton : MonoBehaviour {

	public static CLSingleton sharedInstance;

	public string appId;

	public RuntimePlatform currentPlatform{
		get{ return Application.platform; }
	}

	void Awake(){
		sharedInstance = this;
	}
}
