public enum CurrentSceneView
{
    WalkingView,
    EvolutionView,
    RealView,
    RunningView
}

/// <summary>
/// Row order of LanguageManager.globalNotice.
/// </summary>
public enum GlobalMessageType
{
    NotEnoughJewel,
    NotEnoughHp,
    AlreadyMaxLevel,
    NeedPlanet,
    AdNotFinished,
    AdFailed,
    NeedStorage
}

/// <summary>
/// Column order of the LanguageManager tables.
/// </summary>
public enum LanguageType
{
    Korean,
    English
}

/// <summary>
/// Slot order of MainUISystem.mainMenus and mainCategoryNotice.
/// </summary>
public enum BottomMenuType
{
    StepAndSkill,
    Star,
    Pet,
    Upgrade
}

public enum StarEnhanceCategory
{
    TouchPerOneStar,
    MaxStarInWalking,
    MaxStarInEvolution,
    AutoCreate,
    HighSpeedCreate,
    DoubleEvolution,
    TripleEvolution,
    JewelDreamFrag
}

/// <summary>
/// SkillSystem uses the routine slots 1 to 5 in this order.
/// </summary>
public enum SkillCategory
{
    RealStep,
    RunningStep,
    SpinStep,
    FeverStep,
    StarFlowerStep,
    PowerStep
}

public enum LevelUpCondition
{
    CanLvlUp,
    AlreadyMaxLvl,
    ConditionNotSatisfied,
    NotEnoughCost
}

public enum ItemType
{
    DreamFrag,
    DreamMail,
    JewelDreamFrag
}

public enum RunningObjectType
{
    Heart,
    Jewel,
    Death
}

public enum RunningObjectLine
{
    Left,
    Middle,
    Right
}

public delegate void TimerEndCallBack();
