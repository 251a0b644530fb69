// Stand-in for Unity's 2D physics: Rigidbody2D velocity, box colliders, OnTriggerEnter2D, layers from ProjectSettings/Physics2D.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }
		internal virtual Vector2 Offset { get { return new Vector2(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override Vector2 Size { get { return size; } }
		internal override Vector2 Offset { get { return offset; } }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			Physics2D.Load();
			return Array.IndexOf(Physics2D.names, layerName);
		}

		public static string LayerToName(int layer)
		{
			Physics2D.Load();
			return layer >= 0 && layer < 32 ? Physics2D.names[layer] ?? "" : "";
		}
	}

	// Lines of the settings file: "layer NUMBER NAME" and "touch NAME NAME".
	internal static class Physics2D
	{
		internal static string[] names;
		static bool[,] touch = new bool[32, 32];
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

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
					if (a < 0 || b < 0)
						throw new InvalidDataException("Physics2D.txt: unknown layer in " + raw);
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
			List<Collider2D> cols = new List<Collider2D>();
			foreach (GameObject go in scene)
			{
				if (!go || !go.activeInHierarchy)
					continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null)
					go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				foreach (Component c in go.components)
					if (c is Collider2D && ((Collider2D)c).enabled)
						cols.Add((Collider2D)c);
			}
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Tuple<Collider2D, Collider2D>> entered = new List<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					GameObject ga = a.gameObject, gb = b.gameObject;
					if (ga == gb || !touch[ga.layer & 31, gb.layer & 31] || !Overlap(a, b))
						continue;
					if (ga.GetComponent<Rigidbody2D>() == null && gb.GetComponent<Rigidbody2D>() == null)
						continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			touching = now;
			foreach (Tuple<Collider2D, Collider2D> pair in entered)
			{
				Trigger(pair.Item1, pair.Item2);
				Trigger(pair.Item2, pair.Item1);
			}
		}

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

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 ca, sa, cb, sb;
			Box(a, out ca, out sa);
			Box(b, out cb, out sb);
			return Math.Abs(ca.x - cb.x) * 2 < sa.x + sb.x && Math.Abs(ca.y - cb.y) * 2 < sa.y + sb.y;
		}

		// The box in world units: scaled by the transforms' scales.
		static void Box(Collider2D c, out Vector2 center, out Vector2 size)
		{
			Vector3 scale = Vector3.one;
			for (Transform t = c.transform; t != null; t = t.parent)
				scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, 1);
			Vector2 off = c.Offset, sz = c.Size;
			center = (Vector2)c.transform.position + new Vector2(off.x * scale.x, off.y * scale.y);
			size = new Vector2(Math.Abs(sz.x * scale.x), Math.Abs(sz.y * scale.y));
		}
	}
}
