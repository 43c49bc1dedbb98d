/*
 * Picks the next account level above the player's level whose level-table row has a non-zero
 * uType. It fills m_Data with that row's icon, type and texts, and ShowNewContentUI reads them.
 */
using Protocol;
using UnityEngine;

#region 加载解锁内容 数据

/// <summary>
/// 加载解锁内容 数据
/// </summary>
public class ShowNewContentMgr : Singleton<ShowNewContentMgr>
{

    /// <summary>
    /// InitData refills this object in place, while the setter replaces it entirely.
    /// </summary>
    private NewContentData m_Data = new NewContentData();
    public NewContentData Data
    {
        get
        {
            return m_Data;
        }
        set
        {
            m_Data = value;
        }
    }


    /// <summary>
    /// 读数据
    /// </summary>
    public void InitData()
    {
        // bCanShow stays false when no later row has a non-zero uType.
        m_Data.bCanShow = false;
        m_Data.iPlayerLevel = (uint)CharacterDataMgr.Instance.GetLevel();            //取玩家等级
        
        // Loop index i checks row i+1. For example, at player level 5 it checks rows 6, 7 and so
        // on up to the table size, and stops at the first row whose uType is not 0.
        for (int i = (int)m_Data.iPlayerLevel; i < Logic.StaticData.KAccountlevelTableInfo .GetSize (); i++ )
        {
            //游戏数据没有配置完的情况下
            if (Logic.StaticData.KAccountlevelTableInfo.GetSize() >= (i + 1)
                && Logic.StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).uType != 0)
            {
                m_Data.iPlayerLevel = (uint)(i + 1);
                m_Data.Icon = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sIcon;
                m_Data.uType = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).uType;
                m_Data.bCanShow = true;
                break;
            }
        }

        // uType is not cleared at the start of InitData, so when no row matches it keeps its
        // earlier value.
        if (m_Data.uType == 1)                      //解锁 一级页面
        {
            // Type 1 builds the "级解锁" label and also copies sLink. Types 2 and 3 build "级开放" and
            // leave sLinkFunction as it was.
            m_Data.DescribeLabel = m_Data.iPlayerLevel.ToString() + "级解锁";
            m_Data.sSystemDescribe = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sSystemDescribe;
            m_Data.sSystemName = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sSystemName;
            m_Data.sLinkFunction = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sLink;

        }
        else if (m_Data.uType == 2 || m_Data.uType == 3)  //开启
        {
            m_Data.sSystemDescribe = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sSystemDescribe;
            m_Data.sSystemName = Logic.StaticData.KAccountlevelTableInfo.Get(m_Data.iPlayerLevel).sSystemName;
            m_Data.DescribeLabel = m_Data.iPlayerLevel.ToString() + "级开放";
        }
    }

}
#endregion
