/*
 * Shows and buys the star enhancement upgrades as one Element_Enhance row per StarEnhanceCategory
 * value, with texts filled from PlayerData. Init and every selection of the menu redraw all rows
 * through EachElementSet. That method picks the labels, formats the current level and value, and
 * asks FormulaDerivator for a LevelUpCondition that decides the row's overlay. A level-up click
 * spends jewels, raises the stored level, flashes an effect on that row's icon and redraws only
 * that row. Korean text is used when PlayerData.Language is Korean, and English for every other
 * language.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Enhance : BottomMenu
{
    /// <summary>
    /// Rows are addressed by casting the category enum to int. StarEnhanceCategory values 0 to 7
    /// must therefore line up with elements, PlayerData.se_Cost and PlayerData.se_NeedLevel.
    /// </summary>
    public const int elementCount = 8;

    /// <summary>
    /// One shared effect image, which IconEffectRoutine moves under whichever row was last
    /// upgraded.
    /// </summary>
    public Image iconEffect;

    /// <summary>
    /// Handle of the running flash, kept so that a new upgrade can stop the previous one.
    /// </summary>
    private Coroutine effectRoutine;

    public Element_Enhance[] elements = new Element_Enhance[elementCount];

    public override void Init()
    {
        AllElementSet();
    }

    /// <summary>
    /// The base behaviour runs first. Then every row is rebuilt, so level, cost and language
    /// reflect the current PlayerData.
    /// </summary>
    public override void OnSelected()
    {
        base.OnSelected();

        AllElementSet();
    }

    private void AllElementSet()
    {
        // Casts 0 to 7 to the enum. A value with no case reaches the default branch and only logs.
        for (int i = 0; i < elementCount; i++)
            EachElementSet((StarEnhanceCategory)i);
    }

    /// <summary>
    /// Fills one row in three steps: category labels and current value, then button caption and
    /// cost, then the overlay chosen by the LevelUpCondition. curLevel is the stored level plus
    /// one, which is the level the next purchase would reach.
    /// </summary>
    private void EachElementSet(StarEnhanceCategory type)
    {
        LevelUpCondition condition;
        int curLevel = 0;

        switch (type)
        {
            // Each case sets the name and explanation for the language, then reads its own Lvl_
            // and se_ fields. The cases differ only in those fields and in how the value is
            // formatted.
            case StarEnhanceCategory.TouchPerOneStar:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "스텝의 별 창조력";
                    elements[(int)type].txt_Explain.text = "별 1개 창조에 필요한 탭수";
                }
                else
                {
                    elements[(int)type].txt_Name.text = "Ability to create Dream Seed";
                    elements[(int)type].txt_Explain.text = "Taps required to create 1 Dream Seed";
                }

                curLevel = PlayerData.Lvl_TouchPerOneStar + 1;

                // A stored level of 0 means the upgrade is not yet unlocked, so level and value
                // stay blank. Otherwise the row shows, for example, "Lv.3" and the raw value.
                if (PlayerData.Lvl_TouchPerOneStar == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_TouchPerOneStar;
                    elements[(int)type].txt_Amount.text = PlayerData.se_TouchPerOneStar.ToString();
                }

                break;

            case StarEnhanceCategory.MaxStarInWalking:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "별 창조 최대치";
                    elements[(int)type].txt_Explain.text = "최대수";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Max number of Dream Seed creation";
                    elements[(int)type].txt_Explain.text = "Max number";
                }

                // Same blank-at-zero rule; the value is a plain count.
                curLevel = PlayerData.Lvl_MaxStarInWalking + 1;

                if (PlayerData.Lvl_MaxStarInWalking == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_MaxStarInWalking;
                    elements[(int)type].txt_Amount.text = PlayerData.se_MaxStarInWalking.ToString();
                }

                break;

            case StarEnhanceCategory.MaxStarInEvolution:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "행성 최대치";
                    elements[(int)type].txt_Explain.text = "최대수";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Max number of Planets";
                    elements[(int)type].txt_Explain.text = "Max number";
                }

                // Same count format, read from the MaxStarInEvolution fields.
                curLevel = PlayerData.Lvl_MaxStarInEvolution + 1;

                if (PlayerData.Lvl_MaxStarInEvolution == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_MaxStarInEvolution;
                    elements[(int)type].txt_Amount.text = PlayerData.se_MaxStarInEvolution.ToString();
                }

                break;

            case StarEnhanceCategory.AutoCreate:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "자동 창조";
                    elements[(int)type].txt_Explain.text = "일정 시간마다 별을 자동으로 창조";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Auto creation";
                    elements[(int)type].txt_Explain.text = "Auto-creation of Dream Seed";
                }

                curLevel = PlayerData.Lvl_AutoCreate + 1;

                if (PlayerData.Lvl_AutoCreate == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_AutoCreate;

                    // Adds a seconds suffix in either language. Example: se_AutoCreate 5 shows "5
                    // sec" in English.
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[(int)type].txt_Amount.text = PlayerData.se_AutoCreate + "초";
                    else
                        elements[(int)type].txt_Amount.text = PlayerData.se_AutoCreate + " sec";
                }

                break;

            case StarEnhanceCategory.HighSpeedCreate:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "고속 창조";
                    elements[(int)type].txt_Explain.text = "일정 확률로 해금된 행성중 하나를 창조";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "High-speed creation";
                    elements[(int)type].txt_Explain.text = "Probability of creating random unlocked planet";
                }

                curLevel = PlayerData.Lvl_HighSpeedCreate + 1;

                if (PlayerData.Lvl_HighSpeedCreate == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_HighSpeedCreate;
                    // Chance values are shown as one in n. Example: level 3 with
                    // se_HighSpeedCreate 20 shows "Lv.3" and "1/20".
                    elements[(int)type].txt_Amount.text = "1/" + PlayerData.se_HighSpeedCreate;
                }

                break;

            case StarEnhanceCategory.DoubleEvolution:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "2단계 진화";
                    elements[(int)type].txt_Explain.text = "확률";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Second-level evolution";
                    elements[(int)type].txt_Explain.text = "Probability";
                }

                curLevel = PlayerData.Lvl_DoubleEvolution + 1;

                if (PlayerData.Lvl_DoubleEvolution == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_DoubleEvolution;
                    // Also shown as a one-in-n chance, from se_DoubleEvolution.
                    elements[(int)type].txt_Amount.text = "1/" + PlayerData.se_DoubleEvolution;
                }

                break;

            case StarEnhanceCategory.TripleEvolution:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "3단계 진화";
                    elements[(int)type].txt_Explain.text = "확률";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Third-level evolution";
                    elements[(int)type].txt_Explain.text = "Probability";
                }

                curLevel = PlayerData.Lvl_TripleEvolution + 1;

                if (PlayerData.Lvl_TripleEvolution == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_TripleEvolution;
                    // Also a one-in-n chance, from se_TripleEvolution.
                    elements[(int)type].txt_Amount.text = "1/" + PlayerData.se_TripleEvolution;
                }

                break;

            case StarEnhanceCategory.JewelDreamFrag:
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[(int)type].txt_Name.text = "스페셜 스타";
                    elements[(int)type].txt_Explain.text = "일정 확률로 보석을 가진 별을 창조";
                }                
                else
                {
                    elements[(int)type].txt_Name.text = "Special star";
                    elements[(int)type].txt_Explain.text = "Probability of creating Seed with a gem";
                }

                curLevel = PlayerData.Lvl_JewelDreamFrag + 1;

                if (PlayerData.Lvl_JewelDreamFrag == 0)
                {
                    elements[(int)type].txt_Level.text = string.Empty;
                    elements[(int)type].txt_Amount.text = string.Empty;
                }
                else
                {
                    elements[(int)type].txt_Level.text = "Lv." + PlayerData.Lvl_JewelDreamFrag;
                    // Also a one-in-n chance, from se_JewelDreamFrag.
                    elements[(int)type].txt_Amount.text = "1/" + PlayerData.se_JewelDreamFrag;
                }

                break;

            default:
                // An unknown category only logs. curLevel stays 0, and the rest of the method
                // still runs with it.
                Debug.LogError("Error - Unknown Type : " + type.ToString());
                break;
        }

        // The condition is checked for the level about to be bought, not the current one.
        condition = FormulaDerivator.CheckCondition_StarEnhance(type, curLevel);

        // Only the caption depends on whether this is the first purchase: curLevel 1 labels the
        // button as an unlock. The cost text is the same se_Cost entry in both branches.
        if (curLevel == 1)
        {
            if (PlayerData.Language == LanguageType.Korean)
                elements[(int)type].txt_LevelUp.text = "사용하기";
            else
                elements[(int)type].txt_LevelUp.text = "Unlock";

            elements[(int)type].txt_Cost.text = PlayerData.se_Cost[(int)type].ToString();
        }
        else
        {
            if (PlayerData.Language == LanguageType.Korean)
                elements[(int)type].txt_LevelUp.text = "레벨 업";
            else
                elements[(int)type].txt_LevelUp.text = "Level Up";

            elements[(int)type].txt_Cost.text = PlayerData.se_Cost[(int)type].ToString();
        }

        switch (condition)
        {
            case LevelUpCondition.AlreadyMaxLvl:
                // MAX replaces the level text written above, and the locker is hidden only in this
                // case.
                elements[(int)type].txt_Level.text = "MAX";
                elements[(int)type].txt_Condition.text = "MAX";
                elements[(int)type].ConditionSetActive(true);
                elements[(int)type].go_Locker.SetActive(false);
                break;

            case LevelUpCondition.ConditionNotSatisfied:

                // Shows the required step level from se_NeedLevel for this category, placed on a
                // second line by the leading newline.
                if (PlayerData.Language == LanguageType.Korean)
                    elements[(int)type].txt_Condition.text = "\n스텝 Lv." + PlayerData.se_NeedLevel[(int)type];
                else
                    elements[(int)type].txt_Condition.text = "\nStep Lv." + PlayerData.se_NeedLevel[(int)type];

                elements[(int)type].ConditionSetActive(true);
                break;

            // NotEnoughCost and CanLvlUp look the same here, because jewels are only compared when
            // the button is clicked.
            case LevelUpCondition.NotEnoughCost:
            case LevelUpCondition.CanLvlUp:
                elements[(int)type].ConditionSetActive(false);
                break;

            default:
                Debug.LogError("Error - Unknown Condition : " + condition.ToString());
                break;
        }
    }

    /// <summary>
    /// index comes from the row's button and equals the category value. Every case has the same
    /// shape. When Jewel covers se_Cost[index], the cost is subtracted, the matching level is
    /// raised by one, the button sound plays through MainUISystem and the row flashes. Otherwise a
    /// NotEnoughJewel message is shown and nothing changes. Example: Jewel 500 with cost 120 leaves
    /// 380 and raises the level from 2 to 3.
    /// </summary>
    public void OnClickLevelUp(int index)
    {
        switch ((StarEnhanceCategory)index)
        {
            case StarEnhanceCategory.TouchPerOneStar:
                // Equal amounts are enough: Jewel 120 with cost 120 buys the level and leaves 0.
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_TouchPerOneStar++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.MaxStarInWalking:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_MaxStarInWalking++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.MaxStarInEvolution:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_MaxStarInEvolution++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.AutoCreate:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_AutoCreate++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.HighSpeedCreate:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_HighSpeedCreate++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.DoubleEvolution:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_DoubleEvolution++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.TripleEvolution:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_TripleEvolution++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            case StarEnhanceCategory.JewelDreamFrag:
                if (PlayerData.Jewel >= PlayerData.se_Cost[index])
                {
                    PlayerData.Jewel -= PlayerData.se_Cost[index];
                    PlayerData.Lvl_JewelDreamFrag++;

                    MainUISystem.instance.Sfx_Button();
                    IconEffecting(index);
                }
                else
                    GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NotEnoughJewel);
                break;

            default:
                Debug.LogError("Error - Unknown Type : " + ((StarEnhanceCategory)index).ToString());
                break;
        }

        // The row is redrawn whether or not the purchase went through, so its level, cost and
        // overlay follow the updated PlayerData.
        EachElementSet((StarEnhanceCategory)index);
    }

    /// <summary>
    /// Stopping the previous routine before starting a new one keeps a single flash running, so
    /// quick upgrades on different rows never drive the one shared image at the same time.
    /// </summary>
    private void IconEffecting(int index)
    {
        if (effectRoutine != null)
            StopCoroutine(effectRoutine);

        effectRoutine = StartCoroutine(IconEffectRoutine(index));
    }

    /// <summary>
    /// Moves the effect under the upgraded row's icon, centres it, then fades it. The timer starts
    /// at 0.5 and alpha is timer × 1.5, so alpha goes from 0.75 to 0 over about half a second. The
    /// image stays active afterwards, at alpha zero or below, until the next flash moves it.
    /// </summary>
    private IEnumerator IconEffectRoutine(int index)
    {
        iconEffect.gameObject.SetActive(true);
        iconEffect.transform.SetParent(elements[index].img_Icon.transform);
        iconEffect.transform.localPosition = Vector3.zero;

        float timer = 0.5f;

        while (true)
        {
            timer -= Time.deltaTime;
            iconEffect.color = new Color(1f, 1f, 1f, timer * 1.5f);

            if (timer < 0f)
                break;

            yield return null;
        }
    }
}
