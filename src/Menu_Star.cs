/*
 * Fills and upgrades the planet rows of the bottom menu, looping from index 1, so element 0 is
 * never set here. A row whose start level is -1 is drawn locked with only its name; any other row
 * shows level, increase, cost and the power earned over the planet's interval. OnClickLevelUp pays
 * cost_Stars from HpTotal, raises the level, redraws that row and flashes its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Menu_Star : BottomMenu {


	public Element_Star[] elements = new Element_Star[PlayerData.combineStarVariarity];
	public Image iconEffect;

	Coroutine effectRoutine;


	public override void Init()
	{
		AllElementSet ();
	}

	public override void OnSelected(){
		base.OnSelected ();
		AllElementSet ();
	}

	public void AllElementSet(){
		
		for(int i = 1; i < PlayerData.combineStarVariarity; i++){
			EachElementSet (i);
		}

	}

	public void EachElementSet(int index){

		// A start level of -1 draws the row locked: dim icon, blank level and value text,
		// requirement overlay on, and only the name filled.
		if (PlayerData.GetStartStarLevel (index) == -1) {

			elements [index].img_Icon.color = new Color (0f, 0f, 0f, 0.3f);
			elements[index].txt_Level.text = string.Empty;
			elements [index].ConditionSetActive (true);

			elements [index].txt_Value.text = string.Empty;
			elements [index].txt_Name.text = LanguageManager.planetName [index, (int)PlayerData.Language];
			return;
		}


			
		elements [index].img_Icon.color = Color.white;

		elements [index].txt_Level.text = "Lv." + PlayerData.GetStarLevel (index);

		elements [index].ConditionSetActive (false);

		elements [index].txt_Increase.text = "+" + PlayerData.GetStarPowerIncrease (index);

		elements [index].txt_Cost.text = PlayerData.GetStarCostToLevelUp (index).ToString ();

		SimpleHealingPoint power = PlayerData.GetStarPower (index).Clone ();
		// The interval grows by 30 seconds per index, and the shown power is GetStarPower's value
		// times that interval; e.g. index 2 gives 60, so the text reads power × 60 over 60 sec.
		int timeInterval = index * 30;
		power.Mult (timeInterval);

		if (PlayerData.Language == LanguageType.Korean) {
			elements [index].txt_Value.text = power.ToString () + " / " + timeInterval.ToString () + "초";
		} else {
			elements [index].txt_Value.text = power.ToString () + " / " + timeInterval.ToString () + "sec";
		}

		elements [index].txt_Name.text = LanguageManager.planetName [index, (int)PlayerData.Language];

	}

	public void OnClickLevelUp(int index){

		// The level rises only when Subtract reports success on this planet's cost_Stars entry;
		// otherwise the not-enough-HP message is shown.
		if (PlayerData.HpTotal.Subtract (PlayerData.cost_Stars [index])) {
			PlayerData.StarLevelUp (index);
			EachElementSet (index);
			WalkingSystem.instance.RefreshTotal ();
			MainUISystem.instance.Sfx_Button ();
			IconEffecting (index);
		} else {
			GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.NotEnoughHp);
		}

	}



	/// <summary>
	/// Stops any running flash first, so the shared iconEffect image follows only the newest
	/// level-up.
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

		// The flash starts near 0.75 alpha (0.5 × 1.5) and fades each frame until the 0.5 s timer
		// drops below zero.
		while (true) {
			timer -= Time.deltaTime;

			iconEffect.color = new Color (1f, 1f, 1f, timer * 1.5f);

			if (timer < 0f) {
				break;
			}
			yield return null;
		}

	}


}
