// The host's part: Unity's player loop at 60 frames a second and the touches and keys of a player, as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameHost
{
	public const float Frame = 1f / 60;

	// The scene as Unity loads it, run until the first screen shows.
	public static void Boot()
	{
		GameScene.Build();
		UnityHost.Step(Frame);
		UnityHost.Step(Frame);
	}

	static readonly Dictionary<string, Type[]> receivers = new Dictionary<string, Type[]>();

	// One command; returns what it shows ("" for nothing) or "error: ..." for a line it cannot do.
	//   wait SECONDS | tap PATH METHOD [ARG] | key KEYCODE | drag FROM_X TO_X | show [PATH] | restart | answer YES|NO
	public static string Execute(string line)
	{
		line = line.Trim();
		string cmd = line.Split(' ')[0], rest = line.Substring(cmd.Length).Trim();
		float seconds;
		KeyCode key;
		AndroidDialogResult answer;
		switch (cmd)
		{
			case "":
				return "";
			case "wait":
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "error: wait SECONDS";
				UnityHost.Run(seconds);
				return "";
			case "tap":
				return Tap(rest);
			case "key":
				if (!Parse(rest, out key))
					return "error: no key " + rest;
				Input.PressKey(key);
				UnityHost.Step(Frame);
				return "";
			case "drag":
				return Drag(rest);
			case "show":
				return Show(rest.Length > 0 ? rest : "UI Root");
			case "restart":
				UnityHost.NewScene();
				Boot();
				return "";
			case "answer":
				if (!Parse(rest, out answer))
					return "error: answer YES|NO";
				if (!AndroidDialog.AnswerOpen(answer))
					return "error: no dialog is open";
				UnityHost.Step(Frame);
				return "";
		}
		return "error: unknown command " + cmd;
	}

	// A finger drawn across the field (nothing hovered): down at FROM_X, a held frame at TO_X, up; shows the camera's x.
	static string Drag(string rest)
	{
		string[] w = rest.Split(' ');
		float from, to;
		if (w.Length != 2 || !float.TryParse(w[0], NumberStyles.Float, CultureInfo.InvariantCulture, out from) || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out to))
			return "error: drag FROM_X TO_X";
		UICamera.hoveredObject = null;
		Input.PressMouse(0, new Vector3(from, Screen.height / 2f, 0));
		UnityHost.Step(Frame);
		Input.MoveMouse(new Vector3(to, Screen.height / 2f, 0));
		UnityHost.Step(Frame);
		Input.ReleaseMouse(0, new Vector3(to, Screen.height / 2f, 0));
		UnityHost.Step(Frame);
		return "camera x " + Camera.main.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture);
	}

	// a value of that enum
	static bool Parse<T>(string s, out T value) where T : struct, Enum
	{
		return Enum.TryParse(s, true, out value);
	}

	// What a wired NGUI button does: the touched object is hovered, the method goes to the nearest object
	// from it upward that has a script with it; a disabled button takes no touch, a toggle turns on (or over). The path may hold spaces; then the method, an argument.
	static string Tap(string rest)
	{
		List<string> w = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		for (int n = 1; n <= 2 && n <= w.Count; n++)
		{
			string path = string.Join(" ", w.Take(w.Count - n));
			GameObject go = Find(path);
			if (go == null)
				continue;
			string method = w[w.Count - n];
			UIButton button = go.GetComponent<UIButton>();
			if (button != null && !button.isEnabled)
				return "error: " + path + " is disabled";
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (!Receives(t.gameObject, method))
					continue;
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null)
					toggle.value = toggle.group != 0 || !toggle.value;
				UICamera.hoveredObject = go;
				if (n == 2)
					t.gameObject.SendMessage(method, Arg(w[w.Count - 1]));
				else
					t.gameObject.SendMessage(method);
				UnityHost.Step(Frame);
				return "";
			}
			return "error: nothing at or above " + path + " has " + method;
		}
		return "error: no active object at " + rest;
	}

	// an int, a float, a bool or else the word
	static object Arg(string s)
	{
		int i;
		float f;
		bool b;
		if (int.TryParse(s, out i))
			return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		return bool.TryParse(s, out b) ? (object)b : s;
	}

	// a button is wired to a method of a script (the game's, NGUI's or a plugin's), not to one of the engine's own
	static bool Receives(GameObject go, string method)
	{
		Type[] types;
		if (!receivers.TryGetValue(method, out types))
			receivers[method] = types = typeof(CModeControl).Assembly.GetTypes().Concat(typeof(MonoBehaviour).Assembly.GetTypes())
				.Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace != "UnityEngine" && t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Any(m => m.Name == method && m.GetParameters().Length <= 1)).ToArray();
		return types.Any(t => go.GetComponent(t) != null);
	}

	// An active object by its path from a scene root; "name[k]" is the k-th active child of that name (from 0).
	public static GameObject Find(string path)
	{
		Transform t = null;
		foreach (string part in path.Trim().Trim('/').Split('/'))
		{
			Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
			string name = m.Groups[1].Value;
			int k = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
			if (t == null)
			{
				GameObject r = GameObject.Find(name);
				t = r != null && k == 0 ? r.transform : null;
			}
			else
				t = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.name == name && c.gameObject.activeSelf).Skip(k).FirstOrDefault();
			if (t == null)
				return null;
		}
		return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
	}

	// The screen as text: each active label ("text"), sprite ([name]), button and toggle under the path, one a line.
	static string Show(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			return "error: no active object at " + path;
		StringBuilder sb = new StringBuilder();
		List(go.transform, path.Trim().Trim('/'), sb);
		return sb.ToString().TrimEnd();
	}

	static void List(Transform t, string path, StringBuilder sb)
	{
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIButton button = t.GetComponent<UIButton>();
		UIToggle toggle = t.GetComponent<UIToggle>();
		string s = (label != null && !string.IsNullOrEmpty(label.text) ? " \"" + label.text.Replace("\n", "\\n") + "\"" : "")
			+ (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) ? " [" + sprite.spriteName + "]" : "")
			+ (button != null ? (button.isEnabled ? " <button>" : " <button off>") : "")
			+ (toggle != null ? (toggle.value ? " <on>" : " <off>") : "");
		if (s.Length > 0)
			sb.Append(path).Append(s).Append('\n');
		Dictionary<string, int> seen = new Dictionary<string, int>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf)
				continue;
			int k;
			seen.TryGetValue(c.name, out k);
			seen[c.name] = k + 1;
			List(c, path + "/" + c.name + (k > 0 ? "[" + k + "]" : ""), sb);
		}
	}
}
