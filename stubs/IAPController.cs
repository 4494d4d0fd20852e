// Stand-in for the store's billing (in-app purchases), which cannot be had here. Every purchase
// answers unpaid; only a test's own call sets testPays to make it pay.
using UnityEngine;

public class IAPController {
	public static IAPController instance;

	public bool testPays;

	public IAPController() {
		instance = this;
	}

	public void BuyProduct(string productId, Actions.VoidBool onResult) {
		Debug.Log("Store: " + productId + (testPays ? " paid" : " not paid"));
		onResult(testPays);
	}
}
