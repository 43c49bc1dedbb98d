/*
 * Drives one item slot in NGUI. Awake caches the child widgets and wires the icon's click and
 * press handlers. A caller then fills the slot through one of the SetItemAttribute overloads,
 * which read the item table and the player's item data to set the icon, name, quality frame and
 * count. The bTips flag splits behaviour in two: while it is true, a press opens the shared
 * UI_ItemTips tooltip after a short delay and clicks are ignored; while it is false, clicks play a
 * sound, record the slot's guid and call the ONClick delegate. Quality effects are child objects
 * switched on and off by the PlayColorEffect overloads.
 */
using UnityEngine;
using Logic;
using System.Collections;
using System.Collections.Generic;

public class ItemslotInfo : UIBase
{
    /// <summary>
    /// Background sprite on the slot's own GameObject; its sprite name holds the quality frame,
    /// "icon_kong_" followed by the quality number.
    /// </summary>
    private UISprite m_bkSprite;
    private UIToggle _toggle;
    private UISprite m_icon;
    private UILabel m_numLabel;
    private UISprite m_Select;
    private UILabel m_ChipDes;
    private string m_ItemName = string.Empty;
    /// <summary>
    /// 物品的GUID
    /// </summary>
    private ulong guid;
	//物品的ID
	private uint uID = 0;
    private uint uID2 = 0;
	//物品的数量
	private int count = 0;
	//是否需要提示
	private bool bTips = true;
    //是否有新道具的标记
	private UISprite m_newItemSprite;
	//标记该格子物品的品质
	private List<GameObject> m_ColorEffect = new List<GameObject>();
	//点击事件委托
	private UIEventListener.VoidDelegate Onclick;
	//tips的图片名字
	private string szTipsPicName = string.Empty;
	private GameObject m_ShowTips = null;
	private UI_ItemTips m_itemTip = null;
    private UIPanel n_childPanel;

    void Awake()
    {
        m_bkSprite = this.gameObject.GetComponent<UISprite>();

        m_icon = FindChild<UISprite>("ItemSprite");
        m_numLabel = FindChild<UILabel>("ItemNum");
        m_Select = FindChild<UISprite>("SelectedSprite");
        m_newItemSprite = FindChild<UISprite>("NewItemTipSprite");
        m_ChipDes = FindChild<UILabel>(gameObject, "ItemDes");
        // The toggle lives on the icon, not on the slot root; it is disabled here and enabled only
        // by SetItemExhib(true).
        _toggle = m_icon.gameObject.GetComponent<UIToggle>();
        UIEventListener.Get(m_icon.gameObject).onClick = OnItemClick;
        UIEventListener.Get(m_icon.gameObject).onPress = OnPress;
        m_newItemSprite.gameObject.SetActive(false);
        m_Select.gameObject.SetActive(false);
        //初始化的时候先把toggle目标按钮的交互关闭
        _toggle.enabled = false;
		// Collects the children "Color2" to "Color5", so m_ColorEffect[0] holds the quality-2
		// effect and m_ColorEffect[3] the quality-5 one; both PlayColorEffect overloads index by
		// quality minus 2.
		for(int i = 0;i < 4;i++)
		{	
			GameObject temp = this.FindChild("Color" + (i + 2).ToString());
			m_ColorEffect.Add(temp);
		}
    }

    public uint UID
    {
        get { return uID; }
    }

    /// <summary>
    /// Zero when the player owns no copy of the slot's item; OnItemClick copies it to
    /// ItemInfoTips.CurrentSlotID.
    /// </summary>
    public ulong GUID
    {
        get { return guid; }
    }
    
    public UIEventListener.VoidDelegate ONClick
    {
        set { Onclick = value; }
    }

    public int ItemCount
    {
        get
        {
            return count;
        }
        set
        {
            count = value;

        }
    }

    public string ItemName
    {
        get { return m_ItemName; }
    } 
    

    /// <summary>
    /// Prefab name for this UI; new hides the UIBase static of the same name rather than overriding
    /// it.
    /// </summary>
    new public static string GetUIName_Impl()
    {
        return "TownUI/Itemslot";
    }


    public void SetNewItemSprite(bool _state)
    {
        m_newItemSprite.gameObject.SetActive(_state);
    }

	//设置数量文本
	public string NumLabel 
	{
        get 
        {
			// TryParse writes into count as a side effect: a numeric label such as "12" sets count
			// to 12 and returns the text, while a non-numeric one such as the claim or level text
			// leaves count at 0 and returns "0".
			if(!int.TryParse(m_numLabel.text, out count))
			{
				return count.ToString();
			}
            return m_numLabel.text;
        }
        set 
        {
            m_numLabel.text = value;
        }
    }

    public void SetNumLabelFontSize(int iSize)
    {
        m_numLabel.fontSize = iSize;
    }

    void OnItemClick(GameObject go)
    {
        // bTips is true by default, and then presses own the input for tooltips; clicks are
        // handled only after SetItemExhib, initItemSlot or SetTipsShow(false) clears it.
        if (bTips)
            return;

        // The sound component is added on the first click and reused after that.
        if (m_icon.gameObject.GetComponent<AudioUIPlay>() == null)
        {
            m_icon.gameObject.AddComponent<AudioUIPlay>().AddClip("UISound/ClickCard");
        }
        m_icon.gameObject.GetComponent<AudioUIPlay>().Play(); 
        // Publishes this slot's guid before the delegate runs, so the callback can tell which slot
        // was clicked.
        ItemInfoTips.CurrentSlotID = guid;
        if (Onclick != null)
            Onclick(go);

        if (m_newItemSprite.gameObject.activeSelf)
        {
            m_newItemSprite.gameObject.SetActive(false);
        }
    }


    public void DestroyPanel()
    {
        // Looks up a child named "Panel" and immediately destroys its UIPanel component, not the
        // child GameObject.
        n_childPanel = UISystem.FindChild<UIPanel>(this.gameObject,"Panel");
        Object.DestroyImmediate(n_childPanel);
    }

	/// <summary>
	/// Fills the slot from the item table row for _uID and the player's owned copy. By default it
	/// first removes the child panel. A missing table row only logs a warning and leaves the icon,
	/// name and count untouched, though uID is already updated.
	/// </summary>
	public void SetItemAttribute(uint _uID, bool bDelPanel = true)
	{
		uID = _uID;

        _toggle.value = false;

        if (bDelPanel)
        {
            DestroyPanel();
        }

        if (m_ChipDes)
        {
            m_ChipDes.enabled = false;
            m_ChipDes.gameObject.SetActive(false);
        }
		Table.Item itemInfo =StaticData.KItemsInfo.Get(uID);
		if(itemInfo == null)
		{
			Log.Warning("ID :" + uID + "   在Item表中无法找到！！！");
		}

        if (itemInfo != null)
        {
            m_icon.spriteName = itemInfo.acIcon;
            m_ItemName = itemInfo.acName;
			int iQuality = itemInfo.iItemQuality;
            // A quality of 3 gives the frame "icon_kong_3"; zero or negative keeps the current
            // frame.
            if (iQuality > 0)
            {
                m_bkSprite.spriteName = "icon_kong_" + iQuality.ToString();
            }

			guid = Client.ItemDataManager.GetItemFormIID(uID);
			if(guid != 0)
			{
				// count changes only when an owned copy is found, so an unowned item keeps the
				// count left over from the slot's previous contents.
				count = Client.ItemDataManager.GetItemFromIGUID(guid).iCount;
			}
			
            m_numLabel.text = count.ToString();
            // The count text is written but hidden; it becomes visible only through
            // SetnumLabelActive or SetItemExhib(true).
            m_numLabel.gameObject.SetActive(false);

            // Preview items replace the number text. If the player's level meets the use level and
            // exactly one copy is owned, the label gets the claimable text. If the level is below
            // the use level, it gets the level-too-low text. Otherwise the count stays.
            if (itemInfo.iIsPreview > 0
                && itemInfo.iUseLevel <= CharacterDataMgr.Instance.GetLevel()
                && count == 1)
            {
                m_numLabel.text = "可领取";
            }
            else if (itemInfo.iIsPreview > 0
                && itemInfo.iUseLevel > CharacterDataMgr.Instance.GetLevel())
            {
                m_numLabel.text = "等级不足";
            }
        }
	}

	//设置Tips的本地图片
	public void SetTipsPicName(string szName)
	{
		szTipsPicName = szName;
	}
	//1 为白色
	//2后面为物品好品质 依次递加
	public void PlayColorEffect(uint _uID)
	{
		// Hides all four effects, then shows the one for the item's table quality; quality 1 shows
		// none, and values outside 1 to 5 only log.
		uID = _uID;
		for(int i = 0; i < m_ColorEffect.Count;++i)		
			m_ColorEffect[i].gameObject.SetActive(false);

        int iQuality = StaticData.KItemsInfo.Get(uID).iItemQuality;

		switch(iQuality)
		{
		case 1:
			break;
		case 2:
            m_ColorEffect[0].gameObject.SetActive(true);
			break;
		case 3:
            m_ColorEffect[1].gameObject.SetActive(true);
			break;
		case 4:
            m_ColorEffect[2].gameObject.SetActive(true);
            break;
        case 5:
            m_ColorEffect[3].gameObject.SetActive(true);
			break;
		default:
            Log.Debug("哪里还有别的品质！！");
			break;
		}
	}

    /// <summary>
    /// Shows the effect for quality iIndex scaled by iScale percent. For example, iIndex 4 and
    /// iScale 150 enable m_ColorEffect[2] with particles scaled by 1.5. Other effects are not
    /// hidden first, so switching quality needs CancelColorEffect beforehand to hide the previous
    /// one.
    /// </summary>
    public void PlayColorEffect(int iIndex, int iScale)
    {
        switch (iIndex)
        {
            case 1:
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                // The ParticleScaler is attached on first use and reused on later calls.
                ParticleScaler particles =  m_ColorEffect[iIndex - 2].gameObject.GetComponent<ParticleScaler>();
                if (particles == null)
                {
                    particles = m_ColorEffect[iIndex - 2].gameObject.AddComponent<ParticleScaler>();
                }
                particles.ScaleShurikenSystems(iScale / 100.0f);
                m_ColorEffect[iIndex - 2].gameObject.SetActive(true);
                break;            
            default:
                Log.Debug("哪里还有别的品质！！");
                break;
        }
    }

    public void CancelColorEffect()
    {
        foreach (var item in m_ColorEffect)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the slot for a reward entry. Item rewards use the item row's name and icon. Hero and
    /// Arms rewards take the name from unit table row _uID2 and the item row's unit icon. Any other
    /// type changes neither the name, the icon nor uID2. This overload never removes the child
    /// panel and sets no preview text.
    /// </summary>
    public void SetItemAttribute(uint _uID, Client.RewardGoodType eRewardGoodType, uint _uID2)
    {
        uID = _uID;

        _toggle.value = false;

        if (m_ChipDes)
        {
            m_ChipDes.enabled = false;
            m_ChipDes.gameObject.SetActive(false);
        }
        switch (eRewardGoodType)
        {
            case Client.RewardGoodType.Item:
                uID2 = 0;
                m_ItemName = StaticData.KItemsInfo.Get(uID).acName;
                m_icon.spriteName = StaticData.KItemsInfo.Get(uID).acIcon;
                break;
            case Client.RewardGoodType.Hero:
            case Client.RewardGoodType.Arms:
                // uID2 is reset for the Item type, so a slot that is reused after a hero
                // reward shows the item tooltip.
                uID2 = _uID2;
                m_ItemName = StaticData.KUnitTableInfo.Get((int)_uID2).sName;
                m_icon.spriteName = StaticData.KItemsInfo.Get(uID).acUnitIcon;
                break;
            default:
                break;
        }

        // The quality frame and owned count always come from the item row, whatever the reward
        // type.
        int iQuality = StaticData.KItemsInfo.Get(uID).iItemQuality;
        if (iQuality > 0)
        {
            m_bkSprite.spriteName = "icon_kong_" + iQuality.ToString();
        }

        guid = Client.ItemDataManager.GetItemFormIID(uID);
        if (guid != 0)
        {
            count = Client.ItemDataManager.GetItemFromIGUID(guid).iCount;
        }

        m_numLabel.text = count.ToString();
        m_numLabel.gameObject.SetActive(false);
        
    }

    public void SetItemTipDes(string _tips, bool bShow = true)
    {
        // bShow switches both the label component and its GameObject; the text is assigned either
        // way.
        m_ChipDes.enabled = bShow;
        m_ChipDes.gameObject.SetActive(bShow);
        m_ChipDes.text = _tips;
    }

    public void SetItemTipDesFontSize(int iFontSize)
    {
        m_ChipDes.fontSize = iFontSize;
    }

    public void SetItemExhib(bool bActive = false)
    {
		// Always turns tooltips off, so afterwards the slot answers clicks rather than presses;
		// bActive then switches the toggle, icon, count and selection marker together.
		bTips = false;

		_toggle.enabled = bActive;
        m_numLabel.gameObject.SetActive(bActive);
        SetelementActive(bActive);
    }

	private void SetelementActive(bool isactive)
	{
		m_icon.gameObject.SetActive(isactive);
		m_numLabel.gameObject.SetActive(isactive);
		m_Select.gameObject.SetActive(isactive);
	}
	/// <summary>
	/// 设置物品时候出现Tips
	/// </summary>
	/// <param name="bShow"></param>
	public void SetTipsShow(bool bShow)
	{
		bTips = bShow;
	}

    /// <summary>
    /// 获取物品时候出现Num
    /// </summary>
    /// <param name="Active"></param>
    public void SetnumLabelActive(bool Active)
    {
        m_numLabel.gameObject.SetActive(Active);
    }
    /// <summary>
    /// 初始化物品信息
    /// </summary>
    public void initItemSlot()
    {
        // Resets the slot to an empty quality-1 frame with all content hidden and tooltips off;
        // only guid and uID2 are cleared, while uID and count keep their values.
        SetelementActive(false);

        m_bkSprite.spriteName = "icon_kong_" + 1;

        if (m_ChipDes)
        {
            m_ChipDes.enabled = false;
            m_ChipDes.gameObject.SetActive(false);
        }

        SetItemExhib(false);
        guid = 0;
        uID2 = 0;
    }

    IEnumerator OnTips()
    {
        // Releasing the press stops this coroutine, so a press shorter than 0.05 seconds never
        // opens the tooltip.
        yield return new WaitForSeconds(0.05f);

        //为了Tips层级正常 
        m_ShowTips = UISystem.GetUI<UI_ItemTips>().gameObject;
        m_ShowTips.SetActive(true);
        m_itemTip = m_ShowTips.GetComponent<UI_ItemTips>();

        // A non-zero uID2 marks a Hero or Arms reward, which gets the unit tooltip; otherwise the
        // item tooltip is shown with the optional local picture.
        if (uID2 != 0)
        {
            m_itemTip.SetItemAttribute(uID, (int)uID2);
        }
        else
        {
            m_itemTip.SetItemAttribute(uID, szTipsPicName);
        }

        // Anchors the tooltip to the icon widget, so UI_ItemTips places it at the icon's corner.
        m_itemTip.SetPostion(m_icon);
        m_itemTip.ShowTip();
    }

    void OnPress(GameObject go, bool bPress)
    {
		//不允许显示Tips的话直接返回
		if(!bTips)
		{
			return;
		}
		if (bPress)
		{
			// Started by name so that StopCoroutine with the same name on release can cancel the
			// pending delay.
			StartCoroutine("OnTips");
		}
		else
		{
			StopCoroutine("OnTips");

            // m_itemTip stays null until OnTips has first run past its delay, so an early quick
            // release has nothing to hide.
            if (null != m_itemTip)
            {
                m_itemTip.HideTip();
            }

		}


    }

   
}
