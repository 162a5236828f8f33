// Stand-in for Unity's Application, and for Social (Game Center, a sign-in service): a plain
// stand-in that signs in on Apple platforms only and logs the scores it is given.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.Android;

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { Host.pendingScene = name; }

		public static void CaptureScreenshot(string filename) { Debug.Log("Screenshot " + filename + " (no renderer here)"); }
	}

	public static class Social
	{
		public sealed class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(OnApple); }
		}

		public static LocalUser localUser { get; } = new LocalUser();

		static bool OnApple { get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Game Center score " + score + " to " + board);
			callback(OnApple);
		}
	}
}
