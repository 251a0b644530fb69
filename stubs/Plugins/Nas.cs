// Stand-in for Appang's Nas offerwall (Nas.Plugin, Nas.EventHandler): a point balance of 0 that only AddPoint (a test) raises; answers go to the EventHandler on the handler object.
using UnityEngine;

namespace Nas
{
	public abstract class EventHandler : MonoBehaviour
	{
		public abstract void OnNASWallClose();
		public abstract void OnUserPointSuccess(int point, string unit);
		public abstract void OnUserPointError(int code);
		public abstract void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit);
		public abstract void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount);
		public abstract void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode);
	}

	// every item costs 1 point
	public class Plugin
	{
		public static Plugin Instance = new Plugin();

		const string unit = "point";
		int point;
		string handlerName;

		public void init(bool testMode, string userId, string handlerName)
		{
			this.handlerName = handlerName;
			Debug.Log("Nas: init " + userId);
		}

		public void open(string userData)
		{
			// Here the wall closes within this call, while the real offerwall stays open until the
			// player leaves it and sends OnNASWallClose only then.
			Debug.Log("Nas: offerwall opened and closed");
			EventHandler h = Handler();
			if (h != null)
				h.OnNASWallClose();
		}

		public void getUserPoint()
		{
			EventHandler h = Handler();
			if (h != null)
				h.OnUserPointSuccess(point, unit);
		}

		public void purchaseItem(string itemId, int purchaseCount)
		{
			EventHandler h = Handler();
			if (h == null)
				return;
			if (purchaseCount > point)
			{
				h.OnPurchaseItemNotEnoughPoint(itemId, purchaseCount);
				return;
			}
			point -= purchaseCount;
			Debug.Log("Nas: bought " + purchaseCount + " x " + itemId + ", points " + point);
			h.OnPurchaseItemSuccess(itemId, purchaseCount, point, unit);
		}

		// test only: the player earned points on the offerwall
		public void AddPoint(int amount)
		{
			point += amount;
			Debug.Log("Nas: earned " + amount + ", points " + point);
		}

		EventHandler Handler()
		{
			GameObject go = handlerName == null ? null : GameObject.Find(handlerName);
			EventHandler h = go == null ? null : go.GetComponent<EventHandler>();
			if (h == null)
				Debug.LogError("Nas: no EventHandler on '" + handlerName + "'");
			return h;
		}
	}
}
