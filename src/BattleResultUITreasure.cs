/*
 * Shows the end-of-battle treasure result screen. Init caches the child widgets, wires the return
 * and shortcut buttons, and hides the result panel and the item-slot template. InitReslutInfo must
 * come after Init because it uses those cached fields; it shows the result panel either at once or
 * after a 1.5 second wait, and it fills the playtime label. Showing the panel clones one item slot
 * per drop from BattleResultMgr into the reward grid, writes gold and experience, and picks the
 * effect and sound from the shared static m_BattleResult. Every button leaves through
 * OnTreasureReturn, which ends the fight before opening the next screen.
 */
using UnityEngine;
using System.Collections;
using Logic;
using static Logic.BeMain;
using System.Collections.Generic;

public class BattleResultUITreasure : UIBase
{

    private GameObject m_TreasureUI;          //宝箱
    private UILabel m_TreasureTimeLB;         //用时
    private UILabel m_TreasureGoldLB;         //金币
    private UILabel m_TreasureExpLB;           //经验
    private UIButton m_TreasureReturnBtn;         //返回按钮
    private GameObject m_ReslutTreasure;   //结算宝箱界面
    private TweenRotation m_ShoeReslutTreasureBtn; //显示结算界面按钮
    private UIButton m_HeroBtn;
    private UIButton m_MagicBtn;
    private UIButton m_BarrieBtn;
    private BattleResultActionUI m_BattleResultActionUI; //特效播放界面
    /// <summary>
    /// Set outside this class before the panel is shown; 1 or more counts as a win, 0 as a loss,
    /// and negative values take the third effect in InitTreasureResultInfo.
    /// </summary>
    public static int m_BattleResult;       //战斗结果

    /// <summary>
    /// Shown only when the result is not a win and nothing dropped; hidden otherwise.
    /// </summary>
    private GameObject m_TiShengObj;
    /// <summary>
    /// 掉落物品显示数
    /// </summary>
    private GameObject m_kItemslot;
    /// <summary>
    /// Grid that receives the cloned item slots; its UIGrid is repositioned after each clone is
    /// added.
    /// </summary>
    private GameObject m_AwardGuid;

    public static string GetUIName_Impl()
    {
        return "BsttleResult/BattleResultUITreasure";
    }

    /// <summary>
    /// 返回战斗准备界面
    /// </summary>
    public void OnTreasureReturn(GameObject go)
    {
        //添加战斗结算界面返回战斗准备界面的操作
        FighterView.Instance.DoGameOver(true);

        // The go argument is not read, which lets the shortcut buttons call this with null. Only
        // the expedition-choosing town state leads back to ExpeditionUI; every other state goes to
        // TreasureUI.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            UISystem.ShowUI<ExpeditionUI>();
        }
        else
        {
            UISystem.ShowUI<TreasureUI>();
        }
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    /// <summary>
    /// 初始化宝箱界面
    /// </summary>
    protected override void Init()
    {
        base.Init();
        //判断打开哪个界面
        m_ReslutTreasure = FindChild("ReslutTreasure");
        m_ShoeReslutTreasureBtn = FindChild<TweenRotation>("ShoeReslutTreasureBtn");
        // The rotating show-result button stays hidden, so the panel is opened only from code.
        m_ShoeReslutTreasureBtn.gameObject.SetActive(false);

        m_TreasureUI = FindChild("TreasureUI");
        m_TreasureTimeLB =UISystem.FindChildInGameObject<UILabel>(m_TreasureUI, "Time");
        m_AwardGuid = UISystem.FindChildInGameObject(m_TreasureUI, "rewards");
        m_TreasureGoldLB =UISystem.FindChildInGameObject<UILabel>(m_TreasureUI, "GoldLab");
        m_TreasureExpLB = UISystem.FindChildInGameObject<UILabel>(m_TreasureUI, "ExpLab");
        m_TreasureReturnBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "returnBtn");
        UIEventListener.Get(m_TreasureReturnBtn.gameObject).onClick = OnTreasureReturn;

        m_HeroBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "LoseHeroBtn");
        UIEventListener.Get(m_HeroBtn.gameObject).onClick = OnClickHeroBtn;
        m_MagicBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "LoseMagicBtn");
        UIEventListener.Get(m_MagicBtn.gameObject).onClick = OnClickMagicBtn;
        m_BarrieBtn = UISystem.FindChildInGameObject<UIButton>(m_TreasureUI, "LoseBarrBtn");
        UIEventListener.Get(m_BarrieBtn.gameObject).onClick = OnBarrackBtnClick;
        m_TiShengObj = UISystem.FindChildInGameObject(gameObject, "lose_update");
        // Kept hidden until ShowReslutTreasure has filled it and reveals it.
        m_ReslutTreasure.SetActive(false);
        // The ItemslotInfo UI object is the template that AddAwardItem clones; the template itself
        // is hidden, so each clone has to be activated.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);
        m_BattleResultActionUI = UISystem.GetUI<BattleResultActionUI>();
        Log.Debug("battleresultui  init!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
    }

    /// <summary>
    /// 初始化结算界面信息
    /// </summary>
    public void InitReslutInfo(bool bShowSecond = false)
    {
        // 初始化这个面板的所有控件
        base.Initialization();
        m_BattleResultActionUI.Show();
        // true skips the delay and shows the results at once; false shows the wait icon for 1.5
        // seconds first. SetTimeLab runs immediately in both cases, so the time is written before
        // a delayed panel appears.
        if (bShowSecond)
        {
            ShowReslutTreasure();
        }
        else
        {
            ShowReslutTreasureBtnClick();
        }
        SetTimeLab();
    }

    private void ShowReslutTreasureBtnClick()
    {
        StartCoroutine(TreasureResultShow());
    }

    private IEnumerator TreasureResultShow()
    {
         m_BattleResultActionUI.SetWaitIcon(true);
        yield return new WaitForSeconds(1.5f);
        ShowReslutTreasure();
    }

    private void ShowReslutTreasure()
    {
        // Rewards are filled before the wait icon is hidden and the panel revealed, so the panel
        // appears already populated.
        InitTreasureResultInfo();
        m_BattleResultActionUI.SetWaitIcon(false);
        m_ReslutTreasure.SetActive(true);
        if (m_BattleResult >= 1)
        {
            AudioManager.instance.PlayWinSound("WinGame", false);
        }
        else
        {
            AudioManager.instance.PlayWinSound("LoseGame", false);
        }
    }

    private void SetTimeLab()
    {
        // IGameTime is in milliseconds: 125000 becomes 125 s and is shown as "02 : 05", and 754000
        // is shown as "12 : 34". Minutes and seconds each get a leading zero below 10.
        int times = KLogicMain.IGameTime / 1000;
        // For an hour or more no branch runs, and the label keeps its previous text.
        if (times < 3600)
        {
            if (times / 60 > 9)
            {
                if (times % 60 > 9)
                {
                    m_TreasureTimeLB.text = (times / 60).ToString() + " : " + (times % 60).ToString();
                }
                else
                {
                    m_TreasureTimeLB.text = (times / 60).ToString() + " : " + "0" + (times % 60).ToString();
                }
            }
            else
            {
                if (times % 60 > 9)
                {
                    m_TreasureTimeLB.text = "0" + (times / 60).ToString() + " : " + (times % 60).ToString();
                }
                else
                {
                    m_TreasureTimeLB.text = "0" + (times / 60).ToString() + " : " + "0" + (times % 60).ToString();
                }
            }

        }
    }


    private void AddAwardItem(uint itemId, int num)
    {
        // Clones the hidden template and parents the clone under the reward grid with zero
        // position and unit scale.
        GameObject TempCardArmObj = Instantiate(m_kItemslot) as GameObject;
        TempCardArmObj.SetActive(true);
        if (TempCardArmObj != null)
        {
            TempCardArmObj.transform.parent = m_AwardGuid.transform;
            TempCardArmObj.transform.localPosition = Vector3.zero;
            TempCardArmObj.transform.localScale = Vector3.one;
            TempCardArmObj.name = "Good";
            TempCardArmObj.SetActive(true);
            // Repositioning after each clone lays the grid out again as items are added one by
            // one.
            m_AwardGuid.GetComponent<UIGrid>().Reposition();

            // The clone takes this panel's layer so that it renders with the panel.
            NGUITools.SetLayer(TempCardArmObj, gameObject.layer);
            ItemslotInfo itemsInfo = TempCardArmObj.GetComponent<ItemslotInfo>();
            itemsInfo.SetItemAttribute(itemId, true);
            // The tip is the item name, " * " and the count; a count of 3 ends the tip with " *
            // 3".
            string itemTipDes = itemsInfo.ItemName + " * " +num;
            itemsInfo.SetItemTipDes(itemTipDes, true);
        }
    }

    private void InitTreasureResultInfo()
    {
        //添加物品
        int count = 0;
        // One slot per dictionary entry: the key is the item id and the value is the count.
        foreach (KeyValuePair<uint, int> each in Client.BattleResultMgr.Instance.DropGoodDic)
        {
            AddAwardItem(each.Key, each.Value);
            count++;
        }


        // The lose_update object appears only when nothing dropped and m_BattleResult is 0 or
        // below.
        if (count == 0 && m_BattleResult <= 0)
        {
            m_TiShengObj.SetActive(true);
        }
        else
        {
            m_TiShengObj.SetActive(false);
        }


        //添加金币
        m_TreasureGoldLB.text = Client.BattleResultMgr.Instance.iGold.ToString();
        m_TreasureExpLB.text = Client.BattleResultMgr.Instance.iExp.ToString();
        m_BattleResultActionUI.SetEffectRootActive(true);
        // Uses the same thresholds as the sound in ShowReslutTreasure: 1 or more plays the win
        // effect, exactly 0 plays the lose effect, and anything negative plays PlayPaceEffect.
        if (m_BattleResult >= 1)
        {
            m_BattleResultActionUI.PlayeWinEffect();
        }
        else if( m_BattleResult == 0)
        {
            m_BattleResultActionUI.PlayLoseEffect();
        }
        else
        {
            m_BattleResultActionUI.PlayPaceEffect();
        }
    }

    protected void OnClickHeroBtn(GameObject go)
    {
        // Leaves the result screen the normal way first, then opens the hero screen.
        OnTreasureReturn(null);
        UISystem.ShowUI<HeroSystemUI>();

    }

    protected void OnClickMagicBtn(GameObject go)
    {
        // Same return path as the hero button, then opens the magic page screen.
        OnTreasureReturn(null);
        UISystem.ShowUI<MagicPageUI>();
    }

    protected void OnBarrackBtnClick(GameObject go)
    {
        OnTreasureReturn(null);
        // Same return path as the hero button, then opens the barracks screen.
        UISystem.ShowUI<BarracksUI>();
    }
}
