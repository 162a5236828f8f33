// The host's side of the engine stand-in (not Unity API): scenes registered by name, frames on a
// simulated clock, input fed from outside, application messages and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float frameTime = 0.02f;
		internal static double time;
		static int frame;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<double, Action>> later = new List<KeyValuePair<double, Action>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingScene;

		public static string sceneName { get; private set; }
		public static List<string> log = new List<string>();
		public static event Action<string> onLog;
		// Exceptions thrown by the game's scripts, logged and counted as Unity does.
		public static int errors;

		public static void Log(string line)
		{
			log.Add(line);
			onLog?.Invoke(line);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys the scene's objects and builds the one registered under the name.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Log("Error: scene '" + name + "' is not registered");
				return;
			}
			// Every object is destroyed here, unlike Unity, where DontDestroyOnLoad can keep an
			// object across loads; running coroutines and pending delayed destroys are dropped as
			// well.
			foreach (GameObject gameObject in objects.ToArray()) Object.Destroy(gameObject);
			coroutines.Clear();
			later.Clear();
			pendingScene = null;
			sceneName = name;
			scenes[name]();
		}

		// Keeps an object and its children out of the scene: no Start or Update, not found.
		public static GameObject MakePrefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
			return prefab;
		}

		public static IEnumerable<T> All<T>() where T : Component
		{
			return objects.SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		public static void Frame()
		{
			frame++;
			// Time moves by exactly frameTime each frame, not by the measured frame duration as in
			// Unity.
			time = frame * (double)frameTime;
			// The frame calls Start, Update, coroutine steps and LateUpdate, in that order, but
			// never Awake or OnEnable, which Unity calls when a behaviour is created.
			MonoBehaviour[] behaviours = All<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.destroyed && behaviour.enabled && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start", null);
				}
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.destroyed && behaviour.enabled && behaviour.started) Call(behaviour, "Update", null);
			foreach (Coroutine coroutine in coroutines.ToArray())
				if (coroutine.lastFrame < frame && coroutine.wakeAt <= time + 1e-6) Step(coroutine);
			foreach (MonoBehaviour behaviour in behaviours)
				if (!behaviour.destroyed && behaviour.enabled && behaviour.started) Call(behaviour, "LateUpdate", null);
			foreach (var due in later.Where(d => d.Key <= time + 1e-6).ToArray())
			{
				later.Remove(due);
				due.Value();
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		public static void Run(float seconds)
		{
			for (double end = time + seconds - 1e-6; time < end;) Frame();
		}

		public static void MouseMove(Vector3 screen) { Input.mousePosition = screen; }

		public static void MouseDown(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.mouseDown = true;
			Frame();
		}

		public static void MouseUp(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.mouseUp = true;
			Frame();
		}

		public static void KeyDown(KeyCode key)
		{
			Input.keysDown.Add(key);
			Frame();
		}

		// OnApplicationPause, OnApplicationQuit: to every behaviour in the scene.
		public static void SendToAll(string message)
		{
			foreach (MonoBehaviour behaviour in All<MonoBehaviour>()) Call(behaviour, message, null);
		}

		internal static void Later(float seconds, Action action)
		{
			later.Add(new KeyValuePair<double, Action>(time + seconds, action));
		}

		// The named method, public or private, taking the given number of arguments.
		internal static MethodInfo Method(Type type, string name, int arguments)
		{
			string key = type.FullName + "." + name + "/" + arguments;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
				methods[key] = found;
			}
			return found;
		}

		// Calls a message on a behaviour; false when it has no such method.
		internal static bool Call(MonoBehaviour behaviour, string name, object value)
		{
			MethodInfo method = (value != null ? Method(behaviour.GetType(), name, 1) : null) ?? Method(behaviour.GetType(), name, 0);
			if (method == null) return false;
			try
			{
				object result = method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine) Start(behaviour, routine);
			}
			catch (TargetInvocationException e)
			{
				Error(behaviour.GetType().Name + "." + name, e.InnerException);
			}
			return true;
		}

		static void Error(string where, Exception e)
		{
			errors++;
			Log("Exception in " + where + ": " + e);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			coroutine.lastFrame = frame;
			bool more = false;
			if (!coroutine.stopped && !coroutine.owner.destroyed)
			{
				try
				{
					more = coroutine.routine.MoveNext();
				}
				catch (Exception e)
				{
					Error(coroutine.owner.GetType().Name + " coroutine", e);
				}
			}
			if (!more)
			{
				coroutines.Remove(coroutine);
				return;
			}
			var wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.wakeAt = wait == null ? time : time + wait.seconds;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner)) coroutine.stopped = true;
		}
	}
}
