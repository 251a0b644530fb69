// Stand-in for Unity's UnityEngine.Object: names, the null rule, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj)
				UnityHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
				go.Kill();
			else if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		/// <summary>
		/// Has an empty body in this stub, while Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		// Instantiate: a new hierarchy, each component created anew, serialized fields copied,
		// references into the original hierarchy pointed at their copies, then Awake.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			UnityHost.Wake(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			go.transform.parentRaw = parent;
			if (parent != null)
				parent.children.Add(go.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour)
					((Behaviour)n).enabled = ((Behaviour)c).enabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object v;
					if (CopyValue(f.GetValue(from), f.FieldType, map, out v))
						f.SetValue(to, v);
				}
			}
		}

		// What Unity serializes, of what the prefab scripts have: primitives, enums, strings, engine
		// structs, Object references and one-dimensional arrays of those.
		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = v as Object, c;
				if (o != null && map.TryGetValue(o, out c))
					result = c;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				object dummy;
				if (type.GetArrayRank() != 1 || et.IsArray || !CopyValue(null, et, null, out dummy))
					return false;
				if (v == null)
					return true;
				Array from = (Array)v, n = Array.CreateInstance(et, from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					object e;
					CopyValue(from.GetValue(i), et, map, out e);
					n.SetValue(e, i);
				}
				result = n;
				return true;
			}
			// List<T> fields and [Serializable] classes or structs are not copied in this stub,
			// unlike Unity, which serializes them; such fields keep what the new script's
			// constructor and field initializers gave them.
			return type.Namespace == "UnityEngine" && type.IsValueType;
		}
	}
}
