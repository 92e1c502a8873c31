/*
 * Drives the whole game through xUnit tests, one per job: each test builds a save, launches the
 * game, sends text commands and then checks saved values, UI texts and live components. Tests
 * inherit from Game and seed a save with SaveAfterTutorial or PlayerPrefs.Load, then call Launch.
 * Run and Repeat send the commands: method calls such as "WalkingSystem.OnClickBg", field sets
 * such as "PlayerData.Jewel 100", and input such as wait, touch, drag and key. Time moves on
 * through "wait" commands, so timers, cooldowns and coroutines are checked by waiting a set number
 * of seconds. J1 and J22 restart the game by calling Engine.Reset, loading the same save file and
 * launching again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test a job (J1–J24 of GUIDE.md), each with one harmless mistake that its code checks for.</summary>
public class JobTests : Game
{
    [Fact]
    public void J1_FirstLaunchThenResumedLaunch()
    {
        // A fresh file in the temp folder keeps this save apart from other tests; it is deleted
        // once it has been reloaded for the second launch.
        string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        PlayerPrefs.Load(save);
        SceneBuilder.Build();
        // A click before any wait leaves txt_HpTotal empty; only the click after wait 2 reaches
        // the intro animation and the tutorial text checked below.
        Run("GameManager.OnClickIntroBg");
        Assert.Equal(string.Empty, TextOf("txt_HpTotal"));

        Run("wait 2", "GameManager.OnClickIntroBg");
        Assert.Equal("Intro", GameManager.instance.GetComponent<Animator>().state);
        Assert.Equal("Step", TextOf("mainMenu_Step0"));
        Assert.Equal("Tap to walk", TutorialManager.instance.txt_tutorial.text);
        Assert.Equal(1, PlayerData.Quest_AccumulateAttendance);
        // Three tutorial taps, then Korean is stored and quit stops the host; after the relaunch
        // txt_HpTotal shows those 3 taps and the step label is in Korean.
        Repeat(3, "TutorialManager.OnClickBg");
        Run("PlayerData.Language Korean", "quit");
        Assert.True(host.Stopped);

        // A restart: the attendance count is expected to stay 1 on the second launch, and the
        // tutorial's background listener is active again, so the tutorial resumes.
        Engine.Reset();
        PlayerPrefs.Load(save);
        Launch();
        File.Delete(save);
        Assert.Equal("3", TextOf("txt_HpTotal"));
        Assert.Equal("스텝", TextOf("mainMenu_Step0"));
        Assert.Equal(1, PlayerData.Quest_AccumulateAttendance);
        Assert.True(TutorialManager.instance.bgClickListener.activeSelf);
    }

    [Fact]
    public void J2_TutorialFromTapsToMergeAndGems()
    {
        Launch();
        Repeat(150, "TutorialManager.OnClickBg");
        Run("wait 4");
        Assert.Equal("1 / 5", TextOf("txt_Star"));
        Repeat(150, "WalkingSystem.OnClickBg");
        Run("wait 4", "TutorialManager.OnClickMainStar", "wait 1.5");
        Assert.Equal(CurrentSceneView.EvolutionView, GameManager.instance.currentSceneView);

        Run("TutorialManager.OnClickCreatePlanet", "TutorialManager.OnClickCreatePlanet", "wait 1.5");
        Assert.Equal(2, PlayerData.GetStoredStars(0));
        // A drag that ends on no matching planet merges nothing, so both stored planets remain.
        Run("drag EvolutionStar#0 10 10", "wait 0.1");
        Assert.Equal(2, PlayerData.GetStoredStars(0));

        // The first merge ends the tutorial: one tier-1 planet and 100 gems, and
        // TutorialManager.instance compares equal to null because a destroyed object does.
        Merge(0);
        Assert.Equal(1, PlayerData.GetStoredStars(1));
        Assert.Equal(100, PlayerData.Jewel);
        Assert.True(TutorialManager.instance == null);
        Run("GameManager.OnClickReturnToMain", "wait 1.5");
        Assert.True(GameManager.instance.tutorialEndPanel.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("100jewel"));
    }

    [Fact]
    public void J3_WalkingTapsPayChargeScrollAndDropSeeds()
    {
        SaveAfterTutorial("l_fs", 1);
        Launch();
        var road = Find<WalkingRoad>();
        var firstTile = road.roads[0];

        Repeat(150, "WalkingSystem.OnClickBg");
        // With this save each tap adds 1, so 150 taps show 150 both in the total and against the
        // 2000 of the fever counter; the first road tile has been replaced as the road moves on.
        Assert.Equal("150", TextOf("txt_HpTotal"));
        Assert.Equal("150/2000", SkillSystem.instance.txt_FeverContidion.text);
        Assert.NotSame(firstTile, road.roads[0]);
        Assert.Equal("walk", WalkingSystem.instance.charAnimator.AnimationName);
        Run("wait 4");
        Assert.Equal("1 / 5", TextOf("txt_Star"));

        Repeat(149, "WalkingSystem.OnClickBg");
        Run("wait 4");
        Assert.Equal(1, PlayerData.Quest_StarCreateCount);

        // With the walking storage full the taps wait in the pool until the next check.
        Run("PlayerData.CreatedStarsInWalking 5", "WalkingSystem.OnClickBg", "wait 4");
        Assert.Equal(1, PlayerData.Quest_StarCreateCount);
        // Emptying the storage and going back to the walking scene lets the pooled tap make the
        // second star within four seconds.
        Run("PlayerData.CreatedStarsInWalking 0", "GameManager.GotoWalkingScene", "wait 4");
        Assert.Equal("1 / 5", TextOf("txt_Star"));
        Assert.Equal(2, PlayerData.Quest_StarCreateCount);
    }

    [Fact]
    public void J4_PetsPayEverySecondAndAutoCreateMakesSeeds()
    {
        SaveAfterTutorial("l_pet0", 1, "l_ac", 15, "csiw", 4);
        Launch();
        // The pets pay 78 a second: Hp is 78 after wait 1, and 44 × 78 = 3432 after 43 more
        // seconds.
        Assert.Equal("78", TextOf("txt_HpPerSecond"));
        Run("wait 1");
        Assert.Equal(78, Hp());

        Run("wait 43");
        // By second 44 the star count has reached 5 / 5 with one creation counted; once the
        // storage is full, 40 more seconds create none.
        Assert.Equal("5 / 5", TextOf("txt_Star"));
        Assert.Equal(1, PlayerData.Quest_StarCreateCount);
        Assert.Equal(44 * 78, Hp());

        Run("wait 40");
        Assert.Equal(1, PlayerData.Quest_StarCreateCount);
    }

    [Fact]
    public void J5_ItemsOnTheRoadAndDreamMail()
    {
        SaveAfterTutorial();
        Launch();
        // Each road item is collected within four seconds. The gem fragment adds 1 gem, a star and
        // gem particles, the plain fragment adds a second star, and no ItemOnTheRoad is left
        // afterwards.
        Run("ItemManager.CreateJewelDreamFragment", "wait 4");
        Assert.Equal(1, PlayerData.Jewel);
        Assert.Equal("1 / 5", TextOf("txt_Star"));
        Assert.True(WalkingSystem.instance.particle_Jewel.emitted > 0);
        Run("ItemManager.CreateDreamFragment", "wait 4");
        Assert.Equal("2 / 5", TextOf("txt_Star"));
        Assert.Empty(Engine.Components.OfType<ItemOnTheRoad>());

        // After 296 more seconds the MessageObject is showing; tapping it hides it and puts one of
        // the 44 English cheer messages in txt_CheerUpMsg.
        Run("wait 296");
        var message = Find<MessageObject>();
        Assert.True(message.gameObject.activeSelf);
        Run("MessageObject.OnMouseDown");
        Assert.False(message.gameObject.activeSelf);
        Assert.Contains(MainUISystem.instance.txt_CheerUpMsg.text,
            Enumerable.Range(0, 44).Select(i => LanguageManager.cheerMsg[i, (int)LanguageType.English]));

        // With dialogue off no more mail comes.
        Run("PlayerData.DialogueOn false", "wait 480");
        Assert.False(message.gameObject.activeSelf);
    }

    [Fact]
    public void J6_EvolutionViewCreatesPlanetsUntilStorageIsFull()
    {
        SaveAfterTutorial("l_msiw", 30, "csiw", 30, "es_ht", 2, "ul_star1", 1, "ul_star2", 1, "es_s0", 3);
        Launch();
        var evolution = EvolutionSystem.instance;
        Run("GameManager.OnClickMainStar", "wait 1.5");
        Assert.Equal(CurrentSceneView.EvolutionView, GameManager.instance.currentSceneView);
        // The view slide puts EvolutionUIs at x 0, and returning to the walking view puts it back
        // at -1000.
        Assert.Equal(0f, GameManager.instance.EvolutionUIs.anchoredPosition.x);
        Assert.Equal("3 / 5", evolution.txt_StoredStar.text);

        Repeat(2, "EvolutionSystem.OnClickCreatePlanet");
        Assert.Equal("5 / 5", evolution.txt_StoredStar.text);
        Assert.Equal("28 / 34", evolution.txt_WalkingDreamFrag.text);
        // With 5 of 5 stored, the third create is refused with the upgrade message and takes
        // nothing from the walking count.
        Run("EvolutionSystem.OnClickCreatePlanet", "wait 0.5");
        Assert.Equal("Upgrade the 'Max number of Planets'", Message);
        Assert.Equal("28 / 34", evolution.txt_WalkingDreamFrag.text);
        Assert.Equal(5, Engine.Components.OfType<EvolutionStar>().Count());

        // After both levels are raised, the 28 creates match the 28 in the walking count and take
        // the stored planets from 5 to 33, some of them landing straight in tier 1 or 2.
        Run("PlayerData.Lvl_MaxStarInEvolution 35", "PlayerData.Lvl_HighSpeedCreate 25");
        Repeat(28, "EvolutionSystem.OnClickCreatePlanet");
        Assert.Equal("33 / 39", evolution.txt_StoredStar.text);
        Assert.True(PlayerData.GetStoredStars(1) + PlayerData.GetStoredStars(2) > 0);

        Run("GameManager.OnClickReturnToMain", "wait 1.5");
        Assert.Equal(CurrentSceneView.WalkingView, GameManager.instance.currentSceneView);
        Assert.Equal(-1000f, GameManager.instance.EvolutionUIs.anchoredPosition.x);
    }

    [Fact]
    public void J7_MergeByDragEvolvesPlanetsAndFindsNewTiers()
    {
        SaveAfterTutorial("es_s0", 30, "l_de", 25, "l_te", 25);
        Launch();
        Run("GameManager.OnClickMainStar", "wait 1.5");
        // Merge(0) joins two tier-0 planets; the first tier-1 planet raises StarHighestTier and
        // names the new tier in the panel.
        Merge(0);
        Assert.Equal(1, PlayerData.StarHighestTier);
        Assert.Equal("Effort Planet", evolutionPanelText());
        Assert.Equal(1, PlayerData.Quest_StarEvolutionCount);

        // A planet dropped on one of another tier stays as it is.
        Run("drag EvolutionStar#" + StarsOfTier(1)[0] + " EvolutionStar#" + StarsOfTier(0)[0], "wait 0.1");
        Assert.Equal(1, PlayerData.GetStoredStars(1));

        Merge(0);
        Merge(1);
        Assert.Equal(2, PlayerData.StarHighestTier);
        Assert.Equal("Passion Planet", evolutionPanelText());
        while (StarsOfTier(0).Length >= 2) Merge(0);
        Assert.True(PlayerData.GetStoredStars(2) + PlayerData.GetStoredStars(3) > 0);
    }

    static string evolutionPanelText() => EvolutionSystem.instance.newActionPanel.txt_Explain.text;

    [Fact]
    public void J8_OrbitPlanetsChargeAndTheOrbitSpinsTiltsAndZooms()
    {
        SaveAfterTutorial("es_ht", 2, "ul_star1", 1, "ul_star2", 1);
        Launch();
        // An uncharged planet pays nothing. After 30.1 seconds its progress reads 30/30 and a tap
        // pays 60, while a second tap right after pays nothing.
        Run("Planet#0.OnMouseDown");
        Assert.Equal(0, Hp());
        Run("wait 30.1");
        Assert.Equal("30/30", Find<Menu_Star>().elements[1].txt_Progress.text);
        Run("Planet#0.OnMouseDown");
        Assert.Equal(60, Hp());
        Run("Planet#0.OnMouseDown");
        Assert.Equal(60, Hp());

        var orbit = WalkingStarManager.instance.orbit;
        Vector3 before = orbit.localRotation.eulerAngles;
        // One finger moves 1000 to the right, then y goes from 1000 to 900, then the finger lifts:
        // the orbit turns by more than 40 degrees about z and by exactly -20 about x.
        Run("touch 100 1000", "wait 0.1", "touch 1100 1000", "wait 0.1", "touch 1100 900", "wait 0.1", "touch");
        Vector3 after = orbit.localRotation.eulerAngles;
        Assert.True(after.z - before.z < -40f);
        Assert.Equal(-20f, after.x - before.x, 3);

        // Two fingers spread from 100 apart to 500 apart, and the orbit's scale x ends at 1.2.
        Run("touch 300 1000 400 1000", "wait 0.1", "touch 100 1000 600 1000", "wait 0.1", "touch");
        Assert.Equal(1.2f, orbit.localScale.x, 3);
    }

    [Fact]
    public void J9_StarsignsHatchLevelUpAndPayOnTap()
    {
        SaveAfterTutorial("thp", 1, "thp0", 0, "thp1", 10);
        Launch();
        // The first level-up of pet 0 hatches it: it reaches level 1, its object is active, the
        // panel names it, and Hp reads 10000.
        Run("MainUISystem.OnClickBottomMenu 2", "Menu_Pet.OnClickLevelUp 0");
        var pet = Find<Pet>();
        Assert.Equal(1, PlayerData.GetPetLevel(0));
        Assert.True(pet.gameObject.activeSelf);
        Assert.Equal("Aquarius", evolutionPanelText());
        Assert.Equal(10000, Hp());

        // Level 2 costs 10000 - 2200 = 7800, and the next level-up is refused with 2200 left.
        Run("Menu_Pet.OnClickLevelUp 0");
        Assert.Equal(2, PlayerData.GetPetLevel(0));
        Assert.Equal(2200, Hp());
        Run("Menu_Pet.OnClickLevelUp 0");
        Assert.Equal(2, PlayerData.GetPetLevel(0));
        Assert.Equal("You need more healing power", Message);

        Run("wait 240");
        long hp = Hp();
        Run("Pet#0.OnMouseDown");
        Assert.Equal(hp + 8600, Hp());
    }

    [Fact]
    public void J10_StepAndSkillMenuLevelsUp()
    {
        SaveAfterTutorial("thp", 1, "thp0", 0, "thp1", 1, "l_rs", 16);
        Launch();
        var menu = Find<Menu_StepAndSkill>();
        Run("Menu_StepAndSkill.OnClickLevelUpStep");
        Assert.Equal(2, PlayerData.Lvl_Step);
        Assert.Equal(900, Hp());
        Assert.Equal("Lv.2", menu.step.txt_Level.text);

        // Skill 3 stays at 0 while the step level is below the 10 its condition shows. At step 10
        // it reaches 1 and unlocks in SkillSystem, and the next level then asks for Step Lv.50.
        Run("Menu_StepAndSkill.OnClickLevelUpSkill 3");
        Assert.Equal(0, PlayerData.Lvl_FeverStep);
        Assert.Equal("\nStep Lv.10", menu.skills[3].txt_Condition.text);
        Run("PlayerData.Lvl_Step 10", "Menu_StepAndSkill.OnClickLevelUpSkill 3");
        Assert.Equal(1, PlayerData.Lvl_FeverStep);
        Assert.False(SkillSystem.instance.lock_FeverStep.activeSelf);
        Run("Menu_StepAndSkill.OnClickLevelUpSkill 3");
        Assert.Equal(1, PlayerData.Lvl_FeverStep);
        Assert.Equal("\nStep Lv.50", menu.skills[3].txt_Condition.text);

        Run("Menu_StepAndSkill.OnClickLevelUpSkill 1");
        Assert.Equal(1, PlayerData.Lvl_RunningStep);
        Assert.Equal("You need more gems", Message);
        // Skill 1 is paid in gems: it is refused with none, and then one level bought from 100
        // gems costs 30.
        Run("PlayerData.Jewel 100", "Menu_StepAndSkill.OnClickLevelUpSkill 1");
        Assert.Equal(2, PlayerData.Lvl_RunningStep);
        Assert.Equal(70, PlayerData.Jewel);

        // Skill 0, saved at 16, is refused as already at max and is labelled MAX.
        Run("Menu_StepAndSkill.OnClickLevelUpSkill 0");
        Assert.Equal(16, PlayerData.Lvl_RealStep);
        Assert.Equal("level is already max", Message);
        Assert.Equal("MAX", menu.skills[0].txt_Level.text);
    }

    [Fact]
    public void J11_PlanetMenuLevelsUpWithHp()
    {
        SaveAfterTutorial("es_ht", 1, "ul_star1", 1, "thp", 0, "thp0", 950);
        Launch();
        Run("MainUISystem.OnClickBottomMenu 1");
        var element = Find<Menu_Star>().elements[1];
        Assert.Equal("200", element.txt_Cost.text);
        // Four clicks on element 1, whose first cost shows 200, take it to Lv.4 with 50 Hp left,
        // and the last click is refused.
        Repeat(4, "Menu_Star.OnClickLevelUp 1");
        Assert.Equal("Lv.4", element.txt_Level.text);
        Assert.Equal(50, Hp());
        Assert.Equal("You need more healing power", Message);
    }

    [Fact]
    public void J12_StarEnhancementsWithGems()
    {
        SaveAfterTutorial("l_hsc", 8, "l_de", 17, "l_te", 14);
        Launch();
        // With no gems the first level-up of element 1 is refused; elements 4 to 6 show their
        // step-level conditions.
        Run("MainUISystem.OnClickBottomMenu 3", "Menu_Enhance.OnClickLevelUp 1");
        var enhance = Find<Menu_Enhance>().elements;
        Assert.Equal(new[] { "\nStep Lv.120", "\nStep Lv.300", "\nStep Lv.280" }, enhance.Skip(4).Take(3).Select(e => e.txt_Condition.text));
        Assert.Equal(1, PlayerData.Lvl_MaxStarInWalking);
        Assert.Equal("You need more gems", Message);

        // With 20 gems both level-ups go through and leave 10, and capacity shows as 6 in both the
        // walking and the evolution counters.
        Run("PlayerData.Jewel 20", "Menu_Enhance.OnClickLevelUp 1", "Menu_Enhance.OnClickLevelUp 2");
        Assert.Equal(10, PlayerData.Jewel);
        Assert.Equal("0 / 6", TextOf("txt_Star"));
        Assert.Equal("0 / 6", EvolutionSystem.instance.txt_StoredStar.text);
        Assert.Equal("6", enhance[2].txt_Amount.text);
    }

    [Fact]
    public void J13_StoreTradesHpShowsAdsAndSellsNoUnpaidGems()
    {
        SaveAfterTutorial("thp", 1, "thp0", 0, "thp1", 2);
        Launch();
        var store = Find<Menu_Store>();
        // Store item 0 trades Hp for 20 gems and leaves 800 Hp; a retry one second later is
        // refused, with its timer reading 02:59.
        Run("MainUISystem.OnClickBottomMenu 4", "Menu_Store.OnClickPurchase 0");
        Assert.Equal(20, PlayerData.Jewel);
        Assert.Equal(800, Hp());
        Run("wait 1", "Menu_Store.OnClickPurchase 0");
        Assert.Equal(20, PlayerData.Jewel);
        Assert.Equal("02:59", store.elements[0].txt_Time.text);

        Run("Menu_Store.OnClickPurchase 1");
        Assert.Equal(40, PlayerData.Jewel);
        // With Advertisement.ready false, item 2 still pays 2000 Hp, and by this point
        // Quest_VideoShowCount is 2.
        UnityEngine.Advertisements.Advertisement.ready = false;
        Run("Menu_Store.OnClickPurchase 2");
        Assert.Equal(2000, Hp());
        Assert.Equal(2, PlayerData.Quest_VideoShowCount);

        // Item 3 is a paid product. The purchasing stub declines it because AcceptPayments is
        // never called here, so gems stay at 40 and the failure reason is shown.
        Run("Menu_Store.OnClickPurchase 3");
        Assert.Equal(40, PlayerData.Jewel);
        Assert.Equal("Purchase failed\n(PaymentDeclined)", Message);
    }

    [Fact]
    public void J14_SkillsInPlay()
    {
        SaveAfterTutorial("es_ht", 1, "ul_star1", 1, "l_fs", 1, "cool_fv", 1999, "l_sfs", 1, "l_ps", 1);
        Launch();
        var skills = SkillSystem.instance;
        // With the saved 1999, fever is refused before any tap and turns on after one. The taps
        // pay 3 in all, and under Fire Flower one tap raises Hp from 3 to 9.
        Run("SkillSystem.OnClickFever");
        Assert.False(skills.IsFeverStepOn);
        Run("WalkingSystem.OnClickBg", "SkillSystem.OnClickFever", "WalkingSystem.OnClickBg");
        Assert.True(skills.IsFeverStepOn);
        Assert.Equal(3, Hp());
        Run("SkillSystem.OnClickFireFlower", "WalkingSystem.OnClickBg");
        Assert.Equal(9, Hp());

        // Star Flower pays 20 within 1.1 seconds, taking Hp from 9 to 29.
        Run("SkillSystem.OnClickStarFlower", "wait 1.1");
        Assert.Equal(29, Hp());

        // Every full turn of the orbit pays three steps while Spin Step runs.
        Run("SkillSystem.OnClickSpinStep");
        Assert.Equal("3", skills.txt_SpinStep.text);
        long hp = Hp();
        // A drag 9500 wide to the right turns the orbit at least once, so it must pay at least 3.
        Run("touch 0 1000", "wait 0.1", "touch 9500 1000", "wait 0.1", "touch");
        Assert.True(Hp() - hp >= 3);

        // The ad button ends every running skill and HP per step reads 1 again; a new Fire Flower
        // is over within 61 seconds.
        Run("SkillSystem.OnClickAd");
        Assert.False(skills.IsFeverStepOn || skills.IsFireFlowerStepOn || skills.IsSpinStepOn || skills.IsStarFlowerStepOn);
        Assert.Equal("1", TextOf("txt_HpPerStep"));
        Run("SkillSystem.OnClickFireFlower");
        Assert.True(skills.IsFireFlowerStepOn);
        Run("wait 61");
        Assert.False(skills.IsFireFlowerStepOn);
    }

    [Fact]
    public void J15_RunningModeLanesPickupsDeathAndExitPay()
    {
        SaveAfterTutorial();
        Launch();
        Run("SkillSystem.OnClickPlayRunningStep");
        Assert.Equal(CurrentSceneView.RunningView, GameManager.instance.currentSceneView);
        var character = RunningSystem.instance.character;
        Run("RunningSystem.OnDownLeft", "RunningSystem.OnDownLeft");
        Assert.Equal(-2.7f, character.transform.position.x, 3);

        // Four seconds of running reach 2 meters. By second 20 the run has ended with 10 hearts
        // and 1 gem, and a best of 8 is saved.
        Run("wait 4");
        Assert.Equal("2M", RunningSystem.instance.txt_CurrentMeter.text);
        Run("wait 16");
        Assert.True(RunningSystem.instance.gameOverPanel.gameObject.activeSelf);
        Assert.Equal("10", RunningSystem.instance.txt_ResultHeart.text);
        Assert.Equal("1", RunningSystem.instance.txt_ResultJewel.text);
        Assert.Equal(8, PlayerPrefs.GetInt("r_best"));

        // Exit pays out the 10 Hp and 1 gem and returns to walking; a second run started right
        // after is refused.
        Run("RunningSystem.OnClickExit");
        Assert.Equal(10, Hp());
        Assert.Equal(1, PlayerData.Jewel);
        Assert.Equal(CurrentSceneView.WalkingView, GameManager.instance.currentSceneView);
        Run("SkillSystem.OnClickPlayRunningStep");
        Assert.Equal(CurrentSceneView.WalkingView, GameManager.instance.currentSceneView);
    }

    [Fact]
    public void J16_RealStepGoalStepsRewardAndSummary()
    {
        SaveAfterTutorial();
        Launch();
        var real = RealStepManager.instance;
        Run("SkillSystem.OnClickPlayRealStep");
        Assert.True(real.goalInitPanel.gameObject.activeSelf);
        Run("RealStepManager.OnClickEndRealStep");
        Assert.False(real.gameObject.activeSelf);
        Assert.False(real.endPanel.gameObject.activeSelf);

        // A goal slider value of 1 stores a goal of 1000; two shaken steps leave 998 to go and pay
        // 10 Hp.
        Run("SkillSystem.OnClickPlayRealStep", "RealStepManager.goalSlider.value 1", "RealStepManager.OnClickGoalSet");
        Assert.Equal(1000, PlayerPrefs.GetInt("real_g"));
        Shake();
        Run("RealStepManager.OnClickEndRealStep");
        Assert.Equal("Your steps : 2\nSteps to Goal : 998\nGet healing power : 10", real.txt_End.text);

        // Later the same day, two steps short of the goal.
        Save("real_s", 998);
        // With 998 already stored, two more steps reach 1000. That pays 20 gems, opens the reward
        // panel and adds a further 10 Hp, for 20 in all.
        Run("SkillSystem.OnClickPlayRealStep");
        Shake();
        Assert.Equal("Today's steps\n1000", real.txt_StepCount.text);
        Assert.Equal(20, PlayerData.Jewel);
        Assert.True(real.rewardPanel.gameObject.activeSelf);
        Assert.Equal(20, Hp());
        Run("RealStepManager.OnClickEndRealStep");
        Assert.Equal(CurrentSceneView.WalkingView, GameManager.instance.currentSceneView);
    }

    /// <summary>Two steps' worth of shaking: the acceleration changes by a capped 0.15 each frame.</summary>
    void Shake()
    {
        // x switches between 0 and 1 thirty times, each value held for 0.0333 seconds, so about
        // one second of input in all.
        for (int i = 0; i < 30; i++)
            Run("Input.acceleration " + (i % 2) + ",0,0", "wait 0.0333");
    }

    [Fact]
    public void J17_QuestsAndAttendance()
    {
        // A save dated yesterday makes this launch the next day in a row, so the saved 2 and 4 are
        // expected to become 3 and 5.
        DateTime yesterday = DateTime.Now.AddDays(-1);
        SaveAfterTutorial("time_y", yesterday.Year, "time_m", yesterday.Month, "time_d", yesterday.Day, "q_ca", 2, "q_aa", 4);
        Launch();
        Assert.Equal(3, PlayerData.Quest_ContinuousAttendance);
        Assert.Equal(5, PlayerData.Quest_AccumulateAttendance);
        Run("MainUISystem.OnClickQuest");
        var quest = Find<PopUp_Quest>();
        Assert.False(quest.quests[6].go_Block.activeSelf);

        // Quest 0 is not done and pays nothing. Quests 6, 7 and 5 pay 50 gems in all, after which
        // quest 6 restarts at 0/3 and quest 5 is blocked.
        Run("PopUp_Quest.OnClickGetReward 0");
        Assert.Equal(0, PlayerData.Jewel);
        Run("PopUp_Quest.OnClickGetReward 6", "PopUp_Quest.OnClickGetReward 7", "PopUp_Quest.OnClickGetReward 5");
        Assert.Equal(50, PlayerData.Jewel);
        Assert.Equal("0/3", quest.quests[6].txt_Progress.text);
        Assert.True(quest.quests[5].go_Block.activeSelf);
    }

    [Fact]
    public void J18_GiftsPayAndCoolDown()
    {
        SaveAfterTutorial();
        Launch();
        // Gift 0 pays 10 and starts a five-minute timer, and a second click pays nothing. Gift 4
        // pays 50, and after 300 seconds gift 0 pays 10 again.
        Run("MainUISystem.OnClickGift", "PopUp_Gift.OnClickReward 0");
        Assert.Equal(10, PlayerData.Jewel);
        Assert.Equal("05:00", Find<PopUp_Gift>().elements[0].txt_Time.text);
        Run("PopUp_Gift.OnClickReward 0");
        Assert.Equal(10, PlayerData.Jewel);
        Run("PopUp_Gift.OnClickReward 4");
        Assert.Equal(60, PlayerData.Jewel);
        Run("wait 300", "PopUp_Gift.OnClickReward 0");
        Assert.Equal(70, PlayerData.Jewel);
    }

    [Fact]
    public void J19_SkinsAreBoughtWithTheirBonusAndSelected()
    {
        SaveAfterTutorial();
        Launch();
        // Skin 1 cannot be bought with no gems. With 60 gems it costs 50 and pays a bonus of 1000
        // Hp, which is shown as 1.0A.
        Run("MainUISystem.OnClickSkin", "PopUp_Skin.OnClickButton 1");
        Assert.False(PlayerData.GetSkinIsUnlock(1));

        Run("PlayerData.Jewel 60", "PopUp_Skin.OnClickButton 1");
        Assert.True(PlayerData.GetSkinIsUnlock(1));
        Assert.Equal(10, PlayerData.Jewel);
        Assert.Equal(1000, Hp());
        Assert.Equal("1.0A", TextOf("txt_HpTotal"));

        // Clicking a skin that is already owned selects it and swaps the character's skeleton
        // data.
        Run("PopUp_Skin.OnClickButton 1");
        var skin = Find<PopUp_Skin>();
        Assert.Equal(1, PlayerData.CurrentSelectedSkin);
        Assert.Same(skin.spineDatas[1], WalkingSystem.instance.charAnimator.skeletonDataAsset);
        Assert.Equal("Selected", skin.elements[1].txt_Purchase.text);
    }

    [Fact]
    public void J20_OptionsSoundDialogueAndLanguage()
    {
        SaveAfterTutorial();
        Launch();
        var sound = SoundManager.instance;
        // Turning off effects, music and dialogue stops the music and stops a button sound from
        // starting any effect player; the effect setting is saved as 0.
        Run("MainUISystem.OnClickOption", "PopUp_Option.OnClickFx", "PopUp_Option.OnClickBgm", "PopUp_Option.OnClickDialogue");
        Assert.False(PlayerData.FxOn || PlayerData.BgmOn || PlayerData.DialogueOn);
        Assert.False(sound.bgmPlayer.isPlaying);
        int playing = sound.fxPlayers.Count(p => p.isPlaying);
        Run("MainUISystem.Sfx_Button");
        Assert.Equal(playing, sound.fxPlayers.Count(p => p.isPlaying));
        Assert.Equal(0, PlayerPrefs.GetInt("o_f"));

        // Dropdown value 0 is Korean and 1 is English; texts already on screen are relabelled when
        // the language changes.
        Run("PopUp_Option.languageDropdown.value 0", "PopUp_Option.OnChangeLanguage");
        Assert.Equal("스텝", TextOf("mainMenu_Step0"));
        Assert.Equal("스텝 치유력", Find<Menu_StepAndSkill>().step.txt_Name.text);
        Run("PopUp_Option.languageDropdown.value 1", "PopUp_Option.OnChangeLanguage");
        Assert.Equal("Healing Power of Step", Find<Menu_StepAndSkill>().step.txt_Name.text);
    }

    [Fact]
    public void J21_MainUiTabsPanelsBadgesAndMessages()
    {
        SaveAfterTutorial();
        Launch();
        var ui = MainUISystem.instance;
        // Opening tab 4 hides tab 0. Reaching step level 10 lights the badge of tab 0 and the menu
        // icon badge, and opening tab 0 moves the lit badge to tab 3 until that tab is opened too.
        Run("MainUISystem.OnClickBottomMenu 4");
        Assert.True(ui.mainMenus[4].gameObject.activeSelf);
        Assert.False(ui.mainMenus[0].gameObject.activeSelf);

        Run("PlayerData.Lvl_Step 10");
        Assert.True(ui.mainCategoryNotice[0].activeSelf && ui.mainMenuIconNotice.activeSelf);
        Run("MainUISystem.OnClickBottomMenu 0");
        Assert.False(ui.mainCategoryNotice[0].activeSelf);
        Assert.True(ui.mainCategoryNotice[3].activeSelf && ui.mainMenuIconNotice.activeSelf);
        Run("MainUISystem.OnClickBottomMenu 3");
        Assert.False(ui.mainMenuIconNotice.activeSelf);

        // The extend slide ends at x 300 after one second. The three clicks that follow turn it
        // around an odd number of times, so it ends at -310.
        Run("MainUISystem.OnClickExtendButton", "wait 1");
        Assert.Equal(300f, ui.mainMenuPanel.anchoredPosition.x);
        Assert.Equal("main_star_04", ui.mainButton.AnimationState.current);
        // A second and third click mid-slide only turn the running slide around.
        Run("MainUISystem.OnClickExtendButton", "wait 0.1", "MainUISystem.OnClickExtendButton", "MainUISystem.OnClickExtendButton", "wait 1");
        Assert.Equal(-310f, ui.mainMenuPanel.anchoredPosition.x);

        Run("MainUISystem.OnClickListButton", "wait 1");
        Assert.Equal(-320f, ui.subMenus[3].anchoredPosition.y);

        // A refused level-up shows its message for less than 3.1 seconds. A cheer-up message is
        // fully opaque after 1.1 seconds and fades below zero alpha three seconds later.
        Run("Menu_StepAndSkill.OnClickLevelUpStep");
        Assert.Equal("You need more healing power", Message);
        Run("wait 3.1");
        Assert.Equal(string.Empty, Message);

        Run("MainUISystem.CheerUpMsgGen", "wait 1.1");
        Assert.Equal(1f, ui.txt_CheerUpMsg.color.a, 1);
        Run("wait 3");
        Assert.True(ui.txt_CheerUpMsg.color.a < 0f);
    }

    [Fact]
    public void J22_QuitSavesAndBackKeyAsksFirst()
    {
        string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        PlayerPrefs.Load(save);
        SaveAfterTutorial("es_ht", 1, "ul_star1", 1);
        Launch();
        // Five taps, then Escape opens the exit panel without quitting; in the evolution view,
        // Escape returns to walking instead.
        Repeat(5, "WalkingSystem.OnClickBg");
        Run("key Escape", "wait 0.1");
        Assert.True(GameManager.instance.exitPanel.gameObject.activeSelf);
        Assert.False(host.Stopped);

        Run("GameManager.OnClickMainStar", "wait 1.5", "key Escape", "wait 1.5");
        Assert.Equal(CurrentSceneView.WalkingView, GameManager.instance.currentSceneView);
        Run("GameManager.OnClickExitYes");
        Assert.True(host.Stopped);

        // Quit saved the five taps: after reloading, "thp0" and "scfsc" read 5 and "pp_1" reads 3,
        // and the relaunch shows 5.
        Engine.Reset();
        PlayerPrefs.Load(save);
        File.Delete(save);
        Assert.Equal(5, PlayerPrefs.GetInt("thp0"));
        Assert.Equal(5, PlayerPrefs.GetInt("scfsc"));
        Assert.Equal(3, PlayerPrefs.GetInt("pp_1"));
        Launch();
        Assert.Equal("5", TextOf("txt_HpTotal"));
    }

    [Fact]
    public void J23_DebugPanel()
    {
        SaveAfterTutorial();
        Launch();
        var debug = Find<DebugGameManager>();
        Run("DebugGameManager.debugOnOffToggle.isOn false", "DebugGameManager.OnToggleChanged");
        Assert.False(debug.debugCanvas.activeSelf);
        Run("DebugGameManager.debugOnOffToggle.isOn true", "DebugGameManager.OnToggleChanged");
        Assert.True(debug.debugCanvas.activeSelf);

        // The three debug buttons raise gems to 1000 and step level to 101, and add a planet that
        // lifts the highest tier to 1 and shows orbit star 1.
        Run("DebugGameManager.OnClickJewelUp", "DebugGameManager.OnClickStepUp", "DebugGameManager.OnClickPlanetPlus");
        Assert.Equal(1000, PlayerData.Jewel);
        Assert.Equal(101, PlayerData.Lvl_Step);
        Assert.Equal(1, PlayerData.StarHighestTier);
        Assert.True(WalkingStarManager.instance.stars[1].gameObject.activeSelf);

        // Reset stops the host and wipes the saved keys, so "tuto" returns its default of -1 and
        // "jewel" returns 0.
        Run("DebugGameManager.OnClickReset");
        Assert.True(host.Stopped);
        Assert.Equal(-1, PlayerPrefs.GetInt("tuto", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("jewel"));
    }

    [Fact]
    public void J24_HighSpeedTierSimulationLog()
    {
        // Launch(false) writes its simulation to the console. Output goes to a StringWriter, and
        // Console.Out is restored in finally, even if Launch throws.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Launch(false);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Each line starting with Planet carries a count after its first colon. There must be 15
        // such lines, their total must lie between 60 and 140, and the first count must be larger
        // than the last.
        var counts = log.ToString().Split('\n').Where(l => l.StartsWith("Planet"))
            .Select(l => int.Parse(l.Split(':')[1])).ToArray();
        Assert.Equal(15, counts.Length);
        Assert.InRange(counts.Sum(), 60, 140);
        Assert.True(counts[0] > counts[14]);
    }
}
