// Stand-in for OpenIAB (OnePF), the phones' billing: a purchase is written to the output and answers
// unpaid; no inventory is ever reported.
using UnityEngine;

namespace OnePF {
	public static class OpenIAB {
		public static void purchaseProduct(string sku) {
			Debug.Log("OpenIAB purchaseProduct " + sku + ": unpaid");
		}
	}

	public class SkuDetails {
		public string PriceValue;
		public string CurrencyCode;
	}

	public class Inventory {
		public SkuDetails GetSkuDetails(string sku) { return null; }
	}
}
