/*
 * Card in the hero list for the one hero held in pyHeroData. UpdateSuiPianInfo refreshes it.
 * Heroes not allowed by CanShow have their extras hidden. Unowned heroes show fragment progress,
 * or the recruit sprite once enough fragments are held. Owned heroes show their star count and a
 * glow when every equipped item meets the rank's colour requirement. A click passes the CanShow
 * gate and clears the new-hero mark. It then stores this card in the static PressPropInro and
 * either sends a compose request or opens the hero info. WaitGetNewHero later uses the stored
 * card.
 */
using System;
using UnityEngine;
using Client;
using Logic;

public class HeroProInro : UICardBase
{
    public UISprite SpQuality;
    private int iIndex=0;//散件所在图集索引
    public UISprite[] m_starSprite;
    public GameObject m_UnlockObj;
    public UISprite m_zhaoSprite;
    public UILabel m_suipianLabel;
    public UITexture m_breathSprite;
    public UILabel m_NameLabel;
    private GameObject m_NewHeroLabel;
    /// <summary>
    /// Supplied by the list that owns the card. Every refresh and click reads it.
    /// </summary>
    public PlayerHeroData pyHeroData = new PlayerHeroData();
    private Vector2 m_PressPoint = new Vector2(0, 0);
    /// <summary>
    /// Static, so it is shared by all cards. It holds the last clicked card until WaitGetNewHero
    /// uses it and clears it.
    /// </summary>
    private static HeroProInro PressPropInro = null;
    public int IDex
    {
        set { iIndex = value; }
        get { return iIndex; }
    }

    public override void Init()
    {
        base.Init();
        GameObject herocard = UISystem.FindChildInGameObject(gameObject, "HeroCard");
        m_NewHeroLabel = UISystem.FindChildInGameObject(gameObject, "NewHeroLabel");
        // Starts hidden; SetNewUnitlabel decides whether to show it.
        m_NewHeroLabel.SetActive(false);
        UIEventListener.Get(herocard).onClick = OnClickHeroBtn;

        // The root object and its HeroCard child both route clicks to the same handler.
        UIEventListener.Get(gameObject).onClick = OnClickHeroBtn;
    }

    public void SetUnlock(bool bShow)
    {
        spLock.gameObject.SetActive(bShow);//解锁  
        m_SpBK.color = Color.white;
        spIcon.color = Color.white;

    }   

    public bool CanShow(bool bShowTips = true)
    {
        // Only these four hero IDs pass. Any other hero returns false, with the "coming soon" tip
        // when bShowTips is true.
        if (pyHeroData.HeroID == Logic.BeSupport.IDStrToInt("UA01") ||
            pyHeroData.HeroID == Logic.BeSupport.IDStrToInt("UA03") ||
            pyHeroData.HeroID == Logic.BeSupport.IDStrToInt("UA04") ||
           pyHeroData.HeroID == Logic.BeSupport.IDStrToInt("UA08"))
        {
            return true;
        }
        if (bShowTips)
        {
            TextTip.Instance.ShowTextTips("即将开放");
        }
        return false;
    }

    public override void UpdateSuiPianInfo()
    {
        UInt32 itmeID = 0;
        int iMax = 0;
        m_breathSprite.enabled = false;
        Table.Unit pUnitTable = StaticData.KUnitTableInfo.Get((int)pyHeroData.HeroID);
        if (pUnitTable == null)
        {
            Log.Debug("cant find " + pyHeroData.HeroID + " : in unit表");
        }
        else
        {
            m_NameLabel.text = pUnitTable.sName;
        }
        // Calls CanShow with false so a refresh pops no tip. The loop hides every star whatever
        // its index.
        if (CanShow(false) == false)
        {
            m_UnlockObj.SetActive(false);
            m_zhaoSprite.gameObject.SetActive(false);
            int iRankCount = m_starSprite.Length;
            for (int i = 0; i < iRankCount; i++)
            {
                if (i == 0)
                {
                    m_starSprite[i].gameObject.SetActive(false);
                }
                else
                {
                    m_starSprite[i].gameObject.SetActive(false);
                }
            }
            return;
        }


        PlayerHeroData pyHeroDataInfo = Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(pyHeroData.HeroID);


        if (null == pyHeroDataInfo)
        {//没有解锁此英雄
            Log.Debug("该英雄没有解锁");
            Table.Hero ptrHeroData = StaticData.KHeroTableInfo.Get((int)pyHeroData.HeroID);
            itmeID = ptrHeroData.uUnlockItemID;
            iMax = ptrHeroData.uUnlockItemNum;
            // The held count of the unlock item is compared with the required count from the Hero
            // table.
            int current = Client.ItemDataManager.GetItemNumFromIID(itmeID);
            // With enough fragments, the recruit sprite replaces the progress bar. For example, 7
            // of 10 gives slider 0.7 and label "7/10".
            if (current >= iMax)
            {
                m_zhaoSprite.enabled = true;
                m_UnlockObj.SetActive(false);
            }
            else
            {
                m_UnlockObj.SetActive(true);
                m_zhaoSprite.enabled = false;
                // Multiplying by 1.0f forces float division. Integer division would give 0 for any
                // count below iMax.
                m_UnlockObj.GetComponent<UISlider>().value = (float)(1.0f * current / iMax);
                m_suipianLabel.text = current.ToString() + "/" + iMax;
            }

            for (int i = 0; i < 5;i++)
            {
                m_starSprite[i].enabled = false;
            }          
        }
        else
        {//显示英雄的星级
            m_UnlockObj.SetActive(false);
            m_zhaoSprite.enabled = false;
            for( int i = 0; i < m_starSprite.Length; i++)
            {
                // Rank 3 enables stars 0, 1 and 2.
                if( i < pyHeroData.Rank)
                {
                    m_starSprite[i].enabled = true;
                }
                else
                {
                    m_starSprite[i].enabled = false; 
                }
            }
            Table.HeroRank heroRankInfo = StaticData.KHeroRankTableInfo.Get((int)pyHeroData.HeroID, pyHeroData.Rank);//下一星级的升级信息
            bool canEquipLever = true;
            // Equipment slots 0–3 are checked against the rank row's uEquipColor. Slots with no
            // HeroEquip row are skipped. The first item below the colour stops the loop, and the
            // card gets no glow.
            for(int i = 0; i < 4; ++i)
            {
                uint equipID = pyHeroData.Skills[i];
                Table.HeroEquip equipInfo  = StaticData.KHeroEquipTableInfo.Get(equipID);
                   if(equipInfo != null )
                {
                    if( equipInfo.uColor < heroRankInfo.uEquipColor )
                    {
                        canEquipLever = false;
                        break;
                    }
                }
            }
            if(canEquipLever == true)
            {
                m_breathSprite.enabled = true;
            }
        }
        // The guide system can turn the glow on even when the equipment check failed.
        if (Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHeroEquipment.ContainsKey((int)pyHeroData.HeroID) == true)
        {
            m_breathSprite.enabled = true;
        }
    }

    private void OnClickHeroBtn(GameObject go)
    {
        if (CanShow(true) == false)
        {
            return;
        }
        HideNewUnitHint();
        PressPropInro = this;
        // UpdateSuiPianInfo enables m_zhaoSprite only for unowned heroes with enough fragments, so
        // it doubles as the can-recruit flag.
        if (m_zhaoSprite.enabled)//执行招募
        {
            NetSend.Instance.ComposeHero(pyHeroData.HeroID);
        }
        else
        {
            InitWhenOpen();
        }
    }

    public void SetNewUnitlabel()
    {

        if (CharacterHeroMgr.Instance.GetNewHero.Contains((int)pyHeroData.HeroID))
        {

            m_NewHeroLabel.SetActive(true);
        }
        else
        {
            m_NewHeroLabel.SetActive(false);
        }
    }

    private void HideNewUnitHint()
    {
        if (CharacterHeroMgr.Instance.GetNewHero.Contains((int)pyHeroData.HeroID))
        {
            CharacterHeroMgr.Instance.RemoveNewHero((int)pyHeroData.HeroID);
            m_NewHeroLabel.SetActive(false);
        }
    }

    public static void WaitGetNewHero()
    {
        // Does nothing unless a card was clicked. Clearing the field afterwards means one click is
        // used once.
        if (PressPropInro == null)
            return;
        PressPropInro.InitWhenOpen();
        PressPropInro.SetNewUnitlabel();
        PressPropInro = null;
    }

    private void InitWhenOpen()
    {
        // HeroData is the static value the level-up and star-up panels read, so it must be set
        // before OnOpenHeroInfo.
        HeroSystemUI.HeroData = pyHeroData;
        UISystem.GetUI<HeroSystemUI>().OnOpenHeroInfo();
    }

    void OnDrag(Vector2 delta)
    {
    }

    void OnPress(bool bPress)
    {
    }
}
