/*
 * Sets up the child BuyCashButton components of a shop from parallel lists of keys, prices, coin
 * amounts and icons. GetCashButtons, run from the editor context menu, collects the buttons and
 * orders them; FillInfos then copies entry i of every list into button i and marks the last
 * hotCount buttons as hot. Back leaves the shop for the scene stored in ChangeScene.lastSceneName.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : MonoBehaviour {
	//购买按钮
	public List<BuyCashButton> cashButtons = new List<BuyCashButton>();
	//按钮图标
	public List<Sprite> cashButtonsIcons = new List<Sprite>();
	//购买Key
	public List<string> itemsPurchaseKey = new List<string>();
	//价格
	public List<float> itemsPurchasePrice = new List<float>();
	//增加的金币数
	public List<int> itemsAddCoinCount = new List<int>();
	//额外增加的金币数
	public List<int> itemsTempAddCoinCount = new List<int>();
	//热卖按钮数量
	public int hotCount = 3;

	void Start () {
	
	}

	[ContextMenu("GetCashButtons")]
	public void GetCashButtons () {
		cashButtons.Clear();
		cashButtons.AddRange(gameObject.GetComponentsInChildren<BuyCashButton>());
		//按层级顺序排序
		cashButtons.Sort((a, b) => a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex());
	}

	[ContextMenu("FillInfos")]
	public void FillInfos () {
		// Every list needs at least as many entries as cashButtons, or indexing throws.
		for(int i = 0; i < cashButtons.Count; i++){
			BuyCashButton button = cashButtons[i];
			button.key = itemsPurchaseKey[i];
			button.price = itemsPurchasePrice[i];
			button.AddCoin = itemsAddCoinCount[i];
			button.tempAddCoin = itemsTempAddCoinCount[i];
			button.FillInfo();
			button.icon.sprite = cashButtonsIcons[i];
			button.icon.SetNativeSize();
			//最后几个按钮显示热卖标志
			button.hotImage.gameObject.SetActive(i >= cashButtons.Count - hotCount);
		}
	}

	public void Back () {
		// Only a return to the Garage goes through Loading.LoadScene with the Loading scene.
		if(ChangeScene.lastSceneName == "Garage"){
			Loading.LoadScene(ChangeScene.lastSceneName, "Loading");
		}
		else{
			ChangeScene.StartChange(ChangeScene.lastSceneName, 2f);
		}
	}

	private void OnBuy1 () {
	}

	private void OnBuy2 () {
	}

	private void OnBuy3 () {
	}

	private void OnBuy4 () {
	}

	private void OnBuy5 () {
	}

	private void OnBuy6 () {
	}
}
