/*
 * Pins down the game's rules with xUnit facts: the base-1000 big-number types HealingPoint and
 * SimpleHealingPoint, the price and unlock formulas, attendance and time away, saving, and store
 * and gameplay cases. The arithmetic tests build values directly. Classes deriving from Game write
 * a save with SaveAfterTutorial, start the game with Launch, drive it with Run command strings,
 * and then read PlayerData, PlayerPrefs or found components. A test that starts the game a second
 * time calls Engine.Reset first. The relaunch test reloads PlayerPrefs from the same temporary
 * file so the saved state carries over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The big-number types that every price and payout rests on.</summary>
public class HealingPointRules
{
    [Fact]
    public void HealingPointAddsWithCarrySubtractsWithBorrowAndRefusesOverdraw()
    {
        // 999 plus one unit of the lowest group fills that group, so it wraps to 0 and carries 1
        // into a new group: 999 + 1 = 1000 is {0, 1}. It prints as the top group, one digit of the
        // next group and the unit letter A.
        var hp = new HealingPoint(999);
        hp.Add(new SimpleHealingPoint(0, 1, 0));
        Assert.Equal(new[] { 0, 1 }, hp.Values);
        Assert.Equal("1.0A", hp.ToString());

        // A carry can run through every group: 999,999 + 1 = 1,000,000, which is {0, 0, 1}.
        var twoGroups = new HealingPoint(new[] { 999, 999 });
        twoGroups.Add(new SimpleHealingPoint(1, 0, 1));
        Assert.Equal(new[] { 0, 0, 1 }, twoGroups.Values);
        Assert.Equal("1.0B", twoGroups.ToString());

        // {0, 2} is 2000; taking away (1, 1, 500), which is 1500, borrows from the top group and
        // leaves 500. The emptied top group is dropped, so BiggistIndex falls to 0.
        var borrow = new HealingPoint(new[] { 0, 2 });
        Assert.True(borrow.Subtract(new SimpleHealingPoint(1, 1, 500)));
        Assert.Equal("500", borrow.ToString());
        Assert.Equal(0, borrow.BiggistIndex);

        // Asking for more than is held returns false and leaves the value at 100.
        var small = new HealingPoint(100);
        Assert.False(small.Subtract(new SimpleHealingPoint(0, 200, 0)));
        Assert.Equal("100", small.ToString());
    }

    [Fact]
    public void HealingPointComparesAndNamesItsUnits()
    {
        // {500, 1} is 1500; the checks cover an equal value, one more, a smaller unit and a larger
        // unit.
        var hp = new HealingPoint(new[] { 500, 1 });
        Assert.True(hp.IsBiggerOrEqualThan(new SimpleHealingPoint(1, 1, 500)));
        Assert.False(hp.IsBiggerOrEqualThan(new SimpleHealingPoint(1, 1, 501)));
        Assert.True(hp.IsBiggerOrEqualThan(new SimpleHealingPoint(0, 999, 0)));
        Assert.False(hp.IsBiggerOrEqualThan(new SimpleHealingPoint(2, 1, 0)));

        // Below 1000 the plain number is shown; from index 1 the letters run A to Z, and index 27
        // goes on as AA.
        Assert.Equal("5", new HealingPoint(5).ToString());
        Assert.Equal("5.1Z", Group(26).ToString());
        Assert.Equal("5.1AA", Group(27).ToString());

        // 1,234,567 splits into the groups 567, 234 and 1, so the top two print as 1.2 with B. A
        // SimpleHealingPoint at index 0 shows only its bigValue.
        Assert.Equal("1.2B", new HealingPoint(1234567).ToString());
        Assert.Equal("5.1B", new HealingPoint(new SimpleHealingPoint(2, 5, 123)).ToString());
        Assert.Equal("7", new HealingPoint(new SimpleHealingPoint(0, 7, 0)).ToString());
    }

    /// <summary>
    /// Builds a value whose top group, at index, holds 5 and whose next group holds 123, so
    /// ToString reads 5.1 plus that index's letter; index must be at least 1.
    /// </summary>
    static HealingPoint Group(int index)
    {
        var values = new int[index + 1];
        values[index] = 5;
        values[index - 1] = 123;
        return new HealingPoint(values);
    }

    [Fact]
    public void SimpleHealingPointMultipliesAddsAndSubtractsAcrossUnits()
    {
        // 999 × 2 = 1998 moves up a unit: bigValue 1 at index 1 with 998 kept as smallValue,
        // printed with one digit as 1.9A.
        var hp = new SimpleHealingPoint(0, 999, 0);
        hp.Mult(2);
        Assert.Equal((1, 1, 998), (hp.biggistIndex, hp.bigValue, hp.smallValue));
        Assert.Equal("1.9A", hp.ToString());

        // A lower unit is folded in: 1500 + 600 = 2100. Adding 999 to (2, 1, 0) still reads 1.0B,
        // because 999 is too small to reach the printed digit.
        var lower = new SimpleHealingPoint(1, 1, 500);
        lower.Add(new SimpleHealingPoint(0, 600, 0));
        Assert.Equal("2.1A", lower.ToString());
        var far = new SimpleHealingPoint(2, 1, 0);
        far.Add(new SimpleHealingPoint(0, 999, 0));
        Assert.Equal("1.0B", far.ToString());
        // A higher unit lifts the receiver to that unit: 5 + 2000 = 2005, and the old 5 becomes
        // smallValue.
        var higher = new SimpleHealingPoint(0, 5, 0);
        higher.Add(new SimpleHealingPoint(1, 2, 0));
        Assert.Equal((1, 2, 5), (higher.biggistIndex, higher.bigValue, higher.smallValue));

        // 2100 − 1500 borrows across the unit and lands at index 0 as 600; this call does no
        // check, so the receiver must not be the smaller value.
        var borrow = new SimpleHealingPoint(1, 2, 100);
        borrow.SubtractWithoutCheck(new SimpleHealingPoint(1, 1, 500));
        Assert.Equal("600", borrow.ToString());
        // Both MinusPOT(3) cases take eight away: 8 becomes 0, and 1005 becomes 997 at index 0.
        var whole = new SimpleHealingPoint(0, 8, 0);
        whole.MinusPOT(3);
        Assert.Equal((0, 0, 0), (whole.biggistIndex, whole.bigValue, whole.smallValue));
        var unitDown = new SimpleHealingPoint(1, 1, 5);
        unitDown.MinusPOT(3);
        Assert.Equal((0, 997, 0), (unitDown.biggistIndex, unitDown.bigValue, unitDown.smallValue));
        // MinusOne at exactly 1000 drops to 999 at index 0.
        var oneA = new SimpleHealingPoint(1, 1, 0);
        oneA.MinusOne();
        Assert.Equal((0, 999, 0), (oneA.biggistIndex, oneA.bigValue, oneA.smallValue));

        // Equal values are not bigger but are bigger-or-equal, and 12,345 prints as 12.3A.
        Assert.Equal("8.1B", new SimpleHealingPoint(23).ToString());
        var same = new SimpleHealingPoint(1, 12, 345);
        Assert.False(same.IsBiggerThan(new SimpleHealingPoint(1, 12, 345)));
        Assert.True(same.IsBiggerOrEqualThan(new SimpleHealingPoint(1, 12, 345)));
        Assert.Equal("12.3A", same.ToString());
    }
}

/// <summary>FormulaDerivator's prices, unlock levels and level-up checks.</summary>
public class FormulaRules : Game
{
    /// <summary>
    /// Turns a SimpleHealingPoint into a plain long so prices can be compared. At index 0 only
    /// bigValue counts; above it, smallValue is the group just below the top. Example: (1, 1, 998)
    /// gives 1000 + 998 = 1998.
    /// </summary>
    static long Plain(SimpleHealingPoint hp)
        => hp.biggistIndex == 0 ? hp.bigValue : (long)(hp.bigValue * Math.Pow(1000, hp.biggistIndex) + hp.smallValue * Math.Pow(1000, hp.biggistIndex - 1));

    /// <summary>
    /// With a base of one, each cost formula returns its bare multiplier.
    /// </summary>
    static readonly SimpleHealingPoint one = new SimpleHealingPoint(0, 1, 0);

    [Fact]
    public void PricesFollowTheLevelBandsAndTheirScales()
    {
        // Each level pairs with the multiplier below it, testing both sides of the band edges
        // 10/11, 600/601 and 1000/1001.
        int[] levels = { 10, 11, 21, 51, 101, 600, 601, 1000, 1001 };
        long[] multipliers = { 100, 200, 400, 600, 1000, 2600, 2800, 3400, 3600 };
        Assert.Equal(multipliers, levels.Select(l => Plain(FormulaDerivator.GetCost_Step(l, one))));
        Assert.Equal(200, Plain(FormulaDerivator.GetCost_Pet(6, one)));
        Assert.Equal(400, Plain(FormulaDerivator.GetCost_Star(7, one)));

        // HP per step at levels 1, 10 and 25, gift unlock levels for indexes 0 to 4, and skin
        // unlock levels for skins 1, 2 and 10.
        Assert.Equal(new long[] { 1, 10, 50 }, new[] { 1, 10, 25 }.Select(l => Plain(FormulaDerivator.GetHpPerStep(l))));
        Assert.Equal(new[] { 50, 100, 200, 300, 500 }, Enumerable.Range(0, 5).Select(FormulaDerivator.GetUnlockLevel_Gift));
        Assert.Equal(new[] { 50, 100, 900 }, new[] { 1, 2, 10 }.Select(FormulaDerivator.GetUnlockLevel_Skin));
    }

    [Fact]
    public void LevelUpChecksMaxFirstThenStepLevelThenCost()
    {
        // Level 12 is reported as max before anything else is checked. Level 2 fails on the step
        // level before its cost is looked at. Only after Lvl_Step 50 does the jewel cost decide,
        // and 50 jewels are enough.
        SaveAfterTutorial("l_fs", 1);
        Launch();
        Assert.Equal(LevelUpCondition.AlreadyMaxLvl, FormulaDerivator.CheckCondition_Skill(SkillCategory.FeverStep, 12));
        Assert.Equal(LevelUpCondition.ConditionNotSatisfied, FormulaDerivator.CheckCondition_Skill(SkillCategory.FeverStep, 2));
        Assert.Equal(LevelUpCondition.ConditionNotSatisfied, FormulaDerivator.CheckCondition_Skill(SkillCategory.SpinStep, 2));
        Run("PlayerData.Lvl_Step 50");
        Assert.Equal(LevelUpCondition.NotEnoughCost, FormulaDerivator.CheckCondition_Skill(SkillCategory.FeverStep, 2));
        Run("PlayerData.Jewel 50");
        Assert.Equal(LevelUpCondition.CanLvlUp, FormulaDerivator.CheckCondition_Skill(SkillCategory.FeverStep, 2));

        // Star-enhance level 22 is already at max; AutoCreate needs level 20 and costs 5.
        Assert.Equal(LevelUpCondition.AlreadyMaxLvl, FormulaDerivator.CheckCondition_StarEnhance(StarEnhanceCategory.TouchPerOneStar, 22));
        Assert.Equal(20, PlayerData.se_NeedLevel[(int)StarEnhanceCategory.AutoCreate]);
        Assert.Equal(5, PlayerData.se_Cost[(int)StarEnhanceCategory.AutoCreate]);
    }
}

/// <summary>Daily visits and time away, as AttendanceSystem keeps them.</summary>
public class AttendanceRules : Game
{
    /// <summary>
    /// Writes the year, month and day under the prefix plus y, m and d. The time of day always goes
    /// to the quit_ keys, whatever the prefix.
    /// </summary>
    static void SaveDate(string prefix, DateTime date, bool time)
    {
        Save(prefix + "y", date.Year, prefix + "m", date.Month, prefix + "d", date.Day);
        if (time) Save("quit_h", date.Hour, "quit_min", date.Minute, "quit_s", date.Second);
    }

    [Fact]
    public void FirstVisitOfADayCountsOnce()
    {
        // The first launch on a new save counts today once in all three counters and stores
        // today's day under time_d. A second OnGameStart on the same day leaves the total at 1.
        SaveAfterTutorial();
        Launch();
        Assert.Equal((1, 1, 1), (PlayerData.Quest_TodayFirstAttendance, PlayerData.Quest_ContinuousAttendance, PlayerData.Quest_AccumulateAttendance));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("time_d"));
        AttendanceSystem.OnGameStart();
        Assert.Equal(1, PlayerData.Quest_AccumulateAttendance);
    }

    [Fact]
    public void AMissedDayBreaksTheStreak()
    {
        // With the last visit two days ago, the streak restarts at 1 while the total goes from 2
        // to 3.
        SaveAfterTutorial("q_ca", 2, "q_aa", 2);
        SaveDate("time_", DateTime.Now.AddDays(-2), false);
        Launch();
        Assert.Equal(1, PlayerData.Quest_ContinuousAttendance);
        Assert.Equal(3, PlayerData.Quest_AccumulateAttendance);
    }

    [Fact]
    public void TimeAwayIsCappedAtOneDayAndRunsStoreCooldowns()
    {
        // Three days away count as 86,400 seconds. The 90,000 jewel cooldown falls to 3,600, and
        // the 600 change cooldown stops at 0 rather than going below it.
        SaveAfterTutorial("cool_jw", 90000, "cool_cg", 600);
        SaveDate("quit_", DateTime.Now.AddDays(-3), true);
        Launch();
        Assert.Equal(86400, AttendanceSystem.GetTimeSpan());
        var store = Find<Menu_Store>();
        Assert.Equal(90000 - 86400, store.remainCoolTimeJewel);
        Assert.Equal(0, store.remainCoolTimeChange);

        // A fresh start after two hours away reads about 7,200 seconds; the range allows for the
        // clock moving during the test.
        Engine.Reset();
        SaveAfterTutorial();
        SaveDate("quit_", DateTime.Now.AddHours(-2), true);
        Launch();
        Assert.InRange(AttendanceSystem.GetTimeSpan(), 7195, 7205);
    }
}

/// <summary>The save, the services behind the store, and the mended slips.</summary>
public class SaveAndSlipRules : Game
{
    [Fact]
    public void HpTotalRoundTripsThroughSaveTotalAndLoadAll()
    {
        SaveAfterTutorial();
        Launch();
        // Three groups make the top index 2, which SaveTotal writes under thp. Clearing HpTotal
        // before LoadAll shows the groups come back from the save, and 3,004,005 prints as 3.0B.
        PlayerData.HpTotal = new HealingPoint(new[] { 5, 4, 3 });
        PlayerData.SaveTotal();
        Assert.Equal(2, PlayerPrefs.GetInt("thp"));
        PlayerData.HpTotal = new HealingPoint();
        PlayerData.LoadAll();
        Assert.Equal(new[] { 5, 4, 3 }, PlayerData.HpTotal.Values);
        Assert.Equal("3.0B", PlayerData.HpTotal.ToString());
    }

    [Fact]
    public void GemPacksPayTheirGemsOnlyWhenPaid()
    {
        SaveAfterTutorial();
        Launch();
        // With payments accepted, pack 3 gives 200 jewels and pack 9 adds 50,000 more.
        UnityPurchasing.AcceptPayments();
        Run("Menu_Store.OnClickPurchase 3");
        Assert.Equal(200, PlayerData.Jewel);
        Run("Menu_Store.OnClickPurchase 9");
        Assert.Equal(50200, PlayerData.Jewel);
    }

    [Fact]
    public void AnUnfinishedAdPaysNothing()
    {
        SaveAfterTutorial();
        Launch();
        // A skipped video gives no jewels, shows the message and starts no jewel cooldown.
        Advertisement.result = ShowResult.Skipped;
        Run("MainUISystem.OnClickBottomMenu 4", "Menu_Store.OnClickPurchase 1");
        Assert.Equal(0, PlayerData.Jewel);
        Assert.Equal("Video does not ended completely", Message);
        Assert.Equal(0, Find<Menu_Store>().remainCoolTimeJewel);
    }

    [Fact]
    public void StarsignsArePricedAsPets()
    {
        SaveAfterTutorial();
        Launch();
        // Six level-ups of pet 0 leave its next cost at 23.6A.
        for (int i = 0; i < 6; i++) PlayerData.PetLevelUp(0);
        Assert.Equal("23.6A", PlayerData.pet_CostToNextLevel[0].ToString());
    }

    [Fact]
    public void AJumpOfStepLevelsLightsOnlyTheUnlocksPassed()
    {
        SaveAfterTutorial();
        Launch();
        // Level 20 lights neither of the first two notices. Jumping straight to 60 lights both,
        // even though no level in between was visited.
        var notices = MainUISystem.instance.subCategoryNotice;
        Run("PlayerData.Lvl_Step 20");
        Assert.False(notices[0].activeSelf || notices[1].activeSelf);
        Run("PlayerData.Lvl_Step 60");
        Assert.True(notices[0].activeSelf && notices[1].activeSelf);
    }

    [Fact]
    public void TwoTopTierPlanetsDoNotMerge()
    {
        // Two stored planets at tier 29 are dragged onto each other; both stay, and the stored
        // count is still 2.
        SaveAfterTutorial("es_ht", 29, "es_s29", 2);
        Launch();
        Run("GameManager.OnClickMainStar", "wait 1.5", "drag EvolutionStar#0 EvolutionStar#1", "wait 0.1");
        Assert.Equal(2, PlayerData.GetStoredStars(29));
        Assert.Equal(2, Engine.Components.OfType<EvolutionStar>().Count());
    }

    [Fact]
    public void CollectionQuestsPayWhatTheirLabelShows()
    {
        // After one pet level-up, quest 3's label reads 20 and pays 20. After a second pet its
        // label reads 30, and collecting quests 3 and 4 raises the total to 70, so quest 4 paid
        // 20.
        SaveAfterTutorial("es_ht", 4);
        Launch();
        var quests = Find<PopUp_Quest>().quests;
        Run("Menu_Pet.OnClickLevelUp 0", "MainUISystem.OnClickQuest");
        Assert.Equal("20", quests[3].txt_Reward.text);
        Run("PopUp_Quest.OnClickGetReward 3");
        Assert.Equal(20, PlayerData.Jewel);
        Run("Menu_Pet.OnClickLevelUp 1", "PopUp_Quest.ElementSet 3");
        Assert.Equal("30", quests[3].txt_Reward.text);
        Run("PopUp_Quest.OnClickGetReward 3", "PopUp_Quest.OnClickGetReward 4");
        Assert.Equal(70, PlayerData.Jewel);
    }

    [Fact]
    public void FeverStartedAgainAfterTheAdRefreshLastsItsFullDuration()
    {
        // Fever starts, and 30 seconds later the ad refresh allows a second start. Fever must
        // still be on 100 seconds after that start and off 25 seconds later, so the second run is
        // timed from its own start.
        SaveAfterTutorial("l_fs", 2, "cool_fv", 1999);
        Launch();
        Run("SkillSystem.OnClickFever", "wait 30", "SkillSystem.OnClickAd", "SkillSystem.OnClickFever", "wait 100");
        Assert.True(SkillSystem.instance.IsFeverStepOn);
        Run("wait 25");
        Assert.False(SkillSystem.instance.IsFeverStepOn);
    }

    [Fact]
    public void ADragWhileTheOrbitStillCoastsPaysItsSpins()
    {
        SaveAfterTutorial("es_ht", 1, "ul_star1", 1);
        Launch();
        // The first drag sets the orbit spinning and is released. After 9 seconds a new drag of 25
        // moves, each 300 apart, must add exactly 6 HP.
        Run("SkillSystem.OnClickSpinStep", "touch 0 1000", "wait 0.03", "touch 600 1000", "wait 0.03", "touch", "wait 9");
        Run("touch 100 1000", "wait 0.03");
        long hp = Hp();
        for (int x = 400; x <= 7600; x += 300) Run("touch " + x + " 1000", "wait 0.03");
        Assert.Equal(2 * 3, Hp() - hp);
    }

    [Fact]
    public void APlanetFullAtQuitIsFullAfterTheRelaunchAndPaysItsCharge()
    {
        // A temporary file holds PlayerPrefs so the state written at quit is loaded into the next
        // start; it is deleted once loaded.
        string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        PlayerPrefs.Load(save);
        // Planet 2 starts at 57 of 60, and the 3.1 seconds before quit fill it. After the relaunch
        // it must still show 60/60, and one tap pays 120.
        SaveAfterTutorial("es_ht", 2, "ul_star1", 1, "ul_star2", 1, "pp_2", 57);
        Launch();
        Run("wait 3.1", "quit");
        Engine.Reset();
        PlayerPrefs.Load(save);
        File.Delete(save);
        Launch();
        Assert.Equal("60/60", Find<Menu_Star>().elements[2].txt_Progress.text);
        Run("Planet#1.OnMouseDown");
        Assert.Equal(2 * 60, Hp());
    }

    [Fact]
    public void TheDebugPerStepButtonDoublesWhatATapPays()
    {
        SaveAfterTutorial();
        Launch();
        // The debug button raises per-step HP to 2, shown in txt_HpPerStep, and a single
        // background tap pays those 2.
        Run("DebugGameManager.OnClickTouchUp", "WalkingSystem.OnClickBg");
        Assert.Equal("2", TextOf("txt_HpPerStep"));
        Assert.Equal(2, Hp());
    }
}
