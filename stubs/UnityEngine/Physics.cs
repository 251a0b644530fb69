// Stand-in for Unity's 2D physics: Rigidbody2D velocity, box colliders, OnTriggerEnter2D, layers from ProjectSettings/Physics2D.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Bodies in this stub move by velocity alone, with no gravity or collision response, while
		/// Unity's dynamic Rigidbody2D applies gravity by default.
		/// </summary>
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
	}

	// The game's only collider shape: a box centred on its object.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			Physics2D.Load();
			return Array.IndexOf(Physics2D.names, layerName);
		}
	}

	// Lines of the settings file: "layer NUMBER NAME" and "touch NAME NAME".
	internal static class Physics2D
	{
		internal static string[] names;
		static bool[,] touch = new bool[32, 32];
		static HashSet<Tuple<BoxCollider2D, BoxCollider2D>> touching = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();

		internal static void Load()
		{
			if (names != null)
				return;
			names = new string[32];
			string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Physics2D.txt");
			foreach (string raw in File.ReadAllLines(file))
			{
				string[] w = raw.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 3 && w[0] == "layer")
					names[int.Parse(w[1])] = w[2];
				else if (w.Length == 3 && w[0] == "touch")
				{
					int a = Array.IndexOf(names, w[1]), b = Array.IndexOf(names, w[2]);
					touch[a, b] = touch[b, a] = true;
				}
			}
		}

		internal static void Reset()
		{
			touching.Clear();
		}

		// Moves bodies by velocity × scaled time, then reports boxes that start to overlap.
		internal static void Step(List<GameObject> scene)
		{
			Load();
			List<BoxCollider2D> cols = new List<BoxCollider2D>();
			foreach (GameObject go in scene)
			{
				if (!go || !go.activeInHierarchy)
					continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null)
					go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				foreach (Component c in go.components)
					if (c is BoxCollider2D && ((BoxCollider2D)c).enabled)
						cols.Add((BoxCollider2D)c);
			}
			HashSet<Tuple<BoxCollider2D, BoxCollider2D>> now = new HashSet<Tuple<BoxCollider2D, BoxCollider2D>>();
			List<Tuple<BoxCollider2D, BoxCollider2D>> entered = new List<Tuple<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					BoxCollider2D a = cols[i], b = cols[j];
					GameObject ga = a.gameObject, gb = b.gameObject;
					if (ga == gb || !touch[ga.layer & 31, gb.layer & 31] || !Overlap(a, b))
						continue;
					if (ga.GetComponent<Rigidbody2D>() == null && gb.GetComponent<Rigidbody2D>() == null)
						continue;
					Tuple<BoxCollider2D, BoxCollider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			touching = now;
			foreach (Tuple<BoxCollider2D, BoxCollider2D> pair in entered)
			{
				Trigger(pair.Item1, pair.Item2);
				Trigger(pair.Item2, pair.Item1);
			}
		}

		/// <summary>
		/// This stub sends only OnTriggerEnter2D, for any overlapping pair on touching layers, with
		/// no isTrigger check; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
		/// </summary>
		static void Trigger(Collider2D self, Collider2D other)
		{
			if (!self || !other)
				return;
			foreach (Component c in self.gameObject.components.ToArray())
			{
				System.Reflection.MethodInfo m = c is MonoBehaviour && c ? UnityHost.FindMethod(c.GetType(), "OnTriggerEnter2D") : null;
				if (m != null)
					UnityHost.Call(c, m, other);
			}
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector2 pa = a.transform.position, pb = b.transform.position, sa = Size(a), sb = Size(b);
			// This stub's overlap test ignores rotation and collider offset; Unity's box colliders
			// turn with their transform.
			return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
		}

		// The box's size in world units: scaled by the transforms' scales.
		static Vector2 Size(BoxCollider2D c)
		{
			Vector2 size = c.size;
			for (Transform t = c.transform; t != null; t = t.parent)
				size = new Vector2(size.x * t.localScale.x, size.y * t.localScale.y);
			return new Vector2(Math.Abs(size.x), Math.Abs(size.y));
		}
	}
}
