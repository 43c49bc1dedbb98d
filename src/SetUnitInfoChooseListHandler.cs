/*
 * Default choose-list handler for the lineup panel when no special mode is set. It passes icon
 * picks to SetUnitInfoUI and swaps between ArmsIntoUI and TaskDescriptionUI.
 */
using UnityEngine;
using Logic;


public class SetUnitInfoChooseListHandler : IChooseListHandler
{
    public static SetUnitInfoChooseListHandler Instance = new SetUnitInfoChooseListHandler();

    public void OnHideChooseList()
    {
		if (UISystem.IsUIExist<SetUnitInfoUI>())
        UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
    }

    /// <summary>
    /// Saving and closing the troop editor both undo what SetUnitInfoUI.ShowArmsInto does in the
    /// default mode: ArmsIntoUI is destroyed and the task screen is shown again.
    /// </summary>
    public void OnSaveBarrackInfo()
    {
		UISystem.DestroyUI<ArmsIntoUI>();
		UISystem.ShowUI<TaskDescriptionUI>();
    }

    public void OnArmsIntoUIClose()
    {
		UISystem.DestroyUI<ArmsIntoUI>();
		UISystem.ShowUI<TaskDescriptionUI>();
    }

    /// <summary>
    /// Only the icon of the unit row for uHeroID reaches the panel, as the hero slot's sprite.
    /// </summary>
    public void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0)
    {
        Table.Skill HeroMagicEntry = Logic.StaticData.KSkillTableInfo.Get(Logic.StaticData.KUnitTableInfo.Get((int)uHeroID).iSkillTypeID);
		UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(Logic.StaticData.KUnitTableInfo.Get((int)uHeroID).sIcon);
    }

    public void OnSetMagicChoose(uint uMagicID, int iLevel)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(
                StaticData.KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon);
        }
    }

    public void OnHideChooseSet()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint id)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetSuperIcon(id);

        }
    }

}
