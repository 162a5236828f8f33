// Stand-in for Unity's GameObject: a named object in the scene with its components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		// Scene objects only: prefabs are not found.
		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.name == name);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		// Calls the method, public or private, on every behaviour of the object.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				received |= Host.Call(behaviour, methodName, value);
			if (!received) Host.Log("SendMessage " + methodName + " has no receiver!");
		}
	}
}
