// Stand-in for the Google Analytics Android plug-in (an analytics service): logs what it is given.
using UnityEngine;

public static class GAAndroid
{
	public static void sendEvent(string category, string action, string label)
	{
		Debug.Log("GA event " + category + " / " + action + " / " + label);
	}

	public static void sendView(string page) { Debug.Log("GA view " + page); }
}
