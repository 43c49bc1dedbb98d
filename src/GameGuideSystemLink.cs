/*
 * Singleton of jump helpers that open the barracks or hero panel. The methods that take an ID show
 * the panel first and then hand the ID to the instance returned by GetUI, so that panel can
 * display the matching entry.
 */
using UnityEngine;

/// <summary>
/// 指引链接脚本
/// </summary>
public class GameGuideSystemLink : Singleton<GameGuideSystemLink>
{
    public GameGuideSystemLink()
    { }
    /// <summary>
    /// 解锁兵种或兵种特性
    /// </summary>
    /// <param name="uIndex">特性ID或兵种ID</param>
    public void ToBarracksFromID(int uIndex)
    {
        UISystem.ShowUI<BarracksUI>();
        UISystem.GetUI<BarracksUI>().ShowBarrckFromID(uIndex);
    }

    /// <summary>
    /// 解锁兵种或兵种特性
    /// </summary>
    /// <param name="iUnitID">兵种ID</param>
    public void ToBarracksToggleByID(int iUnitID)
    {
        UISystem.ShowUI<BarracksUI>();
        UISystem.GetUI<BarracksUI>().ShowBarrackToggleFromID(iUnitID);
    }


    /// <summary>
    /// 解锁武将
    /// </summary>
    /// <param name="uIndex">未解锁武将列表编号</param>
    public void ToHeroFromID(int uIndex)
    {
        UISystem.ShowUI<HeroSystemUI>();
        UISystem.GetUI<HeroSystemUI>().ShowHeroInroFromID(uIndex);
    }


    public void ToHeroUI()
    {
        UISystem.ShowUI<HeroSystemUI>();
    }
}
