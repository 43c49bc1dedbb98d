/*
 * Tracks how many money-box uses the player's VIP level allows and how many are already used, and
 * looks up the gem cost and gold reward of the next use. One shared SavingPotMgr is created when
 * the type is first used. Its Instance getter recomputes the allowed count from the current VIP
 * level on every access. SetSavingPotCount stores the used count and asks an open SavingPotUI to
 * redraw, which then reads both counts again.
 */
using UnityEngine;
using Logic;

namespace Client
{
    public class SavingPotData
    {
        //VipLevel
        public int VIPLevel;

        //Can money box count 
        public int CanSavingPotCount;

        //money Box already can count
        public int SavintPotCount;

        public SavingPotData()
        {
            ;
        }

        public void ClearData()
        {
            VIPLevel = 0;
            SavintPotCount = 0;
            CanSavingPotCount = 0;
        }
    }

    public class SavingPotMgr
    {
        private SavingPotData m_Data = new SavingPotData();

        public SavingPotMgr()
        {
            ;
        }

        private static SavingPotMgr m_SavingPotData = new SavingPotMgr();

        public static SavingPotMgr Instance
        {
            get
            {
                // Runs on every access, so CanSavingPotCount always matches the VIP level at the
                // moment of the call, not the level when the data was last stored.
                m_SavingPotData.InitSavingData(Singleton<CharacterDataMgr>.Instance.GetVipLevel());
                return m_SavingPotData;
            }
        }

        public SavingPotData Data
        {
            get { return m_Data;}
            set { m_Data = value; }
        }

        public void ClearSavingData()
        {
            m_Data.ClearData();
        }

        public void InitSavingData(int VIPLevel)
        {
            int nNowVipLevel = VIPLevel;
            int nCanSavingCount = 0;
            // Counts leading table rows whose VIP requirement is met and stops at the first unmet
            // row, so only a prefix of the table counts. Example: rows needing 0, 0, 2, 3 at VIP 2
            // give 3; a row needing 1 placed after the 3 would not be counted.
            for (int i = 0; i < StaticData.KMoneyBoxTableInfo.GetSize(); i++ )
            {
                if (StaticData.KMoneyBoxTableInfo.At(i).iNeedVIP <= nNowVipLevel)
                {
                    nCanSavingCount++;
                }
                else
                {
                    break;
                }
            }

            m_Data.CanSavingPotCount = nCanSavingCount;
        }

        public int GetNeedGem()
        {
            // The used count doubles as the index of the next row: after one use the cost comes
            // from row 1, and once every allowed use is spent 0 is returned.
            if (m_Data.SavintPotCount < m_Data.CanSavingPotCount)
            {
                return StaticData.KMoneyBoxTableInfo.At(m_Data.SavintPotCount).iNeedDia;
            }
            else
            {
                return 0;
            }
        }

        public int GetGainGold()
        {
            if (m_Data.SavintPotCount < m_Data.CanSavingPotCount)
            {
                return StaticData.KMoneyBoxTableInfo.At(m_Data.SavintPotCount).iGetGold;
            }
            else
            {
                return 0;
            }
        }

        public int GetRemainingSavingCout()
        {
            // Not clamped, so a used count above the allowed count gives a negative number.
            return m_Data.CanSavingPotCount - m_Data.SavintPotCount;
        }

        public bool bMoneyCanClick()
        {
            if (m_Data.SavintPotCount < m_Data.CanSavingPotCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetSavingPotCount(int value)
        {
            m_Data.SavintPotCount = value;

            // Redraws only when the panel is open; otherwise the new count is read the next time
            // the panel builds its labels.
            if (UISystem.IsUIExist<SavingPotUI>())
            {
                UISystem.GetUI<SavingPotUI>().UpdateInfo();
            }
        }

    }
}
