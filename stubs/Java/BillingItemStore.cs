// Stand-in for the billing service behind com.brinoza.tools.amazon.ItemStore. It answers unpaid:
// billing not supported, every product valid, every purchase FAILED, and a restore lists only the
// products marked paid, which only a test's own call (MarkPaid) can do. Answers reach the callback
// object through UnitySendMessage, so the game sees them in a later frame.
using System.Collections.Generic;
using UnityEngine;

namespace Java
{
	[JavaClass("com.brinoza.tools.amazon.ItemStore")]
	public class BillingItemStore
	{
		static List<string> paid = new List<string>();
		string callbackObject;

		public BillingItemStore(Activity activity, string callbackObject)
		{
			this.callbackObject = callbackObject;
		}

		/// <summary>For tests only: the billing service will report this product as paid.</summary>
		public static void MarkPaid(string productId)
		{
			if (!paid.Contains(productId))
				paid.Add(productId);
		}

		/// <summary>For tests only: forget every paid product.</summary>
		public static void ClearPaid() { paid.Clear(); }

		void Answer(string method, string message) { UnityPlayer.UnitySendMessage(callbackObject, method, message); }

		public bool checkBillingSupport()
		{
			Answer("OnBillingSupported", "false");
			return true;
		}

		public void validateProducts(string productIds)
		{
			foreach (string id in productIds.Split(';'))
				Answer("OnProductValidated", id);
		}

		public bool purchaseItem(string productId, string payload)
		{
			Answer("OnPurchaseStateChanged", (paid.Contains(productId) ? "PURCHASED;" : "FAILED;") + productId);
			return true;
		}

		public bool restorePurchasedItems()
		{
			Answer("OnRestoreTransactions", string.Join(";", paid));
			return true;
		}

		public void onDestroy() { }
	}
}
