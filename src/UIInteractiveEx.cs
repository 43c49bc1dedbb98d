/*
 * Lazily created singleton that implements the logic layer's UI callback interface. It shows,
 * hides or configures parts of the in-game HUD held by FighterView.Instance.GameUIInstance. Most
 * methods return without effect when that HUD instance is null, so the logic can call them before
 * the battle UI exists. Unit changes are not applied to the HUD directly; they go out as Messenger
 * broadcasts named "UpdateUnit" and "AddBuilding" for whatever listeners are subscribed.
 */
using System.Collections.Generic;
using Logic;
using Table;
using static Logic.StaticData;

    public class UIInteractiveEx : Logic.IClientUIInteractiveEx
    {
        private static UIInteractiveEx m_UIInter = null;
        public static UIInteractiveEx Instance
        {
            get
            {
                // The instance is created on first access, and every later call returns the same
                // object.
                if(m_UIInter == null)
                    m_UIInter = new UIInteractiveEx();

                return m_UIInter;
            }
        }

        public void SeGameHeroButtonVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance != null)
                FighterView.Instance.GameUIInstance.Hero_Go.SetActive(bVisible);
        }
        public void SeGameMagicButtonVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance != null)
                FighterView.Instance.GameUIInstance.kBtnSkill.gameObject.SetActive(bVisible);
        }
        public void SeGameArmCardVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance != null)
                FighterView.Instance.GameUIInstance.m_CreateUnit.gameObject.SetActive(bVisible);
        }
        public void SetGameMaigc(int iMaigID, int iMagicLevel = 1, int iPlayerDex = 0)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                // A fresh magic record is built from only the ID and level and passed to the skill
                // button to display.
                PlayerMagicData data = new PlayerMagicData();
                data.uMagicID = (uint)iMaigID;
                data.iLevel = iMagicLevel;
                FighterView.Instance.GameUIInstance.kBtnSkill.SetMaigc(data);
            }
        }
        public void SetMagicVisible(bool bShow)
        {
            // This has the same effect as SeGameMagicButtonVisible, since both toggle the skill
            // button's GameObject.
            if (FighterView.Instance.GameUIInstance != null)
                FighterView.Instance.GameUIInstance.kBtnSkill.gameObject.SetActive(bShow);
        }

        public void SetUnit()
        {
            Messenger.Broadcast("UpdateUnit");
        }
        public void SetBuildUnit(int icamp, List<int> unitID)
        {
            // Listeners receive the camp first and the list of unit IDs second, matching the
            // generic argument order.
            Messenger.Broadcast<int, List<int>>("AddBuilding", icamp, unitID);
        }
        public void SetFinalTurnCamerPo(bool bEn)
        {
            if (FighterView.Instance.GameUIInstance != null)
                FighterView.Instance.GameUIInstance.SetFinalTurnCamerPos = bEn;
        }
        public void SeGameAssistVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance == null)
                return;
            // The assist panel can be absent even when the HUD exists, so it is checked
            // separately.
            if (FighterView.Instance.GameUIInstance.m_GameAssistSys == null)
                return;
            
                FighterView.Instance.GameUIInstance.m_GameAssistSys.SeGameAssistVisible(
                    bVisible);
        }

        public void SeGameScienceVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance == null)
                return;

            // Only the HUD itself is checked here; the science part is left to SetScienceVisible.
            FighterView.Instance.GameUIInstance.SetScienceVisible(bVisible);
        }

        public void SeSuperUnitVisible(bool bVisible)
        {
            if (FighterView.Instance.GameUIInstance == null)
                return;
        }

        public void SeGameCameraFollowVisible(bool bVisible)
        {
            LevelCameraFollow.Instance.CloseCameraFollow();
        }

    }
