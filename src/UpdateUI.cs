/*
 * Scene singleton for UI refresh and reward prompts. Breath refreshes main-screen state: it runs
 * queued town commands when the town or level-choice screen exists, refreshes town hints and
 * always updates system notices. The Show methods open unlock, rank, level-up and login screens,
 * several of them only while TownUI exists.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;
using System.Collections;
public class UpdateUI : SingletonBehaviourGO<UpdateUI>
{

    #region AccpetTaskBreath

    public bool bLevelUpReward = false;

    /// <summary>
    /// 更新界面状态，由onTimeUpdate负责调用
    /// </summary>
    public void Breath()
    {
        // 9 主界面在和出征条件通知，为了解决一些时序的问题。
        if (Singleton<CurFullMutexUIMar>.Instance.UIIsExist())
        {
            if (UISystem.IsUIExist<TownUI>() || UISystem.IsUIExist<LevelChooseUI>())
            {
                // 主界面和关卡选择页会负责命令的执行 
                TownCmdMrg.Instance.ExecuteCommand();
            }

            if (UISystem.IsUIExist<TownUI>())
            {
                TownUI kTownUI = UISystem.GetUI<TownUI>();
                kTownUI.LuckDrawSign();
                kTownUI.SetMailHint();

                //世界boss
                kTownUI.OnWorldBossUpdate();
                kTownUI.ShowReceiveItem();
                kTownUI.kOccupySchedule.GUpdate();

            }
        }
        Singleton<SystemNoticeDataMgr>.Instance.UpdateNotice();
    }
    #endregion

    //英雄解锁提示
    public void ShowRewardMagic()
    {
        // The unlock event fires before the reward screen opens, and both get the same newly
        // unlocked magic ID.
        DelegateM.FireUnLockHandler(RewardUI.RewardType.MAGIC, Singleton<CharacterMagicMgr>.Instance.NewUnlockMagic);
        UISystem.GetUI<RewardUI>().InitRewardUI(RewardUI.RewardType.MAGIC, Singleton<CharacterMagicMgr>.Instance.NewUnlockMagic, string.Empty, false);
    }

    // 使用本地的升级条件进行的检查升级
    public void ShowRewardInfo()
    {
        // ShowLeveUP works as a one-shot guard. The first call sets it, shows the first new unlock
        // and removes that card; later calls do nothing while the flag stays true. NewLockData
        // must hold at least one entry.
        if (!NetReceive.Instance.ShowLeveUP)
        {
            NetReceive.Instance.ShowLeveUP = true;

            NewRewardBarrackUnit(Singleton<ArmsDataMgr>.Instance.NewLockData[0]);
            Singleton<ArmsDataMgr>.Instance.RemoveNewLockCard();
        }
    }
    public void ShowUnitRankLevelUpgrade()
    {
        UISystem.ShowUI<UnitRankLevelUpgradeUI>();
        UISystem.GetUI<UnitRankLevelUpgradeUI>().InitInfo();
    }

    // 角色升级提示
    public void ShowPlayerLevelUP()
    {
        StartCoroutine(PlayerLevelUp());
    }

    public void ShowLevelUpReward()
    {
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.ShowUI<LevelUpRewardUI>();
        }
    }

    /// <summary>
    /// 其它出发的解锁
    /// </summary>
    /// <param name="uiRewardUnitID"></param>
    private void NewRewardBarrackUnit(uint uiRewardUnitID)
    {
        UISystem.GetUI<RewardUI>().InitRewardUI(RewardUI.RewardType.BARRACK, uiRewardUnitID, string.Empty, false);
    }


    /// <summary>
    /// 显示连续登陆的区域
    /// </summary>
    public void ShowContinuousGoodUI()
    {
        if (UISystem.IsUIExist<TownUI>())
        {
            LuaUtil.CallMethod("WJZB.ShowContinuousLoginUI");
        }
    }

    /// <summary>
    /// Does nothing unless the level-up flag is set. Otherwise it waits 0.2 seconds, shows the
    /// level-up screen and then clears the flag.
    /// </summary>
    private IEnumerator PlayerLevelUp()
    {
        if (NetData.Instance.BPlayerLevelUpgrade)
        {
            yield return new WaitForSeconds(0.2f);
            UISystem.ShowUI<PlayerLevelUp>();
            UISystem.GetUI<PlayerLevelUp>().NewShowPlayerLevelUpgrade();
            NetData.Instance.BPlayerLevelUpgrade = false;
        }

    }

}
