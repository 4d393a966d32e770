/*
 * Shop button for one purchasable item: ClickBuy asks ZallalinSDK to bill the item named by key,
 * and BuySucceeded adds AddCoin to the user's money and, when removeAd is set, calls
 * CloseAdMobeInterstitialAllTheTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCashButton : ZallalinComponent{

	public string key;
	public int AddCoin;
	public bool removeAd;
	public Text addText;

	public int tempAddCoin;
	public Text tempAddCoinText;

	public float price;
	public Text priceText;

	public Image icon;
	public Image hotImage;

	void Start(){
	}


	public void ClickBuy(){
		ZallalinSDK.Instance().BillItem(this,key);
	}

	public override void BuySucceeded(){
		Main.Sington().GetUserData().money += AddCoin;
		Debug.Log ("BuyOK");


		if (removeAd) {
			ZallalinSDK.Instance ().CloseAdMobeInterstitialAllTheTime ();
		}
	}
	[ContextMenu("FillInfo")]
	public void FillInfo()
	{
		addText.text = AddCoin.ToString();
		if(tempAddCoinText!=null){
			tempAddCoinText.text=tempAddCoin.ToString();
		}
		// Price is shown with two decimals, for example 1.5 as "$1.50".
		priceText.text = "$"+price.ToString("f2");
	}
}
