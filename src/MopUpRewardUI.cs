/*
 * Shows the experience, gold and items from the reward held in
 * Singleton<MopUpNetWork>.Instance.Reward. Initialization caches the child widgets and hooks the
 * confirm button and background mask to Close, which destroys this UI. Show blurs the background
 * and runs Init, which fills the two labels and then builds one grid slot per distinct item from
 * that same reward, so the reward must be in place before Show.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class MopUpRewardUI : UIBase
{
    UILabel m_ExpLabel = null;

    UILabel m_GoldLabel = null;

    UIButton m_SureBtn = null;

    GameObject m_MaskingBG = null;

    GameObject m_kItemslot = null;

    UIGrid m_GoodShowGrid = null;

    public static string GetUIName_Impl()
    {
        return "TownUI/MopUpReward";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    public override void Initialization()
    {
        base.Initialization();

        m_ExpLabel = FindChild<UILabel>("ExpLabel");
        m_GoldLabel = FindChild<UILabel>("GoldLabel");

        m_SureBtn = FindChild<UIButton>("SureBtn");
        UIEventListener.Get(m_SureBtn.gameObject).onClick = Close;
        m_SureBtn.ButtonSound = "UISound/Close";

        m_MaskingBG = FindChild("MaskingBG");
        UIEventListener.Get(m_MaskingBG.gameObject).onClick = Close;

        // The ItemslotInfo UI object serves as a hidden template: SetRewardGood clones it and
        // activates each clone, while the template itself stays inactive.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

        m_GoodShowGrid = FindChild<UIGrid>("GoodShowGrid");
    }

    public override void Show()
    {
        base.Show();

        ShowBlur();

        Init();
    }

    protected override void Init()
    {
        base.Init();

        InitRewardData();

        SetRewardGood();
    }

    void InitRewardData()
    {
        //经验金币
        int Exp = 0;
        int Coin = 0;
        // With one award, index 0 is read directly; otherwise the loop sums every award, and a
        // count of zero leaves both totals at 0. For example, awards giving 10 and 15 exp show 25.
        if (Singleton<MopUpNetWork>.Instance.Reward.iAwardCnt == 1)
        {
            Exp = Singleton<MopUpNetWork>.Instance.Reward.kAwards[0].iExp;
            Coin = Singleton<MopUpNetWork>.Instance.Reward.kAwards[0].iGold;
        }
        else
        {
            for (int i = 0; i < Singleton<MopUpNetWork>.Instance.Reward.iAwardCnt; i++)
            {
                Exp += Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].iExp;
                Coin += Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].iGold;
            }
        }

        m_ExpLabel.text = Exp.ToString();
        m_GoldLabel.text = Coin.ToString();
    }

    void SetRewardGood()
    {
        //特殊物品
        Dictionary<uint, int> GoodShow = new Dictionary<uint, int>();
        //奖励整理
        for (int i = 0;i < Singleton<MopUpNetWork>.Instance.Reward.iAwardCnt; i++)
        {
            // Counts for the same uItemID are merged across awards, so award 0 giving item 7 x2
            // and award 1 giving item 7 x3 give one entry of 5.
            for (int j = 0;j < Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].iItemCnt; j++)
            {
                if (GoodShow.ContainsKey(Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].kItems[j].uItemID) )
                {//map包含，进行叠加
                    GoodShow[Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].kItems[j].uItemID] += Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].kItems[j].iCount;
                }
                else
                {
                    GoodShow.Add(Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].kItems[j].uItemID, Singleton<MopUpNetWork>.Instance.Reward.kAwards[i].kItems[j].iCount);
                }
            }
        }
        //物品图标实例化
        foreach (uint keyitem in GoodShow.Keys)
        {
            // Each distinct item gets one clone under the grid, with the grid's layer and unit
            // scale so it renders like the grid's other children; Reposition lays out the grid
            // again after each addition.
            GameObject go = (GameObject)Instantiate(m_kItemslot);
            go.transform.parent = m_GoodShowGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = m_GoodShowGrid.gameObject.layer;
            go.name = "RewardGood";
            go.SetActive(true);
            m_GoodShowGrid.Reposition();

            ItemslotInfo item = go.GetComponent<ItemslotInfo>();
            item.SetItemAttribute(keyitem, true);
            string itemTipdes = item.ItemName + " * " + GoodShow[keyitem];
            item.SetItemTipDes(itemTipdes,false);

            // The number label is switched on only for a nonzero merged count, while the tip text
            // includes the count either way.
            if (GoodShow[keyitem] != 0)
            {
                item.NumLabel = GoodShow[keyitem].ToString();
                item.SetnumLabelActive(true);
            }
        }
    }

    void Close(GameObject go)
    {
        // The confirm button and the mask both call this, and destroying the UI is its only
        // effect.
        UISystem.DestroyUI<MopUpRewardUI>();
    }
}
