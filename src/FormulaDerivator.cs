/// <summary>
/// Derives game values from the levels stored in PlayerData and writes them back there: healing
/// points per step and per second, star-enhance and skill effect values, the cost and required step
/// level of each category's next level, and unlock levels for gifts and skins. AwakeInit fills the
/// level caps that the CheckCondition methods compare against. Those methods also read the se_/sk_
/// cost and need-level arrays, which Calc_StarEnhance and Calc_Skill fill through SetCost_* and
/// SetUnlockLvl_*. Calc_Step sets st_HpPerStepOriginal first and then recomputes everything derived
/// from it. Several methods notify the WalkingSystem or SkillSystem singletons after storing new
/// values.
/// </summary>
public class FormulaDerivator{

    #region Variable

    //common
    public static int[] StarEnhanceMaxLvl = new int[Menu_Enhance.elementCount];
    /// <summary>
    /// Highest allowed level per skill, indexed by (int)SkillCategory. The six slots match the six
    /// categories that CalcAll_Skill walks.
    /// </summary>
    public static int[] SkillMaxLvl = new int[6];

    #endregion

    #region Public Functions

    /// <summary>
    /// Must run before any CheckCondition call. Until then both cap arrays are all zero, so any
    /// nextLevel of 1 or more would report AlreadyMaxLvl.
    /// </summary>
    public static void AwakeInit()
    {
        //Starenhance
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.TouchPerOneStar] = 21;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.MaxStarInWalking] = 36;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.MaxStarInEvolution] = 36;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.AutoCreate] = 16;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.HighSpeedCreate] = 26;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.DoubleEvolution] = 26;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.TripleEvolution] = 26;
        StarEnhanceMaxLvl[(int)StarEnhanceCategory.JewelDreamFrag] = 31;


        //Skill
        SkillMaxLvl[(int)SkillCategory.RealStep] = 16;
        SkillMaxLvl[(int)SkillCategory.RunningStep] = 16;
        SkillMaxLvl[(int)SkillCategory.SpinStep] = 29;
        SkillMaxLvl[(int)SkillCategory.FeverStep] = 11;
        SkillMaxLvl[(int)SkillCategory.StarFlowerStep] = 10;
        SkillMaxLvl[(int)SkillCategory.PowerStep] = 11;

    }

    /// <summary>
    /// Checks run in a fixed order and only the first failure is reported: level cap, then required
    /// step level, then jewels. The cap test is inclusive, so for TouchPerOneStar (cap 21)
    /// nextLevel 21 passes and 22 gives AlreadyMaxLvl. se_NeedLevel and se_Cost hold values for the
    /// next level only after Calc_StarEnhance has run for this type.
    /// </summary>
    public static LevelUpCondition CheckCondition_StarEnhance(StarEnhanceCategory type, int nextLevel)
    {
        LevelUpCondition condition = LevelUpCondition.CanLvlUp;

        if(nextLevel > StarEnhanceMaxLvl[(int)type])
        {
            condition = LevelUpCondition.AlreadyMaxLvl;
        }
        else if (PlayerData.Lvl_Step < PlayerData.se_NeedLevel[(int)type])
        {
            condition = LevelUpCondition.ConditionNotSatisfied;
        }
        else if (PlayerData.Jewel < PlayerData.se_Cost[(int)type])
        {
            condition = LevelUpCondition.NotEnoughCost;
        }

        return condition;
    }

    /// <summary>
    /// Same order as the star-enhance check, except for SpinStep. SetUnlockLvl_Skill leaves its
    /// need level at 0, so SpinStep is gated here instead, by requiring StarHighestTier to be at
    /// least the current Lvl_SpinStep.
    /// </summary>
    public static LevelUpCondition CheckCondition_Skill(SkillCategory type, int nextLevel)
    {
        LevelUpCondition condition = LevelUpCondition.CanLvlUp;

        if(nextLevel > SkillMaxLvl[(int)type])
        {
            condition = LevelUpCondition.AlreadyMaxLvl;
        }

        else if((type != SkillCategory.SpinStep && PlayerData.Lvl_Step < PlayerData.sk_NeedLevel[(int)type])
            || (type == SkillCategory.SpinStep && PlayerData.StarHighestTier < PlayerData.Lvl_SpinStep))
        {
            condition = LevelUpCondition.ConditionNotSatisfied;
        }

        else if (PlayerData.Jewel < PlayerData.sk_Cost[(int)type])
        {
            condition = LevelUpCondition.NotEnoughCost;
        }

        return condition;
    }

    /// <summary>
    /// Splits the level into tens and ones and builds the result from a SimpleHealingPoint made
    /// from the tens count. The tens part is that value after MinusOne, times 10, and the ones part
    /// is that value times the remainder. Example: level 27 gives quo 2 and rem 7, so the result is
    /// (value from 2, minus one) × 10 + (value from 2) × 7.
    /// </summary>
    public static SimpleHealingPoint GetHpPerStep(int stepLevel)
    {
        int quo = stepLevel / 10;
        // Equals stepLevel % 10 for non-negative levels.
        int rem = stepLevel - (quo * 10);

        SimpleHealingPoint a = new SimpleHealingPoint(quo);
        // The clone lets b be modified without changing a, which is still needed for the ones
        // part.
        SimpleHealingPoint b = a.Clone();

        b.MinusOne();
        b.Mult(10);

        a.Mult(rem);
        b.Add(a);

        return b;
    }

    /// <summary>
    /// Works like GetHpPerStep, but the unlock level's tens count is added when building the base
    /// value and then removed from the tens part through MinusPOT. Example: unlockLevel 25 and
    /// starLevel 13 give unlockPOT 2, quo 1 and rem 3. The base is built from 3, the tens part is
    /// that value after MinusPOT(2) times 10, then the base times 3 is added, and finally
    /// unlockBonus is added. unlockBonus is only read, never modified.
    /// </summary>
    public static SimpleHealingPoint GetStarPower(SimpleHealingPoint unlockBonus, int unlockLevel, int starLevel)
    {
        int unlockPOT = unlockLevel / 10;

        int quo = starLevel / 10;
        int rem = starLevel - (quo * 10);

        SimpleHealingPoint a = new SimpleHealingPoint(quo + unlockPOT); //10퍼포인트당 (unlockPOT + 1)
         
        SimpleHealingPoint b = a.Clone();

        b.MinusPOT(unlockPOT);
        b.Mult(10);

        a.Mult(rem);

        b.Add(a);
        b.Add(unlockBonus);

        return b;
    }

    /// <summary>
    /// Order matters here. SetCost_Step and the three Calc methods all read st_HpPerStepOriginal,
    /// so it is computed first. Calc_SpinStepHpAmount also uses sk_SpinStepRatio, which Calc_Skill
    /// sets.
    /// </summary>
    public static void Calc_Step()
    {
        PlayerData.st_HpPerStepOriginal = GetHpPerStep(PlayerData.Lvl_Step);
        SetCost_Step();

        Calc_ProcessedStep();
        Calc_StarFlowerHpAmount();
        Calc_SpinStepHpAmount();
    }

    public static void Calc_ProcessedStep()
    {
        // Works on a clone so the stored original value is not scaled in place.
        SimpleHealingPoint a = PlayerData.st_HpPerStepOriginal.Clone();
        
        // The bonuses add up rather than multiply: each active skill adds its ratio minus 1.
        // Example: fever ratio 4 and power ratio 6 give 1 + 3 + 5 = 9, not 24.
        int bonusRatio = 1;
        if (SkillSystem.instance.IsFeverStepOn)
        {
            bonusRatio += PlayerData.sk_FeverBonusRatio - 1;
        }
        if (SkillSystem.instance.IsFireFlowerStepOn)
        {
            bonusRatio += PlayerData.sk_PowerStepBonusRatio - 1;
        }

        a.Mult(bonusRatio);
        PlayerData.st_HpPerStepProcessed = a;

        // Called only after the processed value is stored, so the refresh sees the new figure.
        WalkingSystem.instance.RefreshPerStep();
    }

    /// <summary>
    /// Sums pet_HpPerSecond over every pet whose level is above 0, starting from zero. Unowned pets
    /// contribute nothing, and with no pets the stored total is zero.
    /// </summary>
    public static void Calc_HpPerSecond()
    {
        SimpleHealingPoint hp = new SimpleHealingPoint(0, 0, 0);

        for (int i = 0; i < PlayerData.petVarietyCount; i++)
        {
            if (PlayerData.GetPetLevel(i) > 0)
            {
                hp.Add(PlayerData.pet_HpPerSecond[i]);
            }
        }

        PlayerData.st_HpPerSecond = hp;
        WalkingSystem.instance.RefreshPerSecond();
    }
    /// <summary>
    /// Uses the original per-step value rather than the processed one, so active fever and power
    /// bonuses do not affect it. Example: StarFlowerStep level 2 gives a tap amount of 15, so the
    /// result is 15 times the original per-step HP.
    /// </summary>
    public static void Calc_StarFlowerHpAmount()
    {
        SimpleHealingPoint hp = new SimpleHealingPoint(0, 0, 0);

        SimpleHealingPoint hpPerTouch = PlayerData.st_HpPerStepOriginal.Clone();
        hpPerTouch.Mult(PlayerData.sk_StarFlowerTapAmount);
        hp.Add(hpPerTouch);

        PlayerData.sk_StarFlowerHpPerSecond = hp;
    }

    /// <summary>
    /// Scales the original per-step HP by sk_SpinStepRatio (level + 2), so level 3 gives 5 times
    /// the per-step value.
    /// </summary>
    public static void Calc_SpinStepHpAmount()
    {
        SimpleHealingPoint hp = PlayerData.st_HpPerStepOriginal.Clone();
        hp.Mult(PlayerData.sk_SpinStepRatio);

        PlayerData.sk_SpinStepHpPerSpin = hp;
    }

    /// <summary>
    /// Walks indices 0 to elementCount - 1, cast to the enum. An index with no matching case logs
    /// an error in Calc_StarEnhance and again in SetCost_StarEnhance, and gets a stored cost of 0.
    /// </summary>
    public static void CalcAll_StarEnhance()
    {
        for (int i = 0; i < Menu_Enhance.elementCount; i++)
        {
            Calc_StarEnhance((StarEnhanceCategory)i);
        }
    }
    /// <summary>
    /// Computes the effect value from the current level, then passes current level + 1 to the cost
    /// and unlock setters. Example: TouchPerOneStar at level 4 stores 155 - 20 = 135, and the price
    /// and requirement are prepared for level 5.
    /// </summary>
    public static void Calc_StarEnhance(StarEnhanceCategory type)
    {
        int nextLevel = 0;

        switch (type)
        {
            case StarEnhanceCategory.TouchPerOneStar:
                {
                    nextLevel = PlayerData.Lvl_TouchPerOneStar + 1;
                    PlayerData.se_TouchPerOneStar = 155 - (PlayerData.Lvl_TouchPerOneStar * 5);
                    break;
                }
            case StarEnhanceCategory.MaxStarInWalking:
                {
                    nextLevel = PlayerData.Lvl_MaxStarInWalking + 1;
                    PlayerData.se_MaxStarInWalking = PlayerData.Lvl_MaxStarInWalking + 4;
                    break;
                }
            case StarEnhanceCategory.MaxStarInEvolution:
                {
                    nextLevel = PlayerData.Lvl_MaxStarInEvolution + 1;
                    PlayerData.se_MaxStarInEvolution = PlayerData.Lvl_MaxStarInEvolution + 4;
                    break;
                }
            case StarEnhanceCategory.AutoCreate:
                {
                    nextLevel = PlayerData.Lvl_AutoCreate + 1;

                    // At level 0, se_AutoCreate is not written and keeps whatever value it had
                    // before. Level 1 gives 180, and each further level removes 10.
                    if(PlayerData.Lvl_AutoCreate != 0)
                    {
                        PlayerData.se_AutoCreate = 190 - (PlayerData.Lvl_AutoCreate * 10);
                    }
                    break;
                }
            case StarEnhanceCategory.HighSpeedCreate:
                {
                    nextLevel = PlayerData.Lvl_HighSpeedCreate + 1;

                    // As with AutoCreate, level 0 leaves se_HighSpeedCreate unchanged. Level 1
                    // gives 35.
                    if (PlayerData.Lvl_HighSpeedCreate != 0)
                    {
                        PlayerData.se_HighSpeedCreate = 36 - (PlayerData.Lvl_HighSpeedCreate);
                    }
                    break;
                }
            case StarEnhanceCategory.DoubleEvolution:
                {
                    nextLevel = PlayerData.Lvl_DoubleEvolution + 1;

                    // Unlike AutoCreate, level 0 explicitly stores 0 here. Level 1 gives 30.
                    if (PlayerData.Lvl_DoubleEvolution != 0)
                    {
                        PlayerData.se_DoubleEvolution = 31 - (PlayerData.Lvl_DoubleEvolution);
                    }
                    else
                    {
                        PlayerData.se_DoubleEvolution = 0;
                    }
                    break;
                }
            case StarEnhanceCategory.TripleEvolution:
                {
                    nextLevel = PlayerData.Lvl_TripleEvolution + 1;

                    if (PlayerData.Lvl_TripleEvolution != 0)
                    {
                        PlayerData.se_TripleEvolution = 31 - (PlayerData.Lvl_TripleEvolution);
                    }
                    else
                    {
                        PlayerData.se_TripleEvolution = 0;
                    }
                    break;
                }
            case StarEnhanceCategory.JewelDreamFrag:
                {
                    nextLevel = PlayerData.Lvl_JewelDreamFrag + 1;

                    // Level 0 stores 0. Level 1 gives 40, and each further level removes 1.
                    if (PlayerData.Lvl_JewelDreamFrag != 0)
                    {
                        PlayerData.se_JewelDreamFrag = 41 - (PlayerData.Lvl_JewelDreamFrag);
                    }
                    else
                    {
                        PlayerData.se_JewelDreamFrag = 0;
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }

        // Both setters use nextLevel, so the stored cost and need level describe the next
        // purchase. CheckCondition_StarEnhance relies on that.
        SetCost_StarEnhance(type, nextLevel);
        SetUnlockLvl_StarEnhance(type, nextLevel);

    }


    public static void CalcAll_Skill()
    {
        Calc_Skill(SkillCategory.RealStep);
        Calc_Skill(SkillCategory.RunningStep);
        Calc_Skill(SkillCategory.SpinStep);
        Calc_Skill(SkillCategory.FeverStep);
        Calc_Skill(SkillCategory.StarFlowerStep);
        Calc_Skill(SkillCategory.PowerStep);
    }

    /// <summary>
    /// Recomputes one skill's values from its current level, then prepares the cost and need level
    /// for level + 1. For skills with a cooldown, the old value is kept in lastCooltime first so
    /// SkillSystem can be told how much the cooldown shrank.
    /// </summary>
    public static void Calc_Skill(SkillCategory type)
    {
        int nextLevel = 0;
        int lastCooltime = 0;
        

        switch (type)
        {
            case SkillCategory.RealStep:
                {
                    nextLevel = PlayerData.Lvl_RealStep + 1;
                    PlayerData.sk_RealStepBonusRatio = PlayerData.Lvl_RealStep + 4;
                    break;
                }
            case SkillCategory.RunningStep:
                {
                    nextLevel = PlayerData.Lvl_RunningStep + 1;
                    PlayerData.sk_RunningStepBonusRatio = PlayerData.Lvl_RunningStep + 4;
                    break;
                }
            case SkillCategory.SpinStep:
                {
                    nextLevel = PlayerData.Lvl_SpinStep + 1;
                    lastCooltime = PlayerData.sk_SpinStepCoolTime;
                    // The two formulas meet at level 15 (620 - 300 = 320 and 470 - 150 = 320).
                    // After that the step drops from 20 to 10 per level, giving 310 at level 16
                    // and 180 at the cap of 29.
                    if (PlayerData.Lvl_SpinStep <= 15)
                    {
                        PlayerData.sk_SpinStepCoolTime = 620 - (PlayerData.Lvl_SpinStep * 20);
                    }
                    else
                    {
                        PlayerData.sk_SpinStepCoolTime = 470 - (PlayerData.Lvl_SpinStep * 10);
                    }
                    // The SpinStep reduction is passed unscaled. StarFlower and PowerStep multiply
                    // their reductions by 60 before passing them.
                    SkillSystem.instance.OnSkillCoolTimeDecrease(type, lastCooltime - PlayerData.sk_SpinStepCoolTime);
                    PlayerData.sk_SpinStepDuration = 30 + (PlayerData.Lvl_SpinStep * 30);
                    PlayerData.sk_SpinStepRatio = PlayerData.Lvl_SpinStep + 2;
                    break;
                }
            case SkillCategory.FeverStep:
                {
                    nextLevel = PlayerData.Lvl_FeverStep + 1;

                    // The formulas meet at level 6 (1000 touches). Level 7 needs 900, and the cap
                    // of 11 needs 500.
                    if (PlayerData.Lvl_FeverStep <= 6)
                    {
                        PlayerData.sk_FeverNeedTouch = 2200 - (PlayerData.Lvl_FeverStep * 200);
                    }
                    else
                    {
                        PlayerData.sk_FeverNeedTouch = 1600 - (PlayerData.Lvl_FeverStep * 100);
                    }
                    // FeverStep has no cooldown, so SkillSystem is notified with a reduction of 0.
                    SkillSystem.instance.OnSkillCoolTimeDecrease(type, 0);
                    PlayerData.sk_FeverDuration = PlayerData.Lvl_FeverStep;
                    PlayerData.sk_FeverBonusRatio = PlayerData.Lvl_FeverStep + 1;
                    break;
                }
            case SkillCategory.StarFlowerStep:
                {
                    nextLevel = PlayerData.Lvl_StarFlowerStep + 1;
                    lastCooltime = PlayerData.sk_StarFlowerCooltime;
                    // The formulas meet at level 7 (cooldown 8). At the cap of 10 the cooldown is
                    // 5.
                    if (PlayerData.Lvl_StarFlowerStep <= 7)
                    {
                        PlayerData.sk_StarFlowerCooltime = 22 - (PlayerData.Lvl_StarFlowerStep * 2);
                    }
                    else
                    {
                        PlayerData.sk_StarFlowerCooltime = 15 - (PlayerData.Lvl_StarFlowerStep);
                    }
                    SkillSystem.instance.OnSkillCoolTimeDecrease(type, (lastCooltime - PlayerData.sk_StarFlowerCooltime) * 60);
                    PlayerData.sk_StarFlowerTapAmount = 5 + (PlayerData.Lvl_StarFlowerStep * 5);
                    PlayerData.sk_StarFlowerDuration = PlayerData.Lvl_StarFlowerStep;
                    break;
                }
            case SkillCategory.PowerStep:
                {
                    nextLevel = PlayerData.Lvl_PowerStep + 1;
                    lastCooltime = PlayerData.sk_PowerStepCooltime;
                    // Falls by 2 per level: level 1 gives 25 and the cap of 11 gives 5.
                    PlayerData.sk_PowerStepCooltime = 27 - (PlayerData.Lvl_PowerStep * 2);
                    SkillSystem.instance.OnSkillCoolTimeDecrease(type, (lastCooltime - PlayerData.sk_PowerStepCooltime) * 60);
                    PlayerData.sk_PowerStepDuration = PlayerData.Lvl_PowerStep;
                    PlayerData.sk_PowerStepBonusRatio = 4 + PlayerData.Lvl_PowerStep;
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }

        SetCost_Skill(type, nextLevel);
        SetUnlockLvl_Skill(type, nextLevel);

    }

    #endregion

    #region Calc Lvl Up Cost
    /// <summary>
    /// The star level is tripled before the band lookup, so star levels climb the multiplier bands
    /// three times as fast as step levels. Example: star level 5 maps to 15, which gives 200.
    /// </summary>
    public static SimpleHealingPoint GetCost_Star(int currentStarLevel_, SimpleHealingPoint hpPerSecond_)
    {
        SimpleHealingPoint retVal = hpPerSecond_.Clone();
        retVal.Mult(GetCostMultiplier(currentStarLevel_ * 3)); // 3자리 느낌의 배수를 이용
        return retVal;
    }
    /// <summary>
    /// The pet level is doubled before the band lookup. Example: pet level 30 maps to 60, which
    /// gives 600.
    /// </summary>
    public static SimpleHealingPoint GetCost_Pet(int currentPetLevel_, SimpleHealingPoint hpPerSecond_)
    {
        SimpleHealingPoint retVal = hpPerSecond_.Clone();
        retVal.Mult(GetCostMultiplier(currentPetLevel_ * 2)); // 2자리 느낌의 배수를 이용
        return retVal;
    }
    /// <summary>
    /// The step level is used as is. Example: level 12 gives a multiplier of 200 on the HP per
    /// touch.
    /// </summary>
    public static SimpleHealingPoint GetCost_Step(int currentStepLevel_, SimpleHealingPoint hpPerTouch_)
    {
        SimpleHealingPoint retVal = hpPerTouch_.Clone();
        retVal.Mult(GetCostMultiplier(currentStepLevel_)); // 1자리 느낌의 배수를 이용
        return retVal;
    }
    /// <summary>
    /// Maps a level to a multiplier through fixed bands. Zero and negative levels fall into the
    /// first band and give 100. The value jumps from 600 at level 100 to 1000 at level 101.
    /// </summary>
    private static int GetCostMultiplier(int currentLevel)
    {
        int retVal = 0;
        if (currentLevel <= 10)
        {
            retVal = 100;
        }
        else if (currentLevel <= 20)
        {
            retVal = 200;
        }
        else if (currentLevel <= 50)
        {
            retVal = 400;
        }
        else if (currentLevel <= 100)
        {
            retVal = 600;
        }
        else if (currentLevel <= 600)
        {
            // level 101 ~ 200 : 1000
            // level 201 ~ 300 : 1400
            // level 301 ~ 400 : 1800
            // level 401 ~ 500 : 2200
            // level 501 ~ 600 : 2600
            retVal = ((currentLevel - 1) / 100) * 400 + 600;
        }
        else if (currentLevel <= 1000)
        {
            // level 601 ~ 700 : 2800
            // level 701 ~ 800 : 3000
            // level 801 ~ 900 : 3200
            // level 901 ~ 1000 : 3400
            // level 1001 ~ : 3600

            retVal = ((currentLevel - 1) / 100 ) * 200 + 1600;
        }
        else
        {
            retVal = 3600;
        }

        return retVal;
    }
    /// <summary>
    /// Prices the next step level from the current level and the unscaled per-step HP, which
    /// Calc_Step sets just before calling this.
    /// </summary>
    private static void SetCost_Step()
    {
        PlayerData.st_LevelUpCost = GetCost_Step(PlayerData.Lvl_Step, PlayerData.st_HpPerStepOriginal);
    }

    /// <summary>
    /// Piecewise-linear jewel prices for the given next level. The pieces join at their borders.
    /// For TouchPerOneStar: 5 → 40, 6 → 60, 8 → 100, 9 → 150. An unknown type logs an error and
    /// stores 0.
    /// </summary>
    private static void SetCost_StarEnhance(StarEnhanceCategory type, int nextLevel)
    {
        int cost = 0;
        switch (type)
        {
            case StarEnhanceCategory.TouchPerOneStar:
                {
                    if (nextLevel <= 5)
                    {
                        cost = (nextLevel * 10) - 10;
                    }
                    else if (nextLevel <= 8)
                    {
                        cost = (nextLevel * 20) - 60;
                    }
                    else
                    {
                        cost = (nextLevel * 50) - 300;
                    }
                    break;
                }
            case StarEnhanceCategory.MaxStarInWalking:
            case StarEnhanceCategory.MaxStarInEvolution:
                {
                    // Examples: nextLevel 2 costs 5, 3 costs 10, 12 costs 100, 13 costs 120, 22
                    // costs 300 and 23 costs 350.
                    if (nextLevel == 2)
                    {
                        cost = 5;
                    }
                    else if (nextLevel <= 12)
                    {
                        cost = (nextLevel * 10) - 20;
                    }
                    else if (nextLevel <= 22)
                    {
                        cost = (nextLevel * 20) - 140;
                    }
                    else
                    {
                        cost = (nextLevel * 50) - 800;
                    }
                    break;
                }
            case StarEnhanceCategory.AutoCreate:
                {
                    // Examples: 1 → 5, 2 → 10, 4 → 30, 5 → 50, 6 → 70, 7 → 100, 9 → 200, 10 → 300.
                    if (nextLevel == 1)
                    {
                        cost = 5;
                    }
                    else if (nextLevel <= 4)
                    {
                        cost = (nextLevel * 10) - 10;
                    }
                    else if (nextLevel <= 6)
                    {
                        cost = (nextLevel * 20) - 50;
                    }
                    else if (nextLevel <= 9)
                    {
                        cost = (nextLevel * 50) - 250;
                    }
                    else
                    {
                        cost = (nextLevel * 100) - 700;
                    }
                    break;
                }
            case StarEnhanceCategory.HighSpeedCreate:
                {
                    // Examples: 1 → 5, 2 → 10, 11 → 100, 12 → 120, 21 → 300, 22 → 350.
                    if (nextLevel == 1)
                    {
                        cost = 5;
                    }
                    else if (nextLevel <= 11)
                    {
                        cost = (nextLevel * 10) - 10;
                    }
                    else if (nextLevel <= 21)
                    {
                        cost = (nextLevel * 20) - 120;
                    }
                    else
                    {
                        cost = (nextLevel * 50) - 750;
                    }
                    break;
                }
            case StarEnhanceCategory.DoubleEvolution:
                {
                    // Examples: 10 → 100, 11 → 120, 20 → 300, 21 → 350.
                    if (nextLevel <= 10)
                    {
                        cost = (nextLevel * 10);
                    }
                    else if (nextLevel <= 20)
                    {
                        cost = (nextLevel * 20) - 100;
                    }
                    else
                    {
                        cost = (nextLevel * 50) - 700;
                    }
                    break;
                }
            case StarEnhanceCategory.TripleEvolution:
                {
                    // Examples: 1 → 30, 8 → 100, 9 → 120, 18 → 300, 19 → 350.
                    if (nextLevel <= 8)
                    {
                        cost = (nextLevel * 10) + 20;
                    }
                    else if (nextLevel <= 18)
                    {
                        cost = (nextLevel * 20) - 60;
                    }
                    else
                    {
                        cost = (nextLevel * 50) - 600;
                    }
                    break;
                }
            case StarEnhanceCategory.JewelDreamFrag:
                {
                    // Examples: 1 → 50, 6 → 100, 7 → 120.
                    if (nextLevel <= 6)
                    {
                        cost = (nextLevel * 10) + 40;
                    }
                    else
                    {
                        cost = (nextLevel * 20) - 20;
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }
        PlayerData.se_Cost[(int)type] = cost;
    }

    /// <summary>
    /// Jewel prices for a skill's next level, stored in sk_Cost by type. An unknown type logs an
    /// error and stores 0.
    /// </summary>
    private static void SetCost_Skill(SkillCategory type, int nextLevel)
    {
        int cost = 0;
        switch (type)
        {
            case SkillCategory.RealStep:
            case SkillCategory.RunningStep:
                {
                    // Examples: 2 → 30, 3 → 50, 8 → 300, 9 → 400.
                    if (nextLevel == 2)
                    {
                        cost = 30;
                    }
                    else if (nextLevel <= 8)
                    {
                        cost = (nextLevel * 50) - 100;
                    }
                    else
                    {
                        cost = (nextLevel * 100) - 500;
                    }
                    break;
                }
            case SkillCategory.SpinStep:
                {
                    // Examples: 11 → 200, 12 → 250, 27 → 1000, 28 → 1100.
                    if (nextLevel <= 11)
                    {
                        cost = (nextLevel * 20) - 20;
                    }
                    else if (nextLevel <= 27)
                    {
                        cost = (nextLevel * 50) - 350;
                    }
                    else
                    {
                        cost = (nextLevel * 100) - 1700;
                    }          
                    break;
                }
            case SkillCategory.FeverStep:
                {
                    // Examples: 1 → 20, 2 → 50, 3 → 100, 4 → 200.
                    if (nextLevel == 1)
                    {
                        cost = 20;
                    }
                    else if (nextLevel == 2)
                    {
                        cost = 50;
                    }
                    else
                    {
                        cost = (nextLevel * 100) - 200;
                    }
                    break;
                }
            case SkillCategory.StarFlowerStep:
                {
                    
                    {
                        // 100 per level above the first: nextLevel 1 is free and 2 costs 100.
                        cost = (nextLevel * 100) - 100;
                    }
                    break;
                }
            case SkillCategory.PowerStep:
                {
                    // Examples: 2 → 200, 3 → 250, 4 → 300. nextLevel 1 falls into the general
                    // formula and is free.
                    if (nextLevel == 2)
                    {
                        cost = 200;
                    }
                    else if (nextLevel == 3)
                    {
                        cost = 250;
                    }
                    else 
                    {
                        cost = (nextLevel * 100) - 100;
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }
        PlayerData.sk_Cost[(int)type] = cost;
    }

    #endregion


    #region Unlock Level

    //StarEnhance
    private static void SetUnlockLvl_StarEnhance(StarEnhanceCategory type, int nextLevel)
    {
        // Stores the step level needed for the next star-enhance level in se_NeedLevel. A value of
        // 0 is satisfied by any non-negative Lvl_Step in CheckCondition_StarEnhance.
        int retVal = 0;
        switch (type)
        {
            case StarEnhanceCategory.TouchPerOneStar:
                {
                    // Examples: 2 → 5, 3 → 10, 5 → 30, 6 → 50.
                    if (nextLevel == 2)
                    {
                        retVal = 5;
                    }
                    else if (nextLevel <= 5)
                    {
                        retVal = (nextLevel * 10) - 20;
                    }
                    else
                    {
                        retVal = (nextLevel * 50) - 250;
                    }
                    break;
                }
            case StarEnhanceCategory.MaxStarInWalking:
            case StarEnhanceCategory.MaxStarInEvolution:
            case StarEnhanceCategory.JewelDreamFrag:
                {
                    //do nothing
                    break;
                }
            case StarEnhanceCategory.AutoCreate:
                {
                    // Examples: 1 → 20, 2 → 30, 3 → 50, 4 → 100.
                    if (nextLevel == 1)
                    {
                        retVal = 20;
                    }
                    else if (nextLevel == 2)
                    {
                        retVal = 30;
                    }
                    else
                    {
                        retVal = (nextLevel * 50) - 100;
                    }
                    break;
                }
            case StarEnhanceCategory.HighSpeedCreate:
            case StarEnhanceCategory.DoubleEvolution:
                {
                    // The middle band uses < rather than <=. nextLevel 18 still gives 300 (the
                    // other formula would also give 300), and 8 → 100, 9 → 120, 17 → 280.
                    if (nextLevel <= 8)
                    {
                        retVal = (nextLevel * 10) + 20;
                    }
                    else if (nextLevel < 18)
                    {
                        retVal = (nextLevel * 20) - 60;
                    }
                    else
                    {
                        retVal = (nextLevel * 50) - 600;
                    }
                    break;
                }
            case StarEnhanceCategory.TripleEvolution:
                {
                    // Examples: 6 → 100, 7 → 120, 15 → 280, 16 → 300.
                    if (nextLevel <= 6)
                    {
                        retVal = (nextLevel * 10) + 40;
                    }
                    else if (nextLevel < 16)
                    {
                        retVal = (nextLevel * 20) - 20;
                    }
                    else
                    {
                        retVal = (nextLevel * 50) - 500;
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }
        PlayerData.se_NeedLevel[(int)type] = retVal;
    }

    //Skill
    private static void SetUnlockLvl_Skill(SkillCategory type, int nextLevel)
    {
        // Stores the step level needed for a skill's next level in sk_NeedLevel. RealStep,
        // RunningStep and SpinStep keep 0; SpinStep is gated in CheckCondition_Skill instead.
        int retVal = 0;
        switch (type)
        {
            case SkillCategory.RealStep:
            case SkillCategory.RunningStep:
                {
                    break;
                }
            case SkillCategory.SpinStep:
                {
                    break;
                }
            case SkillCategory.FeverStep:
                {
                    // Examples: 1 → 10, 2 → 50, 3 → 100, 4 → 200.
                    if (nextLevel == 1)
                    {
                        retVal = 10;
                    }
                    else if (nextLevel == 2)
                    {
                        retVal = 50;
                    }
                    else
                    {
                        retVal = (nextLevel * 100) - 200;
                    }
                    break;
                }
            case SkillCategory.StarFlowerStep:
                {
                    retVal = (nextLevel * 100);
                    break;
                }
            case SkillCategory.PowerStep:
                {
                    // Examples: 1 → 200, 2 → 250, 3 → 300.
                    if (nextLevel == 1)
                    {
                        retVal = 200;
                    }
                    else if (nextLevel == 2)
                    {
                        retVal = 250;
                    }
                    else
                    {
                        retVal = (nextLevel * 100);
                    }
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError("Error - Unknown Type : " + type.ToString());
                    break;
                }
        }
        PlayerData.sk_NeedLevel[(int)type] = retVal;
    }

    /// <summary>
    /// Maps a gift index to the level that unlocks it: 0 → 50, 1 to 3 → 100 to 300, and 4 or more →
    /// 500.
    /// </summary>
    public static int GetUnlockLevel_Gift(int index)
    {
        int retVal = 0;

        if(index == 0)
        {
            retVal = 50;
        }
        else if(index < 4)
        {
            retVal = index * 100;
        }
        else
        {
            retVal = 500;
        }
        return retVal;
    }


    /// <summary>
    /// Maps a skin index to the level that unlocks it: 1 → 50, 2 → 100, 3 → 200.
    /// </summary>
    public static int GetUnlockLevel_Skin(int index)
    {
        int retVal = 0;
        if(index == 1)
        {
            retVal = 50;
        }
        else
        {
            retVal = (index * 100) - 100;
        }
        return retVal;
    }

    #endregion

}
