// Stand-in for Unity's UnityEngine.Transform: parent and children, positions (parent position + local), z rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentRaw;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return parentRaw; }
			set { Reparent(value); }
		}

		// As Unity's parent setter: the world position stays.
		void Reparent(Transform value)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentRaw != null)
				parentRaw.children.Remove(this);
			parentRaw = value;
			if (value != null)
				value.children.Add(this);
			position = pos;
			rotation = rot;
			UnityHost.version++;
			UnityHost.Wake(gameObject);
		}

		public Vector3 position
		{
			// This stub adds the parent's position only, ignoring the parent's rotation and scale,
			// which Unity applies to localPosition.
			get { return parentRaw == null ? localPosition : parentRaw.position + localPosition; }
			set { localPosition = parentRaw == null ? value : value - parentRaw.position; }
		}

		public Quaternion rotation
		{
			get { return parentRaw == null ? localRotation : Quaternion.Euler(parentRaw.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentRaw == null ? value : Quaternion.Euler(value.eulerAngles - parentRaw.rotation.eulerAngles); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		// Turns a direction by the rotation about z.
		public Vector3 TransformDirection(Vector3 direction)
		{
			double a = rotation.eulerAngles.z * Math.PI / 180;
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			return new Vector3(direction.x * c - direction.y * s, direction.x * s + direction.y * c, direction.z);
		}
	}
}
