/*
 * Skin shop with 11 entries; each has a widget in elements and a Spine skeleton asset in
 * spineDatas at the same index. A skin is in one of three states: owned (it can be selected),
 * locked by step level, or buyable with jewels. Buying also adds an HP bonus to
 * PlayerData.HpTotal. Selecting a skin swaps the skeleton asset on both the walking and running
 * characters and reinitialises them. Init applies the saved selection, and Show and every button
 * click redraw the rows and the jewel count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp_Skin : HidablePanel
{
    /// <summary>
    /// Button sprites for an owned but unselected skin and for the selected one.
    /// </summary>
    public Sprite img_buttonNormal;
    public Sprite img_buttonSelect;
    public Text txt_Jewel;

    public Element_Skin[] elements = new Element_Skin[11];

    public Spine.Unity.SkeletonDataAsset[] spineDatas = new Spine.Unity.SkeletonDataAsset[11];

    public override void Init()
    {
        base.Init();
        AllElementSet();

        // Assigns the saved skin's asset to both characters; Initialize(true) below then rebuilds
        // each character from it.
        WalkingSystem.instance.charAnimator.skeletonDataAsset = spineDatas[PlayerData.CurrentSelectedSkin];
        RunningSystem.instance.character.skeletonDataAsset = spineDatas[PlayerData.CurrentSelectedSkin];

        WalkingSystem.instance.charAnimator.Initialize(true);
        RunningSystem.instance.character.Initialize(true);
    }

    public override void Show()
    {
        base.Show();
        AllElementSet();
        txt_Jewel.text = PlayerData.Jewel.ToString();

    }

    public void AllElementSet()
    {
        for(int n = 0; n < elements.Length; n++)
        {
            EachElementSet(n);
        }
    }
    /// <summary>
    /// Draws one row in one of three states. An owned skin shows Selected or Select. A locked skin
    /// whose level is not reached gets a darkened icon and the required level. A skin whose level
    /// is reached shows its price and HP bonus.
    /// </summary>
    public void EachElementSet(int index)
    {
        elements[index].txt_Name.text = LanguageManager.skinNames[index, (int)PlayerData.Language];

        if (PlayerData.GetSkinIsUnlock(index))
        {
            elements[index].img_Icon.color = Color.white;
            elements[index].go_Bonus.SetActive(false);
            elements[index].txt_Cost.text = string.Empty;
            elements[index].ConditionSetActive(false);
            if (PlayerData.CurrentSelectedSkin == index)
            {
                elements[index].img_Button.sprite = img_buttonSelect;
                if (PlayerData.Language == LanguageType.Korean)
                    elements[index].txt_Purchase.text = "선택됨";
                else elements[index].txt_Purchase.text = "Selected";
                elements[index].txt_Cost.text = string.Empty;
                elements[index].go_Jewel.SetActive(false);

            }
            else
            {
                elements[index].img_Button.sprite = img_buttonNormal;  
                if (PlayerData.Language == LanguageType.Korean)
                    elements[index].txt_Purchase.text = "선택하기";
                else elements[index].txt_Purchase.text = "Select";
                elements[index].txt_Cost.text = string.Empty;
                elements[index].go_Jewel.SetActive(false);
            }
        }
        else
        {
            int demandLevel = FormulaDerivator.GetUnlockLevel_Skin(index);
            if (demandLevel > PlayerData.Lvl_Step)
            {
                // Black at 80 percent opacity hides the icon's artwork while the level requirement
                // is unmet.
                elements[index].img_Icon.color = new Color(0f, 0f, 0f, 0.8f);
                elements[index].ConditionSetActive(true);
                if (PlayerData.Language == LanguageType.Korean)
                    elements[index].txt_Condition.text = "스텝 Lv." + demandLevel;
                else elements[index].txt_Condition.text = "Step Lv." + demandLevel;
                elements[index].go_Bonus.SetActive(false);
            }
            else
            {
                elements[index].img_Icon.color = Color.white;
                elements[index].ConditionSetActive(false);
                elements[index].txt_Purchase.text = string.Empty;
                elements[index].txt_Cost.text = Get_Cost(index).ToString();
                elements[index].go_Jewel.SetActive(true);
                elements[index].go_Bonus.SetActive(true);
                elements[index].txt_Bonus.text = "+" + CalcBonusHp(index);
            }

        }
    }

    /// <summary>
    /// For an owned skin, the old selection's button is reset before CurrentSelectedSkin is
    /// overwritten, since that index is the only record of which row to reset. For a locked skin it
    /// tries to buy: with enough jewels it pays, unlocks, adds CalcBonusHp to the total and
    /// refreshes the walking totals; with too few it changes nothing. A bought skin is not selected
    /// here and shows Select after the redraw.
    /// </summary>
    public void OnClickButton(int index)
    {
        if (PlayerData.GetSkinIsUnlock(index))
        {
            if (PlayerData.Language == LanguageType.Korean)
                elements[PlayerData.CurrentSelectedSkin].txt_Purchase.text = "선택하기";
            else elements[PlayerData.CurrentSelectedSkin].txt_Purchase.text = "Select";
            elements[PlayerData.CurrentSelectedSkin].img_Button.sprite = img_buttonNormal;

            PlayerData.CurrentSelectedSkin = index;

            if (PlayerData.Language == LanguageType.Korean)
                elements[PlayerData.CurrentSelectedSkin].txt_Purchase.text = "선택됨";
            else elements[PlayerData.CurrentSelectedSkin].txt_Purchase.text = "Selected";
            elements[PlayerData.CurrentSelectedSkin].img_Button.sprite = img_buttonSelect;

            WalkingSystem.instance.charAnimator.skeletonDataAsset = spineDatas[PlayerData.CurrentSelectedSkin];
            RunningSystem.instance.character.skeletonDataAsset = spineDatas[PlayerData.CurrentSelectedSkin];

            WalkingSystem.instance.charAnimator.Initialize(true);
            RunningSystem.instance.character.Initialize(true);

            SoundManager.instance.PlayButtonFx();
        }
        else
        {

            //Jewel 차감
            if (PlayerData.Jewel >= Get_Cost(index))
            {
                PlayerData.Jewel -= Get_Cost(index);
                PlayerData.UnlockSkin(index);
                PlayerData.HpTotal.Add(CalcBonusHp(index));
                WalkingSystem.instance.RefreshTotal();
                MainUISystem.instance.Sfx_Button();
            }
        }

        // Runs on both paths, so the jewel label and the clicked row always match the new state.
        txt_Jewel.text = PlayerData.Jewel.ToString();
        EachElementSet(index);
    }

    /// <summary>
    /// Takes PlayerData.st_HpPerStepOriginal.Clone() and multiplies it by index times 1000: skin 3
    /// gives 3000 times the base value, and skin 0 gives a factor of 0.
    /// </summary>
    SimpleHealingPoint CalcBonusHp(int index)
    {       
        SimpleHealingPoint originValue = PlayerData.st_HpPerStepOriginal.Clone();

        originValue.Mult(index * 1000);

        return originValue;
    }
    /// <summary>
    /// Skin 1 costs 50 jewels; every other index costs (index minus 1) times 100, so skin 2 costs
    /// 100 and skin 10 costs 900.
    /// </summary>
    int Get_Cost(int index)
    {
        int cost = 0;
        if (index == 1) cost = 50;
        else cost = index * 100 - 100;

        return cost;
    }

}
