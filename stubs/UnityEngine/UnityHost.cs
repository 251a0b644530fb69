// Stand-in for Unity's player loop: the host's entry to step frames, restart the scene, make prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityHost
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
			public bool cancelled;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static int version;
		static int sceneVersion = -1;
		static List<GameObject> scene;
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		// A GameObject kept out of the scene; children parented under it are prefab parts too.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			version++;
			return go;
		}

		// One frame: starts, updates, invokes, physics, destroys; the host's input is for this frame only.
		public static void Step(float seconds)
		{
			Input.BeginFrame();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour)
							live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && b.awoken && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					Send(b, "Update");
			RunInvokes();
			Physics2D.Step(SceneObjects());
			List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time);
			destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
				Object.DestroyNow(d.Key);
			objects.RemoveAll(o => o.destroyed);
			Input.Clear();
		}

		// Steps 1/60 s frames until that much unscaled time has passed.
		public static void Run(float seconds)
		{
			const double frame = 1.0 / 60;
			for (double done = 0; done < seconds - 1e-4; done += frame)
				Step((float)Math.Min(frame, seconds - done));
		}

		// Destroys every scene object at once and resets time, input and invokes.
		public static void NewScene()
		{
			foreach (GameObject go in SceneObjects().ToArray())
				go.Kill();
			objects.RemoveAll(o => o.destroyed);
			invokes.Clear();
			destroys.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Camera.Reset();
			Physics2D.Reset();
			Input.BeginFrame();
			Input.Clear();
		}

		public static void SetApplicationPause(bool paused)
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && c)
					{
						MethodInfo m = FindMethod(c.GetType(), "OnApplicationPause");
						if (m != null)
							Call(c, m, paused);
					}
		}

		// The scene's objects, found again only after an object is made, moved under another or destroyed.
		internal static List<GameObject> SceneObjects()
		{
			if (sceneVersion != version)
			{
				scene = objects.FindAll(o => o.inScene);
				sceneVersion = version;
			}
			return scene;
		}

		static bool Runs(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;
		}

		static void Send(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m != null)
				Call(b, m, null);
		}

		// Awake for the scripts of an active scene object and its children that have not had it yet.
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy || !go.inScene)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b && !b.awoken && go.activeInHierarchy)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in due)
			{
				if (i.cancelled)
					continue;
				if (!i.target)
				{
					i.cancelled = true;
					continue;
				}
				if (i.repeat > 0)
					i.due += i.repeat;
				else
					i.cancelled = true;
				Send(i.target, i.method);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// The most derived method of that name, public or not, taking at most one argument.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> known;
			if (!methods.TryGetValue(type, out known))
				methods[type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (known.TryGetValue(name, out found))
				return found;
			for (Type t = type; found == null && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
						found = m;
			return known[name] = found;
		}

		// Calls a script method as Unity's messages do: a number converts to a number parameter's type,
		// a missing argument is passed as null (or the default of a value type); an argument that does
		// not fit is an error in the log, not a call.
		internal static void Call(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (value == null)
					value = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(value) && (value = ToNumber(value, pt)) == null)
				{
					Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": the argument does not fit its " + pt.Name + " parameter");
					return;
				}
				args = new object[] { value };
			}
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// A number as another number type; null when either is not a number.
		static object ToNumber(object value, Type type)
		{
			if (!Number(value.GetType()) || !Number(type))
				return null;
			return Convert.ChangeType(value, type);
		}

		static bool Number(Type t)
		{
			TypeCode code = Type.GetTypeCode(t);
			return !t.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
