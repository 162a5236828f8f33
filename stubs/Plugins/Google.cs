// Stand-in for the Google Analytics plug-in (an analytics service): logs what it is given.
using UnityEngine;

public class Google
{
	public static Google analytics = new Google();

	public void logPageView(string page) { Debug.Log("Google page " + page); }

	public void logEvent(string category, string action, string label)
	{
		Debug.Log("Google event " + category + " / " + action + " / " + label);
	}
}
