/*
 * Runs the vehicle selection screen. Start loads every Car record into cars, creates one preview
 * under busSpace per car and selects the car whose key matches the user's saved car. It then draws
 * the page and subscribes to paint, wheel and board change notifications. FreashPage redraws
 * everything for nowCar, and each action that changes nowCar or car data calls it afterward.
 * In-game purchases go through confirmation dialogs that name a handler method, while real-money
 * purchases record buyType before billing so BuySucceeded can branch on it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine.UI;

public class Garage : ZallalinComponent {
	/// <summary>
	/// cars and carShows are filled in the same order, so nowCar indexes both.
	/// </summary>
	public List<GDECarData> cars = new List<GDECarData> ();
	public int nowCar = 0;

	public Transform busSpace;
	public List<GameObject> carShows = new List<GameObject> ();
	public Transform ccamera;

	public GameObject rightButton;
	public GameObject leftButton;

	public Text carNeedMoney;
	public float maxSpeedValue = 70f;
	public float maxHandingValue = 60f;

	public ItemListCtrl paints;
	public ItemListCtrl wheels;
	public ItemListCtrl borads;

	public ImageSlot speedImageSlot;
	public ImageSlot handingImageSlot;

	public Text upDateNeedMoney;
	public Text fullDateNeedMoney;

	/// <summary>
	/// Tracks whether the CarLock banner is shown, so its show and hide tweens fire only on a
	/// change.
	/// </summary>
	bool isnowPageLock = false;

	public GameObject daily;
	public Text nowCarIndex_text;
	/// <summary>
	/// Set in Awake, so the most recently awakened Garage is the one referenced.
	/// </summary>
	public static Garage instanse = null;
	void Awake(){
		instanse = this;
	}
	// Use this for initialization
	void Start () {
		List<string> keys = Main.Sington().GetKeysBySchema("Car");
		for (int i = 0; i < keys.Count; i++)
		{
			GDECarData car;
			GDEDataManager.DataDictionary.TryGetCustom<string, object,GDECarData>(keys[i],out car);
			cars.Add(car);
		}

		for (int i = 0; i < cars.Count; i++)
		{
			GameObject carShow = (GameObject) Instantiate(Resources.Load("ShowBus/"+cars[i].toshow));
			carShow.transform.SetParent(busSpace.transform,false);
			carShows.Add(carShow);
			// If no key matches the saved car, nowCar stays at 0.
			if(cars[i].Key == Main.Sington().GetUserData().nowcar)
			{
				nowCar = i;
			}
		}
		 // The wheel banner is the default tab after the first draw.
		 FreashPage();
		 WheelClick();

		 NotificationCenter.DefaultCenter.AddObserver(this, "ChangeColor");
		 NotificationCenter.DefaultCenter.AddObserver(this, "ChangeWheel");
		 NotificationCenter.DefaultCenter.AddObserver(this, "ChangeBoard");
         if (!DailyBonusCtrl.IsGot ()) {
             daily.SetActive (true);
         }
	}

	public void Play() {
		// Starting is blocked while the daily bonus panel is visible, and the chosen car's key is
		// saved before the scene change.
		if(daily == null || !daily.gameObject.activeSelf) {
			Main.Sington().GetUserData().nowcar = GetNowCar().Key;
			ChangeScene.StartChange("LevelSelect",2f);
		}
	}
	
	void ChangeColor(NotificationCenter.Notification note)
	{
		// The notification sender must be an ItemBuyButton, and its data becomes the current
		// paint.
		GetNowCar().nowpaint = ((ItemBuyButton)note.sender).data;
		NotificationCenter.DefaultCenter.PostNotification(this,"FreashPartyBusSurface");
		DarkTonic.MasterAudio.MasterAudio.PlaySound("Paint");
	}

	void ChangeWheel(NotificationCenter.Notification note)
	{
		GetNowCar().nowwheel = ((ItemBuyButton)note.sender).data;
		NotificationCenter.DefaultCenter.PostNotification(this,"FreashPartyBusSurface");
		DarkTonic.MasterAudio.MasterAudio.PlaySound("WheelUpdate");
		wheels.FreshSelect(cars[nowCar].nowwheel.Key);
	}

	void ChangeBoard(NotificationCenter.Notification note)
	{
		NotificationCenter.DefaultCenter.PostNotification(this,"FreashPartyBusSurface");
		DarkTonic.MasterAudio.MasterAudio.PlaySound("WheelUpdate");
	}
	
	public GDECarData GetNowCar()
	{
		return cars[nowCar];
	}

	public void OnBack()
	{
		ChangeScene.StartChange("SceneSelect",2f);
	}

	void FreashPage()
	{
		// The counter is shown 1-based.
		nowCarIndex_text.text = (nowCar + 1).ToString();
		if(nowCar == 0)
			leftButton.GetComponent<Image>().color = Color.gray;
		else
			leftButton.GetComponent<Image>().color = Color.white;


		if(nowCar == cars.Count-1)
			rightButton.GetComponent<Image>().color = Color.gray;
		else
			rightButton.GetComponent<Image>().color = Color.white;


		// All previews are hidden first, so only the current car's preview remains active.
		for(int i = 0;i<carShows.Count;i++)
		{
			carShows[i].gameObject.SetActive(false);
		}
		carShows[nowCar].gameObject.SetActive(true);

		// An unlocked car hides the lock banner and a locked car shows it, each only when the
		// state changes.
		if(cars[nowCar].isunlcok)
		{
			if(isnowPageLock) {
				UITween.HideTween("CarLock");
				isnowPageLock = false;
			}
		}
		else
		{
			if(!isnowPageLock) {
				UITween.ShowTween("CarLock");
				isnowPageLock = true;
				}
		}
		// The wheel and paint lists are rebuilt for each car page.
		wheels.CreatList(cars[nowCar].wheel_list);
		paints.CreatList(cars[nowCar].paint_list);
		wheels.FreshSelect(cars[nowCar].nowwheel.Key);
		upDateNeedMoney.text = "" + cars[nowCar].upDateMoney;
		fullDateNeedMoney.text = "$0.99";
		// Level 5 is the upgrade cap, and the upgrade, full-upgrade and purchase handlers also
		// rely on it.
		if(cars[nowCar].nowLevel>=5)
		{
            UITween.HideTween("UpgradeButton");
        }
		else
        {
            UITween.ShowTween("UpgradeButton");
        }

		// A stat is its base plus level times its increment, and its cap is the level-5 value. For
		// example, speed 40 with speedAdd 4 at level 2 gives 48, out of 60, on a bar scaled to
		// maxSpeedValue 70.
		float speedValue = cars[nowCar].speed + cars[nowCar].nowLevel * cars[nowCar].speedAdd;
		float speedMaxValue = cars[nowCar].speed + 5 * cars[nowCar].speedAdd;
		float handValue = cars[nowCar].handl + cars[nowCar].nowLevel * cars[nowCar].handlAdd;
		float handMaxValue = cars[nowCar].handl + 5 * cars[nowCar].handlAdd;

		speedImageSlot.Init (maxSpeedValue, speedMaxValue);
		speedImageSlot.FreshInfo (speedValue);

		handingImageSlot.Init (maxHandingValue, handMaxValue);
		handingImageSlot.FreshInfo (handValue);
		carNeedMoney.text = ""+cars[nowCar].money;
        // Requires a scene object named CarNeedRealMoneyText that has a Text component, and it is
        // looked up on every redraw.
        GameObject.Find("CarNeedRealMoneyText").GetComponent<Text>().text = "$" + GetNowCar().buycarneedrealmoney;
	}

	string buyType = "";
	int curPage = 1;

	/// <summary>
	/// Billing starts only below the level cap, and buyType marks the purchase for BuySucceeded.
	/// </summary>
	public void OnFullUpdate()
	{
        if (cars[nowCar].nowLevel < 5)
        {
            Debug.Log(GetNowCar().fullUpdatekey);
            buyType = "FullUpdate";
            ZallalinSDK.Instance().BillItem(this, GetNowCar().fullUpdatekey);
        }
	}

	public void OnClickUpdate()
	{
		if(cars[nowCar].nowLevel >= 5)
		{
		}
		else
		{
			// The dialog is given this GameObject and the name UpgradeYes, the handler below that
			// performs the upgrade.
			InfoWindowsCtrl.AddInfo(this.gameObject,"Do you wanna upgrade this army vehicle?",
			"UpgradeYes",false,"");
		}
	}

	void UpgradeYes()
	{
		// Cash is deducted and the level raised only when the balance covers upDateMoney;
		// otherwise the player is offered the shop.
		if(Main.Sington().GetUserData().money >= cars[nowCar].upDateMoney)
		{
			Main.Sington().GetUserData().money-= cars[nowCar].upDateMoney;
			cars[nowCar].nowLevel++;
			FreashPage();
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
		}
		else
		{
			InfoWindowsCtrl.AddInfo(this.gameObject,"Not enough cash!\nDo you want to buy some?",
			"GoShop",false,"");
		}
	}

	public void BuyCar()
    {
	   InfoWindowsCtrl.AddInfo(this.gameObject,"Do you wanna buy this army vehicle?",
	   "BuyCarYes",false,"");
    }

    void BuyCarYes()
    {
        if (Main.Sington().GetUserData().money >= cars[nowCar].money)
        {
            Main.Sington().GetUserData().money -= cars[nowCar].money;
            cars[nowCar].isunlcok = true;
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        }
        else
        {
            InfoWindowsCtrl.AddInfo(this.gameObject,"Not enough cash!\nDo you want to buy some?",
            "GoShop", false, "");
        }
    }

	void GoShop()
	{
		ChangeScene.StartChange("Shop",2f);
	}

	public void OnLeft()
	{
		// Clamps at the first car.
		nowCar--;
		if(nowCar <0)
			nowCar = 0;

		FreashPage();
		InfoWindowsCtrl.ClearInfo();
	}

	public void OnRight()
	{
		nowCar++;
		// Clamps at the last car by stepping back one.
		if(nowCar == cars.Count)
			nowCar--;
		FreashPage();
		InfoWindowsCtrl.ClearInfo();
	}

	bool flag = false;
	Vector3 lastTouchPos;
	bool isMove = false;
	public void OnMoveBtn()
	{
	
	}

	public void PaintClick()
	{
		UITween.ShowTween("PaintBanner");
		UITween.HideTween("WheelBanner");
		UITween.HideTween("BoardBanner");
		paints.FreshSelect(cars[nowCar].nowpaint.Key);
		InfoWindowsCtrl.ClearInfo();
	}

	public void WheelClick()
	{
		InfoWindowsCtrl.ClearInfo();
		UITween.HideTween("PaintBanner");
		UITween.ShowTween("WheelBanner");
		UITween.HideTween("BoardBanner");
		wheels.FreshSelect(cars[nowCar].nowwheel.Key);
	}

	public void BoardClick()
	{
		UITween.HideTween("PaintBanner");
		UITween.HideTween("WheelBanner");
		UITween.ShowTween("BoardBanner");
		InfoWindowsCtrl.ClearInfo();
	}

    public void OnRealMoneyBuy()
    {
        buyType = "RealMoneyBuy";
        ZallalinSDK.Instance().BillItem(this, GetNowCar().buycarkeykey);
    }

    /// <summary>
    /// buyType decides which purchase completed. A real-money buy unlocks the car together with all
    /// of its paints and wheels.
    /// </summary>
    public override void BuySucceeded()
    {
        Debug.Log(gameObject.name + " Buy Succeeded");
        if (buyType == "RealMoneyBuy")
        {
            GetNowCar().isunlcok = true;

            for (int i = 0; i < GetNowCar().paint_list.Count; i++)
            {
                GetNowCar().paint_list[i].isunlcok = true;
            }

            for (int i = 0; i < GetNowCar().wheel_list.Count; i++)
            {
                GetNowCar().wheel_list[i].isunlcok = true;
            }
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        }
		
		if(buyType == "FullUpdate"){
			// A full upgrade sets the level straight to the cap instead of incrementing it.
			cars[nowCar].nowLevel = 5;
			FreashPage();
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
		}
    }

	// Update is called once per frame
	void Update () {
		TouchMove();
	}

	/// <summary>
	/// Swipe paging: the difference is the start point minus the current world point, so dragging
	/// left by more than 0.5 units calls OnLeft and dragging right calls OnRight. flag is cleared
	/// after one page, so one swipe moves one car.
	/// </summary>
	void TouchMove()
	{
		if(flag)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Debug.Log("aaaaaaa");
				lastTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}

				Vector3 v3 = lastTouchPos-Camera.main.ScreenToWorldPoint(Input.mousePosition);
				if(v3.x >0.5f)
				{
					flag = false;
					OnLeft();
				}
				else if(v3.x<-0.5f)
				{
					flag = false;
					OnRight();
				}
		}
		if(Input.GetMouseButtonUp(0))
		{
			flag = false;
		}
	}

    public void ShakeUnlockButtons ()
    {
        UITween.SetTweenShow("ShakeUnlockButtons");
        UITween.ShowTween("ShakeUnlockButtons");
    }
}
