/*
 * Routes callbacks from the shared unit-choosing and arms-into screens to the PVP match UI. Icon
 * and visibility updates go to SetUnitInfoUI when it is open. Closing or saving the arms screen
 * destroys ArmsIntoUI and brings back PVPMatchUI. The PVPMatchUIDataMgr singleton supplies the
 * balance-mode hero and decides whether a team ready message is sent.
 */
using UnityEngine;
public class PVPMatchChooseListHandler : IChooseListHandler
{

    /// <summary>
    /// One shared instance for every caller; the class keeps no state of its own besides this
    /// field.
    /// </summary>
    static public PVPMatchChooseListHandler Instance = new PVPMatchChooseListHandler();

    public void OnHideChooseList()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }


    //兵种界面保存布阵按钮的处理
    public void OnSaveBarrackInfo()
    {
        UISystem.DestroyUI<ArmsIntoUI>();
        UISystem.ShowUI<PVPMatchUI>();
        // More than one team entry means teammates are present, so the saved setup is sent to the
        // server as a ready signal built from the client's race data. A solo player only returns
        // to the match screen.
        if (Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count > 1)
        {
            Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamReady(Singleton<ClientMain>.Instance.PrepareClientRaceData());
        }
        else
        {
            UISystem.ShowUI<PVPMatchUI>();
        }
    }

    public void OnArmsIntoUIClose()
    {
        UISystem.ShowUI<PVPMatchUI>();
        UISystem.DestroyUI<ArmsIntoUI>();
    }

  /// <summary>
  /// 设置英雄的图标
  /// </summary>
  /// <param name="heroID"></param>
  /// <param name="heroLv"></param>
  /// <param name="heroStar"></param>
  public void OnSetHeroChoose(uint heroID,int heroLv = 0, int heroStar = 0)
  {
    if(UISystem.IsUIExist<PVPMatchUI>())
    {
      //平衡赛
      if (Singleton<PVPMatchUIDataMgr>.Instance.IsArmsBalPVP)
      {

        // In balance mode the passed heroID is ignored, and the icon comes from the hero fixed in
        // BalPvpHeroID.
        uint balPVPHeroID = Singleton<PVPMatchUIDataMgr>.Instance.BalPvpHeroID;
        string heroIconBal = Logic.StaticData.KUnitTableInfo.Get((int)balPVPHeroID).sIcon;
        UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(heroIconBal);
      }
      else
      {
  //SetUnitInfoUI头部信息界面
        string heroIcon = Logic.StaticData.KUnitTableInfo.Get((int)heroID).sIcon;
        UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(heroIcon);
      }
    }
  }

  /// <summary>
  /// 设置魔法类型
  /// </summary>
  /// <param name="uMagicID"></param>
  /// <param name="iLevel"></param>
    public void OnSetMagicChoose(uint uMagicID, int iLevel)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            // The icon depends on both the magic ID and the level, because the table lookup takes
            // the pair.
            string magicIcon = Logic.StaticData.KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon;
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(magicIcon);
        }
    }

    public void OnHideChooseSet()
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint unitId)
    {
        if (UISystem.IsUIExist<SetUnitInfoUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetSuperIcon(unitId);
        }
    }

}
