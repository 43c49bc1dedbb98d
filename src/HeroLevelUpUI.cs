/*
 * Shows the level-up panel for the hero held in HeroSystemUI.HeroData and sends level-up requests
 * for it. Awake wires the two buttons and subscribes to the "UpdateHeroSystemUI" broadcast, which
 * re-runs SetHeroLevelInfo. OnDestroy removes that subscription. Both click handlers run the same
 * checks in the same order: the hero is owned, a next-level row exists, the account level is above
 * the hero level, and gold covers the current level's cost. The normal button then sends through
 * NetSend, and the one-key button sends through HeroNetwork.DoOneKeyUpHeroLevel. SetHeroLevelInfo
 * fills the stat labels from the UnitLevel and Unit tables, shows next-level gains, greys out the
 * buttons for unowned heroes and colours the cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;


public class HeroLevelUpUI : MonoBehaviour
{
    public UILabel  m_HpLabel;
    public UILabel  m_SpeedLabel;
    public UILabel  m_AttackLabel;
    public UILabel  m_AttSpeedLabel;
    public UILabel  m_AddHpLabel;
    public UILabel  m_AddAttLabel;
    public UILabel  m_MoneyLabel;
    public UIButton m_UpBtn ;
    public UIButton m_OneKeyBtn;

    /// <summary>
    /// Effect object that ShowUpStarEffect shows for three seconds.
    /// </summary>
    public GameObject m_upstarEffect;
    // Use this for initialization
    void Awake()
    {
        UIEventListener.Get(m_UpBtn.gameObject).onClick = OnHeroLevelUp;
        UIEventListener.Get(m_OneKeyBtn.gameObject).onClick = OnOneKeyHeroLevelUp;

        // This must be paired with the RemoveListener in OnDestroy, or the messenger would keep
        // calling into a destroyed component.
        Messenger.AddListener("UpdateHeroSystemUI", UpdateHeroInfo);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("UpdateHeroSystemUI", UpdateHeroInfo);
    }

    void UpdateHeroInfo()
    {
        SetHeroLevelInfo();
    }

    void OnOneKeyHeroLevelUp(GameObject go)
    {
        if (CharacterHeroMgr.Instance.GetPlayerHeroByID(HeroSystemUI.HeroData.HeroID) == null)
        {//没拥有此卡不能升级
            return;
        }
        // A missing Level + 1 row means the hero is at max level. The gold charged is read from
        // the current-level row, not the next one.
        Table.UnitLevel newHeroLevelInfo = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level + 1);
        Table.UnitLevel oldHeroLevelInfo = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level);
        if (newHeroLevelInfo == null)
        {
            TextTip.Instance.ShowTextTips("       英雄已升到最大等级，无法升级英雄");
            return;
        }
        // The hero level must stay strictly below the account level. With account level 10, hero
        // level 10 is blocked and hero level 9 may rise to 10.
        if (CharacterDataMgr.Instance.GetLevel() <= HeroSystemUI.HeroData.Level)
        {
            TextTip.Instance.ShowTextTips("       英雄等级不能超过账号等级");
            return;
        }
        if (oldHeroLevelInfo.iCostGold > CharacterDataMgr.Instance.GetGold())
        {
            TextTip.Instance.ShowTextTips("       您没有足够的金币");
            return;
        }
        // The one-key request goes out with type 1. The labels refresh only once the server update
        // leads to the "UpdateHeroSystemUI" broadcast.
        Protocol.HeroNetwork.Instance.DoOneKeyUpHeroLevel(HeroSystemUI.HeroData.HeroID);
    }

    void OnHeroLevelUp(GameObject go)
    {
        if (CharacterHeroMgr.Instance.GetPlayerHeroByID(HeroSystemUI.HeroData.HeroID) == null)
        {//没拥有此卡不能升级
            return;
        }
        Table.UnitLevel curHeroLevelInfo = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level);
        Table.UnitLevel nextHeroLevelInfo = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level + 1);
        if (nextHeroLevelInfo == null)
        {
            TextTip.Instance.ShowTextTips("       英雄已升到最大等级，无法升级英雄");
            return;
        }
        if (CharacterDataMgr.Instance.GetLevel() <= HeroSystemUI.HeroData.Level)
        {
            TextTip.Instance.ShowTextTips("       英雄等级不能超过账号等级");
            return;
        }
        if (curHeroLevelInfo.iCostGold > CharacterDataMgr.Instance.GetGold())
        {
            TextTip.Instance.ShowTextTips("       您没有足够的金币");
            return;
        }
        // A single-level request. It passes the same checks as the one-key path but uses a
        // different sender.
        NetSend.Instance.LevelUpHero(HeroSystemUI.HeroData.HeroID);
    }

    IEnumerator ShowUpStarEffect()
    {
        // Switching the effect off and then on replays it even if it is already active.
        m_upstarEffect.SetActive(false);
        m_upstarEffect.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        m_upstarEffect.SetActive(false);
    }

    public void SetHeroLevelInfo()
    {
        Table.UnitLevel curLevelData = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level);
        Table.Unit heroData = StaticData.KUnitTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);
        if (curLevelData == null)
        {
            Log.Debug("UnitLevel表没有这个英雄 " + HeroSystemUI.HeroData.HeroID);
            return;
        }
        m_HpLabel.text = curLevelData.iHp.ToString();
        // The raw numbers written here for move speed and attack CD are replaced by word buckets
        // below.
        m_SpeedLabel.text = heroData.iMoveSpeed.ToString();
        m_AttackLabel.text = curLevelData.iAttackNum.ToString();
        m_AttSpeedLabel.text = curLevelData.iAttackCD.ToString();


        // Move speed buckets: 350 or less is slow, 351–399 is medium, and 400 or more is fast. For
        // example, 380 shows medium.
        int speed = heroData.iMoveSpeed;
        if (speed <= 350)
        {
            m_SpeedLabel.text = "慢";
        }
        else if (350 < speed && speed < 400)
        {
            m_SpeedLabel.text = "中";
        }
        else if (speed >= 400)
        {
            m_SpeedLabel.text = "快";
        }

        // Attack CD is a cooldown, so lower is faster: 1000 or less is fast, 1001–1299 is medium,
        // and anything above is slow. For example, 1200 shows medium.
        int attackSpeed = curLevelData.iAttackCD;
        if (attackSpeed <= 1000)
        {
            m_AttSpeedLabel.text = "快";
        }
        else if (1000 < attackSpeed && attackSpeed < 1300)
        {
            m_AttSpeedLabel.text = "中";
        }
        else
        {
            m_AttSpeedLabel.text = "慢";
        }
        
        Dictionary<int, Table.UnitLevel> kHreoLevelList = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);
        // Max level is found by comparing Level with the number of level rows for this hero. With
        // 30 rows, level 30 counts as max.
        if (HeroSystemUI.HeroData.Level >= kHreoLevelList.Count)
        {
            Log.Debug("当前英雄已升到最大等级");
            m_AddAttLabel.text = string.Empty;
            m_AddHpLabel.text = "当前英雄已升到最大等级";
        }
        else
        {
            Table.UnitLevel nextLevelData = StaticData.KUnitLevelTableInfo.Get((int)HeroSystemUI.HeroData.HeroID, HeroSystemUI.HeroData.Level + 1);
            // Gains are the difference between the next and current rows. For example, next attack
            // 120 and current attack 100 give "+ 20".
            m_AddAttLabel.text = "攻击力: + "+ (nextLevelData.iAttackNum - curLevelData.iAttackNum);
            m_AddHpLabel.text = "生命力: + " + ( nextLevelData.iHp - curLevelData.iHp);
        }
        // For an unowned hero, every button state colour is set to black and both buttons are
        // disabled.
        if (CharacterHeroMgr.Instance.GetPlayerHeroByID(HeroSystemUI.HeroData.HeroID) == null)
        {//装备没拥有此卡置灰  
            m_UpBtn.defaultColor = new Color(0.0f, 0.0f, 0.0f);
            m_UpBtn.disabledColor = new Color(0.0f, 0.0f, 0.0f);
            m_UpBtn.hover = new Color(0.0f, 0.0f, 0.0f);
            m_UpBtn.pressed = new Color(0.0f, 0.0f, 0.0f);
            m_UpBtn.isEnabled = false;
            m_OneKeyBtn.defaultColor = new Color(0.0f, 0.0f, 0.0f);
            m_OneKeyBtn.disabledColor = new Color(0.0f, 0.0f, 0.0f);
            m_OneKeyBtn.hover = new Color(0.0f, 0.0f, 0.0f);
            m_OneKeyBtn.pressed = new Color(0.0f, 0.0f, 0.0f);
            m_OneKeyBtn.isEnabled = false;
        }
        else
        {
            // For an owned hero, the state colours are reset and both buttons are enabled again.
            m_UpBtn.defaultColor = new Color(255, 255, 255, 255);
            m_UpBtn.disabledColor = new Color(255, 255, 255, 255);
            m_UpBtn.hover = new Color(255, 255, 255, 255);
            m_UpBtn.pressed = new Color(255, 255, 255, 255);
            m_UpBtn.isEnabled = true;
            m_OneKeyBtn.defaultColor = new Color(255, 255, 255, 255);
            m_OneKeyBtn.disabledColor = new Color(255, 255, 255, 255);
            m_OneKeyBtn.hover = new Color(255, 255, 255, 255);
            m_OneKeyBtn.pressed = new Color(255, 255, 255, 255);
            m_OneKeyBtn.isEnabled = true; 
        }

        // This uses the same comparison as the click handlers, so a green cost means the gold
        // check will pass.
        if (CharacterDataMgr.Instance.GetGold() >= curLevelData.iCostGold)
        {
            m_MoneyLabel.color = GameDefine.COLOR_GREEN;
        }
        else
        {
            m_MoneyLabel.color = GameDefine.COLOR_RED;
        }
        m_MoneyLabel.text = curLevelData.iCostGold.ToString();
    }
}
