/*
 * Fills one entry of the hero relation list. RelationShip sets RelationID and calls Init, which
 * finds the child widgets. Init then writes the relation's name, description, unlock text, state
 * and up to three target unit icons from the relation table.
 */
using System;
using System.Linq;
using UnityEngine;
using Logic;
using static Logic.StaticData;
using Table;

public class RelationShipInfo : MonoBehaviour
{
    private UILabel m_DescLabel;
    private UILabel m_UnlockLabel;
    private UILabel m_NameLabel;
    private UILabel m_StateLabel;
    private UInt32 m_RelationID;
    /// <summary>
    /// Fixed at three slots; SetItemInfo shows one per target and hides the rest.
    /// </summary>
    private UISprite[] m_Icon = new UISprite[3];
    private UISprite[] m_IconBg = new UISprite[3];

    public UInt32 RelationID  
    {
        get 
        {
            return m_RelationID;
        }

        set 
        {
            m_RelationID = value;
        }
    }


    // Use this for initialization
    public void Init()
    {
        for (int i = 0; i < 3; i++)
        {
            m_Icon[i] = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon" + i);
        }
        for (int i = 0; i < 3; i++ )
        {
            m_IconBg[i] = UISystem.FindChildInGameObject<UISprite>(gameObject, "ArmyIcon" + i);
        }

        m_DescLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "Desc");
        m_UnlockLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "condition");
        m_StateLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "state");
        m_NameLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "TopLabel");
        SetItemInfo();
    }

    /// <summary>
    /// An ID missing from the table logs a message and leaves every label as it was.
    /// </summary>
    void SetItemInfo()
    {
        Table.Relation info = KRelationInfo.Get((int)m_RelationID);
        if (info == null)
        {
            Log.Debug("relation 表没有 " + m_RelationID);
            return ;
        }

        string color = string.Empty;
        // The relation counts as unlocked when its star requirement is at most the hero's rank, so
        // iStar 3 with rank 3 is unlocked. The colour is an NGUI colour tag closed by [-]: grey
        // when locked, white when unlocked. It wraps every label below.
        if (info.iStar > HeroSystemUI.HeroData.Rank)
        {
            color = "[707070]";
            //未解锁
            m_StateLabel.text = color + "未解锁[-]";
        }
        else
        {
            color = "[ffffff]";
            m_StateLabel.text = color + "已解锁[-]";
        }

        for (int i = 0; i < m_IconBg.Length; i++ )
        {
            // Targets beyond the third are ignored, and a hidden slot keeps its old icon name.
            if (i < info.sFeatureTarget.Count)
            { 
                m_Icon[i].spriteName = KUnitTableInfo.Get((int)info.sFeatureTarget[i]).sIcon;
                m_IconBg[i].gameObject.SetActive(true);
            }
            else
            {
                m_IconBg[i].gameObject.SetActive(false);
            }
        }

        m_DescLabel.text = color + info.sDesc +"[-]";
        m_UnlockLabel.text = color + info.sUnLockDesc +"[-]";
        m_NameLabel.text = color + info.sName +"[-]";
    }
	

}
