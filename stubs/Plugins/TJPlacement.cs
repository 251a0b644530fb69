// Stand-in for Tapjoy's TapjoyUnity.TJPlacement and TJActionRequest: content is available once requested; showing it shows and dismisses at once, with no reward.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
#pragma warning disable 67 // raised by content, which this stand-in never has
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;
#pragma warning restore 67

		public string name;
		bool available;

		public static TJPlacement CreatePlacement(string name)
		{
			TJPlacement p = new TJPlacement();
			p.name = name;
			return p;
		}

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected)
			{
				foreach (Action<TJPlacement, string> h in PluginEvents.Live(OnRequestFailure))
					h(this, "not connected");
				return;
			}
			available = true;
			foreach (Action<TJPlacement> h in PluginEvents.Live(OnRequestSuccess))
				h(this);
			if (available)
				foreach (Action<TJPlacement> h in PluginEvents.Live(OnContentReady))
					h(this);
		}

		public bool IsContentAvailable()
		{
			return available;
		}

		public void ShowContent()
		{
			if (!available)
				return;
			// Shown content is dismissed within this same call here, while Tapjoy's SDK sends
			// OnContentDismiss only when the player closes it.
			available = false;
			Debug.Log("Tapjoy: show " + name);
			foreach (Action<TJPlacement> h in PluginEvents.Live(OnContentShow))
				h(this);
			foreach (Action<TJPlacement> h in PluginEvents.Live(OnContentDismiss))
				h(this);
		}
	}

	public class TJActionRequest
	{
		public void Completed()
		{
			Debug.Log("Tapjoy: request completed");
		}
	}
}
