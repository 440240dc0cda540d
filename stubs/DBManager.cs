// Stand-in for the store database and billing of SIS, whose store can't be reached here: funds,
// the selected car and purchases are kept in memory on the DBManager object, which lives across
// level loads. Nothing is ever bought: isPurchased answers false unless a test calls SetPurchased.
using System.Collections.Generic;
using UnityEngine;

namespace SIS {
	public class DBManager : MonoBehaviour {
		Dictionary<string, int> funds = new Dictionary<string, int> ();
		List<string> purchased = new List<string> ();
		string selected;

		public static DBManager GetInstance () {
			return FindObjectOfType<DBManager> ();
		}

		public static bool isSelected (string id) {
			return GetInstance ().selected == id;
		}

		// What the store screen does when a car is chosen.
		public static void SetSelected (string id) {
			GetInstance ().selected = id;
		}

		public static bool isPurchased (string id) {
			return GetInstance ().purchased.Contains (id);
		}

		// For tests only: marks the item bought.
		public static void SetPurchased (string id) {
			GetInstance ().purchased.Add (id);
		}

		public static int GetFunds (string currency) {
			return GetInstance ().funds.GetValueOrDefault (currency);
		}

		public static void IncreaseFunds (string currency, int amount) {
			GetInstance ().funds[currency] = GetFunds (currency) + amount;
		}
	}
}
