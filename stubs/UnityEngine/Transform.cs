// Stand-in for Unity's Transform: position in a parent hierarchy (rotation and scale of parents ignored).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set { Vector3 world = position; Detach(); if (!ReferenceEquals(value, null)) Attach(value); position = world; }
		}

		internal void Attach(Transform newParent) { parentTransform = newParent; newParent.children.Add(this); }

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			// The relativeTo argument is ignored and rotation never applies, unlike Unity, where
			// Space.Self moves along the object's own rotated axes.
			localPosition = localPosition + new Vector3(x, y, z);
		}

		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }
	}
}
