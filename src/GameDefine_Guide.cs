/*
 * Defines the new-player guide: Enum_GuideStep numbers twenty-nine steps from 1, and the enums
 * after it list the sub-steps of steps one to twenty-seven. Each of those enums has the same name
 * as a member of Enum_GuideStep, so a step value and a sub-step index together name one point in
 * the guide. Sub-step members run from 0 in the order they are listed. A name shared by several
 * sub-step enums can sit at a different index in each one.
 */
using UnityEngine;

/// <summary>
/// 引导步骤
/// </summary>
public enum Enum_GuideStep
{
    /// <summary>
    /// Starting at 1 makes each step's value match its ordinal word, so Step_TwentyNine is 29; no
    /// step has the value 0.
    /// </summary>
    Step_First = 1,
    Step_Second,
    Step_Three,
    Step_Four,
    Step_Five,
    Step_Six,
    Step_Seven,
    Step_Eight,
    Step_Nine,
    Step_Ten,
    Step_Eleven,
    Step_Twelve,
    Step_Thirteen,
    Step_Fourteen,
    Step_Fifteen,
    Step_Sixteen,
    Step_Seventeen,
    Step_Eighteen,
    Step_Nineteen,
    Step_Twenty,
    Step_TwentyOne,
    Step_TwentyTwo,
    Step_TwentyThree,
    Step_TwentyFour,
    Step_TwentyFive,
    Step_TwentySix,
    Step_TwentySeven,
    Step_TwentyEight,
    Step_TwentyNine,
}
//第一步
public enum Step_First
{
    /// <summary>
    /// FirstStory is 0, and ClickReturnBtn closes the list at 17.
    /// </summary>
    FirstStory,
    SecondStory,
    TimeStory,
    TimeDesc,
    MoneyDesc,
    DogStory,
    DogDesc,
    CreateDog,
    TuTuBingDesc1,
    GaoDunBingStory,
    GaoDunBingDesc,
    CreateGaoDunBing,
    UnitDescBg,
    CreateGaoDunBingAgain,
    ShouHuShouDesc,
    TuTuBingDesc2,
    CreateTuTuBing,
    ClickReturnBtn,
}
//第二步
public enum Step_Second
{
    /// <summary>
    /// ReturnBtn is 0 here, and it is also 0 in Step_Five, Step_Nine, Step_Sixteen, Step_Nineteen
    /// and Step_TwentyTwo.
    /// </summary>
    ReturnBtn,
    BingYingStory,
    ClickBingYingBtn,
    ClickFirstUnit,
    ClickFeatureSourceBtn,
    ClickUnlockFeature,
}
//第三步
public enum Step_Three
{
    ShowFeatureBg,
    ShowFeatureStory,
    ReturnToUnit,
    ReturnToTown,
    EnterSecondLevel,
}
//第四步
public enum Step_Four
{
    ShowSecondStory,
    CreateTuTuBingUnit,
    ShowScienceBg,
    ClickScienceBtn,
    ClickFirstScience,
    ShowMoJingBg,
    ShowWinBg,
}
//第五步
public enum Step_Five
{
    ReturnBtn,
    ShowLuckDrawStory,
    ClickLuckDraw,
    ClickMoneyBtn,
}
//第六步
public enum Step_Six
{
    ShowLuckDrawStory,
    ClickLuckDraw,
    ClickMoneyExitBtn,
    ClickGoldBtn,
}
//第七步
public enum Step_Seven
{
    ClickGoldExitBtn,
    ClickBackTownBtn,
}
//第八步
public enum Step_Eight
{
    ClickZhengJiuShiJie,
    ClickFirstLevel,
    StartGame,
    ShowHeroStory,
    ClickReturnBtn,
}
//第九步
public enum Step_Nine
{
    ReturnBtn,
    ShowUpHeroStory,
    ClickHeroBtn,
    ClickFirstHero,
    ClickWeapon,
    UpLevelWeapon,
}
//第十步
public enum Step_Ten
{
    /// <summary>
    /// Step_Ten, Step_Eleven and Step_Twelve have the same shape: ClickHeroBtn 0 and ClickFirstHero
    /// 1, then a click at 2 and an UpLevel at 3 for Cloth, Trousers or Ring.
    /// </summary>
    ClickHeroBtn,
    ClickFirstHero,
    ClickCloth,
    UpLevelCloth,
}
//第十一步
public enum Step_Eleven
{
    ClickHeroBtn,
    ClickFirstHero,
    ClickTrousers,
    UpLevelTrousers,
}
//第十二步
public enum Step_Twelve
{
    ClickHeroBtn,
    ClickFirstHero,
    ClickRing,
    UpLevelRing,
}
//第十三步
public enum Step_Thirteen
{
    ClickHeroBtn,
    ClickFirstHero,
    /// <summary>
    /// Starts like Step_Ten, but ShowHeroStory takes index 2, which moves ClickUpStarBtn to 4.
    /// </summary>
    ShowHeroStory,
    ClickHeroStarBtn,
    ClickUpStarBtn,
}
//第十四步
public enum Step_Fourteen
{
    ClickReturnToHeroBtn,
    ClickCloseBtn,
}
//第十五步
public enum Step_Fifteen
{
    ClickZhengJiuShiJie,
    ClickSecondLevel,
    /// <summary>
    /// StartGame is 2 here and in Step_Eight and Step_TwentyFour, 3 in Step_Eighteen and
    /// Step_TwentyOne, and 4 in Step_TwentyThree, so the name alone does not give the index.
    /// </summary>
    StartGame,
    ClickReturnBtn,
}
//第十六步
public enum Step_Sixteen
{
    /// <summary>
    /// Step_Sixteen and Step_Nineteen list the same six names in the same order, so their indices
    /// match; Step_Second has other names at 1 and 3.
    /// </summary>
    ReturnBtn,
    ShowBingYingStory,
    ClickBingYingBtn,
    ClickDogUnit,
    ClickFeatureSourceBtn,
    ClickUnlockFeature,
}
//第十七步
public enum Step_Seventeen
{
    /// <summary>
    /// Step_Seventeen and Step_Twenty have the same three members. Step_Three adds ShowFeatureStory
    /// at 1, so its ReturnToUnit is 2 rather than 1.
    /// </summary>
    ShowFeatureBg,
    ReturnToUnit,
    ReturnToTown,
}
//第十八步
public enum Step_Eighteen
{
    ShowThreeLevelStory,
    ClickZhengJiuShiJie,
    ClickThreeLevel,
    StartGame,
    ShowScienceStory,
    ClickScienceBtn,
    SelectFirstScience,
    ClickReturnBtn,
}
//第十九步
public enum Step_Nineteen
{
    ReturnBtn,
    ShowBingYingStory,
    ClickBingYingBtn,
    ClickDogUnit,
    ClickFeatureSourceBtn,
    ClickUnlockFeature,
}
//第二十步
public enum Step_Twenty
{
    ShowFeatureBg,
    ReturnToUnit,
    ReturnToTown,
}
//第二十一步
public enum Step_TwentyOne
{
    ShowFourLevelStory,
    ClickZhengJiuShiJie,
    ClickForthLevel,
    StartGame,
    ClickReturnBtn,
}
//第二十二步
public enum Step_TwentyTwo
{
    ReturnBtn,
    ShowChangeNameStory,
    ShowChangeNameOK,
}
//第二十三步
public enum Step_TwentyThree
{
    ClickReturnBtn,
    ClickZhengJiuShiJie,
    ShowMouseStory,
    ClickMouseLevel,
    StartGame,
    ClickMagicBtn,
    UseMagic,
}
//第二十四步
public enum Step_TwentyFour
{
    ClickZhengJiuShiJie,
    ClickSevenLevel,
    StartGame,
    ShowMagicStory,
    ClickMagicBtn,
}
//第二十五步
public enum Step_TwentyFive
{
    ShowAchiveStory,
    ClickDialyTaskBtn,
    ClickMainTaskPage,
    ClickGetBtn,
}
//第二十六步
public enum Step_TwentySix
{
    ClickOkBtn,
    ClickCloseBtn,
}
//第二十七步
public enum Step_TwentySeven
{
    /// <summary>
    /// In this last sub-step set ClickOkBtn is 3, while in Step_TwentySix it is 0.
    /// </summary>
    ShowCompetiveStory,
    ClickCompetiveBtn,
    ShowCompetiveStory2,
    ClickOkBtn,
}
