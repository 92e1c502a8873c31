/*
 * Holds the player's saved state as static fields and stores each piece in PlayerPrefs under short
 * string keys. LoadAll must run once at game start. It rebuilds the currency total and then loads
 * each region in turn. Several regions call FormulaDerivator to derive stats from the loaded
 * levels. After loading, most property setters write the new value to PlayerPrefs, update the
 * field, recompute derived values and refresh UI singletons such as WalkingSystem,
 * EvolutionSystem, MainUISystem and SoundManager, so those instances must exist before loading or
 * setting.
 */
using UnityEngine;

public class PlayerData
{

    //^-GamePlay
    private static int createdStarsInWalking = 0;
    /// <summary>
    /// Number of star tiers. It sizes every per-tier array below, so valid tier indices run from 0
    /// to 29.
    /// </summary>
    public static readonly int combineStarVariarity = 30;
    private static int starHighestTier = 0;//기본으로 0은 반드시 있어야 함. 별이 생길 시 1로 변함
    /// <summary>
    /// Stars held per tier in the evolution area. StarCreatePermission compares their sum with
    /// se_MaxStarInEvolution.
    /// </summary>
    private static int[] storedStars = new int[combineStarVariarity];
    private static int[] lvl_Stars = new int[combineStarVariarity];//별의 레벨 0~   1을 0으로 두는 이유는 1강을 4번했을 시 그 단계별의 강화세팅을 하기위함
    private static int[] unlockLvl_Stars = new int[combineStarVariarity];//기본별은 1이고 나머지는 -1  1이면 해금 기점이 0이 되기 때문에 1로잡음
    /// <summary>
    /// CalcStarCostAndPower fills cost_Stars and power_Stars only for tiers whose unlock level is
    /// not -1, so locked tiers keep null entries.
    /// </summary>
    public static SimpleHealingPoint[] cost_Stars = new SimpleHealingPoint[combineStarVariarity];//다음레벨업 비용
    public static SimpleHealingPoint[] power_Stars = new SimpleHealingPoint[combineStarVariarity];//별의 파워(재화생산)
    /// <summary>
    /// Set by CalcStarUnlockBonus from the tier's unlock step level. power_Stars is computed from
    /// it, so it must be filled first.
    /// </summary>
    public static SimpleHealingPoint[] power_StarsUnlockBonus = new SimpleHealingPoint[combineStarVariarity];//별의 파워(재화생산)
    //$
    //^-Step
    public static readonly int[] petUnlockLevel = new int[] { 30, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
    /// <summary>
    /// Main step level. The StarHighestTier setter also stores it as the unlock level of a newly
    /// reached star tier.
    /// </summary>
    private static int lvl_Step = 1;
    //^-StepBonus
    private static int lvl_RealStep = 1;
    private static int lvl_RunningStep = 1;
    /// <summary>
    /// LoadStepAndSkillRegion reads this with a default of 1, so a fresh save ends up at 1 rather
    /// than this initializer's 0.
    /// </summary>
    private static int lvl_SpinStep = 0;
    private static int lvl_FeverStep = 0;
    private static int lvl_StarFlowerStep = 0;
    private static int lvl_PowerStep = 0;
    //$
    //^-처리된 스탯 (보너스 등 계산)
    public static SimpleHealingPoint st_HpPerStepOriginal = null;
    public static SimpleHealingPoint st_HpPerStepProcessed = null;
    public static SimpleHealingPoint st_HpPerSecond = null;
    //$
    //^-강화 레벨
    public static SimpleHealingPoint st_LevelUpCost = null;

    //인게임 강화스킬 강화레벨
    public static int[] sk_Cost = new int[6];
    /// <summary>
    /// Six skill entries. CheckNotice_StepLevel and CheckNotice_StepLevelAll compare sk_NeedLevel
    /// with lvl_Step to light the StepAndSkill menu badge.
    /// </summary>
    public static int[] sk_NeedLevel = new int[6];

    /// <summary>
    /// One entry per enhance element. se_NeedLevel is compared with lvl_Step to light the Upgrade
    /// menu badge.
    /// </summary>
    public static int[] se_Cost = new int[Menu_Enhance.elementCount];
    public static int[] se_NeedLevel = new int[Menu_Enhance.elementCount];

    //peet
    public static SimpleHealingPoint[] pet_HpPerSecond = new SimpleHealingPoint[petVarietyCount];
    /// <summary>
    /// Per-pet values, indexed like petUnlockLevel. CalcPet refreshes them on load and on each pet
    /// level up.
    /// </summary>
    public static SimpleHealingPoint[] pet_CostToNextLevel = new SimpleHealingPoint[petVarietyCount];
    //$
    //$
    //^-별 강화 레벨
    private static int lvl_TouchPerOneStar = 1;
    private static int lvl_MaxStarInWalking = 1;
    private static int lvl_MaxStarInEvolution = 1;
    private static int lvl_AutoCreate = 0;
    private static int lvl_HighSpeedCreate = 0;
    private static int lvl_DoubleEvolution = 0;
    private static int lvl_TripleEvolution = 0;
    private static int lvl_JewelDreamFrag = 0;

    //실질 사용치(보너스 등 계산)

    public static int sk_RealStepBonusRatio = 0;
    public static int sk_RunningStepBonusRatio = 0;
    //[cool][duration][ratio][timePerSpin]
    public static int sk_SpinStepCoolTime = 0;
    public static int sk_SpinStepDuration = 0;
    public static int sk_SpinStepRatio = 0;
    public static SimpleHealingPoint sk_SpinStepHpPerSpin = null;

    //[touchAmount][duration][bonusRatio]
    public static int sk_FeverNeedTouch = 0;
    public static int sk_FeverDuration = 0;
    public static int sk_FeverBonusRatio = 0;

    //[cool][duration][hpPerSecond]
    public static int sk_StarFlowerCooltime = 0;
    public static int sk_StarFlowerTapAmount = 0;
    public static int sk_StarFlowerDuration = 0;
    public static SimpleHealingPoint sk_StarFlowerHpPerSecond = null;

    //[cool][duration][bonusRatio]
    public static int sk_PowerStepCooltime = 0;
    public static int sk_PowerStepDuration = 0;
    public static int sk_PowerStepBonusRatio = 0;

    /// <summary>
    /// Effective star enhance values that match the lvl_ fields above. se_MaxStarInWalking and
    /// se_MaxStarInEvolution act as the caps for the walking and evolution star counts.
    /// </summary>
    public static int se_TouchPerOneStar = 0;
    public static int se_MaxStarInWalking = 0;
    public static int se_MaxStarInEvolution = 0;
    public static float se_AutoCreate = 0f;
    public static int se_HighSpeedCreate = 0;
    public static int se_DoubleEvolution = 0;
    public static int se_TripleEvolution = 0;
    public static int se_JewelDreamFrag = 0;

    //$
    //^-유저 개인 스토리지 (고유 데이터임으로 정적 변수)
    private static HealingPoint hpTotal;
    /// <summary>
    /// Stored under "jewel". The Jewel setter writes it back at once.
    /// </summary>
    private static int jewel;
    //페트 데이터
    public const int petVarietyCount = 12;
    private static int[] lvl_Pet = new int[petVarietyCount];
    /// <summary>
    /// Not saved. LoadPetRegion rebuilds it by counting pets whose level is above 0.
    /// </summary>
    private static int unlockPetCount = 0;
    //퀘스트 데이터
    private static int continuousAttendance = 0;
    private static int accumulateAttendance = 0;
    private static int todayFirstAttendance = 0;
    /// <summary>
    /// The clear values are baselines for the quest notices. For example, the star tier is checked
    /// against clearStarCollect + 5, pets against clearPetCollect + 1 and the step level against
    /// (clearStepLevel + 1) * 10.
    /// </summary>
    private static int clearStepLevel = 0;
    private static int clearStarCreate = 0;
    private static int clearStarEvolution = 0;
    private static int clearPetCollect = 0;
    private static int clearStarCollect = 0;
    private static int starCreateCount;
    private static int starEvolutionCount;
    private static int videoShowCount;

    //스킨 정보
    private static int currentSelectedSkin = 0;
    /// <summary>
    /// Eleven skins. Only skin 0 is read with an unlocked default.
    /// </summary>
    private static bool[] skin_IsUnlocked = new bool[11];

    //옵션 정보
    private static bool bgmOn = true;
    private static bool fxOn = true;
    private static bool dialogueOn = true;
    private static LanguageType language = LanguageType.Korean;
    //$
    public PlayerData()
    {
    }
    /// <summary>
    /// 게임 시작시 초기화 용
    /// </summary>
    public static void LoadAll()
    {
        //코인 데이터 및 관련 명령어

        int[] dataTemp = new int[PlayerPrefs.GetInt("thp", 0) + 1];
        for (int i = 0; i < dataTemp.Length; i++)
        {
            dataTemp[i] = PlayerPrefs.GetInt("thp" + i, 0);
        }
        // The total is rebuilt from its integer parts in index order, which is the same layout
        // SaveTotal writes.
        hpTotal = new HealingPoint(dataTemp);
        jewel = PlayerPrefs.GetInt("jewel", 0);
        // Each region loader reads its own keys. The step, enhance and pet loaders then ask
        // FormulaDerivator to recompute their derived stats.
        LoadWalkingStarRegion();
        LoadEvolutionStarRegion();
        LoadStarRegion();
        LoadStepAndSkillRegion();
        LoadStarEnhanceRegion();
        LoadPetRegion();
        LoadQuestRegion();
        LoadSkinRegion();
        // This pushes the sound options straight to SoundManager.instance, so that instance must
        // already exist.
        LoadOptionRegion();
    }
    /// <summary>
    /// Writes the highest index under "thp", then each part under "thp" plus its index, then
    /// flushes. The HpTotal setter does not call this, so a changed total reaches disk only when
    /// SaveTotal runs.
    /// </summary>
    public static void SaveTotal()
    {
        PlayerPrefs.SetInt("thp", hpTotal.BiggistIndex);
        // Uses <= because BiggistIndex is the last index in use, not a count. An index of 2 writes
        // thp0, thp1 and thp2.
        for (int i = 0; i <= hpTotal.BiggistIndex; i++)
        {
            PlayerPrefs.SetInt("thp" + i, hpTotal.Values[i]);
        }
        PlayerPrefs.Save();
    }

    public static HealingPoint HpTotal
    {
        get
        {
            return hpTotal;
        }
        set
        {
            // Only replaces the in-memory total and refreshes the display. Persisting it is left
            // to SaveTotal.
            hpTotal = value;
            WalkingSystem.instance.RefreshTotal();
        }
    }
    public static int Jewel
    {
        get
        {
            return jewel;
        }
        set
        {
            jewel = value;
            // Saved and flushed on every change, before the display refresh.
            PlayerPrefs.SetInt("jewel", jewel);
            PlayerPrefs.Save();
            WalkingSystem.instance.RefreshJewel();

        }
    }
    private static void LoadWalkingStarRegion()
    {
        createdStarsInWalking = PlayerPrefs.GetInt("csiw", 0);
    }
    public static int CreatedStarsInWalking
    {
        get
        {
            return createdStarsInWalking;
        }
        set
        {
            // Values above the cap are dropped silently, and the old count and UI stay as they
            // were. With a cap of 5, setting 6 does nothing, while setting 5 is accepted.
            if (value > se_MaxStarInWalking)
            {
                return;
            }
            // Persisted before the field changes, so the refresh calls below see a value that is
            // already saved.
            PlayerPrefs.SetInt("csiw", value);
            PlayerPrefs.Save();

            createdStarsInWalking = value;
            WalkingSystem.instance.RefreshStar();
            EvolutionSystem.instance.RefreshStarTextAndButton();

        }
    }
    //저장 기반임으로 초기화에서만 쓰여야 함
    private static void LoadEvolutionStarRegion()
    {
        // The tier defaults to 0. Each tier's stored count defaults to 0.
        starHighestTier = PlayerPrefs.GetInt("es_ht", 0);
        for (int i = 0; i < combineStarVariarity; i++)
        {
            storedStars[i] = PlayerPrefs.GetInt("es_s" + i, 0);
        }

    }
    public static int StarHighestTier
    {
        get
        {
            return starHighestTier;
        }
        set
        {
            // Saved first. The remaining steps unlock the tier's stats and refresh the star menu
            // and its notice.
            PlayerPrefs.SetInt("es_ht", value);
            PlayerPrefs.Save();

            starHighestTier = value;
            // Records the current step level as this tier's unlock level. This turns the tier from
            // -1 into an unlocked tier and computes its bonus, power and cost.
            SetStartStarLevel(starHighestTier, lvl_Step);
            WalkingStarManager.instance.SetOrbitScale();
            ((Menu_Star)MainUISystem.instance.mainMenus[1]).EachElementSet(starHighestTier);//별 메뉴 설정
            MainUISystem.instance.MainNoticeOn(BottomMenuType.Star);

            // With clearStarCollect at 0, reaching tier 4 gives 4 + 1 >= 0 + 5, so quest notice 2
            // lights.
            if (starHighestTier + 1 >= Quest_ClearStarCollect + 5)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int GetStoredStars(int index)
    {
        return storedStars[index];
    }
    /// <summary>
    /// Merges two stars of one tier into one star that is tierUpgradeAmount tiers higher. It
    /// returns false and changes nothing when fewer than two stars are held at that tier.
    /// </summary>
    public static bool StarEvolutionProcess(int tier, int tierUpgradeAmount)
    {
        if (storedStars[tier] < 2)
        {
            Debug.LogError("Not enough star to evolution");
            return false;
        }
        // Two stars are removed and one is added, so the total stored count drops by one on every
        // evolution.
        storedStars[tier] -= 2;
        PlayerPrefs.SetInt("es_s" + tier, storedStars[tier]);
        // tier + tierUpgradeAmount must stay below combineStarVariarity, because the index is used
        // without a range check.
        storedStars[tier + tierUpgradeAmount]++;
        PlayerPrefs.SetInt("es_s" + (tier + tierUpgradeAmount), storedStars[tier + tierUpgradeAmount]);
        // This method has no Save call of its own. The Quest_StarEvolutionCount setter's
        // PlayerPrefs.Save flushes the two SetInt calls above as well.
        Quest_StarEvolutionCount++;
        return true;
    }
    /// <summary>
    /// Adds stars to one tier, clamped to the room left under se_MaxStarInEvolution, and returns
    /// how many were actually added. With a cap of 20, 18 stored and a request of 5, it adds and
    /// returns 2.
    /// </summary>
    public static int StarCreatePermission(int tier, int count)
    {
        int currentStoredStarCount = GetStoredStarCount();
        if (se_MaxStarInEvolution - currentStoredStarCount < count)
        {
            count = se_MaxStarInEvolution - currentStoredStarCount;
        }
        storedStars[tier] += count;
        PlayerPrefs.SetInt("es_s" + tier, storedStars[tier]);
        PlayerPrefs.Save();
        return count;
    }

    /// <summary>
    /// Sums every tier. This total is what the evolution cap applies to.
    /// </summary>
    public static int GetStoredStarCount()
    {
        int number = 0;
        for (int i = 0; i < storedStars.Length; i++)
        {
            number += storedStars[i];
        }
        return number;
    }
    public static void ResetStarForTutorial()
    {
        // Clears tier 0 in memory only. No PlayerPrefs key is written here.
        storedStars[0] = 0;
    }

    //Star 강화 관리
    private static void LoadStarRegion()
    {
        // Tier 0 is skipped, so it keeps level 0 and unlock level 0 from the array defaults. Other
        // tiers default to level 1 and unlock level -1, which means locked.
        for (int i = 1; i < combineStarVariarity; i++)
        {
            lvl_Stars[i] = PlayerPrefs.GetInt("l_star" + i, 1);
            unlockLvl_Stars[i] = PlayerPrefs.GetInt("ul_star" + i, -1);
            // The unlock bonus must be computed before cost and power, because
            // CalcStarCostAndPower reads power_StarsUnlockBonus.
            CalcStarUnlockBonus(i);
            CalcStarCostAndPower(i);

        }
        return;
    }
    /// <summary>
    /// Skips locked tiers (-1). For unlocked tiers, the bonus is the step-level value at the level
    /// where the tier was unlocked.
    /// </summary>
    private static void CalcStarUnlockBonus(int index)
    {
        if (unlockLvl_Stars[index] != -1)
        {
            power_StarsUnlockBonus[index] = FormulaDerivator.GetHpPerStep(unlockLvl_Stars[index]);
        }
    }
    /// <summary>
    /// Power comes from the unlock bonus, unlock level and current level. Cost is then derived from
    /// the new power, so power must be computed first.
    /// </summary>
    private static void CalcStarCostAndPower(int index)
    {
        if (unlockLvl_Stars[index] != -1)
        {
            power_Stars[index] = FormulaDerivator.GetStarPower(power_StarsUnlockBonus[index], unlockLvl_Stars[index], lvl_Stars[index]);
            cost_Stars[index] = FormulaDerivator.GetCost_Star(lvl_Stars[index], power_Stars[index]);
        }
    }
    public static int GetStarLevel(int index)
    {
        return lvl_Stars[index];
    }
    /// <summary>
    /// Recomputes cost and power right after the increment. The key is written without
    /// PlayerPrefs.Save, so it reaches disk on the next Save call.
    /// </summary>
    public static void StarLevelUp(int index)
    {
        lvl_Stars[index]++;
        CalcStarCostAndPower(index);
        PlayerPrefs.SetInt("l_star" + index, lvl_Stars[index]);
    }
    public static int GetStartStarLevel(int index)
    {
        return unlockLvl_Stars[index];
    }
    /// <summary>
    /// Runs the same bonus-then-power order as loading and stores the unlock level without
    /// flushing.
    /// </summary>
    public static void SetStartStarLevel(int index, int value)
    {
        unlockLvl_Stars[index] = value;
        CalcStarUnlockBonus(index);
        CalcStarCostAndPower(index);
        PlayerPrefs.SetInt("ul_star" + index, value);
    }
    public static SimpleHealingPoint GetStarPower(int index)
    {
        return power_Stars[index];
    }
    public static SimpleHealingPoint GetStarPowerIncrease(int index)
    {
        // Rounds the level down to a multiple of ten. At level 27 the base is 20, so the result is
        // power at 21 minus power at 20.
        int baseCalc = (lvl_Stars[index] / 10) * 10;
        SimpleHealingPoint increment = FormulaDerivator.GetStarPower(power_StarsUnlockBonus[index], unlockLvl_Stars[index], baseCalc + 1);
        increment.SubtractWithoutCheck(FormulaDerivator.GetStarPower(power_StarsUnlockBonus[index], unlockLvl_Stars[index], baseCalc));
        // The one-level gain is scaled by the tier index times 30. For tier 2 that is a factor of
        // 60.
        increment.Mult((index * 30));
        return increment;
    }
    public static SimpleHealingPoint GetStarCostToLevelUp(int index)
    {
        return cost_Stars[index];
    }
    //step 관리
    private static void LoadStepAndSkillRegion()
    {
        // Step and skill levels default to 1, except fever, star flower and power step, which
        // default to 0.
        lvl_Step = PlayerPrefs.GetInt("l_step", 1);
        lvl_RealStep = PlayerPrefs.GetInt("l_rs", 1);
        lvl_RunningStep = PlayerPrefs.GetInt("l_run", 1);
        lvl_SpinStep = PlayerPrefs.GetInt("l_ss", 1);
        lvl_FeverStep = PlayerPrefs.GetInt("l_fs", 0);
        lvl_StarFlowerStep = PlayerPrefs.GetInt("l_sfs", 0);
        lvl_PowerStep = PlayerPrefs.GetInt("l_ps", 0);
        // The step stats are computed before the skill stats. This is the same order the
        // individual setters use when a level changes.
        FormulaDerivator.Calc_Step();
        FormulaDerivator.CalcAll_Skill();
    }
    public static int Lvl_Step
    {
        get
        {
            return lvl_Step;
        }
        set
        {
            PlayerPrefs.SetInt("l_step", value);
            PlayerPrefs.Save();
            // Computed before lvl_Step is overwritten, so it measures the size of the jump. Going
            // from 10 to 15 gives 5 and runs the cumulative notice check.
            int plusValue = value - lvl_Step;
            lvl_Step = value;
            // A jump of more than one level can skip exact unlock levels, so the cumulative check
            // compares with <= instead of ==.
            if (plusValue > 1)
            {
                CheckNotice_StepLevelAll();//업그레이드 탭 알림
            }
            else
            {
                CheckNotice_StepLevel();//업그레이드 탭 알림
            }
            // Step stats are recomputed after the notice checks. Those checks read only the
            // unlock-level tables and lvl_Step.
            FormulaDerivator.Calc_Step();
        }
    }
    public static int Lvl_RealStep
    {
        get
        {
            return lvl_RealStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_rs", value);
            PlayerPrefs.Save();
            lvl_RealStep = value;
            // Only this skill's values are recomputed. Other skills are left as they were.
            FormulaDerivator.Calc_Skill(SkillCategory.RealStep);
        }
    }
    public static int Lvl_RunningStep
    {
        get
        {
            return lvl_RunningStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_run", value);
            PlayerPrefs.Save();
            lvl_RunningStep = value;
            FormulaDerivator.Calc_Skill(SkillCategory.RunningStep);
        }
    }
    public static int Lvl_SpinStep
    {
        get
        {
            return lvl_SpinStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_ss", value);
            PlayerPrefs.Save();
            lvl_SpinStep = value;
            FormulaDerivator.Calc_Skill(SkillCategory.SpinStep);
            // Spin step also recomputes its per-spin amount, which is stored in
            // sk_SpinStepHpPerSpin.
            FormulaDerivator.Calc_SpinStepHpAmount();
        }
    }
    public static int Lvl_FeverStep
    {
        get
        {
            return lvl_FeverStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_fs", value);
            PlayerPrefs.Save();
            lvl_FeverStep = value;
            FormulaDerivator.Calc_Skill(SkillCategory.FeverStep);
            // Fever and power step also recompute the processed per-step value, because their
            // bonus ratios feed into it.
            FormulaDerivator.Calc_ProcessedStep();
            // Only the change to exactly level 1 unlocks the skill in SkillSystem. Later levels
            // only recompute values.
            if (value == 1)
            {
                SkillSystem.instance.Unlock(SkillCategory.FeverStep);
            }
        }
    }
    public static int Lvl_StarFlowerStep
    {
        get
        {
            return lvl_StarFlowerStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_sfs", value);
            PlayerPrefs.Save();
            lvl_StarFlowerStep = value;
            FormulaDerivator.Calc_Skill(SkillCategory.StarFlowerStep);
            // Star flower also recomputes its per-second amount, which is stored in
            // sk_StarFlowerHpPerSecond.
            FormulaDerivator.Calc_StarFlowerHpAmount();
            if (value == 1)
            {
                SkillSystem.instance.Unlock(SkillCategory.StarFlowerStep);
            }
        }
    }
    public static int Lvl_PowerStep
    {
        get
        {
            return lvl_PowerStep;
        }
        set
        {
            PlayerPrefs.SetInt("l_ps", value);
            PlayerPrefs.Save();
            lvl_PowerStep = value;
            FormulaDerivator.Calc_Skill(SkillCategory.PowerStep);
            FormulaDerivator.Calc_ProcessedStep();
            if (value == 1)
            {
                SkillSystem.instance.Unlock(SkillCategory.PowerStep);
            }
        }
    }
    /// <summary>
    /// 10단위로 반환함에 유의
    /// </summary>
    /// <returns>The step increase.</returns>
    public static SimpleHealingPoint GetStepIncrease(int currentLevel)
    {
        // At level 35 the base is 30, so this returns the per-step value at 31 minus the value at
        // 30, which is the gain for the current ten-level band.
        int baseCalc = (currentLevel / 10) * 10;
        SimpleHealingPoint increase = FormulaDerivator.GetHpPerStep(baseCalc + 1);
        SimpleHealingPoint original = FormulaDerivator.GetHpPerStep(baseCalc);
        // The earlier value is subtracted in place from the later one, so the returned object
        // holds the difference.
        increase.SubtractWithoutCheck(original);
        return increase;
    }
    //별 강화
    private static void LoadStarEnhanceRegion()
    {
        // Touch, walking cap and evolution cap levels default to 1. The other enhance levels
        // default to 0.
        lvl_TouchPerOneStar = PlayerPrefs.GetInt("l_tpos", 1);
        lvl_MaxStarInWalking = PlayerPrefs.GetInt("l_msiw", 1);
        lvl_MaxStarInEvolution = PlayerPrefs.GetInt("l_msie", 1);
        lvl_AutoCreate = PlayerPrefs.GetInt("l_ac", 0);
        lvl_HighSpeedCreate = PlayerPrefs.GetInt("l_hsc", 0);
        lvl_DoubleEvolution = PlayerPrefs.GetInt("l_de", 0);
        lvl_TripleEvolution = PlayerPrefs.GetInt("l_te", 0);
        lvl_JewelDreamFrag = PlayerPrefs.GetInt("l_jdf", 0);
        // Recomputes every enhance value after loading, including the caps that the star count
        // setters rely on.
        FormulaDerivator.CalcAll_StarEnhance();
    }
    public static int Lvl_TouchPerOneStar
    {
        get
        {
            return lvl_TouchPerOneStar;
        }
        set
        {
            PlayerPrefs.SetInt("l_tpos", value);
            PlayerPrefs.Save();
            lvl_TouchPerOneStar = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.TouchPerOneStar);
        }
    }
    public static int Lvl_MaxStarInWalking
    {
        get
        {
            return lvl_MaxStarInWalking;
        }
        set
        {
            PlayerPrefs.SetInt("l_msiw", value);
            PlayerPrefs.Save();
            lvl_MaxStarInWalking = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.MaxStarInWalking);
            // The walking display is refreshed because its cap has just changed.
            WalkingSystem.instance.RefreshStar();//워킹 시스템 내용 설정 갱신
        }
    }
    public static int Lvl_MaxStarInEvolution
    {
        get
        {
            return lvl_MaxStarInEvolution;
        }
        set
        {
            PlayerPrefs.SetInt("l_msie", value);
            PlayerPrefs.Save();
            lvl_MaxStarInEvolution = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.MaxStarInEvolution);
            // The evolution display is refreshed because its cap has just changed.
            EvolutionSystem.instance.RefreshStarTextAndButton();
        }
    }
    public static int Lvl_AutoCreate
    {
        get
        {
            return lvl_AutoCreate;
        }
        set
        {
            PlayerPrefs.SetInt("l_ac", value);
            PlayerPrefs.Save();
            lvl_AutoCreate = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.AutoCreate);
        }
    }
    public static int Lvl_HighSpeedCreate
    {
        get
        {
            return lvl_HighSpeedCreate;
        }
        set
        {
            PlayerPrefs.SetInt("l_hsc", value);
            PlayerPrefs.Save();
            lvl_HighSpeedCreate = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.HighSpeedCreate);
        }
    }
    public static int Lvl_DoubleEvolution
    {
        get
        {
            return lvl_DoubleEvolution;
        }
        set
        {
            PlayerPrefs.SetInt("l_de", value);
            PlayerPrefs.Save();
            lvl_DoubleEvolution = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.DoubleEvolution);
        }
    }
    public static int Lvl_TripleEvolution
    {
        get
        {
            return lvl_TripleEvolution;
        }
        set
        {
            PlayerPrefs.SetInt("l_te", value);
            PlayerPrefs.Save();
            lvl_TripleEvolution = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.TripleEvolution);
        }
    }
    public static int Lvl_JewelDreamFrag
    {
        get
        {
            return lvl_JewelDreamFrag;
        }
        set
        {
            PlayerPrefs.SetInt("l_jdf", value);
            PlayerPrefs.Save();
            lvl_JewelDreamFrag = value;
            FormulaDerivator.Calc_StarEnhance(StarEnhanceCategory.JewelDreamFrag);
        }
    }

    //페트
    public static void LoadPetRegion()
    {
        // Reset before counting so that running the loader again does not double the count.
        unlockPetCount = 0;
        for (int i = 0; i < petVarietyCount; i++)
        {
            lvl_Pet[i] = PlayerPrefs.GetInt("l_pet" + i, 0);
            // Pets at level 0 still get values, computed at their starting step level, so they
            // have a cost for the first purchase.
            CalcPet(i);
            if (lvl_Pet[i] > 0)
            {
                unlockPetCount++;
            }
        }
        // The per-second total is recomputed once, after every pet has been loaded.
        FormulaDerivator.Calc_HpPerSecond();
    }
    public static int UnlockPetCount
    {
        get
        {
            return unlockPetCount;
        }
        // Not persisted. The setter only updates the field and the quest notice.
        set
        {
            unlockPetCount = value;
            // With clearPetCollect at 2, the notice lights once 3 pets are unlocked.
            if (unlockPetCount >= Quest_ClearPetCollect + 1)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int GetPetLevel(int index)
    {
        return lvl_Pet[index];
    }
    public static void PetLevelUp(int index)
    {
        // Checked before the increment, so only the step from level 0 to 1 counts as an unlock.
        if (lvl_Pet[index] == 0)
        {
            UnlockPetCount++;
        }
        lvl_Pet[index]++;
        PlayerPrefs.SetInt("l_pet" + index, lvl_Pet[index]);
        PlayerPrefs.Save();
        CalcPet(index);
        FormulaDerivator.Calc_HpPerSecond();
    }
    private static void CalcPet(int index)
    {
        // Pet index 2 at level 3 uses the per-step value at level 100 + 3 = 103.
        pet_HpPerSecond[index] = FormulaDerivator.GetHpPerStep(petUnlockLevel[index] + lvl_Pet[index]);
        // Cost comes from the pet's level and its fresh per-second value, so it must be computed
        // after that value.
        pet_CostToNextLevel[index] = FormulaDerivator.GetCost_Pet(lvl_Pet[index], pet_HpPerSecond[index]);
    }

    /// <summary>
    /// All quest counters default to 0.
    /// </summary>
    public static void LoadQuestRegion()
    {
        starCreateCount = PlayerPrefs.GetInt("q_scc", 0);
        starEvolutionCount = PlayerPrefs.GetInt("q_sec", 0);
        videoShowCount = PlayerPrefs.GetInt("q_vsc", 0);
        continuousAttendance = PlayerPrefs.GetInt("q_ca", 0);
        accumulateAttendance = PlayerPrefs.GetInt("q_aa", 0);
        todayFirstAttendance = PlayerPrefs.GetInt("q_ta", 0);
        clearStepLevel = PlayerPrefs.GetInt("clr_sl", 0);
        clearStarCreate = PlayerPrefs.GetInt("clr_scc", 0);
        clearStarEvolution = PlayerPrefs.GetInt("clr_se", 0);
        clearPetCollect = PlayerPrefs.GetInt("clr_pc", 0);
        clearStarCollect = PlayerPrefs.GetInt("clr_sc", 0);
    }

    public static int Quest_StarCreateCount
    {
        get
        {
            return starCreateCount;
        }
        set
        {
            PlayerPrefs.SetInt("q_scc", value);
            PlayerPrefs.Save();
            starCreateCount = value;
            // Fixed threshold. Every set at or above 100 lights quest notice 2 again.
            if (starCreateCount >= 100)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_StarEvolutionCount
    {
        get
        {
            return starEvolutionCount;
        }
        set
        {
            PlayerPrefs.SetInt("q_sec", value);
            PlayerPrefs.Save();
            starEvolutionCount = value;
            if (starEvolutionCount >= 200)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_VideoShowCount
    {
        get
        {
            return videoShowCount;
        }
        set
        {
            PlayerPrefs.SetInt("q_vsc", value);
            PlayerPrefs.Save();
            videoShowCount = value;
            // Lights on every multiple of ten, including when the count is set to 0.
            if (Quest_VideoShowCount % 10 == 0)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_ContinuousAttendance
    {
        get
        {
            return continuousAttendance;
        }
        set
        {
            PlayerPrefs.SetInt("q_ca", value);
            PlayerPrefs.Save();
            continuousAttendance = value;
            // The attendance notices light at a streak of 3, a total of 5 and any first attendance
            // of the day.
            if (continuousAttendance >= 3)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_AccumulateAttendance
    {
        get
        {
            return accumulateAttendance;
        }
        set
        {
            PlayerPrefs.SetInt("q_aa", value);
            PlayerPrefs.Save();
            accumulateAttendance = value;
            if (accumulateAttendance >= 5)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_TodayFirstAttendance
    {
        get
        {
            return todayFirstAttendance;
        }
        set
        {
            PlayerPrefs.SetInt("q_ta", value);
            PlayerPrefs.Save();
            todayFirstAttendance = value;
            if (todayFirstAttendance >= 1)
            {
                MainUISystem.instance.SubNoticeOn(2);
            }
        }
    }
    public static int Quest_ClearStepLevel
    {
        get
        {
            return clearStepLevel;
        }
        set
        {
            PlayerPrefs.SetInt("clr_sl", value);
            PlayerPrefs.Save();
            // The clear setters only persist their value. They light no notice themselves.
            clearStepLevel = value;
        }
    }
    public static int Quest_ClearStarCreate
    {
        get
        {
            return clearStarCreate;
        }
        set
        {
            PlayerPrefs.SetInt("clr_scc", value);
            PlayerPrefs.Save();
            clearStarCreate = value;
        }
    }
    public static int Quest_ClearStarEvolution
    {
        get
        {
            return clearStarEvolution;
        }
        set
        {
            PlayerPrefs.SetInt("clr_se", value);
            PlayerPrefs.Save();
            clearStarEvolution = value;
        }
    }
    public static int Quest_ClearPetCollect
    {
        get
        {
            return clearPetCollect;
        }
        set
        {
            PlayerPrefs.SetInt("clr_pc", value);
            PlayerPrefs.Save();
            clearPetCollect = value;
        }
    }
    public static int Quest_ClearStarCollect
    {
        get
        {
            return clearStarCollect;
        }
        set
        {
            PlayerPrefs.SetInt("clr_sc", value);
            PlayerPrefs.Save();
            clearStarCollect = value;
        }
    }
    //스킨
    public static void LoadSkinRegion()
    {
        skin_IsUnlocked[0] = PlayerPrefs.GetInt("skin_ul0", 1) == 1;//클리어된 저장 값이 0이여서 기본값은 1로 둬야함
        for (int i = 1; i < skin_IsUnlocked.Length; i++)
        {
            // The remaining skins default to locked.
            skin_IsUnlocked[i] = PlayerPrefs.GetInt("skin_ul" + i, 0) == 1;
        }
        // Defaults to skin 0, which is the only skin unlocked by default.
        currentSelectedSkin = PlayerPrefs.GetInt("skin_sl", 0);
    }
    public static int CurrentSelectedSkin
    {
        get
        {
            return currentSelectedSkin;
        }
        set
        {
            // Written without PlayerPrefs.Save, so the value reaches disk on the next Save call.
            PlayerPrefs.SetInt("skin_sl", value);
            currentSelectedSkin = value;
        }
    }
    public static void UnlockSkin(int index)
    {
        skin_IsUnlocked[index] = true;
        // The flag is written without a flush, just like the selected skin.
        PlayerPrefs.SetInt("skin_ul" + index, 1);
    }
    public static bool GetSkinIsUnlock(int index)
    {
        return skin_IsUnlocked[index];
    }

    //옵션 스킬
    public static void LoadOptionRegion()
    {
        // Sound and dialogue options default to on.
        bgmOn = PlayerPrefs.GetInt("o_b", 1) == 1;
        fxOn = PlayerPrefs.GetInt("o_f", 1) == 1;
        dialogueOn = PlayerPrefs.GetInt("o_d", 1) == 1;
        // The stored integer is cast straight to LanguageType, and the default of 0 is used when
        // nothing is saved.
        language = (LanguageType)PlayerPrefs.GetInt("o_l", 0);
        //언어 설정은 바뀐 언어의 표기 설정하는곳이 필요해서 MainUiSystem에서 OnChangedLanguage함수로 별도로 함
        SoundManager.instance.BgmOptionSet(bgmOn);
        // Applies the loaded settings so that sound matches the options from the start.
        SoundManager.instance.FxOptionSet(fxOn);
    }
    public static bool BgmOn
    {
        get
        {
            return bgmOn;
        }
        set
        {
            // Stored as 1 or 0, matching the == 1 test in LoadOptionRegion.
            PlayerPrefs.SetInt("o_b", value ? 1 : 0);
            bgmOn = value;
            SoundManager.instance.BgmOptionSet(bgmOn);
            PlayerPrefs.Save();
        }
    }
    public static bool FxOn
    {
        get
        {
            return fxOn;
        }
        set
        {
            PlayerPrefs.SetInt("o_f", value ? 1 : 0);
            fxOn = value;
            SoundManager.instance.FxOptionSet(fxOn);
            PlayerPrefs.Save();
        }
    }
    public static bool DialogueOn
    {
        get
        {
            return dialogueOn;
        }
        set
        {
            PlayerPrefs.SetInt("o_d", value ? 1 : 0);
            dialogueOn = value;
            PlayerPrefs.Save();
        }
    }
    public static LanguageType Language
    {
        get
        {
            return language;
        }
        set
        {
            // Persisted first. LanguageManager is then switched before MainUISystem is told, so
            // the UI refresh runs after the language change.
            PlayerPrefs.SetInt("o_l", (int)value);
            language = value;
            PlayerPrefs.Save();
            LanguageManager.instance.SetLanguage(value);
            MainUISystem.instance.OnChangedLanguage();

        }
    }
    //step 레벨 업 시 알림 체크용
    private static void CheckNotice_StepLevel()
    {
        // Each loop below stops at its first exact match. A badge lights only when the new step
        // level equals an unlock level.
        for (int i = 0; i < sk_NeedLevel.Length; i++)
        {
            if (sk_NeedLevel[i] == lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.StepAndSkill);
                break;
            }
        }
        for (int i = 0; i < se_NeedLevel.Length; i++)
        {
            if (se_NeedLevel[i] == lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.Upgrade);
                break;
            }
        }
        for (int i = 0; i < petUnlockLevel.Length; i++)
        {
            if (petUnlockLevel[i] == lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.Pet);
                break;
            }
        }
        // Skins 1 to 10 are checked. Skin 0 starts unlocked.
        for (int i = 1; i < 11; i++)
        {
            if (FormulaDerivator.GetUnlockLevel_Skin(i) == lvl_Step)
            {
                MainUISystem.instance.SubNoticeOn(0);
                break;
            }
        }
        // Five gift unlock levels are checked, and a match lights sub notice 1.
        for (int i = 0; i < 5; i++)
        {
            if (FormulaDerivator.GetUnlockLevel_Gift(i) == lvl_Step)
            {

                MainUISystem.instance.SubNoticeOn(1);
                break;
            }
        }
        // With clearStepLevel at 2, the quest notice lights from step level 30 onward.
        if (Lvl_Step >= ((Quest_ClearStepLevel + 1) * 10))
        {
            MainUISystem.instance.SubNoticeOn(2);
        }
    }
    //step 레벨 업 시 알림 체크용
    private static void CheckNotice_StepLevelAll()
    {
        // Uses <= so any entry already reachable lights its badge, including ones reached earlier.
        // This covers unlock levels passed over inside a multi-level jump.
        for (int i = 0; i < sk_NeedLevel.Length; i++)
        {
            if (sk_NeedLevel[i] <= lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.StepAndSkill);
                break;
            }
        }
        for (int i = 0; i < se_NeedLevel.Length; i++)
        {
            if (se_NeedLevel[i] <= lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.Upgrade);
                break;
            }
        }
        for (int i = 0; i < petUnlockLevel.Length; i++)
        {
            if (petUnlockLevel[i] <= lvl_Step)
            {
                MainUISystem.instance.MainNoticeOn(BottomMenuType.Pet);
                break;
            }
        }
        // Same ranges as the single-level check: skins 1 to 10, then five gifts.
        for (int i = 1; i < 11; i++)
        {
            if (FormulaDerivator.GetUnlockLevel_Skin(i) <= lvl_Step)
            {
                MainUISystem.instance.SubNoticeOn(0);
                break;
            }
        }
        for (int i = 0; i < 5; i++)
        {
            if (FormulaDerivator.GetUnlockLevel_Gift(i) <= lvl_Step)
            {

                MainUISystem.instance.SubNoticeOn(1);
                break;
            }
        }
        if (Lvl_Step >= ((Quest_ClearStepLevel + 1) * 10))
        {
            MainUISystem.instance.SubNoticeOn(2);
        }
    }
}
