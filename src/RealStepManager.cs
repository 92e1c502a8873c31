/*
 * Counts real-world steps from the device accelerometer toward a saved daily goal, granting
 * healing power per step and gems when the goal is reached. Starting either opens the goal panel,
 * when no goal is stored, or resumes from the stored count; confirming a goal stores it, zeroes
 * the count and begins sensing. The sensing coroutine turns changes in acceleration into steps and
 * hands them to StepUp, which updates totals, labels, the progress bar and the stored count.
 * Ending stops the coroutine, restores the sleep setting and shows a session summary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RealStepManager : HidablePanel
{
    //Singleton
    public static RealStepManager instance;
    RealStepManager() { }

    //case Appear
    public HidablePanel endPanel;
    public Text txt_End;
    public HidablePanel rewardPanel;
    public Text txt_Reward;
    public HidablePanel goalInitPanel;
    public Slider goalSlider;
    public Text txt_GoalTitle;
    public Text txt_GoalSet;
    public Text txt_Explain;
    public Text txt_GoalStepCount;
    public Text txt_CurrentGetHp;
    public Text txt_StepCount;
    public Text txt_DebugText; //acc
    public Image progressRecent;
    public Image progressCurrent;
    public RectTransform recentPoint; //ref Position
    public RectTransform character; //calculated Position

    //Logic
    private int goalStepCount;
    /// <summary>
    /// Today's total, stored under "real_s" after every step so a later session resumes from it.
    /// </summary>
    private int currentStepCount;
    /// <summary>
    /// Count at the moment sensing began; the session summary subtracts it, and the faded bar and
    /// marker show it.
    /// </summary>
    private int recentStepCount;
    private Coroutine realStepRoutine;
    private HealingPoint currentGetHp;
    /// <summary>
    /// Healing granted per step: the base per-step value multiplied by the real-step bonus ratio,
    /// rebuilt on each start.
    /// </summary>
    private SimpleHealingPoint hpPerRealStep;

    /// <summary>
    /// Sum of per-frame acceleration changes that counts as one step; see AccelSensingRoutine.
    /// </summary>
    private const float stepThreashold = 2f;
    private const float movementThreshold = 0.1f;

    #region Lifecycle
    protected override void Awake()
    {
        base.Awake();
        // Other code reaches this panel through instance, which is null until this Awake has run.
        instance = this;
    }
    #endregion

    #region Public
    public void OnClickStartRealStep()
    {
        GameManager.instance.currentSceneView = CurrentSceneView.RealView;
        // Keeps the screen on while counting, because steps are only sensed in a per-frame
        // coroutine; OnClickEndRealStep restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        currentGetHp = new HealingPoint();
        hpPerRealStep = PlayerData.st_HpPerStepOriginal.Clone();
        hpPerRealStep.Mult(PlayerData.sk_RealStepBonusRatio);
        Show();
        txt_StepCount.text = string.Empty;
        txt_DebugText.text = string.Empty;
        txt_CurrentGetHp.text = "+0";

        //Load current goal
        goalStepCount = PlayerPrefs.GetInt("real_g");
        // PlayerPrefs returns 0 for a missing key, so zero means no goal has been set yet.
        if (goalStepCount == 0)
        {
            //Set goal first
            goalInitPanel.Show();
            if (PlayerData.Language == 0)
            {
                txt_GoalTitle.text = "일일 걸음 목표수를 정하세요";
                // The slider holds thousands of steps: a value of 5 shows 5000.
                txt_GoalSet.text = goalSlider.value * 1000 + " 걸음";
            }
            else
            {
                txt_GoalTitle.text = "Set the number of steps per day";
                txt_GoalSet.text = goalSlider.value * 1000 + " Steps";
            }
            RefreshExplain();
        }
        else
        {
            //Load precedent step count
            txt_GoalStepCount.text = goalStepCount.ToString();
            currentStepCount = PlayerPrefs.GetInt("real_s");
            recentStepCount = currentStepCount;
            StartRealStep();
        }
    }
    public void OnClickEndRealStep()
    {
        GameManager.instance.currentSceneView = CurrentSceneView.WalkingView;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        if (realStepRoutine != null)
        {
            StopCoroutine(realStepRoutine);
        }
        // A zero goal means the user left from the goal panel without confirming, so there is no
        // session to summarize.
        if (goalStepCount == 0)
        {
            goalInitPanel.Hide();
            Hide();
        }
        else
        {
            endPanel.Show();
            if (PlayerData.Language == 0)
            {
                // Example: 3000 stored at start, 3400 now and a goal of 5000 give 400 steps this
                // session and 1600 remaining; past the goal the remainder clamps to 0.
                txt_End.text = "이번 회차에 걸은 수 : " + (currentStepCount - recentStepCount) + "\n" +
                               "목표까지 남은 걸음 수 : " + Mathf.Max(goalStepCount - currentStepCount, 0) + "\n" +
                               "획득 치유력 : " + currentGetHp.ToString();
            }
            else
            {
                txt_End.text = "Your steps : " + (currentStepCount - recentStepCount) + "\n" +
                               "Steps to Goal : " + Mathf.Max(goalStepCount - currentStepCount, 0) + "\n" +
                               "Get healing power : " + currentGetHp.ToString();
            }
        }
    }

    public void OnSliderEdit()
    {
        if (PlayerData.Language == 0)
        {
            txt_GoalSet.text = goalSlider.value * 1000 + " 걸음";
        }
        else
        {
            txt_GoalSet.text = goalSlider.value * 1000 + " Steps";
        }
        RefreshExplain();
    }
    public void OnClickGoalSet()
    {
        // Stores the goal and clears the stored count, so choosing a goal always restarts counting
        // from zero.
        goalStepCount = (int)goalSlider.value * 1000;
        txt_GoalStepCount.text = goalStepCount.ToString();
        PlayerPrefs.SetInt("real_g", goalStepCount);
        PlayerPrefs.SetInt("real_s", 0);
        currentStepCount = 0;
        recentStepCount = 0;
        StartRealStep();
    }
    #endregion

    #region Private
    private void RefreshExplain()
    {
        if (PlayerData.Language == 0)
        {
            // Gems shown as slider value × 20 match the reward StepUp pays as goal / 50: a slider
            // value of 5 means a 5000-step goal and 100 gems either way.
            txt_Explain.text = "1보당 치유력 " + hpPerRealStep.ToString() + " 획득\n" +
                    "목표 달성시 보석 " + goalSlider.value * 20f + "개 획득";
        }
        else
        {
            txt_Explain.text = "Achieve " + hpPerRealStep.ToString() + " healing power per 1 step\n" +
                    "Achieve " + goalSlider.value * 20f + " gems upon success";
        }
    }

    private void StartRealStep()
    {
        txt_CurrentGetHp.text = "+0";
        if (PlayerData.Language == 0)
        {
            txt_StepCount.text = "오늘 걸음 수\n" + currentStepCount;
        }
        else
        {
            txt_StepCount.text = "Today's steps\n" + currentStepCount;
        }

        // Fill amounts are fractions of the goal, and Unity clamps them to 0..1, so the bars stay
        // full once the goal is passed.
        progressCurrent.fillAmount = (float)currentStepCount / goalStepCount;
        progressRecent.fillAmount = (float)recentStepCount / goalStepCount;
        if (recentStepCount == 0)
        {
            recentPoint.gameObject.SetActive(false);
        }
        else
        {
            recentPoint.gameObject.SetActive(true);
            // Maps a fill of 0..1 onto x from -290 to 290; a half-full bar puts the marker at x 0.
            recentPoint.anchoredPosition = new Vector2(-290f + 580f * progressRecent.fillAmount, recentPoint.anchoredPosition.y);
        }
        character.anchoredPosition = new Vector2(-290f + 580f * progressCurrent.fillAmount, character.anchoredPosition.y);
        realStepRoutine = StartCoroutine(AccelSensingRoutine());
    }

    private void StepUp(int stepCount)
    {
        for (int i = 0; i < stepCount; i++)
        {
            currentStepCount++;
            currentGetHp.Add(hpPerRealStep);
            PlayerData.HpTotal.Add(hpPerRealStep);
            WalkingSystem.instance.RefreshTotal();
            // Equality fires the reward only on the step that reaches the goal; a session resumed
            // above the goal never pays it again.
            if (currentStepCount == goalStepCount)
            {
                rewardPanel.Show();
                if (PlayerData.Language == 0)
                {
                    txt_Reward.text = "축하드립니다. 하루 목표 " + goalStepCount + "보를 달성해서 보석 " + (goalStepCount / 50) + "개를 획득하였습니다";
                }
                else
                {
                    txt_Reward.text = "Congratulations. You have achieved " + goalStepCount + " steps a day and have received " + (goalStepCount / 50) + " gems";
                }            
                // A 5000-step goal pays 5000 / 50 = 100 gems.
                PlayerData.Jewel += goalStepCount / 50;
            }
        }
        txt_CurrentGetHp.text = "+" + currentGetHp.ToString();
        if (PlayerData.Language == 0)
        {
            txt_StepCount.text = "오늘 걸음 수\n" + currentStepCount;
        }
        else
        {
            txt_StepCount.text = "Today's steps\n" + currentStepCount;
        }
        PlayerPrefs.SetInt("real_s", currentStepCount);
        PlayerPrefs.Save();

        progressCurrent.fillAmount = (float)currentStepCount / goalStepCount;
        character.anchoredPosition = new Vector2(-290f + 580f * progressCurrent.fillAmount, character.anchoredPosition.y);
    }

    IEnumerator AccelSensingRoutine()
    {
        float accumulation = 0f;
        Vector3 recentAccel = Input.acceleration;
        Vector3 velocity = Vector3.zero;
        Vector3 delta = Vector3.zero;
        float deltaMag = 0f;
        while (true)
        {
            delta = Input.acceleration - recentAccel;
            // Each frame's change is capped at 0.15, so a single jolt cannot count as a step on
            // its own.
            deltaMag = Mathf.Min(delta.magnitude, 0.15f);
            // movementThreshold / 10 is 0.01; smaller frame changes are ignored as noise.
            if (deltaMag > movementThreshold / 10)
            {
                accumulation += deltaMag;
            }
            // At the cap it takes 14 moving frames to pass 2 (13 × 0.15 = 1.95, 14 × 0.15 = 2.1);
            // the sum restarts at zero after each step.
            if (accumulation > stepThreashold)
            {
                StepUp(1);
                accumulation = 0f;
            }
            txt_DebugText.text = "Ac : " + accumulation + "\n" +
                                "Ua : " + Input.acceleration + "\n" +
                                "Mg : " + Input.acceleration.magnitude + "\n" +
                                "Dl : " + delta + "\n" +
                                "Dm : " + delta.magnitude + "\n" +
                                "Ignore : " + (deltaMag <= movementThreshold / 10);
            recentAccel = Input.acceleration;
            yield return null;
        }
    }
    #endregion
}
