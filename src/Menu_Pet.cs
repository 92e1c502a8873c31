/*
 * Drives the pet tab of the bottom menu: each pet variety has one UI row in elements and one scene
 * object in pets, both indexed by the same variety number. Init shows only the pets whose saved
 * level is above zero and then fills every row, and OnSelected refills the rows each time the tab
 * opens. OnClickLevelUp either hatches a level 0 pet for free or spends HpTotal on the next level,
 * then redraws just that row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Menu_Pet : BottomMenu {


	/// <summary>
	/// Rows and pet objects are parallel arrays; Init, EachElementSet and OnClickLevelUp use one
	/// index for both, so they assume both are assigned in the same variety order.
	/// </summary>
	public Element_Pet[] elements = new Element_Pet[PlayerData.petVarietyCount];
	public Pet[] pets = new Pet[PlayerData.petVarietyCount];
	public Image iconEffect;

	public NewAction newActionPanel;
	public AudioClip sfx_NewPet;

	Coroutine effectRoutine;



	public override void Init()
	{
		for (int i = 0; i < PlayerData.petVarietyCount; i++) {
			// Level 0 means not yet hatched, so the object is hidden instead of activated.
			if (PlayerData.GetPetLevel (i) > 0) {
				pets [i].gameObject.SetActive (true);
				pets [i].Active ();
			} else {
				pets [i].gameObject.SetActive (false);
			}
		}

		AllElementSet ();
	}

	public override void OnSelected(){
		base.OnSelected ();
		AllElementSet ();
	}

	public void AllElementSet(){
		for (int i = 0; i < PlayerData.petVarietyCount; i++) {
			EachElementSet (i);
		}
	}

	public void EachElementSet(int index){

		elements [index].txt_Name.text = LanguageManager.petName[index, (int)PlayerData.Language];
		if (PlayerData.GetPetLevel (index) > 0) {
			
			elements [index].img_Icon.color = new Color (1f, 1f, 1f, 1f);

			elements [index].txt_Level.text = "Lv." + PlayerData.GetPetLevel (index);

			if (PlayerData.Language == LanguageType.Korean) {
				elements [index].txt_Explain.text = PlayerData.pet_HpPerSecond [index].ToString () + " / 초";
			} else {
				elements [index].txt_Explain.text = PlayerData.pet_HpPerSecond [index].ToString () + " / sec";
			}

			elements [index].ConditionSetActive (false);
			// Shows the step increase at the pet's unlock level plus its current level; e.g.
			// unlock level 20 at pet level 3 reads GetStepIncrease(23).
			var step = PlayerData.GetStepIncrease (PlayerData.petUnlockLevel [index]+PlayerData.GetPetLevel (index));
			elements [index].txt_LevelUp.text =  "+" + step.ToString() + "\n";
			elements [index].txt_Cost.text = PlayerData.pet_CostToNextLevel [index].ToString ();

			elements [index].heart.SetActive (true);

		} else {

			// Unhatched rows get a black icon at 30% alpha and blank level and explanation text.
			elements [index].img_Icon.color = new Color (0f, 0f, 0f, 0.3f);
			elements [index].txt_Level.text = string.Empty;
			elements [index].txt_Explain.text = string.Empty;

			// The requirement overlay appears only while the step level is below this pet's unlock
			// level; otherwise the row offers Birth with no cost shown.
			if (PlayerData.Lvl_Step < PlayerData.petUnlockLevel [index]) {
				if (PlayerData.Language == LanguageType.Korean) {
					elements [index].txt_Condition.text = "스텝 Lv" + PlayerData.petUnlockLevel [index];
				} else {
					elements [index].txt_Condition.text = "Step Lv" + PlayerData.petUnlockLevel [index];
				}
				elements [index].ConditionSetActive (true);
			} else {
				elements [index].ConditionSetActive (false);
			}
			elements [index].heart.SetActive (false);
			if (PlayerData.Language == LanguageType.Korean) {
				elements [index].txt_LevelUp.text = "탄생";
			} else {
				elements [index].txt_LevelUp.text = "Birth";
			}
			elements [index].txt_Cost.text = string.Empty;
		}

	}

	public void OnClickLevelUp(int index){

		// Hatching takes no HpTotal; it runs PetLevelUp, shows and activates the pet, plays the
		// new-pet panel and sound, and updates the walking background.
		if (PlayerData.GetPetLevel(index) == 0) {
			PlayerData.PetLevelUp (index);
			pets [index].gameObject.SetActive (true);
			pets [index].Active ();
			EachElementSet (index);
			MainUISystem.instance.Sfx_Button ();
			GetBrandNewPet (index);

			WalkingBgManager.instance.SetPetBg ();

			return;
		}
		// Later levels go ahead only when Subtract reports success on the cost; RefreshTotal then
		// updates the shown total.
		if (PlayerData.HpTotal.Subtract (PlayerData.pet_CostToNextLevel [index])) {
			PlayerData.PetLevelUp (index);
			EachElementSet (index);
			WalkingSystem.instance.RefreshTotal ();
			MainUISystem.instance.Sfx_Button ();
		} else {
			GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.NotEnoughHp);
		}


	}

	void GetBrandNewPet(int index){
		newActionPanel.NewPetAction (index);
		SoundManager.instance.PlayLowFrequencyFx (sfx_NewPet);
	}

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

			iconEffect.color = new Color (1f, 1f, 1f, timer * 1.5f);

			if (timer < 0f) {
				break;
			}
			yield return null;
		}

	}


}
