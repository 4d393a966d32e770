// Stand-in for the Zallalin ads and billing SDK: no store and no ads are reached. Billing answers
// unpaid: a bill succeeds only after a test's own call has set paid, and that pays one bill.
using UnityEngine;

public class ZallalinComponent : MonoBehaviour {
	public virtual void BuySucceeded () {
	}
}

public class ZallalinSDK {
	static ZallalinSDK instance = new ZallalinSDK ();
	public bool paid;
	public bool interstitialOff;

	public static ZallalinSDK Instance () {
		return instance;
	}

	public void BillItem (ZallalinComponent component, string key) {
		if (paid) {
			paid = false;
			component.BuySucceeded ();
		}
	}

	public void CloseAdMobeInterstitialAllTheTime () {
		interstitialOff = true;
	}
}
