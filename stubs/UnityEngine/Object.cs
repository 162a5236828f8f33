// Stand-in for Unity's UnityEngine.Object and ScriptableObject: names, copies and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null and is false as a bool.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Deep-copies a GameObject with its children and components; references inside the copied
		// hierarchy are pointed at the copies. A component original returns its copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, null, map);
			foreach (Object made in map.Values)
				if (made is Component component && !(made is Transform)) Remap(component, map);
			// The rotation argument is ignored, unlike Unity, which applies it; the copy keeps the
			// source's angles.
			copy.transform.position = position;
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, whereas Unity appends (Clone) to it.
			var copy = new GameObject(source.name) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			if (parent != null) copy.transform.Attach(parent);
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				var made = (Component)component.MemberwiseClone();
				made.gameObject = copy;
				if (made is MonoBehaviour behaviour) behaviour.started = false;
				copy.components.Add(made);
				map[component] = made;
			}
			foreach (Transform child in source.transform.children.ToArray()) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Component component, Dictionary<Object, Object> map)
		{
			for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object made))
						field.SetValue(component, made);
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// Destruction takes effect at once: the object equals null and a GameObject leaves the
			// scene straight away, whereas Unity finishes destroying only after the current Update
			// loop.
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
				gameObject.transform.Detach();
				foreach (Component component in gameObject.components) Destroy(component);
				Host.objects.Remove(gameObject);
			}
			else if (obj is Component component && !component.gameObject.destroyed)
			{
				component.gameObject.components.Remove(component);
			}
			if (obj is MonoBehaviour behaviour) Host.Call(behaviour, "OnDestroy", null);
		}

		public static void Destroy(Object obj, float seconds)
		{
			Host.Later(seconds, () => Destroy(obj));
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type);
		}
	}
}
