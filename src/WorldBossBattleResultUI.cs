/*
 * Result screen shown after a world boss fight. InitReslutInfo sets it up: after a half-second
 * delay it reveals the result panel and plays a win or lose sound based on the static
 * m_BattleResult. It then requests fresh boss damage from WorldBossNetwork and starts a count-up
 * of the player's damage, which Breath advances each tick. It also shows the lose sprite for a
 * result of 0, formats the fight time and opens the curtain. The return and retry buttons both end
 * the game through FighterView, and retry then reopens the world boss UI.
 */
using Client;
using Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldBossBattleResultUI : UIBase
{


    #region Member

    //结算
    private GameObject m_SprLose;

    //寻宝
    private GameObject m_TreasureUI;
    private UILabel m_TreasureTimeLB;
    private UIButton m_TreasureReturnBtn;
    private UIButton m_TreasureRetryBtn;

    //结算2
    private GameObject m_ReslutTreasure;

    private UILabel m_HurtLabel;
    private bool bSetHurtLabel = false;
    /// <summary>
    /// Length of the damage count-up, in the same units as GeTimer's delta time.
    /// </summary>
    private float fDelayTime = 1000;
    private float fTime = 0f;

    /// <summary>
    /// Set from outside before the screen opens: 1 or more is a win and 0 a loss. A negative value
    /// hides the lose sprite and plays the lose sound.
    /// </summary>
    public static int m_BattleResult = 0;
    private UILabel m_AllHurtLabel;
    #endregion

    #region Method

    public static string GetUIName_Impl()
    {
        return "BsttleResult/BattleResultUIWorldBoss";
    }

    public override void Breath()
    {
        if (bSetHurtLabel)
        {
            UpgradeHurtLabel();
        }
    }

    public void OnTreasureReturn(GameObject go)
    {
        FighterView.Instance.DoGameOver(true);
    }

    public void OnTreasureRetry(GameObject go)
    {
        FighterView.Instance.DoGameOver(true);

        UISystem.ShowUI<WorldBossUI>();
    }

    /// <summary>
    /// desc:首次初始化	 
    /// </summary>
    /// <param name="arg"></param>
    public override void FirstInit(params System.Object[] arg)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        #region Result
        m_ReslutTreasure = FindChild("ReslutTreasure");
        #endregion

        #region Treasure
        m_TreasureUI = FindChild("TreasureUI");
        m_TreasureTimeLB = UISystem.FindChildInGameObject<UILabel>(m_TreasureUI, "AllTimeLabel");
        m_HurtLabel = this.FindChild<UILabel>("HurtLabel");
        m_AwardGuid = UISystem.FindChildInGameObject(m_TreasureUI, "rewards");
        m_TreasureReturnBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "returnBtn");
        UIEventListener.Get(m_TreasureReturnBtn.gameObject).onClick = this.OnTreasureReturn;

        m_TreasureRetryBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "retryBtn");
        UIEventListener.Get(m_TreasureRetryBtn.gameObject).onClick = this.OnTreasureRetry;

        m_SprLose = UISystem.FindChildInGameObject(this.gameObject, "SpriteLose");
        #endregion
        m_ReslutTreasure.SetActive(false);

        #region Tip
        // The item slot UI's object is kept as a hidden template that AddAwardItem clones into the
        // rewards grid.
        GameObject tipUI = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot = tipUI;
        m_kItemslot.SetActive(false);
        #endregion
        m_AllHurtLabel = FindChild<UILabel>("AllHurtLabel");
    }

    public void InitReslutInfo()
    {

        this.Initialization();
        // Only starts a coroutine, so the result panel appears half a second later, after the
        // steps below have run.
        ShowReslutTreasureBtnClick();
        InitTreasureResultInfo();
        SetTimeLab();
        UISystem.GetUI<CurtainEffect>().PlayCurtain(false);
    }

    #region Result

    private void ShowReslutTreasureBtnClick()
    {
        StartCoroutine(TreasureResultShow());
    }

    private IEnumerator TreasureResultShow()
    {
        yield return new WaitForSeconds(0.5f);
        ShowReslutTreasure();
    }

    private void ShowReslutTreasure()
    {
        m_ReslutTreasure.SetActive(true);

        if (m_BattleResult >= 1)
        {
            AudioManager.instance.PlayWinSound("WinGame");
        }
        else
        {
            AudioManager.instance.PlayWinSound("LoseGame");
        }
        // The reply arrives later and updates IAllBossDamage, which is why UpgradeHurtLabel
        // rewrites the total label on every tick of the count-up.
        Protocol.WorldBossNetwork.Instance.SendQuaryBossDamage();
        SetHurtLabel();
        
    }



    private void SetTimeLab()
    {
        // Game time is divided by 1000 into whole seconds and shown as minutes and seconds, with a
        // leading zero below 10: 65 s gives 01 : 05 and 600 s gives 10 : 00. At 3600 s or more the
        // label is left unchanged.
        int iBattleTime = Logic.BeMain.KLogicMain.IGameTime / 1000;
        if (iBattleTime < 3600)
        {
            if (iBattleTime / 60 > 9)
            {
                if (iBattleTime % 60 > 9)
                {
                    m_TreasureTimeLB.text = (iBattleTime / 60) + " : " + (iBattleTime % 60);
                }
                else
                {
                    m_TreasureTimeLB.text = (iBattleTime / 60) + " : 0" + (iBattleTime % 60);
                }
            }
            else
            {
                if (iBattleTime % 60 > 9)
                {
                    m_TreasureTimeLB.text = "0" + iBattleTime / 60 + " : " + iBattleTime % 60;
                }
                else
                {
                    m_TreasureTimeLB.text = "0" + iBattleTime / 60 + " : 0" + iBattleTime % 60;
                }
            }
        }
    }

    /// <summary>
    /// Counts the label up linearly from 0 to the player's damage in IGetStar[0]: at fTime 500 of
    /// 1000 with damage 8000 it shows 4000. Once fTime passes fDelayTime, it writes the final
    /// value, stops, and resets fTime for the next run.
    /// </summary>
    private void UpgradeHurtLabel()
    {
        fTime += GeTimer.Instance.GetDeltaTime;
        if (fTime <= fDelayTime)
        {
            m_HurtLabel.text = ((int)((fTime / fDelayTime) * GeMain.Instance.IGetStar[0])).ToString();
            m_AllHurtLabel.text = Protocol.WorldBossNetwork.Instance.IAllBossDamage.ToString();
        }
        else
        {
            m_HurtLabel.text = GeMain.Instance.IGetStar[0].ToString();
            m_AllHurtLabel.text = Protocol.WorldBossNetwork.Instance.IAllBossDamage.ToString();
            bSetHurtLabel = false;
            fTime = 0;
        }
    }

    private void SetHurtLabel()
    {
        bSetHurtLabel = true;
        m_HurtLabel.gameObject.SetActive(true);
        m_HurtLabel.text = "0";
        m_AllHurtLabel.text = Protocol.WorldBossNetwork.Instance.IAllBossDamage.ToString();
    }

    private GameObject m_kItemslot;
    private GameObject m_AwardGuid;
    /// <summary>
    /// Clones the template and parents it under the rewards grid at zero position and unit scale.
    /// It then repositions the grid and labels the item as its name * count.
    /// </summary>
    private void AddAwardItem(uint itemId, int num)
    {
        GameObject goodInfo = GameObject.Instantiate(m_kItemslot) as GameObject; //创建一个副本
        goodInfo.SetActive(true);
        if (goodInfo != null)
        {

            goodInfo.transform.parent = m_AwardGuid.transform;
            goodInfo.transform.localPosition = Vector3.zero;
            goodInfo.transform.localScale = Vector3.one;
            goodInfo.name = "Good";
            goodInfo.SetActive(true);
            m_AwardGuid.GetComponent<UIGrid>().Reposition();
            ItemslotInfo itemInfo = goodInfo.GetComponent<ItemslotInfo>();
            itemInfo.SetItemAttribute(itemId, true);
            String name = itemInfo.ItemName + " * " + num;
            itemInfo.SetItemTipDes(name, true);
        }
    }


    #endregion

    #region Treasure

    private void InitTreasureResultInfo()
    {
        int i = 0;

        foreach (KeyValuePair<uint, int> good in BattleResultMgr.Instance.DropGoodDic)
        {
            i++;
        }
        {

            // A result of 0 shows the lose sprite; any other result hides it.
            if (m_BattleResult >= 1)
            {
                m_SprLose.SetActive(false);
            }
            else if (m_BattleResult == 0)
            {
                m_SprLose.SetActive(true);
            }
            else
            {
                m_SprLose.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Each shortcut first ends the game the way the return button does, then acts on its target
    /// UI.
    /// </summary>
    protected void OnClickHeroBtn(GameObject go)
    {
        OnTreasureReturn(null);
        UISystem.DestroyUI<HeroSystemUI>();
    }

    protected void OnClickMagicBtn(GameObject go)
    {
        OnTreasureReturn(null);
        UISystem.ShowUI<MagicPageUI>();
    }

    protected void OnBarrackBtnClick(GameObject go)
    {
        OnTreasureReturn(null);
        UISystem.DestroyUI<BarracksUI>();
    }
    #endregion
}
