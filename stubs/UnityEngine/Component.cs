// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with coroutines on the simulated clock.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here: changing it calls no OnEnable or OnDisable, unlike Unity,
		/// which calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs at once to the first yield, then on the frames that its yields ask for.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Host.Start(this, (IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		public void StopAllCoroutines()
		{
			Host.StopAll(this);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;
		internal int lastFrame;
		internal bool stopped;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
