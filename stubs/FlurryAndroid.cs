// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid): each call prints what it
// would send, one line starting "Flurry: ".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool initializeWalletModule, bool enableTestAds)
	{
		Debug.Log("Flurry: onStartSession " + apiKey + " (initializeAds=" + initializeAds + ", initializeWalletModule=" + initializeWalletModule + ", enableTestAds=" + enableTestAds + ")");
	}

	public static void setUserID(string userId)
	{
		Debug.Log("Flurry: setUserID " + userId);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: logEvent " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string args = "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Debug.Log("Flurry: logEvent " + eventName + " " + args + (isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: endTimedEvent " + eventName);
	}
}
