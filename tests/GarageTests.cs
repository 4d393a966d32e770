/*
 * Drives the garage and shop screens end to end. Build assembles a Garage scene from hand-made
 * parts, and each test then calls the same methods the UI buttons would. Dialogs are answered
 * through InfoWindowsCtrl, and frames are played so that delayed scene loads happen. Coins,
 * unlocks and levels are read back from Main's user data and the car records, and they carry over
 * between calls within a test. The assertions agree with a starting purse of 500 coins: Car2 costs
 * 300 and its first upgrade 150, so buying and upgrading leaves 50.
 */
using System;
using System.IO;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : SceneTest {
	Garage garage;
	InfoWindowsCtrl info;
	DailyBonusCtrl daily;
	GameObject carLock, upgradeButton;
	/// <summary>
	/// One SDK instance is shared by all tests, so its flags are reset in the constructor.
	/// Real-money calls succeed here only after a test sets paid to true.
	/// </summary>
	ZallalinSDK sdk = ZallalinSDK.Instance ();

	public GarageTests () {
		GDEDataManager.Init ("gde_data");
		// With both flags false, real-money purchases do nothing and interstitials stay on.
		sdk.paid = sdk.interstitialOff = false;
	}

	/// <summary>
	/// Read again on each access, so an assertion sees the coins left after the latest purchase.
	/// </summary>
	static int Money => Main.Sington ().GetUserData ().money;

	/// <summary>
	/// Returns a UITween whose tweenName equals its object name, in the given active state. Tests
	/// read the panel's visibility through activeSelf on the returned object.
	/// </summary>
	static GameObject Panel (string name, bool shown) {
		UITween tween = Make<UITween> (name);
		tween.tweenName = name;
		tween.gameObject.SetActive (shown);
		return tween.gameObject;
	}

	/// <summary>
	/// The stat assertions compare the fill amounts of maxImage and valueImage.
	/// </summary>
	static ImageSlot Slot () {
		ImageSlot slot = Make<ImageSlot> ();
		slot.maxImage = Make<Image> ();
		slot.valueImage = Make<Image> ();
		return slot;
	}

	// The Garage scene as the engine would load it, played to its first frame.
	void Build () {
		// The level is loaded before any part is made. A second Build in the same test starts the
		// page over from the saved data.
		Application.LoadLevel ("Garage");
		info = Make<InfoWindowsCtrl> ();
		info.infoText = Make<Text> ();
		info.noButton = new GameObject ("no");
		// Found later by GameObject.Find under this exact name.
		Make<Text> ("CarNeedRealMoneyText");
		carLock = Panel ("CarLock", false);
		upgradeButton = Panel ("UpgradeButton", true);
		daily = Make<DailyBonusCtrl> ();
		daily.gameObject.SetActive (false);
		// One button prefab with a selectMark child serves both lists. Tests read which item is
		// selected from each spawned button's selectMark.
		ItemBuyButton button = Make<ItemBuyButton> ();
		button.selectMark = new GameObject ("mark");
		button.selectMark.transform.SetParent (button.transform, false);
		garage = Make<Garage> ();
		garage.daily = daily.gameObject;
		garage.busSpace = garage.transform;
		garage.leftButton = Make<Image> ().gameObject;
		garage.rightButton = Make<Image> ().gameObject;
		garage.carNeedMoney = Make<Text> ();
		garage.upDateNeedMoney = Make<Text> ();
		garage.fullDateNeedMoney = Make<Text> ();
		garage.nowCarIndex_text = Make<Text> ();
		garage.speedImageSlot = Slot ();
		garage.handingImageSlot = Slot ();
		garage.paints = Make<ItemListCtrl> ();
		garage.paints.notification = "ChangeColor";
		garage.wheels = Make<ItemListCtrl> ();
		garage.wheels.notification = "ChangeWheel";
		garage.paints.buttonPrefab = garage.wheels.buttonPrefab = button;
		// One 0.02 s frame lets the components run their start-up, which fills the page for the
		// saved car.
		Play (0.02f);
	}

	[Fact]
	public void BrowseStartsOnTheSavedCarWithItsPageAndClampsLeftAndRight () {
		// Saving Car2 before Build opens the page on it. The index text is 1-based, so "2" goes
		// with carShows[1], and the lock shows because Car2 starts locked.
		Main.Sington ().GetUserData ().nowcar = "Car2";
		Build ();
		Assert.Equal ("2", garage.nowCarIndex_text.text);
		Assert.True (garage.carShows[1].activeSelf && !garage.carShows[0].activeSelf && carLock.activeSelf);
		// Coin price, upgrade price, full-upgrade price and real-money price of Car2, joined into
		// one string.
		Assert.Equal ("300 150 $0.99 $1.99", string.Join (" ", garage.carNeedMoney.text, garage.upDateNeedMoney.text, garage.fullDateNeedMoney.text, GameObject.Find ("CarNeedRealMoneyText").GetComponent<Text> ().text));
		Assert.Equal (new[] { "Wheel2a", "Wheel2b" }, garage.wheels.buttons.Select (b => b.data.Key));
		Assert.True (garage.wheels.buttons[0].selectMark.activeSelf && !garage.wheels.buttons[1].selectMark.activeSelf);
		// From car 2, the first OnLeft reaches car 1. The second is clamped there and turns the
		// left button gray.
		garage.OnLeft ();
		garage.OnLeft ();
		Assert.Equal ("1", garage.nowCarIndex_text.text);
		Assert.False (carLock.activeSelf);
		Assert.Equal (Color.gray, garage.leftButton.GetComponent<Image> ().color);
		Assert.Equal (28 / 70f, garage.speedImageSlot.valueImage.fillAmount, 4);
		Assert.Equal (40 / 70f, garage.speedImageSlot.maxImage.fillAmount, 4);
		Assert.Equal (21 / 60f, garage.handingImageSlot.valueImage.fillAmount, 4);
		// From car 1, three OnRight calls reach car 2, then car 3, then stay on car 3. The right
		// button greys and the left turns white again.
		for (int i = 0; i < 3; i++) {
			garage.OnRight ();
		}
		Assert.Equal ("3", garage.nowCarIndex_text.text);
		Assert.Equal (Color.gray, garage.rightButton.GetComponent<Image> ().color);
		Assert.Equal (Color.white, garage.leftButton.GetComponent<Image> ().color);
	}

	[Fact]
	public void YesInTheDialogBuysAndUpgradesWithCoins () {
		Build ();
		// Car2's 300 comes out of the 500 start, leaving 200 before the 150-coin upgrade.
		garage.OnRight ();
		garage.BuyCar ();
		Assert.Equal ("Do you wanna buy this army vehicle?", info.infoText.text);
		info.OnYes ();
		Assert.True (garage.GetNowCar ().isunlcok && !carLock.activeSelf && !info.gameObject.activeSelf);
		garage.OnClickUpdate ();
		info.OnYes ();
		Assert.Equal (50, Money);
		Assert.Equal (1, garage.GetNowCar ().nowLevel);
		Assert.Equal (29 / 70f, garage.speedImageSlot.valueImage.fillAmount, 4);
	}

	[Fact]
	public void NotEnoughCoinsOffersTheShopAndNoDeclines () {
		Build ();
		// Car 3 costs more than the purse, so Yes in the buy dialog brings up the not-enough
		// message instead of buying.
		garage.OnRight ();
		garage.OnRight ();
		garage.BuyCar ();
		info.OnYes ();
		Assert.True (info.gameObject.activeSelf && info.infoText.text.StartsWith ("Not enough cash!"));
		info.OnNo ();
		Assert.False (info.gameObject.activeSelf || garage.GetNowCar ().isunlcok);
		// Upgrading the still-locked car, answered Yes twice, changes neither its level nor the
		// 500 coins.
		garage.OnClickUpdate ();
		info.OnYes ();
		info.OnYes ();
		Assert.Equal (0, garage.GetNowCar ().nowLevel);
		Assert.Equal (500, Money);
		// The shop opens only after about two seconds: nothing by 1.9 s, then within the next 0.2
		// s. ChangeScene records Garage as the scene to go back to.
		Play (1.9f);
		Assert.True (PlayUntil (() => Application.loadedLevelName == "Shop", 0.2f));
		Assert.Equal ("Garage", ChangeScene.lastSceneName);
	}

	[Fact]
	public void UpgradesStopAtLevel5AndStayAfterReopeningTheGarage () {
		Build ();
		// Each upgrade of car 1 costs 100, so three take the purse from 500 to 200. That reaches
		// level 5, where the upgrade button hides and a further OnClickUpdate opens no dialog.
		for (int i = 0; i < 3; i++) {
			garage.OnClickUpdate ();
			info.OnYes ();
		}
		Assert.Equal (200, Money);
		Assert.False (upgradeButton.activeSelf);
		garage.OnClickUpdate ();
		Assert.False (info.gameObject.activeSelf);
		// At the top level the full upgrade goes through no purchase, so paid is still true
		// afterwards.
		sdk.paid = true;
		garage.OnFullUpdate ();
		Assert.True (sdk.paid);
		// Leaving and rebuilding the garage shows that level 5 and the full speed fill were saved.
		garage.OnBack ();
		Assert.True (PlayUntil (() => Application.loadedLevelName == "SceneSelect", 3));
		Build ();
		Assert.Equal (5, garage.GetNowCar ().nowLevel);
		Assert.Equal (40 / 70f, garage.speedImageSlot.valueImage.fillAmount, 4);
	}

	[Fact]
	public void RealMoneyBuyAndFullUpgradeWorkOnlyWhenPaid () {
		Build ();
		garage.OnRight ();
		GDECarData car = garage.GetNowCar ();
		// With paid false, both real-money calls change nothing.
		garage.OnRealMoneyBuy ();
		garage.OnFullUpdate ();
		Assert.False (car.isunlcok || sdk.interstitialOff);
		Assert.Equal (0, car.nowLevel);
		sdk.paid = true;
		garage.OnRealMoneyBuy ();
		Assert.True (car.isunlcok && sdk.interstitialOff && !carLock.activeSelf);
		Assert.True (car.paint_list.Concat (car.wheel_list).All (item => item.isunlcok));
		// paid is set again so the full upgrade does not depend on the flag's state after the
		// first purchase. The full upgrade takes the car straight to level 5.
		sdk.paid = true;
		garage.OnFullUpdate ();
		Assert.Equal (5, car.nowLevel);
		Assert.False (upgradeButton.activeSelf);
	}

	[Fact]
	public void ChoosingAnUnlockedPaintOrWheelChangesTheCarAndALockedOneNothing () {
		Build ();
		GDECarData car = garage.GetNowCar ();
		// Console output is captured to check the PlaySound lines the clicks print. It is restored
		// before the assertions run.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		// Clicking an unlocked wheel selects it. PaintClick then shows the paint list with the
		// car's current paint, the first one, marked.
		garage.wheels.buttons[1].OnClick ();
		garage.PaintClick ();
		Assert.True (garage.paints.buttons[0].selectMark.activeSelf && !garage.paints.buttons[1].selectMark.activeSelf);
		garage.paints.buttons[1].OnClick ();
		Console.SetOut (console);
		Assert.Equal ("Wheel1b Paint1b", car.nowwheel.Key + " " + car.nowpaint.Key);
		Assert.True (garage.wheels.buttons[1].selectMark.activeSelf && !garage.wheels.buttons[0].selectMark.activeSelf);
		Assert.Equal ("PlaySound WheelUpdate\nPlaySound Paint\n", log.ToString ());
		// The next car's page lists its own paints; its locked one changes nothing.
		garage.OnRight ();
		Assert.Equal (new[] { "Paint2a", "Paint2b" }, garage.paints.buttons.Select (b => b.data.Key));
		// Paint2b is locked, so clicking it leaves Paint2a on car 2.
		garage.paints.buttons[1].OnClick ();
		Assert.Equal ("Paint2a", garage.GetNowCar ().nowpaint.Key);
	}

	[Fact]
	public void PlayWaitsForTheDailyBonusThenSavesTheCarAndOpensLevelSelect () {
		// An empty DailyBonusDay leaves the bonus unclaimed, so the daily panel holds up Play.
		PlayerPrefs.SetString ("DailyBonusDay", "");
		Build ();
		garage.OnRight ();
		garage.BuyCar ();
		info.OnYes ();
		garage.Play ();
		Play (3);
		Assert.Equal ("Garage", Application.loadedLevelName);
		// Claiming adds 100 to the 200 left after buying Car2, giving 300, and hides the panel.
		// The next Play loads LevelSelect and saves Car2 as the current car.
		daily.OnGetBonus ();
		Assert.True (DailyBonusCtrl.IsGot () && !daily.gameObject.activeSelf);
		Assert.Equal (300, Money);
		garage.Play ();
		Assert.True (PlayUntil (() => Application.loadedLevelName == "LevelSelect", 3));
		Assert.Equal ("Car2", Main.Sington ().GetUserData ().nowcar);
	}

	[Fact]
	public void ShopFillsItsButtonsBillsCoinsAndBackGoesToTheGarageThroughLoading () {
		Application.LoadLevel ("Shop");
		Shop shop = Make<Shop> ();
		shop.hotCount = 1;
		// Three cash buttons priced i - 0.01 dollars for 100 × i coins, so the third shows $2.99
		// for 300.
		for (int i = 1; i <= 3; i++) {
			BuyCashButton b = Make<BuyCashButton> ("b", shop.transform);
			b.addText = Make<Text> ();
			b.priceText = Make<Text> ();
			b.icon = b.hotImage = Make<Image> ();
			shop.itemsPurchaseKey.Add ("coins" + i);
			shop.itemsPurchasePrice.Add (i - 0.01f);
			shop.itemsAddCoinCount.Add (100 * i);
			shop.itemsTempAddCoinCount.Add (0);
			shop.cashButtonsIcons.Add (new Sprite ());
		}
		// This button is inactive, so GetCashButtons leaves it out and the list holds three.
		Make<BuyCashButton> ("off", shop.transform).gameObject.SetActive (false);
		shop.GetCashButtons ();
		shop.FillInfos ();
		BuyCashButton last = shop.cashButtons[2];
		Assert.Equal (3, shop.cashButtons.Count);
		Assert.Equal ("$2.99 300", last.priceText.text + " " + last.addText.text);
		Assert.True (last.hotImage.gameObject.activeSelf && !shop.cashButtons[1].hotImage.gameObject.activeSelf);
		last.removeAd = true;
		// Unpaid, the click does nothing. Once paid, it turns interstitials off because removeAd
		// is set, and adds 300 coins to 500, giving 800.
		last.ClickBuy ();
		Assert.False (sdk.interstitialOff);
		sdk.paid = true;
		last.ClickBuy ();
		Assert.True (sdk.interstitialOff);
		Assert.Equal (800, Money);
		ChangeScene.lastSceneName = "Garage";
		// Back follows lastSceneName through the Loading scene, which moves on to Garage after one
		// frame.
		shop.Back ();
		Assert.Equal ("Loading", Application.loadedLevelName);
		Play (0.02f);
		Assert.Equal ("Garage", Application.loadedLevelName);
	}
}
