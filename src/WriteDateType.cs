/// <summary>
/// Data kinds numbered implicitly 0 to 8, with WDT_ALL last at 8.
/// </summary>
public enum WriteDateType
{
    WDT_Magic,
    WDT_Hero,
    WDT_Arms,
    WDT_LuckTime,
    WDT_SuperUnit,
    WDT_DailyTask,
    WDT_NewHero,
    WDT_NewUnit,
    WDT_ALL,
    
}
