// Stand-in for Unity's Input, Time, Screen and Debug; the host feeds input and runs the clock.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape, Home, Menu }

	public static class Input
	{
		internal static bool mouseDown, mouseUp;
		internal static List<KeyCode> keysDown = new List<KeyCode>();

		// Screen pixels.
		public static Vector3 mousePosition { get; internal set; }

		// True only in the frame of the change.
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyDown(string name) { return name == "escape" && keysDown.Contains(KeyCode.Escape); }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 640, height = 1024;
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message.ToString()); }
	}
}
