/*
 * Drives the step and skill tab: one row for the tap healing level and six skill rows indexed by
 * SkillCategory values 0 to 5. Each refresh writes localized names and effect text, then asks
 * FormulaDerivator.CheckCondition_Skill about the next level to choose between the Unlock or Level
 * Up caption, the MAX state and the requirement overlay. Raising the step level costs HpTotal and
 * redraws every row, because skill requirements read the step level. Skill upgrades cost Jewel,
 * except unlocking, and redraw only that skill row and its SkillSystem button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class Menu_StepAndSkill : BottomMenu {

	public Element_StepAndSkill step;
	/// <summary>
	/// Sized 6 to match the loops over (SkillCategory)0..5; each row's index is its SkillCategory
	/// value.
	/// </summary>
	public Element_StepAndSkill[] skills = new Element_StepAndSkill[6];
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

	void AllElementSet(){
		
		StepElementSet ();

		for (int i = 0; i < 6; i++) {
			SkillElementSet ((SkillCategory)i);
		}

	}

	void StepElementSet(){
		if (PlayerData.Language == LanguageType.Korean) {
			step.txt_Name.text = "스텝 치유력";
			step.txt_Explain.text = PlayerData.st_HpPerStepOriginal + " / 탭";
		} else {
			step.txt_Name.text = "Healing Power of Step";
			step.txt_Explain.text = PlayerData.st_HpPerStepOriginal + " / Tap";
		}
		step.txt_Level.text = "Lv." + PlayerData.Lvl_Step;
		// The + text is the increase at the current step level, and the cost is st_LevelUpCost,
		// both read from PlayerData.
		SimpleHealingPoint inc = PlayerData.GetStepIncrease (PlayerData.Lvl_Step);
		step.txt_LevelUp.text = "+" + inc.ToString() + "\n";
		step.txt_Cost.text = PlayerData.st_LevelUpCost.ToString ();

		// The step row has no requirement, so its overlay is hidden on every refresh.
		step.ConditionSetActive (false);
	}

	void SkillElementSet(SkillCategory type){
		// Each case sets nextLevel to the skill's level plus one; it stays 0 only on the default
		// branch, where the error is logged.
		int nextLevel = 0;
		switch (type) {

		case SkillCategory.RealStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "리얼 스텝";
			} else {
				skills [(int)type].txt_Name.text = "Real Step";
			}

			// Level 0 means the skill is still locked, so effect and level text stay blank.
			if (PlayerData.Lvl_RealStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				// The displayed bonus is the base tap healing times the skill ratio, computed on
				// the Clone() result rather than on the PlayerData field; e.g. 10 per step with
				// ratio 3 shows 30 / Step.
				SimpleHealingPoint hp = PlayerData.st_HpPerStepOriginal.Clone ();
				hp.Mult (PlayerData.sk_RealStepBonusRatio);
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Explain.text = hp.ToString () + " / 스텝";
				} else {
					skills [(int)type].txt_Explain.text = hp.ToString () + " / Step";
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_RealStep;
			}
			nextLevel = PlayerData.Lvl_RealStep + 1;
			break;
		case SkillCategory.RunningStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "런닝 스텝";

			} else {
				skills [(int)type].txt_Name.text = "Running Step";
			}
			if (PlayerData.Lvl_RunningStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				SimpleHealingPoint hp = PlayerData.st_HpPerStepOriginal.Clone ();
				hp.Mult (PlayerData.sk_RunningStepBonusRatio);
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Explain.text = hp.ToString () + " / 하트";
				} else {
					skills [(int)type].txt_Explain.text = hp.ToString () + " / Heart";
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_RunningStep;
			}
				nextLevel = PlayerData.Lvl_RunningStep + 1;
			break;
		case SkillCategory.SpinStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "스핀 스텝";
			} else {
				skills [(int)type].txt_Name.text = "Spin Step";
			}
			if (PlayerData.Lvl_SpinStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				if (PlayerData.Language == LanguageType.Korean) {
					// Spin duration and cooldown are written as seconds, while the Fever, Star
					// Flower and Power step texts below use minutes.
					skills [(int)type].txt_Explain.text = PlayerData.sk_SpinStepDuration + "초간 스핀당 탭 치유력의 " + PlayerData.sk_SpinStepRatio + "배\n(재사용 시간 " + PlayerData.sk_SpinStepCoolTime + "초)";
				} else {
					skills [(int)type].txt_Explain.text =  PlayerData.sk_SpinStepRatio + " times power per spin for " + PlayerData.sk_SpinStepDuration + " sec (" + PlayerData.sk_SpinStepCoolTime + " sec cooldown)";
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_SpinStep;
			}
			nextLevel = PlayerData.Lvl_SpinStep + 1;
			break;
		case SkillCategory.FeverStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "피버 스텝";
			} else {
				skills [(int)type].txt_Name.text = "Fever Step";
			}
			if (PlayerData.Lvl_FeverStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Explain.text = PlayerData.sk_FeverNeedTouch + "탭 달성시\n" + PlayerData.sk_FeverDuration + "분간 탭 치유력 " + PlayerData.sk_FeverBonusRatio + "배";
				} else {
					skills [(int)type].txt_Explain.text = PlayerData.sk_FeverNeedTouch + " taps\n" + PlayerData.sk_FeverBonusRatio + " times power for " + PlayerData.sk_FeverDuration + " min" ;
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_FeverStep; 
			}
			nextLevel = PlayerData.Lvl_FeverStep + 1;
			break;
		case SkillCategory.StarFlowerStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "별꽃 스텝";
			} else {
				skills [(int)type].txt_Name.text = "Star Flower";
			}
			if (PlayerData.Lvl_StarFlowerStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Explain.text = PlayerData.sk_StarFlowerDuration + "분간 초당 " + PlayerData.sk_StarFlowerTapAmount + "회 자동 탭\n(재사용 시간 " + PlayerData.sk_StarFlowerCooltime +"분)";
				} else {
					skills [(int)type].txt_Explain.text = PlayerData.sk_StarFlowerTapAmount + " auto taps per sec for " + PlayerData.sk_StarFlowerDuration + " min (" + PlayerData.sk_StarFlowerCooltime+ " min cooldown)";
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_StarFlowerStep;
			}
			nextLevel = PlayerData.Lvl_StarFlowerStep + 1;
			break;
		case SkillCategory.PowerStep:

			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_Name.text = "파워 스텝";
			} else {
				skills [(int)type].txt_Name.text = "Power Step";
			}
			if (PlayerData.Lvl_PowerStep == 0) {
				skills[(int)type].txt_Explain.text = string.Empty;
				skills [(int)type].txt_Level.text = string.Empty;
			} else {
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Explain.text = PlayerData.sk_PowerStepDuration + "분간 탭 치유력 " + PlayerData.sk_PowerStepBonusRatio + "배\n(재사용 시간 " + PlayerData.sk_PowerStepCooltime +"분)";
				} else {
					skills [(int)type].txt_Explain.text =  PlayerData.sk_PowerStepBonusRatio + " times power for " + PlayerData.sk_PowerStepDuration + " min (" + PlayerData.sk_PowerStepCooltime+ " min cooldown)";
				}
				skills [(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_PowerStep;
			}
			nextLevel = PlayerData.Lvl_PowerStep + 1;
			break;

		default:
			Debug.LogError ("Error - Unknown Type : " + type.ToString ());
			break;
			
		}

		// The result is applied after the caption is written, so the MAX and requirement states
		// can overwrite the level and condition text set above.
		LevelUpCondition result = FormulaDerivator.CheckCondition_Skill (type, nextLevel);

		// nextLevel 1 means the skill is unlocked for free, so the caption reads Unlock and the
		// cost and heart icon are hidden; any higher level shows this skill's sk_Cost.
		if (nextLevel == 1) {
			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_LevelUp.text = "사용하기";
			} else {
				skills [(int)type].txt_LevelUp.text = "Unlock";
			}
			skills [(int)type].txt_Cost.text = string.Empty;
			skills [(int)type].heart.SetActive (false);
		} else {
			if (PlayerData.Language == LanguageType.Korean) {
				skills [(int)type].txt_LevelUp.text = "레벨 업\n";
			} else {
				skills [(int)type].txt_LevelUp.text = "Level Up\n";
			}
			skills [(int)type].txt_Cost.text = PlayerData.sk_Cost [(int)type].ToString ();
			skills [(int)type].heart.SetActive (true);
		}

		switch (result) {
		// At max level both the level and the condition text read MAX and the locker object is
		// hidden.
		case LevelUpCondition.AlreadyMaxLvl:
			skills [(int)type].txt_Level.text = "MAX";
			skills [(int)type].txt_Condition.text = "MAX";
			skills [(int)type].ConditionSetActive (true);
			skills [(int)type].locker.SetActive (false);
			break;
		case LevelUpCondition.ConditionNotSatisfied:
			// Spin Step's requirement is shown as a planet count equal to its current level, e.g.
			// level 2 shows 2 Planet; every other skill shows its sk_NeedLevel step level.
			if (type == SkillCategory.SpinStep) {
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Condition.text = "\n" + PlayerData.Lvl_SpinStep + "개 행성";
				} else {
					skills [(int)type].txt_Condition.text = "\n" + PlayerData.Lvl_SpinStep + " Planet";
				}
				skills [(int)type].ConditionSetActive (true);
			} else {
				if (PlayerData.Language == LanguageType.Korean) {
					skills [(int)type].txt_Condition.text = "\n스텝 Lv." + PlayerData.sk_NeedLevel [(int)type];
				} else {
					skills [(int)type].txt_Condition.text = "\nStep Lv." + PlayerData.sk_NeedLevel [(int)type];
				}
				skills [(int)type].ConditionSetActive (true);
			}
			break;
		case LevelUpCondition.NotEnoughCost:
		// Lacking gems does not lock the row; gems are checked only on click.
		case LevelUpCondition.CanLvlUp:
			skills [(int)type].ConditionSetActive (false);
			break;
		default:
			Debug.LogError ("Error - Unknown Condition : " + result.ToString ());
			break;
		}




	}

	public void OnClickLevelUpStep(){

		// The step level rises only when Subtract reports success on st_LevelUpCost; RefreshTotal
		// and a full redraw follow, since skill step requirements may change.
		if (PlayerData.HpTotal.Subtract (PlayerData.st_LevelUpCost)) {
			PlayerData.Lvl_Step += 1;
			WalkingSystem.instance.RefreshTotal ();
			AllElementSet ();
			MainUISystem.instance.Sfx_Button ();
			// -1 tells IconEffectRoutine to flash the step row's icon instead of a skill row.
			IconEffecting (-1);
		} else {
			GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.NotEnoughHp);
		}
	}

	public void OnClickLevelUpSkill(int skillType){
		// nextLevel is derived as in SkillElementSet, so the click and the displayed state give
		// CheckCondition_Skill the same input.
		int nextLevel = 0;

		switch ((SkillCategory)skillType) {
		case SkillCategory.RealStep:
			nextLevel = PlayerData.Lvl_RealStep + 1;
			break;
		case SkillCategory.RunningStep:
			nextLevel = PlayerData.Lvl_RunningStep + 1;
			break;
		case SkillCategory.SpinStep:
			nextLevel = PlayerData.Lvl_SpinStep + 1;
			break;
		case SkillCategory.FeverStep:
			nextLevel = PlayerData.Lvl_FeverStep + 1;
			break;
		case SkillCategory.StarFlowerStep:
			nextLevel = PlayerData.Lvl_StarFlowerStep + 1;
			break;
		case SkillCategory.PowerStep:
			nextLevel = PlayerData.Lvl_PowerStep + 1;
			break;
		}

		LevelUpCondition result = FormulaDerivator.CheckCondition_Skill ((SkillCategory)skillType, nextLevel);
		// Unlocking (nextLevel == 1) is free, so only the gem check is skipped for it; the step
		// level and planet requirements still hold.
		if (result == LevelUpCondition.CanLvlUp || (nextLevel == 1 && result == LevelUpCondition.NotEnoughCost)) {
			// For nextLevel above 1 the result here was CanLvlUp, so sk_Cost is taken from Jewel
			// without a further check.
			if (nextLevel > 1) {
				PlayerData.Jewel -= PlayerData.sk_Cost [skillType];
			}
			switch ((SkillCategory)skillType) {
			case SkillCategory.RealStep:
				PlayerData.Lvl_RealStep++;
				break;
			case SkillCategory.RunningStep:
				PlayerData.Lvl_RunningStep++;
				break;
			case SkillCategory.SpinStep:
				PlayerData.Lvl_SpinStep++;
				break;
			case SkillCategory.FeverStep:
				PlayerData.Lvl_FeverStep++;
				break;
			case SkillCategory.StarFlowerStep:
				PlayerData.Lvl_StarFlowerStep++;
				break;
			case SkillCategory.PowerStep:
				PlayerData.Lvl_PowerStep++;
				break;
			}
			// Only this skill's row and its SkillSystem button text are refreshed; the step row
			// and the other skills keep their current text.
			SkillElementSet ((SkillCategory)skillType);
			SkillSystem.instance.ButtonTextRefresh ((SkillCategory)skillType);
			IconEffecting (skillType);
			MainUISystem.instance.Sfx_Button ();
		} else if (result == LevelUpCondition.AlreadyMaxLvl) {
			GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.AlreadyMaxLevel);
		} else if (result == LevelUpCondition.NotEnoughCost) {
			GlobalMessageSystem.instance.ShowMessage (GlobalMessageType.NotEnoughJewel);
		}
	}

	/// <summary>
	/// Stops any running flash first, so only one flash uses the shared iconEffect image at a time.
	/// </summary>
	void IconEffecting(int index){
		if (effectRoutine != null) {
			StopCoroutine (effectRoutine);
		}

		effectRoutine = StartCoroutine (IconEffectRoutine (index));
	}

	/// <summary>
	/// The effect image is reparented under the chosen icon and centred; its alpha starts near 0.75
	/// and falls by 1.5 per second over the 0.5 s timer.
	/// </summary>
	IEnumerator IconEffectRoutine(int index){
		iconEffect.gameObject.SetActive (true);
		if (index == -1) {
			iconEffect.transform.SetParent (step.img_Icon.transform);
		} else {
			iconEffect.transform.SetParent (skills [index].img_Icon.transform);
		}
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
