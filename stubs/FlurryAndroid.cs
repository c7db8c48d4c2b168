// Stand-in for the Flurry analytics plug-in: it prints each session change and event with its parameters.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey) { Engine.Say("analytics session start"); }
	public static void onEndSession() { Engine.Say("analytics session end"); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters) pairs.Add(p.Key + "=" + p.Value);
		Engine.Say("analytics " + eventName + " " + string.Join(" ", pairs));
	}
}
