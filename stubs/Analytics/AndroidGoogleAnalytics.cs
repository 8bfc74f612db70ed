// Stand-in for the analytics plug-in and its singleton base: an event is printed, nothing is sent.
using System;

public class SA_Singleton<T> where T : new()
{
	static T _instance;

	public static T instance { get { if (_instance == null) _instance = new T(); return _instance; } }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void SendEvent(string category, string action, string label)
	{
		Console.WriteLine("[analytics] " + category + " / " + action + " / " + label);
	}
}
