// Stand-in for the Mixpanel analytics plug-in: SendEvent prints what it would send, one line
// starting "Mixpanel: ".
using UnityEngine;

public static class Mixpanel
{
	public static string Token { get; set; }
	public static string DistinctID { get; set; }

	public static void SendEvent(string a_event)
	{
		Debug.Log("Mixpanel: " + a_event);
	}
}
