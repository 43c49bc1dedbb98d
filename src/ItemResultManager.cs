/*
 * Plays the reward feedback after an item is used. Callers set currency amounts with
 * SetAwardResult, fill the item tally with ClearResultItem and AddItemResult, then call
 * ShowResultAction with the origin transform. Each currency shows a text tip and icons flying from
 * the origin, with tips staggered by a shared delay. Rewarded items fly into the inventory and are
 * listed one by one, and while they fly the open item tooltip's use button is disabled.
 */
using Logic;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemResultManager : SingletonBehaviour<ItemResultManager> {

    /// <summary>
    /// Running item-tip coroutine, stopped when a new result starts so two lists do not interleave.
    /// </summary>
    Coroutine OldCoroutine;

    /// <summary>
    /// Grows by 0.25 s per currency tip shown; each tip coroutine reads it when started.
    /// </summary>
    float DelayTime;

    Transform m_from;

    int m_iGold;
    int m_iDia;
    int m_iExp;
    int m_Power;
    int m_Star;

    Dictionary<uint, int> m_ItemResultDic = new Dictionary<uint, int>();

    /// <summary>
    /// Repeated item IDs are summed: adding ID 5 with 2 and then with 3 stores 5.
    /// </summary>
    public void AddItemResult(uint uItemID,int iCount)
    {
        if (!m_ItemResultDic.ContainsKey(uItemID))
        {
            m_ItemResultDic[uItemID] = iCount;
        }
        else
        {
            m_ItemResultDic[uItemID] += iCount;
        }
    }

    public void ClearResultItem()
    {
        m_ItemResultDic.Clear();
    }

    /// <summary>
    /// Replaces all five values; any left out become 0.
    /// </summary>
    public void SetAwardResult(int iGold = 0,int  iDia = 0,int iExp = 0,int iPower = 0,int iStar = 0)
    {
        m_iGold = iGold;
        m_iDia = iDia;
        m_iExp = iExp;
        m_Power = iPower;
        m_Star = iStar;
    }

    //当需要使用到ItemSystemUI界面时需要使用第二个参数
    public void ShowResultAction(Transform tfrom,bool bItemSystemUI = true)
    {
        m_from = tfrom;
        DelayTime = 0.0f;
        if (m_iGold > 0)
        {
            // One gold icon per 100 gold, capped at 8: 350 gold flies 3 icons, 2000 gold flies 8.
            int num = m_iGold / 100;
            // The coroutine reads DelayTime before this increment, so with gold, diamond and power
            // the tips wait 0, 0.25 and 0.5 s, and the item list waits 0.75 s.
            StartCoroutine(InsteSpriteTip("icon_gold", m_iGold));
            DelayTime += 0.25f;
            num = Mathf.Min(num, 8);
            if (m_from != null)
                ItemTweenMgr.Instance.ShowTweenAction(ItemTweenMgr.Enum_TweenItemType.EIR_GoldITEM, m_from, num);
        }
        if (m_iDia > 0)
        {
            // Diamonds fly one icon each, up to 8.
            int num = Mathf.Min(m_iDia, 8);
            StartCoroutine(InsteSpriteTip("icon_diamond", m_iDia));
            DelayTime += 0.25f;
            if (m_from != null)
                ItemTweenMgr.Instance.ShowTweenAction(ItemTweenMgr.Enum_TweenItemType.EIR_DiaITEM, m_from, num);
        }
        if (m_iExp > 0)
        {
           m_iExp = Mathf.Min(m_iExp, 8);
        }
        if (m_Power > 0)
        {
            // One icon per 10 power, capped at 8.
            int num = m_Power / 10;
            StartCoroutine(InsteSpriteTip("ICON_staminas", m_Power));
            DelayTime += 0.25f;
            num = Mathf.Min(num, 8);
            if (m_from != null)
                ItemTweenMgr.Instance.ShowTweenAction(ItemTweenMgr.Enum_TweenItemType.EIR_PowerITEM, m_from, num);
        }
        if (m_ItemResultDic.Count > 0)
        {
            // When false, the items are only listed as tips and are not flown into the inventory.
            if (bItemSystemUI)
            StartCoroutine(InstantiateItem(this.transform));
            if (OldCoroutine != null)
            {
                StopCoroutine(OldCoroutine);
            }
            OldCoroutine = StartCoroutine(InstantiateItemTips());
        }
    }

    IEnumerator InstantiateItem(Transform to)
    {
        ItemInfoTips itemInfoUI = FindObjectOfType<ItemInfoTips>();

        if (itemInfoUI)
        {
            itemInfoUI.SetUseBnforbid(false);
        }
        
        // Refreshes the current inventory category so new slots exist before they are marked.
        UISystem.GetUI<ItemsSystemUI>().ChangerCategory(UISystem.GetUI<ItemsSystemUI>().currentCatalog, false);
        List<uint> keyList = new List<uint>(m_ItemResultDic.Keys);

        for (int i = 0; i < keyList.Count; i++)
        {
            string spriteName = StaticData.KItemsInfo.Get(keyList[i]).acIcon;
            ItemTweenMgr.Instance.ShowItemTween(spriteName, m_from, to, 1);
            // Icons leave about one frame apart.
            yield return new WaitForSeconds(0.016f);
        }

        Dictionary<ulong, ItemslotInfo> m_Array = UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray;

        for (int i = 0; i < keyList.Count; i++)
        {
            ulong guid = Client.ItemDataManager.GetItemFormIID(keyList[i]);

            // Only items that already have an inventory slot get the new-item marker.
            if (m_Array.ContainsKey(guid))
                m_Array[guid].SetNewItemSprite(true);
        }

        yield return new WaitForSeconds(0.01f);

        if (itemInfoUI)
        {
            itemInfoUI.SetUseBnforbid(true);
        }
    }

    IEnumerator InstantiateItemTips()
    {
        // The key list is fixed when the coroutine starts; counts are read from the dictionary
        // line by line.
        List<uint> keyList = new List<uint>(m_ItemResultDic.Keys);
        yield return new WaitForSeconds(DelayTime);
        string StrNum = string.Empty;
        for (int i = 0; i < keyList.Count; i++)
        {
            // Each line shows the item name followed by its count in white NGUI markup, 0.2 s
            // apart.
            StrNum = string.Format(" × [ffffff]{0}[-]", m_ItemResultDic[keyList[i]]);
            TextTip.Instance.ShowtipsSprite(string.Empty, StaticData.KItemsInfo.Get(keyList[i]).acName + StrNum);


            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator InsteSpriteTip(string SpriteName, int Num)
    {
        yield return new WaitForSeconds(DelayTime);
        TextTip.Instance.ShowtipsSprite(SpriteName, " × " + Num);

        yield return new WaitForSeconds(0.2f);
    }
}
