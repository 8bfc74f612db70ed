// Stand-in for the ad network's start-up script: a request is printed and remembered; no ad is shown.
using System;

public class InitHeyZap
{
	public enum AdsType { Interstitial, RewardedVideo }

	/// <summary>The type of the last ad requested, for the host to read.</summary>
	public static AdsType? LastRequest;

	public static void AdRequest(AdsType type, string tag, bool showNow)
	{
		Console.WriteLine("[ads] request " + type + " " + tag);
		LastRequest = type;
	}
}
