/*
 * Declares three UI callback interfaces: one for setting hero, magic and super-unit choices and
 * closing the choose list, one with an update that takes an int time value plus Destroy, and one
 * that saves a list of selected ints.
 */
using System.Collections.Generic;

public interface IChooseListHandler
{
    void OnHideChooseList();

    void OnSaveBarrackInfo();

    void OnArmsIntoUIClose();

    void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0);

    void OnSetMagicChoose(uint uMagicID, int iLevel);

    void OnSetSuperUnit(uint unitId);

    void OnHideChooseSet();
}

public interface IGameUIEx
{
    void GUpdate(int iDealTime);

    void Destroy();
}

public interface iArmsIntoHandler
{
    void SaveSelectData(List<int> _list);
}
