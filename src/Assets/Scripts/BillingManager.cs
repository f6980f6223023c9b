/*
 * 商品ID表见BillingManager
 * 结果异步返回，游戏开发者注意不要同步处理结果
 * 结果返回调用BillingManager.instance.onPurcaseSuccess(purchaseSku);函数
 * 参数为购买商品名称
 */
using UnityEngine;
using System;

/// <summary>
/// Persistent singleton that maps purchase ids to store SKUs, opens the buy or video flow and
/// grants currency when a purchase result comes back. GOODS_ID, GOODS_PRICE, COINS_ADD and
/// COINS_Type are parallel arrays: index i in each describes the same item, so they must be edited
/// together and keep twelve entries.
/// </summary>
public class BillingManager : MonoBehaviour
{
	public const int GOODS_COUNT = 12;
	public static BillingManager instance;
	
	//商品ID，字符串
	public static string[] 	GOODS_ID = {"cowboy_gold_1", "cowboy_gold_2", "cowboy_gold_3", "cowboy_gold_4", "cowboy_gold_5", "cowboy_gold_6", "cowboy_gem_1", "cowboy_gem_2", "cowboy_gem_3", "cowboy_gem_4", "cowboy_gem_5","cowboy_gem_6"};
	//商品价格，人民币，单位元，浮点数
	public static float[] 	GOODS_PRICE = {6.0f, 12.0f, 24.0f, 48.0f, 96.0f, 168.0f, 6.0f, 12.0f, 24.0f, 48.0f, 96.0f, 168.0f};
	//商品加上的个数，整数
	public static int[]  	COINS_ADD = {5000 , 13000, 30000, 65000, 170000, 350000, 50, 130, 300, 650, 1700,3500};
	//商品加上的类型，枚举，金币或钻石
	public static PriceType[]	COINS_Type = {PriceType.Gold, PriceType.Gold, PriceType.Gold, PriceType.Gold, PriceType.Gold, PriceType.Gold, PriceType.Gem, PriceType.Gem, PriceType.Gem, PriceType.Gem, PriceType.Gem, PriceType.Gem};
	
	public static string[] 	LTO_ID = new string[] {"cowboy_lto_1", "cowboy_lto_2", "cowboy_lto_3"};
	
	public delegate void PlayUnityAdsSuccess();
	
	/// <summary>
	/// Stays -1 until HasUpdateSeverTime records Time.realtimeSinceStartup, so a negative value
	/// means no server time has arrived yet.
	/// </summary>
	public static float RealTimeWhenGetServeTime = -1;
	
	/// <summary>
	/// The first instance survives scene loads and renames its object to the class name; a later
	/// copy destroys its whole GameObject. debugRaycast is set on every Awake, duplicates included.
	/// </summary>
	void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
			instance = this;
            this.name = this.GetType().ToString();
            GameObject.DontDestroyOnLoad(this);
        	createBilling();
        }		
		
		AMenu.debugRaycast = true;
    }
	
	/// <summary>
	/// Only the live instance clears the static, so destroying a duplicate can't wipe the reference
	/// to the one that was kept.
	/// </summary>
	void OnDestroy()
    {
        if (this == instance)
        {
            instance = null;
        }
    }
	
	public void createBilling()
	{
	}
	
	public void closeBilling()
	{
	}
	
	/// <summary>
	/// Valid ids run 0 to 14: 0–11 index the goods arrays and 12–14 the limited offers. Id 6 is
	/// caught first and shows a video instead, so it never opens the buy dialog for GOODS_ID[6].
	/// </summary>
	public void callBilling(int id)
	{
		if(id < 0 || id >= GOODS_ID.Length + LTO_ID.Length) //error
		{
			Debug.LogError("callBilling error: wrong id");
			return;
		}
		if (id == 6)//video fast way
		{
			AMenu.mInstance.showVideo(EnumAd.AfterDice, 0);
		}
		else if (id >= GOODS_ID.Length)//limited-time offer: ids 12..14 are LTO_ID[0..2]
		{
			LimitedOfferOriData offer = LimitedOfferLoader.GetLimitedOfferOriDataID(id - GOODS_ID.Length);
			AMenu.mInstance.showDialogBuyGem(LTO_ID[id - GOODS_ID.Length], offer.price, offer.name);
		}
		else
		{
			// Builds the label from amount and currency. For example, id 2 gives "30000金币" shown
			// with price 24, with the float cast to int.
			string str = COINS_ADD[id] + (COINS_Type[id] == PriceType.Gold ? "金币" : "钻石");
			AMenu.mInstance.showDialogBuyGem(GOODS_ID[id], (int)GOODS_PRICE[id], str);
		}
	}
	
	/// <summary>
	/// Goods are searched before limited offers. The gold/gem split for analytics and sound uses i
	/// &lt; 6 rather than COINS_Type, so it depends on the first six entries being gold. A SKU
	/// matching neither list only logs an error; a null SKU throws.
	/// </summary>
	public void onPurcaseSuccess(string purchaseSku)
	{//调用这个函数提示购买成功并加钱，参数是SKU。
		for(int i=0; i<GOODS_ID.Length; i++)
		{
			if(purchaseSku.Equals(GOODS_ID[i])) //find
			{
				_doAddCoins(i);
				string str = COINS_ADD[i] + (COINS_Type[i] == PriceType.Gold ? "金币" : "钻石");
				AMenu.showToast("获得" + str);
				if (i < 6)
				{
					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.gold_buy, COINS_ADD[i]);
					AudioController.GetInstance().PlaySound(AudioName.get_golds, 1f);
				}
				else
				{
					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.diamond_buy, COINS_ADD[i]);
					AudioController.GetInstance().PlaySound(AudioName.get_diamonds, 1f);
				}
				return;
			}
		}	
		
		for(int i=0; i < LTO_ID.Length; i++)
		{
			if(purchaseSku.Equals(LTO_ID[i])) //find
			{
				// The money UI and hint appear only when BuyedItem reports true, but the offer
				// panel refreshes either way.
				if (LimitedOfferLoader.BuyedItem(i))
				{
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.LTOtrade,4.0f);
				}
				UI_Manage.GetInstance().uiSpecialOfferCreator.UpdateState();				
				return;
			}
		}
		
		Debug.LogError("onPurcaseSuccess, but goods id return error");
	}
	
	/// <summary>
	/// Adds to the in-memory total and stores the new total, then PlayerPrefs.Save forces pending
	/// preferences to disk before the money UI refreshes.
	/// </summary>
	public void _doAddCoins(int index)
	{
		PriceType type = COINS_Type[index];
		switch(type)
		{
		case PriceType.Gem:
			GameDataSave.AddGem(COINS_ADD[index]);
			GameDataSave.SaveGem(GameDataSave.Gem);
			break;
		case PriceType.Gold:
			GameDataSave.AddGold(COINS_ADD[index]);
			GameDataSave.SaveGold(GameDataSave.Gold);
			break;
		}
		PlayerPrefs.Save();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();//update UI
	}
	
	/// <summary>
	/// Creates the Java UnityPlayer class handle once, then re-reads currentActivity on every call.
	/// </summary>
	public void ShouldUpdateInteractAcitivity()
	{//interact android
		if(AndroidUnityInteract.jc == null)
			AndroidUnityInteract.jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidUnityInteract.currentActivity = AndroidUnityInteract.jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	/// <summary>
	/// The string argument is ignored; only the arrival time is kept.
	/// </summary>
	public void HasUpdateSeverTime(string str) {
		Debug.Log ("HasUpdateSeverTime");
		RealTimeWhenGetServeTime = Time.realtimeSinceStartup;
	}
	
	#region UnityAdsCallBack
	public static PlayUnityAdsSuccess playerUnityAdsSuccess = null;	
	/// <summary>
	/// The state string is ignored, so every callback, whatever its state, resets the full-screen
	/// timer and fires the registered handler if one is set.
	/// </summary>
	public void UnityAdsCallBack(string state)
	{
		AndroidUnityInteract.ResetFullScreenTime();
		if(playerUnityAdsSuccess != null)
			playerUnityAdsSuccess();
	}
	#endregion
}
