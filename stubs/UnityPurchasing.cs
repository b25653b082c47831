// Stand-in for Unity IAP, the billing service: the IAPButton's store answers unpaid and prints
// that the purchase failed. Only a test's own call may set storePays. A plain replacement.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
	public class IAPButton : MonoBehaviour
	{
		public static bool storePays;
		public string productId;
		public UnityEvent onPurchaseComplete = new UnityEvent();

		public void PurchaseProduct()
		{
			if (storePays) onPurchaseComplete.Invoke();
			else Console.WriteLine("purchase of " + productId + " failed: not paid");
		}
	}
}
