// Stand-in for Unity's UnityEngine.GameObject, Component, Behaviour, MonoBehaviour: the scene's objects and scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			UnityHost.objects.Add(this);
			UnityHost.version++;
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		internal bool inScene
		{
			get
			{
				Transform t = trans;
				while (t.parent != null)
					t = t.parent;
				return !destroyed && !t.gameObject.prefab;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			// Deactivating only clears the flag in this stub, while Unity also calls OnDisable on
			// the object's enabled scripts.
			if (value)
				UnityHost.Wake(this);
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			UnityHost.Wake(this);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour && !c.destroyed ? UnityHost.FindMethod(c.GetType(), methodName) : null;
				if (m != null)
				{
					received = true;
					UnityHost.Call(c, m, value);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (GameObject " + name + ")");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				Transform t = go.trans;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 || (i == 0 && path[0] == "" && t == null))
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in UnityHost.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy)
					found.Add(go);
			return found.ToArray();
		}

		internal void Kill()
		{
			if (trans.parentRaw != null)
				trans.parentRaw.children.Remove(trans);
			foreach (Transform child in trans.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components)
				c.destroyed = true;
			destroyed = true;
			UnityHost.version++;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled only stores the flag in this stub, while Unity also calls OnEnable or
		/// OnDisable on the script.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (UnityHost.FindMethod(GetType(), methodName) == null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				UnityHost.invokes.Add(new UnityHost.Invocation { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		// every pending Invoke of this script, or those of that method
		public void CancelInvoke(string methodName = null)
		{
			foreach (UnityHost.Invocation i in UnityHost.invokes)
				if (i.target == (object)this && (methodName == null || i.method == methodName))
					i.cancelled = true;
		}
	}
}
