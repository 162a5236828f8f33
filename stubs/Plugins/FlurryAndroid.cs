// Stand-in for the Flurry Android plug-in (an analytics service): logs what it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry event " + name + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
