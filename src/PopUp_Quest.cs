/*
 * Quest board of nine jewel-reward quests: ElementSet draws each one from PlayerData counters, and
 * OnClickGetReward claims it. Both methods switch on the same index and must test the same
 * condition. ElementSet decides whether the block overlay covers a row, and OnClickGetReward pays
 * only if that condition holds. Some quests grow harder after each claim by counting clears.
 * Counter quests instead subtract their target, so any extra progress carries over to the next
 * claim.
 */
using UnityEngine;

public class PopUp_Quest : HidablePanel
{
    /// <summary>
    /// Targets for quests 1 and 2. They are used for drawing and also as the amount removed from
    /// the counter on a claim.
    /// </summary>
    public const int demandStarCreate = 100;
    public const int demandStarEvolution = 200;

    /// <summary>
    /// Rows indexed 0 to 8 in the order of the switch cases.
    /// </summary>
    public Element_Quest[] quests = new Element_Quest[9];

    public override void Init()
    {
        base.Init();
        
        AllElementSet();
    }

    public override void Show()
    {
        base.Show();
        AllElementSet();
        
    }

    public void AllElementSet()
    {
        for(int n = 0; n < quests.Length; n++)
        {
            ElementSet(n);
        }
    }

    /// <summary>
    /// Fills one row's description, reward, progress label and bar. It shows go_Block while the
    /// target is not reached and hides it once the quest can be claimed.
    /// </summary>
    public void ElementSet(int index)
    {
        int demand;

        switch(index)
        {
            case 0:
                // The target rises by 10 per clear: with Quest_ClearStepLevel at 2, the target is
                // step Lv30.
                demand = (PlayerData.Quest_ClearStepLevel + 1) * 10;
                if(PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "스텝 Lv" + demand + " 달성";
                else quests[index].txt_Explain.text = "Achieve Step Lv" + demand;
                quests[index].txt_Reward.text = "20";
                quests[index].txt_Progress.text = PlayerData.Lvl_Step + "/" + demand;
                // The float cast avoids integer division: level 15 against a target of 30 fills
                // 0.5.
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Lvl_Step / demand;
                if (PlayerData.Lvl_Step >= demand) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 1:
                demand = demandStarCreate;
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "별 창조 " + demand + "개";
                else quests[index].txt_Explain.text = "Create " + demand + " stars";
                quests[index].txt_Reward.text = "20";
                // The counter has earlier targets already removed, so 250 created stars show
                // 150/100 after one claim.
                quests[index].txt_Progress.text = PlayerData.Quest_StarCreateCount + "/" + demand;
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Quest_StarCreateCount / demand;
                if (PlayerData.Quest_StarCreateCount >= demand) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 2:
                demand = demandStarEvolution;
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "행성 진화 " + demand + "개";
                else quests[index].txt_Explain.text = "Planet evolution " + demand +"times";
                quests[index].txt_Reward.text = "30";
                quests[index].txt_Progress.text = PlayerData.Quest_StarEvolutionCount + "/" + demand;
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Quest_StarEvolutionCount / demand;
                if (PlayerData.Quest_StarEvolutionCount >= demand) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 3:
                // The target is one more than the clears so far, and the reward grows by 10 per
                // clear: with 2 clears, the target is 3 kinds and the reward is 40.
                demand = PlayerData.Quest_ClearPetCollect + 1;
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "별자리 " + demand + "종 수집";
                else quests[index].txt_Explain.text = "Collect " + demand + " starsigns";
                // Shows the reward for the next claim, using the clear count before the claim, which
                // is what OnClickGetReward pays.
                quests[index].txt_Reward.text = (20 + PlayerData.Quest_ClearPetCollect * 10).ToString();
                quests[index].txt_Progress.text = PlayerData.UnlockPetCount + "/" + demand;
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.UnlockPetCount / demand;
                if (PlayerData.UnlockPetCount >= demand) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 4:
                demand = PlayerData.Quest_ClearStarCollect + 5;
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "행성 " + demand + "종 수집";
                else quests[index].txt_Explain.text = "Collect " + demand + " planets";
                quests[index].txt_Reward.text = (20 + PlayerData.Quest_ClearStarCollect * 10).ToString();
                // The tier is 0-based, so adding 1 turns it into a count of planet kinds. With no
                // clears the target is 5, reached at StarHighestTier 4, and the reward is 20.
                quests[index].txt_Progress.text = (PlayerData.StarHighestTier + 1) + "/" + demand;
                quests[index].img_ProgressBar.fillAmount = (float)(PlayerData.StarHighestTier + 1) / demand;
                if (PlayerData.StarHighestTier + 1 >= demand) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 5:
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "하루에 한번 접속하기";
                else quests[index].txt_Explain.text = "Visit once a day";
                quests[index].txt_Reward.text = "10";
                quests[index].txt_Progress.text = PlayerData.Quest_TodayFirstAttendance + "/1";
                // The attendance flag is used directly as the fill amount: empty at 0, full at 1.
                quests[index].img_ProgressBar.fillAmount = PlayerData.Quest_TodayFirstAttendance;
                if (PlayerData.Quest_TodayFirstAttendance >= 1) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 6:
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "출석 연속 3일 하기";
                else quests[index].txt_Explain.text = "Visit for 3 consecutive days";
                quests[index].txt_Reward.text = "20";
                quests[index].txt_Progress.text = PlayerData.Quest_ContinuousAttendance + "/3";
                // The bar reaches 1 at three streak days, for example 2 days fills about 0.67.
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Quest_ContinuousAttendance / 3;
                if (PlayerData.Quest_ContinuousAttendance >= 3) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 7:
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "출석 5일 하기";
                else quests[index].txt_Explain.text = "Visit for 5 days";
                quests[index].txt_Reward.text = "20";
                quests[index].txt_Progress.text = PlayerData.Quest_AccumulateAttendance + "/5";
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Quest_AccumulateAttendance / 5;
                if (PlayerData.Quest_AccumulateAttendance >= 5) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;
            case 8:
                if (PlayerData.Language == LanguageType.Korean)
                    quests[index].txt_Explain.text = "동영상 10회 보기";
                else quests[index].txt_Explain.text = "Watch video 10 times";
                quests[index].txt_Reward.text = "20";
                quests[index].txt_Progress.text = PlayerData.Quest_VideoShowCount + "/10";
                quests[index].img_ProgressBar.fillAmount = (float)PlayerData.Quest_VideoShowCount / 10;
                if (PlayerData.Quest_VideoShowCount >= 10) quests[index].go_Block.SetActive(false);
                else quests[index].go_Block.SetActive(true);
                break;

            

            default:
                Debug.LogError("Something wrong");
                break;
        }

        // Runs after every case and mirrors the reward text onto the overlay label.
        quests[index].txt_Block.text = quests[index].txt_Reward.text;
    }

    /// <summary>
    /// Does nothing unless the row's condition holds. On success it updates the counters, adds
    /// jewels, redraws only that row and plays the button sound.
    /// </summary>
    public void OnClickGetReward(int index)
    {
        switch (index)
        {
            case 0:
                if (PlayerData.Lvl_Step >= (PlayerData.Quest_ClearStepLevel + 1) * 10)
                {
                    // Only the clear count rises and Lvl_Step is untouched, so the next target is
                    // 10 levels higher.
                    PlayerData.Quest_ClearStepLevel += 1;
                    PlayerData.Jewel += 20;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 1:
                if (PlayerData.Quest_StarCreateCount >= demandStarCreate)
                {
                    // Subtracting the target rather than zeroing keeps the excess: 250 becomes
                    // 150, which is still claimable.
                    PlayerData.Quest_StarCreateCount -= demandStarCreate;
                    // Quest_ClearStarCreate is only counted here; the row is drawn from the create
                    // counter alone.
                    PlayerData.Quest_ClearStarCreate += 1;
                    PlayerData.Jewel += 20;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 2:
                if (PlayerData.Quest_StarEvolutionCount >= demandStarEvolution)
                {
                    PlayerData.Quest_StarEvolutionCount -= demandStarEvolution;
                    PlayerData.Quest_ClearStarEvolution += 1;
                    PlayerData.Jewel += 30;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 3:
                if (PlayerData.UnlockPetCount >= PlayerData.Quest_ClearPetCollect + 1)
                {
                    // The reward is computed before the clear count rises, so it matches the
                    // amount ElementSet displayed.
                    PlayerData.Jewel += 20 + PlayerData.Quest_ClearPetCollect * 10;
                    PlayerData.Quest_ClearPetCollect += 1;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 4:
                // Same test as in ElementSet: the tier plus 1 against the clears plus 5.
                if (PlayerData.StarHighestTier + 1 >= PlayerData.Quest_ClearStarCollect + 5)
                {
                    PlayerData.Jewel += 20 + PlayerData.Quest_ClearStarCollect * 10;
                    PlayerData.Quest_ClearStarCollect += 1;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 5:
                if (PlayerData.Quest_TodayFirstAttendance == 1)
                {
                    // Clears the daily flag, so the row stays blocked until the flag is set to 1
                    // again.
                    PlayerData.Quest_TodayFirstAttendance = 0;
                    PlayerData.Jewel += 10;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 6:
                if (PlayerData.Quest_ContinuousAttendance >= 3)
                {
                    // Subtracting 3 keeps any streak days beyond 3 toward the next claim.
                    PlayerData.Quest_ContinuousAttendance -= 3;
                    PlayerData.Jewel += 20;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 7:
                if (PlayerData.Quest_AccumulateAttendance >= 5)
                {
                    PlayerData.Quest_AccumulateAttendance -= 5;
                    PlayerData.Jewel += 20;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            case 8:
                if (PlayerData.Quest_VideoShowCount >= 10)
                {
                    // Subtracting 10 keeps views beyond 10 toward the next claim, for example 13
                    // views leave 3.
                    PlayerData.Quest_VideoShowCount -= 10;
                    PlayerData.Jewel += 20;
                    ElementSet(index);
                    MainUISystem.instance.Sfx_Button();
                }
                break;
            default:
                Debug.LogError("Something wrong");
                break;
        }
    }
}
