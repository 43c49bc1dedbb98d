using Client;

namespace Protocol
{
    /// <summary>
    /// Handles hero update messages and sends speed-up requests. DoUpdateHeroData merges a server
    /// update into CharacterHeroMgr, creating a record for an unknown hero, and then refreshes
    /// guide data. If HeroSystemUI exists, it unlocks the card, shows a reward for a new hero and
    /// broadcasts "UpdateHeroSystemUI", which the level-up and star-up panels listen to. The two
    /// request methods build a message and send it through NetWork.
    /// </summary>
    public class HeroNetwork : Singleton<HeroNetwork>
    {
        public void DoUpdateHeroData(SeLC_HeroDataUpdate data)
        {
            PlayerHeroData oldData = CharacterHeroMgr.Instance.GetPlayerHeroByID(data.kData.uHeroID);
            bool bNew = false;
            UISystem.GetUI<MessageBoxUI>().Hide();
            if ( oldData == null )
            {   //新卡
                // bNew is set only when the player already owned at least one hero, so the first
                // hero shows no reward popup.
                if (CharacterHeroMgr.Instance.GetHeroCnt() > 0)
                {//不是新手动画行云流水
                    bNew = true;
                }
                oldData = new PlayerHeroData();
                CharacterHeroMgr.Instance.AddNewHero((int)data.kData.uHeroID);
            }
           

            // All fields are overwritten from the server data, for new and existing records alike.
            oldData.AccountID = data.kData.uAccountID;
            oldData.HeroID = data.kData.uHeroID;
            oldData.HeroTypeID = data.kData.uHeroTypeID;
            oldData.Level = data.kData.iLevel;
            oldData.Rank = data.kData.iRank;
            oldData.RankCount = data.kData.iRankCount;
            oldData.SkillLockFlag = data.kData.uSkillLockFlag;
            oldData.Skills = data.kData.uSkills;

            // Both AddHeroData and UpdateHeroData are called for every update, whether the hero is
            // new or existing.
            CharacterHeroMgr.Instance.AddHeroData(oldData);
            
            CharacterHeroMgr.Instance.UpdateHeroData(oldData);

            Singleton<GameGuideSystemMgr>.Instance.UpdateHeroDate();
            //更新当前界面
            if (UISystem.IsUIExist<HeroSystemUI>())
            {
                UISystem.GetUI<HeroSystemUI>().SetUnlock(oldData);//解锁卡

                if (bNew)
                {
                    Messenger.Broadcast("UnLockHero");
                    UISystem.GetUI<RewardUI>().InitRewardUI(RewardUI.RewardType.HERO, oldData.HeroID, string.Empty, false);
                }
                Messenger.Broadcast("UpdateHeroSystemUI");
            }
        }

        public void DoOneKeyUpEquipLevel(uint heroID,int equipIndex)
        {
            var data = new SeCL_RefineHeroEquipSpeed();
            data.uHeroID = heroID;
            data.uEquipIndex = (ushort)equipIndex;
            // Sent with bUseDiamond set to 0.
            data.bUseDiamond = (byte)0;
            NetWork.Instance.SendProtocol(data);

        }

        public void DoOneKeyUpHeroLevel(uint heroID)
        {
            var data = new SeCL_LevelUpHeroSpeed();
            data.uHeroID = heroID;
            // Type 1 is fixed for the one-key level-up request sent by HeroLevelUpUI.
            data.uType = (byte)1;
            NetWork.Instance.SendProtocol(data);
 
        }
    }
}
