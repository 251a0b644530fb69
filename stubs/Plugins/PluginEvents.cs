// Stand-in support for the plugins' callbacks: handlers whose object was destroyed (an earlier scene) are skipped.
using System;
using System.Collections.Generic;

static class PluginEvents
{
	internal static List<T> Live<T>(T handlers) where T : Delegate
	{
		List<T> live = new List<T>();
		if (handlers == null)
			return live;
		foreach (Delegate h in handlers.GetInvocationList())
		{
			UnityEngine.Object o = h.Target as UnityEngine.Object;
			if ((object)o == null || o != null)
				live.Add((T)h);
		}
		return live;
	}
}
