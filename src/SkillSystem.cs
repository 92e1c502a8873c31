/*
 * Drives the skill bar, moving each timed skill from ready to active to cooling down and back to
 * ready, and keeps its images, labels, lock overlays and particle effects in step. A click handler
 * starts a duration coroutine that counts elapsed seconds up to the skill's length. That routine
 * then sets the remaining cooldown and starts a cooldown coroutine that counts it down once a
 * second. Fever instead recharges from step counts passed to FeverStepCoolDown. OnGameQuit writes
 * these shared counters to PlayerPrefs, and Init reads them back and resumes whichever coroutine
 * was running. SkillForceActive stops a skill's coroutines and returns it to ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillSystem : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; a later Awake on another instance replaces it.
    /// </summary>
    public static SkillSystem instance;

    public AudioClip sfx_SkillActive;

    [Space(10)]
    public Text txt_SpinStep;
    public Text txt_Fever;
    public Text txt_StarFlower;
    public Text txt_PowerStep;

    [Space(10)]
    public Image img_SpinStepBg;
    public Image img_FeverBg;
    public Image img_StarFlowerBg;
    public Image img_PowerStepBg;

    [Space(10)]
    public Image img_RunningStepCool;
    public Image img_SpinStepCool;
    public Image img_FeverCool;
    public Image img_StarFlowerCool;
    public Image img_PowerStepCool;

    [Space(10)]
    public Image img_SpinStepDuration;
    public Image img_FeverDuration;
    public Image img_StarFlowerDuration;
    public Image img_PowerStepDuration;

    [Space(10)]
    public GameObject lock_FeverStep;
    public GameObject lock_StarFlowerStep;
    public GameObject lock_PowerStep;

    [Space(10)]
    public ParticleSystem effect_FireFlower;
    public ParticleSystem effect_Fever;
    public ParticleSystem effect_FeverStart;
    public ParticleSystem effect_StarFlower;

    /// <summary>
    /// Handles of running coroutines, indexed by slot: 1 running step, 2 spin, 3 fever, 4 star
    /// flower, 5 power step. Slot 0 is never filled, and in the cooldown array slot 3 is never
    /// filled either, because fever has no timed cooldown. SkillForceActive uses these handles to
    /// stop a skill's coroutines.
    /// </summary>
    private Coroutine[] skillDurationRoutines = new Coroutine[6];
    private Coroutine[] skillCooldownRoutines = new Coroutine[6];

    /// <summary>
    /// Seconds of cooldown left; the running step always counts down from a fixed 300.
    /// </summary>
    private int remainCoolTime_RunningStep;

    /// <summary>
    /// Fever charge: steps gathered toward PlayerData.sk_FeverNeedTouch and capped at that value.
    /// Fever can be clicked only when the charge is full. It is saved under the cooldown key
    /// "cool_fv".
    /// </summary>
    private int accumulateStep = 0;
    /// <summary>
    /// Seconds of cooldown left; any value at or below 0 counts as ready in the click handlers.
    /// </summary>
    private int remainCoolTime_SpinStep;
    private int remainCoolTime_StarFlowerStep;
    private int remainCoolTime_PowerStep;

    /// <summary>
    /// Elapsed seconds of an active skill, not the time left. 0 means idle, and -1 is the value set
    /// at activation so that the first one-second tick brings it to 0.
    /// </summary>
    private int duration_Fever;
    private int duration_SpinStep;
    private int duration_StarFlowerStep;
    private int duration_PowerStep;

    private RectTransform rectTr;
    /// <summary>
    /// Filled by HideSkillBar and read back by ShowSkillBar.
    /// </summary>
    private Vector2 originPos;

    private bool isFeverStepOn = false;
    private bool isStarFlowerStepOn = false;
    private bool isFireFlowerStepOn = false;
    private bool isSpinStepOn = false;

    /// <summary>
    /// Read-only views of the active flags. Each is true from the start of the matching duration
    /// routine until that routine ends or SkillForceActive clears it.
    /// </summary>
    public bool IsSpinStepOn { get {return isSpinStepOn;} }
    public bool IsFeverStepOn { get {return isFeverStepOn;} }
    public bool IsStarFlowerStepOn { get {return isStarFlowerStepOn;} }
    public bool IsFireFlowerStepOn { get {return isFireFlowerStepOn;} }

    /// <summary>
    /// Shows the fever charge as "charge/need", for example "40/100".
    /// </summary>
    public Text txt_FeverContidion;

    /// <summary>
    /// The private constructor blocks direct construction; the component is created by Unity and
    /// registers itself in Awake.
    /// </summary>
    private SkillSystem() { }

    /// <summary>
    /// The looping effects are stopped here so they play only while their skill is active.
    /// effect_FeverStart is left alone because it is only fired through Emit.
    /// </summary>
    private void Awake()
    {
        instance = this;
        rectTr = GetComponent<RectTransform>();

        effect_FireFlower.Stop();
        effect_Fever.Stop();
        effect_StarFlower.Stop();
    }
    
    /// <summary>
    /// Reads PlayerData levels and skill values, so those must already hold current values when
    /// this runs.
    /// </summary>
    public void Init()
    {
        txt_SpinStep.text = string.Empty;
        txt_Fever.text = string.Empty;
        txt_StarFlower.text = string.Empty;
        txt_PowerStep.text = string.Empty;

        img_FeverDuration.fillAmount = 1;
        img_StarFlowerDuration.fillAmount = 1;
        img_PowerStepDuration.fillAmount = 1;
        
        // Loaded before the SkillInit loop because the fever case there clamps and displays
        // accumulateStep.
        remainCoolTime_RunningStep = PlayerPrefs.GetInt("cool_rs", 0);
        remainCoolTime_SpinStep = PlayerPrefs.GetInt("cool_ss", 0);
        accumulateStep = PlayerPrefs.GetInt("cool_fv", 0);
        remainCoolTime_StarFlowerStep = PlayerPrefs.GetInt("cool_sf", 0);
        remainCoolTime_PowerStep = PlayerPrefs.GetInt("cool_ps", 0);
        
        duration_Fever = PlayerPrefs.GetInt("du_fv", 0);
        duration_SpinStep = PlayerPrefs.GetInt("du_ss", 0);
        duration_StarFlowerStep = PlayerPrefs.GetInt("du_sf", 0);
        duration_PowerStep = PlayerPrefs.GetInt("du_ps", 0);

        // Casts 0 to 5 to SkillCategory, one for each case SkillInit handles; any other value
        // would log an error.
        for (int i=0; i<6; i++)
            SkillInit((SkillCategory)i);

        // 루닝스텝이 남았다
        if (remainCoolTime_RunningStep > 0)
        {
            // Shows only the overlay; the countdown resumes from the saved seconds.
            img_RunningStepCool.gameObject.SetActive(true);
            skillCooldownRoutines[1] = StartCoroutine(RunningStepCoolDown());
        }
        // 스핀스텝이 활성 상태다
        if (duration_SpinStep > 0)
        {
            // Resumes the run from the saved elapsed second, so a skill saved 40 seconds into a
            // 60-second run has 20 seconds left; the routine starts the cooldown itself when it
            // ends. A saved -1 is not above 0, so it takes the cooldown branch.
            skillDurationRoutines[2] = StartCoroutine(SpinStepDurationRoutine());
        }
        // 스핀스텝이 쿨타임 상태다
        else if (remainCoolTime_SpinStep > 0)
        {
            img_SpinStepCool.gameObject.SetActive(true);
            skillCooldownRoutines[2] = StartCoroutine(SpinStepCoolDown());
        }
        // 피버스텝이 활성 상태다
        if (duration_Fever > 0)
        {
            skillDurationRoutines[3] = StartCoroutine(FeverStepDurationRoutine());
        }
        // 피버스텝이 쿨타임 상태다
        else if (accumulateStep < PlayerData.sk_FeverNeedTouch)
        {
            img_FeverCool.gameObject.SetActive(true);
            // The overlay covers the part still to charge: with need 200 and charge 50,
            // (200-50)/200 = 0.75.
            img_FeverCool.fillAmount = (float)(PlayerData.sk_FeverNeedTouch-accumulateStep) / PlayerData.sk_FeverNeedTouch;
        }
        // 스타플라워 스텝이 활성 상태다
        if (duration_StarFlowerStep > 0)
        {
            skillDurationRoutines[4] = StartCoroutine(StarFlowerStepDurationRoutine());
        }
        // 스타플라워 스텝이 쿨타임 상태다
        else if (remainCoolTime_StarFlowerStep > 0)
        {
            img_StarFlowerCool.gameObject.SetActive(true);
            skillCooldownRoutines[4] = StartCoroutine(StarFlowerStepCoolDown());
        }
        // 파워스텝이 활성 상태다
        if (duration_PowerStep > 0)
        {
            skillDurationRoutines[5] = StartCoroutine(PowerStepDurationRoutine());
        }
        // 파워스텝이 쿨 타임 상태다
        else if (remainCoolTime_PowerStep > 0)
        {
            img_PowerStepCool.gameObject.SetActive(true);
            skillCooldownRoutines[5] = StartCoroutine(PowerStepCoolDown());
        }
    }

    /// <summary>
    /// Writes the same keys Init reads. Durations are stored as elapsed seconds and cooldowns as
    /// seconds left, so a resumed skill continues where it stopped, with no allowance for time
    /// spent outside the game.
    /// </summary>
    public void OnGameQuit()
    {
        PlayerPrefs.SetInt("cool_rs", remainCoolTime_RunningStep);
        PlayerPrefs.SetInt("cool_fv", accumulateStep);
        PlayerPrefs.SetInt("cool_ss", remainCoolTime_SpinStep);
        PlayerPrefs.SetInt("cool_sf", remainCoolTime_StarFlowerStep);
        PlayerPrefs.SetInt("cool_ps", remainCoolTime_PowerStep);

        PlayerPrefs.SetInt("du_fv", duration_Fever);
        PlayerPrefs.SetInt("du_ss", duration_SpinStep);
        PlayerPrefs.SetInt("du_sf", duration_StarFlowerStep);
        PlayerPrefs.SetInt("du_ps", duration_PowerStep);
    }

    public void HideSkillBar()
    {
        // Call once before each ShowSkillBar; a second call first would store the hidden position,
        // and ShowSkillBar would then leave the bar hidden.
        originPos = rectTr.anchoredPosition;
        rectTr.anchoredPosition = new Vector2(0, -500);
    }

    public void ShowSkillBar()
    {
        rectTr.anchoredPosition = originPos;
    }

    /// <summary>
    /// Sets a button to match its skill level. Above 0, the lock and cooldown overlay are removed;
    /// at 0, both are shown with a full overlay. Spin step has no lock object. Init calls this
    /// before resuming coroutines, which may show the overlay again.
    /// </summary>
    public void SkillInit(SkillCategory type)
    {
        switch (type)
        {
            case SkillCategory.RealStep:
                // 스킬 버튼 없음
                break;
            case SkillCategory.RunningStep:
                // 스킬 버튼 없음 
                break;
            case SkillCategory.SpinStep:
                if (PlayerData.Lvl_SpinStep > 0)
                {
                    img_SpinStepCool.gameObject.SetActive(false);
                }
                else
                {
                    img_SpinStepCool.gameObject.SetActive(true);
                    img_SpinStepCool.fillAmount = 1.0f;
                }
                break;
            case SkillCategory.FeverStep:
                if (PlayerData.Lvl_FeverStep > 0)
                {
                    lock_FeverStep.SetActive(false);
                    img_FeverCool.gameObject.SetActive(false);

                    //Fever stat 레벨업 시 클릭 조건이 accumulate 스텝을 넘지 못해서 쿨다운이 0으로 되는 문제 방지
                    if(accumulateStep > PlayerData.sk_FeverNeedTouch)
                    {
                        // Example: need dropping from 300 to 250 with 280 charged leaves 250, so
                        // the label reads 250/250 and fever is usable.
                        accumulateStep = PlayerData.sk_FeverNeedTouch;
                    }

                    txt_FeverContidion.text = accumulateStep + "/" + PlayerData.sk_FeverNeedTouch;
                }
                else
                {
                    lock_FeverStep.SetActive(true);
                    img_FeverCool.gameObject.SetActive(true);
                    img_FeverCool.fillAmount = 1.0f;
                    txt_FeverContidion.text = string.Empty;
                }
                break;
            case SkillCategory.StarFlowerStep:
                if (PlayerData.Lvl_StarFlowerStep > 0)
                {
                    lock_StarFlowerStep.SetActive(false);
                    img_StarFlowerCool.gameObject.SetActive(false);
                }
                else
                {
                    lock_StarFlowerStep.SetActive(true);
                    img_StarFlowerCool.gameObject.SetActive(true);
                    img_StarFlowerCool.fillAmount = 1.0f;
                }
                break;
            case SkillCategory.PowerStep:
                if (PlayerData.Lvl_PowerStep > 0)
                {
                    lock_PowerStep.SetActive(false);
                    img_PowerStepCool.gameObject.SetActive(false);
                }
                else
                {
                    lock_PowerStep.SetActive(true);
                    img_PowerStepCool.gameObject.SetActive(true);
                    img_PowerStepCool.fillAmount = 1.0f;
                }
                break;
            default:
                Debug.LogError("Something is wrong");
                break;
        }
    }

    /// <summary>
    /// Sets up a skill that has just become available. Fever starts uncharged behind a full
    /// overlay, while star flower and power step are ready at once.
    /// </summary>
    public void Unlock(SkillCategory category)
    {
        switch (category)
        {
            case SkillCategory.RealStep:
                // 스킬 버튼 없음
                break;
            case SkillCategory.RunningStep:
                // 스킬 버튼 없음
                break;
            case SkillCategory.SpinStep:
                // 스킬 버튼 없음. 강화만 있음
                break;
            case SkillCategory.FeverStep:
                lock_FeverStep.SetActive(false);
                img_FeverCool.gameObject.SetActive(true);
                img_FeverCool.fillAmount = 1.0f;
                accumulateStep = 0;
                txt_FeverContidion.text = accumulateStep + "/" + PlayerData.sk_FeverNeedTouch;
                break;
            case SkillCategory.StarFlowerStep:
                lock_StarFlowerStep.SetActive(false);
                img_StarFlowerCool.gameObject.SetActive(false);
                remainCoolTime_StarFlowerStep = 0;
                break;
            case SkillCategory.PowerStep:
                lock_PowerStep.SetActive(false);
                img_PowerStepCool.gameObject.SetActive(false);
                remainCoolTime_PowerStep = 0;
                break;
            default:
                Debug.LogError("Something is wrong");
                break;
        }
    }

    /// <summary>
    /// Shows the overlay and arms the fixed 300-second cooldown, but the countdown itself starts
    /// only in OnEndRunningStep, after the run ends.
    /// </summary>
    public void OnClickPlayRunningStep()
    {
        if (remainCoolTime_RunningStep <= 0)
        {
            remainCoolTime_RunningStep = 300;
            img_RunningStepCool.gameObject.SetActive(true);

            GameManager.instance.StartRunningStep();
        }
    }

    public void OnClickPlayRealStep()
    {
        RealStepManager.instance.OnClickStartRealStep();
    }

    public void OnClickSpinStep()
    {
        // Also requires a nonzero PlayerData.StarHighestTier; without it a message is shown and no
        // cooldown is spent.
        if (PlayerData.Lvl_SpinStep > 0 && remainCoolTime_SpinStep <= 0)
        {
            if (PlayerData.StarHighestTier > 0)
            {
                SoundManager.instance.PlayLowFrequencyFx(sfx_SkillActive);
                // The cooldown is set here and set again when the duration ends. Spin values are
                // plain seconds, while star flower and power step store minutes that are
                // multiplied by 60.
                remainCoolTime_SpinStep = PlayerData.sk_SpinStepCoolTime;
                // Starting at -1 makes the loop's first pass show an empty bar, so the skill stays
                // on for sk_SpinStepDuration + 1 one-second ticks.
                duration_SpinStep = -1;
                skillDurationRoutines[2] = StartCoroutine(SpinStepDurationRoutine());
            }
            else
                GlobalMessageSystem.instance.ShowMessage(GlobalMessageType.NeedPlanet);
        }
    }

    /// <summary>
    /// Requires a full charge, and clicking spends all of it.
    /// </summary>
    public void OnClickFever()
    {
        if (PlayerData.Lvl_FeverStep > 0 && accumulateStep >= PlayerData.sk_FeverNeedTouch)
        {
            effect_FeverStart.Emit(30);
            SoundManager.instance.PlayLowFrequencyFx(sfx_SkillActive);
            accumulateStep = 0;
            duration_Fever = -1;
            skillDurationRoutines[3] = StartCoroutine(FeverStepDurationRoutine());
        }
    }

    public void OnClickStarFlower()
    {
        if (PlayerData.Lvl_StarFlowerStep > 0 && remainCoolTime_StarFlowerStep <= 0)
        {
            SoundManager.instance.PlayLowFrequencyFx(sfx_SkillActive);
            // Minutes to seconds: a cooltime of 10 gives 600 seconds.
            remainCoolTime_StarFlowerStep = PlayerData.sk_StarFlowerCooltime * 60;
            duration_StarFlowerStep = -1;
            skillDurationRoutines[4] = StartCoroutine(StarFlowerStepDurationRoutine());
        }
    }

    /// <summary>
    /// Drives the power step fields, flags and effect.
    /// </summary>
    public void OnClickFireFlower()
    {
        if (PlayerData.Lvl_PowerStep > 0 && remainCoolTime_PowerStep <= 0)
        {
            SoundManager.instance.PlayLowFrequencyFx(sfx_SkillActive);
            remainCoolTime_PowerStep = PlayerData.sk_PowerStepCooltime * 60;
            duration_PowerStep = -1;
            skillDurationRoutines[5] = StartCoroutine(PowerStepDurationRoutine());
        }
    }

    public void OnClickAd()
    {
        AdSystem.ShowAd(AdRewardFunction);
    }

    /// <summary>
    /// Passed to AdSystem.ShowAd as the reward callback. It returns every unlocked skill to ready,
    /// ending any that are active.
    /// </summary>
    private void AdRewardFunction()
    {
        if (PlayerData.Lvl_FeverStep > 0)
            SkillForceActive(SkillCategory.FeverStep);
        if (PlayerData.Lvl_RunningStep > 0)
            SkillForceActive(SkillCategory.RunningStep);
        if (PlayerData.Lvl_SpinStep > 0)
            SkillForceActive(SkillCategory.SpinStep);
        if (PlayerData.Lvl_StarFlowerStep > 0)
            SkillForceActive(SkillCategory.StarFlowerStep);
        if (PlayerData.Lvl_PowerStep > 0)
            SkillForceActive(SkillCategory.PowerStep);
    }

    /// <summary>
    /// Returns a skill to ready rather than starting it. It stops the skill's coroutines, clears
    /// its overlays, counters and label, and undoes the effects the duration routine turned on.
    /// </summary>
    public void SkillForceActive(SkillCategory category)
    {
        switch (category)
        {
            case SkillCategory.RealStep:
                break;
            case SkillCategory.RunningStep:
                // Only the running step's cooldown is cleared; the run itself is not touched.
                if (skillCooldownRoutines[1] != null)
                    StopCoroutine(skillCooldownRoutines[1]);
                img_RunningStepCool.fillAmount = 0;
                img_RunningStepCool.gameObject.SetActive(false);
                remainCoolTime_RunningStep = 0;
                break;
            case SkillCategory.SpinStep:
                if (skillDurationRoutines[2] != null)
                    StopCoroutine(skillDurationRoutines[2]);
                if (skillCooldownRoutines[2] != null)
                    StopCoroutine(skillCooldownRoutines[2]);
                img_SpinStepCool.fillAmount = 0;
                img_SpinStepCool.gameObject.SetActive(false);
                img_SpinStepDuration.fillAmount = 1;
                remainCoolTime_SpinStep = 0;
                txt_SpinStep.text = string.Empty;

                duration_SpinStep = 0;
                isSpinStepOn = false;
                WalkingStarManager.instance.SpinStepEffectOff();
                break;
            case SkillCategory.FeverStep:
                // The charge is set to full so fever can be used straight away.
                if (skillDurationRoutines[3] != null)
                    StopCoroutine(skillDurationRoutines[3]);
                img_FeverCool.fillAmount = 0;
                img_FeverCool.gameObject.SetActive(false);
                img_FeverDuration.fillAmount = 1;
                accumulateStep = PlayerData.sk_FeverNeedTouch;
                txt_Fever.text = string.Empty;

                duration_Fever = 0;
                isFeverStepOn = false;
                effect_Fever.Stop();

                // Recomputed after isFeverStepOn is cleared, as the duration routine does at both
                // the start and the end of fever.
                FormulaDerivator.Calc_ProcessedStep();
                break;
            case SkillCategory.StarFlowerStep:
                if (skillDurationRoutines[4] != null)
                    StopCoroutine(skillDurationRoutines[4]);
                if (skillCooldownRoutines[4] != null)
                    StopCoroutine(skillCooldownRoutines[4]);
                img_StarFlowerCool.fillAmount = 0;
                img_StarFlowerCool.gameObject.SetActive(false);
                img_StarFlowerDuration.fillAmount = 1;
                img_StarFlowerBg.color = Color.black;
                remainCoolTime_StarFlowerStep = 0;
                WalkingBgManager.instance.SetActiveStarFlower(false);
                txt_StarFlower.text = string.Empty;
                
                duration_StarFlowerStep = 0;
                effect_StarFlower.Stop();
                isStarFlowerStepOn = false;
                break;
            case SkillCategory.PowerStep:
                if (skillDurationRoutines[5] != null)
                    StopCoroutine(skillDurationRoutines[5]);
                if (skillCooldownRoutines[5] != null)
                    StopCoroutine(skillCooldownRoutines[5]);

                img_PowerStepCool.fillAmount = 0;
                img_PowerStepCool.gameObject.SetActive(false);
                img_PowerStepDuration.fillAmount = 1;
                remainCoolTime_PowerStep = 0;
                txt_PowerStep.text = string.Empty;

                duration_PowerStep = 0;
                effect_FireFlower.Stop();
                isFireFlowerStepOn = false;
                FormulaDerivator.Calc_ProcessedStep();
                break;
            default:
                Debug.LogError("Something is wrong");
                break;
        }
    }

    /// <summary>
    /// Counts down the 300 seconds armed by OnClickPlayRunningStep.
    /// </summary>
    public void OnEndRunningStep()
    {
        skillCooldownRoutines[1] = StartCoroutine(RunningStepCoolDown());
    }

    /// <summary>
    /// Turns spin on, then ticks duration_SpinStep once a second up to sk_SpinStepDuration, filling
    /// the bar with elapsed/total (15 of 60 gives 0.25). The cooldown overlay stays empty during
    /// the run. At the end it is set full and the cooldown routine takes over.
    /// </summary>
    private IEnumerator SpinStepDurationRoutine()
    {
        isSpinStepOn = true;
        FormulaDerivator.Calc_SpinStepHpAmount();
        WalkingStarManager.instance.SpinStepEffectOn();
        txt_SpinStep.text = PlayerData.sk_SpinStepHpPerSpin.ToString();
        img_SpinStepCool.gameObject.SetActive(true);
        img_SpinStepCool.fillAmount = 0;

        while (duration_SpinStep < PlayerData.sk_SpinStepDuration)
        {
            img_SpinStepDuration.fillAmount = (float)duration_SpinStep/PlayerData.sk_SpinStepDuration;
            yield return new WaitForSeconds(1.0f);
            duration_SpinStep++;
        }
        
        txt_SpinStep.text = string.Empty;
        img_SpinStepDuration.fillAmount = 1;
        img_SpinStepCool.fillAmount = 1;
        duration_SpinStep = 0;
        isSpinStepOn = false;
        
        WalkingStarManager.instance.SpinStepEffectOff();

        remainCoolTime_SpinStep = PlayerData.sk_SpinStepCoolTime;
        skillCooldownRoutines[2] = StartCoroutine(SpinStepCoolDown());
    }

    /// <summary>
    /// Fever duration is in minutes times 60. No cooldown routine follows: the overlay is left full
    /// and refills only through FeverStepCoolDown, since the click reset the charge to 0.
    /// </summary>
    private IEnumerator FeverStepDurationRoutine()
    {
        isFeverStepOn = true;
        effect_Fever.Play();
        FormulaDerivator.Calc_ProcessedStep();

        txt_Fever.text = "x" + PlayerData.sk_FeverBonusRatio;
        img_FeverCool.gameObject.SetActive(true);
        img_FeverCool.fillAmount = 0;

        while (duration_Fever < PlayerData.sk_FeverDuration * 60)
        {
            img_FeverDuration.fillAmount = (float)duration_Fever / (PlayerData.sk_FeverDuration * 60);
            yield return new WaitForSeconds(1.0f);
            duration_Fever++;
        }
        
        txt_Fever.text = string.Empty;
        img_FeverDuration.fillAmount = 1;
        img_FeverCool.fillAmount = 1;
        duration_Fever = 0;
        isFeverStepOn = false;
        effect_Fever.Stop();

        FormulaDerivator.Calc_ProcessedStep();
    }

    /// <summary>
    /// Each loop pass adds sk_StarFlowerHpPerSecond to PlayerData.HpTotal once. It then pulses the
    /// background over about one second of frames, 0.5 up and 0.5 down, so each pass counts as one
    /// second of duration. Timing follows Time.deltaTime instead of WaitForSeconds.
    /// </summary>
    private IEnumerator StarFlowerStepDurationRoutine()
    {
        WalkingBgManager.instance.SetActiveStarFlower(true);
        effect_StarFlower.Play();

        isStarFlowerStepOn = true;
        FormulaDerivator.Calc_StarFlowerHpAmount();
        txt_StarFlower.text = PlayerData.sk_StarFlowerHpPerSecond.ToString();
        img_StarFlowerCool.gameObject.SetActive(true);
        img_StarFlowerCool.fillAmount = 0;
        // Kept across passes. The fade-out ends at or just below 0, and the next fade-in starts
        // from there.
        float timer = 0;
        
        while (duration_StarFlowerStep < PlayerData.sk_StarFlowerDuration * 60)
        {
            img_StarFlowerDuration.fillAmount = (float)duration_StarFlowerStep / (PlayerData.sk_StarFlowerDuration * 60);
            PlayerData.HpTotal.Add(PlayerData.sk_StarFlowerHpPerSecond);
            WalkingSystem.instance.RefreshTotal();


            // 페이드 인
            while (timer < 0.5f)
            {
                timer += Time.deltaTime;
                // Brightness peaks at 0.5 * 0.5 = 0.25 gray, then fades back to black.
                img_StarFlowerBg.color = new Color(timer * 0.5f, timer * 0.5f, timer * 0.5f, 1);
                yield return null;
            }

            // 페이드 아웃
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                img_StarFlowerBg.color = new Color(timer * 0.5f, timer * 0.5f, timer * 0.5f, 1);
                yield return null;
            }
           
            duration_StarFlowerStep++;
        }
        
        txt_StarFlower.text = string.Empty;
        img_StarFlowerDuration.fillAmount = 1;
        img_StarFlowerCool.fillAmount = 1;
        duration_StarFlowerStep = 0;
        WalkingBgManager.instance.SetActiveStarFlower(false);
        effect_StarFlower.Stop();
        isStarFlowerStepOn = false;

        remainCoolTime_StarFlowerStep = PlayerData.sk_StarFlowerCooltime * 60;
        skillCooldownRoutines[4] = StartCoroutine(StarFlowerStepCoolDown());
    }

    /// <summary>
    /// Same pattern as spin, with minutes converted to seconds. The step value is recomputed after
    /// the flag changes at the start and at the end.
    /// </summary>
    private IEnumerator PowerStepDurationRoutine()
    {
        effect_FireFlower.Play();
        isFireFlowerStepOn = true;
        FormulaDerivator.Calc_ProcessedStep();
        txt_PowerStep.text = "x" + PlayerData.sk_PowerStepBonusRatio;
        img_PowerStepCool.gameObject.SetActive(true);
        img_PowerStepCool.fillAmount = 0;
        
        while (duration_PowerStep < PlayerData.sk_PowerStepDuration * 60)
        {
            img_PowerStepDuration.fillAmount = (float)duration_PowerStep / (PlayerData.sk_PowerStepDuration * 60);
            yield return new WaitForSeconds(1.0f);
            duration_PowerStep++;
        }
        
        txt_PowerStep.text = string.Empty;
        img_PowerStepDuration.fillAmount = 1;
        img_PowerStepCool.fillAmount = 1;
        duration_PowerStep = 0;
        effect_FireFlower.Stop();
        isFireFlowerStepOn = false;
        FormulaDerivator.Calc_ProcessedStep();

        remainCoolTime_PowerStep = PlayerData.sk_PowerStepCooltime * 60;
        skillCooldownRoutines[5] = StartCoroutine(PowerStepCoolDown());
    }

    /// <summary>
    /// Fill is remain/300, so 150 seconds left shows 0.5. One second is subtracted only after each
    /// full wait, and the loop ends at 0 with the overlay hidden.
    /// </summary>
    private IEnumerator RunningStepCoolDown()
    {
        while (true)
        {
            img_RunningStepCool.fillAmount = remainCoolTime_RunningStep / 300f;
            yield return new WaitForSeconds(1.0f);

            remainCoolTime_RunningStep-=1;
            if (remainCoolTime_RunningStep <= 0)
            {
                remainCoolTime_RunningStep = 0;
                img_RunningStepCool.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Reads the counter fresh on each pass, so cuts from OnSkillCoolTimeDecrease apply on the next
    /// tick. Any value at or below 0 after a tick ends the loop and is clamped to 0.
    /// </summary>
    private IEnumerator SpinStepCoolDown()
    {
        txt_SpinStep.text = string.Empty;
        
        while (true)
        {
            img_SpinStepCool.fillAmount = (float)remainCoolTime_SpinStep / PlayerData.sk_SpinStepCoolTime;
            yield return new WaitForSeconds(1.0f);
            
            remainCoolTime_SpinStep-=1;
            if (remainCoolTime_SpinStep <= 0)
            {
                remainCoolTime_SpinStep = 0;
                img_SpinStepCool.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Adds steps to the fever charge and is ignored while fever is locked, active or already full.
    /// Example: need 100, charge 90, amount 25 gives 115, which is capped to 100 and hides the
    /// overlay.
    /// </summary>
    public void FeverStepCoolDown(int amount)
    {
        if ( PlayerData.Lvl_FeverStep != 0 && !isFeverStepOn && accumulateStep < PlayerData.sk_FeverNeedTouch)
        {
            accumulateStep += amount;
            txt_FeverContidion.text = accumulateStep + "/" + PlayerData.sk_FeverNeedTouch;
            img_FeverCool.fillAmount = (float)(PlayerData.sk_FeverNeedTouch-accumulateStep) / PlayerData.sk_FeverNeedTouch;

            if (accumulateStep >= PlayerData.sk_FeverNeedTouch)
            {
                accumulateStep = PlayerData.sk_FeverNeedTouch;
                img_FeverCool.gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator StarFlowerStepCoolDown()
    {
        txt_StarFlower.text = string.Empty;
        
        while (true)
        {
            img_StarFlowerCool.fillAmount = (float)remainCoolTime_StarFlowerStep / (PlayerData.sk_StarFlowerCooltime * 60);
            yield return new WaitForSeconds(1.0f);
            
            remainCoolTime_StarFlowerStep-=1;
            if (remainCoolTime_StarFlowerStep <= 0)
            {
                remainCoolTime_StarFlowerStep = 0;
                img_StarFlowerCool.gameObject.SetActive(false);
                break;
            }
        }
    }

    private IEnumerator PowerStepCoolDown()
    {
        txt_PowerStep.text = string.Empty;
        
        while (true)
        {
            img_PowerStepCool.fillAmount = (float)remainCoolTime_PowerStep / (PlayerData.sk_PowerStepCooltime * 60);
            yield return new WaitForSeconds(1.0f);
            
            remainCoolTime_PowerStep--;
            if (remainCoolTime_PowerStep <= 0)
            {
                remainCoolTime_PowerStep = 0;
                img_PowerStepCool.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss with zero padding: 125 gives 2 minutes and 5 seconds, "02:05".
    /// Minutes above 99 print with more digits.
    /// </summary>
    private string GetTimeText(int second)
    {
        int min = second / 60;
        int sec = second - (min * 60);

        string szMsg = string.Empty;
        if (min < 10)
            szMsg += "0";
        szMsg = szMsg + min + ":";
        if (sec < 10)
            szMsg += "0";
        szMsg += sec;

        return szMsg;
    }

    /// <summary>
    /// Rewrites an active skill's label from current PlayerData values. Idle labels stay empty, as
    /// the cooldown routines cleared them.
    /// </summary>
    public void ButtonTextRefresh(SkillCategory category)
    {
        switch (category)
        {
            case SkillCategory.RealStep:
                break;
            case SkillCategory.RunningStep:
                break;
            case SkillCategory.SpinStep:
                if (isSpinStepOn)
                    txt_SpinStep.text = PlayerData.sk_SpinStepHpPerSpin.ToString();
                break;
            case SkillCategory.FeverStep:
                if (isFeverStepOn)
                    txt_Fever.text = "x" + PlayerData.sk_FeverBonusRatio;
                break;
            case SkillCategory.StarFlowerStep:
                if (isStarFlowerStepOn)
                    txt_StarFlower.text = PlayerData.sk_StarFlowerHpPerSecond.ToString();
                break;
            case SkillCategory.PowerStep:
                if (isFireFlowerStepOn)
                    txt_PowerStep.text = "x" + PlayerData.sk_PowerStepBonusRatio;
                break;
            default:
                Debug.LogError("Something is wrong");
                break;
        }
    }

    /// <summary>
    /// Cuts a skill's remaining cooldown only while that skill is not active. The value can drop
    /// below 0: click handlers treat that as ready, and a running cooldown coroutine clamps it to 0
    /// on its next tick.
    /// </summary>
    public void OnSkillCoolTimeDecrease(SkillCategory type, int decreaseAmount)
    {
        switch (type)
        {
            case SkillCategory.SpinStep:
                // 스핀스텝이 활성화 상태가 아니라면 적용
                if (isSpinStepOn == false)
                {
                    remainCoolTime_SpinStep -= decreaseAmount;
                    // With sk_SpinStepCoolTime 120, a remaining 120 cut by 30 becomes 90, giving a
                    // fill of 90/120 = 0.75.
                    img_SpinStepCool.fillAmount = (float)remainCoolTime_SpinStep / PlayerData.sk_SpinStepCoolTime;
                }
                break;
            case SkillCategory.StarFlowerStep:
                // 스타플라워스텝이 활성화 상태가 아니라면 적용
                if (isStarFlowerStepOn == false)
                {
                    remainCoolTime_StarFlowerStep -= decreaseAmount;
                    img_StarFlowerCool.fillAmount = (float)remainCoolTime_StarFlowerStep / (PlayerData.sk_StarFlowerCooltime * 60);
                }
                break;
            case SkillCategory.PowerStep:
                // 파이어플라워스텝이 활성화 상태가 아니라면 적용
                if (isFireFlowerStepOn == false)
                {
                    remainCoolTime_PowerStep -= decreaseAmount;
                    img_PowerStepCool.fillAmount = (float)remainCoolTime_PowerStep / (PlayerData.sk_PowerStepCooltime * 60);
                }
                break;
            case SkillCategory.FeverStep:
                // Fever has no timed cooldown, so this branch only refreshes the overlay from the
                // current charge and hides it once the charge is full.
                if (isFeverStepOn == false )
                {
                    img_FeverCool.fillAmount = (float)(PlayerData.sk_FeverNeedTouch-accumulateStep) / PlayerData.sk_FeverNeedTouch;
                    if (accumulateStep >= PlayerData.sk_FeverNeedTouch)
                    {
                        accumulateStep = PlayerData.sk_FeverNeedTouch;
                        img_FeverCool.gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }
}
