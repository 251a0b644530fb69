// Stand-in for Tapjoy's TapjoyUnity.Tapjoy (offerwall SDK): connects on the next frame; a currency balance of 0 that only AddEarnedCurrency (a test) raises.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		const string currency = "Gem";
		static Connection connection;
		static int balance;

		public static event Action OnConnectSuccess;
#pragma warning disable 67 // raised by what this stand-in never does
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnAwardCurrencyResponse;
		public static event Action<string> OnAwardCurrencyResponseFailure;
#pragma warning restore 67
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;

		// the connection lives in the scene: a new scene connects anew
		public static bool IsConnected
		{
			get { return connection != null && connection.connected; }
		}

		public static void Connect()
		{
			if (connection == null)
				connection = new GameObject("Tapjoy").AddComponent<Connection>();
		}

		public static void GetCurrencyBalance()
		{
			if (!IsConnected)
			{
				foreach (Action<string> h in PluginEvents.Live(OnGetCurrencyBalanceResponseFailure))
					h("not connected");
				return;
			}
			foreach (Action<string, int> h in PluginEvents.Live(OnGetCurrencyBalanceResponse))
				h(currency, balance);
		}

		public static void SpendCurrency(int amount)
		{
			if (!IsConnected || amount > balance)
			{
				foreach (Action<string> h in PluginEvents.Live(OnSpendCurrencyResponseFailure))
					h(IsConnected ? "balance too low" : "not connected");
				return;
			}
			balance -= amount;
			Debug.Log("Tapjoy: spent " + amount + ", balance " + balance);
			foreach (Action<string, int> h in PluginEvents.Live(OnSpendCurrencyResponse))
				h(currency, balance);
		}

		// test only: the player earned currency on the offerwall
		public static void AddEarnedCurrency(int amount)
		{
			balance += amount;
			Debug.Log("Tapjoy: earned " + amount + ", balance " + balance);
			foreach (Action<string, int> h in PluginEvents.Live(OnEarnedCurrency))
				h(currency, amount);
		}

		class Connection : MonoBehaviour
		{
			public bool connected;

			void Update()
			{
				// Here the connection counts as made on the first frame after Connect, with no
				// network step; Tapjoy's SDK reports success only once its servers answer.
				connected = true;
				enabled = false;
				Debug.Log("Tapjoy: connected");
				foreach (Action h in PluginEvents.Live(OnConnectSuccess))
					h();
			}
		}
	}
}
