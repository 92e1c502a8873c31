/*
 * Runs five timed gift slots that pay gems. Slot 0 pays straight away, and slots 1 to 4 pay
 * through an ad callback; after a claim, each slot is blocked for its own cool-down. The remaining
 * seconds live in remainCoolTimes, which the per-slot countdown coroutines, the click handler and
 * the save code all share. They are stored in PlayerPrefs under "gift" plus the slot index. Init
 * must run first to load the saved seconds and restart the countdowns; Show and Init redraw every
 * slot, and OnGameQuit and MakeCoolTime write all five values back.
 */
using UnityEngine;

public class PopUp_Gift : HidablePanel
{
    /// <summary>
    /// Slot widgets, indexed 0 to 4 in the same order as remainCoolTimes, coolTimes and the switch
    /// cases in ElementSet.
    /// </summary>
    public Element_Gift[] elements = new Element_Gift[5];

    /// <summary>
    /// Seconds left before each slot can be claimed again: 0 means ready, and CoolTimeRoutine
    /// counts a positive value down by one each second.
    /// </summary>
    public int[] remainCoolTimes = new int[5];
    /// <summary>
    /// Cool-down length in seconds per slot, from 300 (5 minutes) for slot 0 to 3600 (60 minutes)
    /// for slot 4; MakeCoolTime copies the entry into remainCoolTimes after a claim.
    /// </summary>
    private static readonly int[] coolTimes = { 5 * 60, 10 * 60, 20 * 60, 30 * 60, 60 * 60 };

    /// <summary>
    /// Overridden with an empty body, so the base Start logic does not run for this panel; the
    /// set-up happens in Init instead.
    /// </summary>
    protected override void Start()
    {
    }

    /// <summary>
    /// Only moves the panel back to originPos; the base Hide is not called.
    /// </summary>
    public override void Hide()
    {
        rect.anchoredPosition = originPos;
    }
    public override void Init()
    {
        base.Init();

        for(int n = 0; n < 5; n++)
        {
            // A missing key reads as 0. A saved value at or below 0 is stored as 0, and any
            // positive value restarts that slot's countdown from the saved seconds.
            remainCoolTimes[n] = PlayerPrefs.GetInt("gift" + n, 0);
            if (remainCoolTimes[n] <= 0)
            {
                remainCoolTimes[n] = 0;
                continue;
            }
            else StartCoroutine(CoolTimeRoutine(n));
        }

        // Redraws after loading, so the lock and overlay state reflect the restored cool-downs.
        AllElementSet();

    }

    public override void Show()
    {
        base.Show();
        AllElementSet();


    }

    public override void OnGameQuit()
    {
        base.OnGameQuit();

        // Writes every slot's seconds so Init can resume the countdowns from these values; this
        // code does not subtract the time spent while the game is closed.
        for (int n = 0; n < 5; n++)
            PlayerPrefs.SetInt("gift" + n, remainCoolTimes[n]);
    }


    public void AllElementSet()
    {
        for(int n = 0; n < elements.Length; n++)
        {
            ElementSet(n);
        }
    }



    /// <summary>
    /// Every case follows one pattern. If Lvl_Step has reached GetUnlockLevel_Gift(index), the lock
    /// is hidden and the condition overlay shows only while the slot is cooling down; otherwise
    /// both the lock and the overlay show, with a fixed level label in txt_Time. Then the reward
    /// and name texts are set for the current language. An index outside 0 to 4 only logs an error.
    /// </summary>
    public void ElementSet(int index)
    {
        switch (index)
        {
            case 0:

                if (PlayerData.Lvl_Step >= FormulaDerivator.GetUnlockLevel_Gift(index))
                {
                    elements[index].go_Lock.SetActive(false);
                    // While the slot is cooling down, CoolTimeRoutine writes the countdown into
                    // the same txt_Time field that holds the lock label.
                    if (remainCoolTimes[index] > 0) elements[index].ConditionSetActive(true);
                    else elements[index].ConditionSetActive(false);
                }
                else
                {
                    elements[index].ConditionSetActive(true);
                    elements[index].go_Lock.SetActive(true);
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[index].txt_Time.text = "\n스텝 Lv50";
                    else elements[index].txt_Time.text = "\nStep Lv50";
                }
                // Slot 0 is labelled Free because OnClickReward pays it without showing an ad.
                elements[index].txt_Reward.text = "Free";
                
                if(PlayerData.Language == LanguageType.Korean)
                    elements[index].txt_Name.text = "보석 10개";
                else elements[index].txt_Name.text = "10 Gems";
                break;
            case 1:
                if (PlayerData.Lvl_Step >= FormulaDerivator.GetUnlockLevel_Gift(index))
                {
                    elements[index].go_Lock.SetActive(false);
                    if (remainCoolTimes[index] > 0) elements[index].ConditionSetActive(true);
                    else elements[index].ConditionSetActive(false);
                }
                else
                {
                    elements[index].ConditionSetActive(true);
                    elements[index].go_Lock.SetActive(true);
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[index].txt_Time.text = "\n스텝 Lv100";
                    else elements[index].txt_Time.text = "\nStep Lv100";
                }
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[index].txt_Reward.text = "광고보고\n선물받기";
                    elements[index].txt_Name.text = "보석 20개";
                }
                else
                {
                    elements[index].txt_Reward.text = "Watch\nVideo";
                    elements[index].txt_Name.text = "20 Gems";
                }
                break;
            case 2:
                if (PlayerData.Lvl_Step >= FormulaDerivator.GetUnlockLevel_Gift(index))
                {
                    elements[index].go_Lock.SetActive(false);
                    if (remainCoolTimes[index] > 0) elements[index].ConditionSetActive(true);
                    else elements[index].ConditionSetActive(false);
                }
                else
                {
                    elements[index].ConditionSetActive(true);
                    elements[index].go_Lock.SetActive(true);
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[index].txt_Time.text = "\n스텝 Lv200";
                    else elements[index].txt_Time.text = "\nStep Lv200";
                }
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[index].txt_Reward.text = "광고보고\n선물받기";
                    elements[index].txt_Name.text = "보석 30개";
                }
                else
                {
                    elements[index].txt_Reward.text = "Watch\nVideo";
                    elements[index].txt_Name.text = "30 Gems";
                }
                break;
            case 3:
                if (PlayerData.Lvl_Step >= FormulaDerivator.GetUnlockLevel_Gift(index))
                {
                    elements[index].go_Lock.SetActive(false);
                    if (remainCoolTimes[index] > 0) elements[index].ConditionSetActive(true);
                    else elements[index].ConditionSetActive(false);
                }
                else
                {
                    elements[index].ConditionSetActive(true);
                    elements[index].go_Lock.SetActive(true);
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[index].txt_Time.text = "\n스텝 Lv300";
                    else elements[index].txt_Time.text = "\nStep Lv300";
                }
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[index].txt_Reward.text = "광고보고\n선물받기";
                    elements[index].txt_Name.text = "보석 40개";
                }
                else
                {
                    elements[index].txt_Reward.text = "Watch\nVideo";
                    elements[index].txt_Name.text = "40 Gems";
                }
                break;
            case 4:
                if (PlayerData.Lvl_Step >= FormulaDerivator.GetUnlockLevel_Gift(index))
                {
                    elements[index].go_Lock.SetActive(false);
                    if (remainCoolTimes[index] > 0) elements[index].ConditionSetActive(true);
                    else elements[index].ConditionSetActive(false);
                }
                else
                {
                    elements[index].ConditionSetActive(true);
                    elements[index].go_Lock.SetActive(true);
                    if (PlayerData.Language == LanguageType.Korean)
                        elements[index].txt_Time.text = "\n스텝 Lv500";
                    else elements[index].txt_Time.text = "\nStep Lv500";
                }
                if (PlayerData.Language == LanguageType.Korean)
                {
                    elements[index].txt_Reward.text = "광고보고\n선물받기";
                    elements[index].txt_Name.text = "보석 50개";
                }
                else
                {
                    elements[index].txt_Reward.text = "Watch\nVideo";
                    elements[index].txt_Name.text = "50 Gems";
                }
                break;
            default:
                Debug.LogError("Something wrong");
                break;
        }
    }

    /// <summary>
    /// Shows the slot's remaining time as mm:ss once per second and ends at 0. For example, 605
    /// seconds gives min 10 and sec 5, so "10:05", and the longest cool-down, 3600, starts as
    /// "60:00".
    /// </summary>
    System.Collections.IEnumerator CoolTimeRoutine(int index)
    {
        elements[index].ConditionSetActive(true);

        int min = 0;
        int sec = 0;
        string timeStr = string.Empty;

        while (true)
        {
            min = remainCoolTimes[index] / 60;
            sec = remainCoolTimes[index] % 60;
            timeStr = string.Empty;
            // Pads single digits with a leading zero: 65 seconds gives "01:05".
            if (min < 10) timeStr += "0";
            timeStr = timeStr + min + ":";
            if(sec < 10) timeStr += "0";
            timeStr += sec;

            elements[index].txt_Time.text = timeStr;

            yield return new WaitForSeconds(1.0f);

            // The count drops only after the wait, so a slot started at 1 shows "00:01" for one
            // second, then hits 0 and stops. The loop exits only on an exact 0, so callers start
            // it only with a positive value.
            remainCoolTimes[index]--;
            if (remainCoolTimes[index] == 0) break;
        }

        // Hiding the overlay shows the slot as claimable again; OnClickReward now passes its zero
        // check.
        elements[index].ConditionSetActive(false);
    }

    /// <summary>
    /// Acts only when the slot's cool-down is 0. A running countdown keeps the value above 0, so a
    /// slot cannot be claimed or restarted twice at once. Slot 0 pays directly; the others hand a
    /// callback to AdSystem.ShowAd, so gems and the cool-down come only when that callback runs.
    /// </summary>
    public void OnClickReward(int index)
    {
        if(remainCoolTimes[index] == 0)
        {
            switch (index)
            {
                case 0:
                    RewardCallback_10();
                    break;
                case 1:
                    AdSystem.ShowAd(RewardCallback_20);
                    break;
                case 2:
                    AdSystem.ShowAd(RewardCallback_30);
                    break;
                case 3:
                    AdSystem.ShowAd(RewardCallback_40);
                    break;
                case 4:
                    AdSystem.ShowAd(RewardCallback_50);
                    break;
                default:
                    Debug.LogError("Something wrong");
                    break;
            }
            
        }
    }

    /// <summary>
    /// Each callback adds its slot's gems, then starts that slot's cool-down through MakeCoolTime.
    /// </summary>
    void RewardCallback_10()
    {
        PlayerData.Jewel += 10;
        MakeCoolTime(0);
    }
    void RewardCallback_20()
    {
        PlayerData.Jewel += 20;
        MakeCoolTime(1);
    }
    void RewardCallback_30()
    {
        PlayerData.Jewel += 30;
        MakeCoolTime(2);
    }
    void RewardCallback_40()
    {
        PlayerData.Jewel += 40;
        MakeCoolTime(3);
    }
    void RewardCallback_50()
    {
        PlayerData.Jewel += 50;
        MakeCoolTime(4);
    }

    void MakeCoolTime(int index)
    {
        // The full cool-down is set before the save loop, so the stored data already holds the new
        // wait.
        remainCoolTimes[index] = coolTimes[index];

        for (int n = 0; n < 5; n++)
            PlayerPrefs.SetInt("gift" + n, remainCoolTimes[n]);
        // Flushes PlayerPrefs to disk right away instead of relying on OnGameQuit.
        PlayerPrefs.Save();

        // Started last, so the first text shown is the full cool-down, for example "05:00" for
        // slot 0.
        StartCoroutine(CoolTimeRoutine(index));
    }
}
