// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid): each call prints what it
// would send, one line starting "Flurry: ".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// It only prints; unlike the real plug-in, nothing is sent.
/// </summary>
public static class FlurryAndroid
{
	public static void onStartSession(string a_apiKey, bool a_initializeAds, bool a_initializeWalletModule, bool a_enableTestAds)
	{
		Debug.Log("Flurry: onStartSession " + a_apiKey + " (a_initializeAds=" + a_initializeAds + ", a_initializeWalletModule=" + a_initializeWalletModule + ", a_enableTestAds=" + a_enableTestAds + ")");
	}

	public static void setUserID(string a_userId)
	{
		Debug.Log("Flurry: setUserID " + a_userId);
	}

	public static void logEvent(string a_eventName, bool a_isTimed)
	{
		Debug.Log("Flurry: logEvent " + a_eventName + (a_isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string a_eventName, Dictionary<string, string> a_parameters, bool a_isTimed)
	{
		string args = "{" + string.Join(", ", a_parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Debug.Log("Flurry: logEvent " + a_eventName + " " + args + (a_isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string a_eventName)
	{
		Debug.Log("Flurry: endTimedEvent " + a_eventName);
	}
}
