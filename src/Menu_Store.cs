/*
 * Runs the store tab: slot 0 trades HpTotal for 20 gems, slots 1 and 2 grant gems or HpTotal after
 * an ad, and slots 3 to 9 pass a product ID to IAPManager. Each of the first three slots has a
 * remaining cool time that Init restores from PlayerPrefs minus AttendanceSystem.GetTimeSpan and
 * OnGameQuit writes back. While a cool time is above zero, that row's overlay shows and clicks on
 * the slot do nothing. A MainUISystem routine is started for each slot whose cool time is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Menu_Store : BottomMenu {

	public Element_Store[] elements = new Element_Store[storeElementCount];
	public Image iconEffect;
	/// <summary>
	/// Slot count shared by the elements array and AllElementSet.
	/// </summary>
	public const int storeElementCount = 10;
	/// <summary>
	/// Value each cool time is reset to after its slot is used.
	/// </summary>
	public const int coolTimeJewel = 180; 
	public const int coolTimeHp = 180;
	public const int coolTimeChange = 180;

	public int remainCoolTimeJewel;
	public int remainCoolTimeHp;
	public int remainCoolTimeChange;

	Coroutine effectRoutine;


	public override void Init()
	{
		// Subtracting the elapsed span turns the saved remainders into current ones; e.g. 180
		// saved and 100 elapsed leaves 80 and starts the routine, while 200 elapsed gives -20,
		// clamped to 0.
		int time = AttendanceSystem.GetTimeSpan ();

		remainCoolTimeJewel = PlayerPrefs.GetInt ("cool_jw", 0) - time;
		remainCoolTimeHp = PlayerPrefs.GetInt ("cool_hp", 0) - time;
		remainCoolTimeChange = PlayerPrefs.GetInt ("cool_cg", 0) - time;

		if (remainCoolTimeChange <= 0) {
			remainCoolTimeChange = 0;
		} else {
			MainUISystem.instance.StartStoreChangeRoutine (elements [0]);
		}
		if (remainCoolTimeJewel <= 0) {
			remainCoolTimeJewel = 0;
		} else {
			MainUISystem.instance.StartStoreJewelRoutine (elements [1]);
		}
		if (remainCoolTimeHp <= 0) {
			remainCoolTimeHp = 0;
		} else {
			MainUISystem.instance.StartStoreHeartRoutine (elements [2]);
		}

		// Runs after the cool times are set, because the overlays read them.
		AllElementSet ();
	}

	public override void OnSelected(){
		base.OnSelected ();
		AllElementSet ();
	}

	/// <summary>
	/// Saves the raw remainders; Init subtracts the elapsed span on the next start.
	/// </summary>
	public override void OnGameQuit(){
		base.OnGameQuit ();
		PlayerPrefs.SetInt ("cool_jw", remainCoolTimeJewel);
		PlayerPrefs.SetInt ("cool_hp", remainCoolTimeHp);
		PlayerPrefs.SetInt ("cool_cg", remainCoolTimeChange);
	}

	void AllElementSet(){
		for (int i = 0; i < storeElementCount; i++) {
			EachElementSet (i);
		}
	}

	void EachElementSet(int index){
		
		switch (index) {
		case 0:
			// The exchange price is st_LevelUpCost times 12 below step level 500 and times 8 from
			// 500 on; e.g. a cost of 1000 at step 40 gives 12000.
			SimpleHealingPoint cost0 = PlayerData.st_LevelUpCost.Clone ();
			if (PlayerData.Lvl_Step < 500) {
				cost0.Mult (12);
			} else {
				cost0.Mult (8);
			}

			if (PlayerData.Language == LanguageType.Korean) {
				elements [index].txt_Name.text = "보석 20개 교환";
			} else {
				elements [index].txt_Name.text = "20 Gems";
			}

			elements [index].txt_Cost.text = cost0.ToString ();


			if (remainCoolTimeChange > 0) {
				elements [index].ConditionSetActive (true);
			} else {
				elements [index].ConditionSetActive (false);
			}
			break;
		case 1:
			if (PlayerData.Language == LanguageType.Korean) {
				elements [index].txt_Name.text = "보석 20개 받기";
				elements [index].txt_Cost.text = "광고 시청";
			} else {
				elements [index].txt_Name.text = "20 Gems";
				elements [index].txt_Cost.text = "Watch Video";
			}
			if (remainCoolTimeJewel > 0) {
				elements [index].ConditionSetActive (true);
			} else {
				elements [index].ConditionSetActive (false);
			}
			break;
		case 2:
			// The ad reward amount uses the same formula as slot 0's price, so the label matches
			// what RewardCallback_Heart adds.
			SimpleHealingPoint cost2 = PlayerData.st_LevelUpCost.Clone ();
			if (PlayerData.Lvl_Step < 500) {
				cost2.Mult (12);
			} else {
				cost2.Mult (8);
			}
			if (PlayerData.Language == LanguageType.Korean) {
				elements [index].txt_Name.text = "치유력 " + cost2.ToString () + " 받기";
				elements [index].txt_Cost.text = "광고 시청";
			} else {
				elements [index].txt_Name.text = cost2.ToString () + " Healing Power";
				elements [index].txt_Cost.text = "Watch Video";
			}
			elements [index].ConditionSetActive (false);
			if (remainCoolTimeHp > 0) {
				elements [index].ConditionSetActive (true);
			} else {
				elements [index].ConditionSetActive (false);
			}
			break;
		case 3:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 200개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 200 Gems";
			}
			// Prices are fixed text in this method.
			elements [index].txt_Cost.text = "$0.99";
			elements [index].ConditionSetActive (false);
			break;
		case 4:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 500개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 500 Gems";
			}
			elements [index].txt_Cost.text = "$1.99";
			elements [index].ConditionSetActive (false);
			break;
		case 5:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 1500개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 1500 Gems";
			}
			elements [index].txt_Cost.text = "$4.99";
			elements [index].ConditionSetActive (false);
			break;
		case 6:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 3500개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 3500 Gems";
			}
			elements [index].txt_Cost.text = "$9.99";
			elements [index].ConditionSetActive (false);
			break;
		case 7:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 8000개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 8000 Gems";
			}
			elements [index].txt_Cost.text = "$19.99";
			elements [index].ConditionSetActive (false);
			break;
		case 8:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 24000개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 24000 Gems";
			}
			elements [index].txt_Cost.text = "$49.99";
			elements [index].ConditionSetActive (false);
			break;
		case 9:
			if(PlayerData.Language == LanguageType.Korean){
				elements [index].txt_Name.text = "보석 50000개 구매";
			}else{
				elements [index].txt_Name.text = "Buy 50000 Gems";
			}
			elements [index].txt_Cost.text = "$79.99";
			elements [index].ConditionSetActive (false);
			break;
		}

	}

	/// <summary>
	/// Called by AdSystem.ShowAd for slot 1; it adds 20 gems, resets the cool time and starts the
	/// jewel routine on element 1.
	/// </summary>
	void RewardCallback_Jewel(){
		PlayerData.Jewel += 20;
		remainCoolTimeJewel = coolTimeJewel;
		MainUISystem.instance.StartStoreJewelRoutine (elements [1]);
	}

	void RewardCallback_Heart(){
		SimpleHealingPoint cost2 = PlayerData.st_LevelUpCost.Clone ();
		if (PlayerData.Lvl_Step < 500) {
			cost2.Mult (12);
		} else {
			cost2.Mult (8);
		}
		// Adds the same 12× or 8× amount shown on slot 2, then refreshes the total display before
		// the cool time restarts.
		PlayerData.HpTotal.Add (cost2);
		WalkingSystem.instance.RefreshTotal ();
		remainCoolTimeHp = coolTimeHp;
		MainUISystem.instance.StartStoreHeartRoutine (elements [2]);
	}

	public void OnClickPurchase(int index){

		switch (index) {
		case 0:
			// A running cool time makes the click do nothing, with no message.
			if(remainCoolTimeChange <= 0){
				
				SimpleHealingPoint cost0 = PlayerData.st_LevelUpCost.Clone ();
				if (PlayerData.Lvl_Step < 500) {
					cost0.Mult (12);
				} else {
					cost0.Mult (8);
				}
				// Gems and the cool time are granted only when Subtract reports success; otherwise
				// the not-enough-HP message shows and the cool time stays 0.
				if (PlayerData.HpTotal.Subtract (cost0)) {
					IconEffecting (index);
					PlayerData.Jewel += 20;
					remainCoolTimeChange = coolTimeChange;
					MainUISystem.instance.StartStoreChangeRoutine (elements [0]);
				} else {
					GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.NotEnoughHp);
				}
			}
			break;
		case 1:
			if(remainCoolTimeJewel <= 0){
				// Rewards are granted only through the callback passed to ShowAd, not here.
				AdSystem.ShowAd (RewardCallback_Jewel);
			}
			break;
		case 2:
			if (remainCoolTimeHp <= 0) {
				AdSystem.ShowAd (RewardCallback_Heart);
			}
			break;
		case 3:
			// Each purchase slot passes its product ID; no gems are credited in this class.
			IAPManager.instance.BuyProductID("dreamgems_200");
			break;
		case 4:
			IAPManager.instance.BuyProductID("dreamgems_500");
			break;
		case 5:
			IAPManager.instance.BuyProductID("dreamgems_1500");
			break;
		case 6:
			IAPManager.instance.BuyProductID("dreamgems_3500");
			break;
		case 7:
			IAPManager.instance.BuyProductID("dreamgems_8000");
			break;
		case 8:
			IAPManager.instance.BuyProductID("dreamgems_24000");
			break;
		case 9:
			IAPManager.instance.BuyProductID("dreamgems_50000");
			break;
		}
	}

	/// <summary>
	/// Stops any running flash first, so the shared iconEffect image follows only the newest click.
	/// </summary>
	void IconEffecting(int index){
		if (effectRoutine != null) {
			StopCoroutine (effectRoutine);
		}

		effectRoutine = StartCoroutine (IconEffectRoutine (index));
	}
	IEnumerator IconEffectRoutine(int index){
		iconEffect.gameObject.SetActive (true);
		iconEffect.transform.SetParent (elements [index].img_Icon.transform);
		iconEffect.transform.localPosition = Vector3.zero;

		float timer = 0.5f;

		while (true) {
			timer -= Time.deltaTime;

			// Alpha starts near 0.75 and falls by 1.5 per second until the 0.5 s timer goes
			// negative.
			iconEffect.color = new Color (1f, 1f, 1f, timer * 1.5f);

			if (timer < 0f) {
				break;
			}
			yield return null;
		}
	}

}
