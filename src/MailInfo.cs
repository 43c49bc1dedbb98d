using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 邮件信息
/// </summary>
public class MailInfo
{
    /// <summary>
    /// 邮件UID
    /// </summary>
    public ulong m_UID;
    /// <summary>
    /// 邮件起始时间
    /// </summary>
    public int m_iStartTime;
    /// <summary>
    /// 邮件到期时间
    /// </summary>
    public int m_iOverTime;
    /// <summary>
    /// 邮件状态
    /// </summary>
    public MailSystemMgr.MailState m_eMailState;
    /// <summary>
    /// 邮件来自
    /// </summary>
    public string m_szMailFromName = string.Empty;
    /// <summary>
    /// 邮件名字
    /// </summary>
    public string m_szMailName = string.Empty;
    /// <summary>
    /// 邮件描述
    /// </summary>
    public string m_szMailDes = string.Empty;
    /// <summary>
    /// 名字图片
    /// </summary>
    public string m_szMailNameIcon = string.Empty;
    /// <summary>
    /// 邮件类型
    /// </summary>
    public MailSystemMgr.MailType m_eMailType;
    /// <summary>
    /// 物品信息
    /// </summary>
    public List<MailItemInfo> m_MailItemInfoLt;

    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="UID">邮件UID.</param>
    /// <param name="iStartTime">邮件起始时间.</param>
    /// <param name="iOverTime">邮件到期时间.</param>
    /// <param name="eMailState">邮件状态.</param>
    /// <param name="szMailFromName">邮件来自.</param>
    /// <param name="szMailName">邮件名字.</param>
    /// <param name="szMailDes">邮件描述.</param>
    /// <param name="eMailType">邮件类型.</param>
    public void SetMailInfo(ulong UID, int iStartTime, int iOverTime, MailSystemMgr.MailState eMailState, string szMailFromName, string szMailName, string szMailDes, MailSystemMgr.MailType eMailType)
    {
        m_UID = UID;
        m_iStartTime = iStartTime;
        m_iOverTime = iOverTime;
        m_eMailState = eMailState;
        m_szMailFromName = szMailFromName;
        m_szMailName = szMailName;
        m_szMailDes = szMailDes;
        m_eMailType = eMailType;
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="MailItemInfoLt">物品信息.</param>
    public void InitMailItem(List<MailItemInfo> MailItemInfoLt)
    {
        // Entries with amount 0 or less, or an ID not found in the item table, are dropped.
        m_MailItemInfoLt = new List<MailItemInfo>();
        for (int i = 0; i < MailItemInfoLt.Count; i++)
        {
            if (MailItemInfoLt[i].ItemAmount <= 0 || Logic.StaticData.KItemsInfo.Get((uint)MailItemInfoLt[i].ItemID) == null)
                continue;
            m_MailItemInfoLt.Add(MailItemInfoLt[i]);
        }
        // An empty result is stored as null, which GetedItemShow treats as nothing to show.
        if (m_MailItemInfoLt.Count == 0)
            m_MailItemInfoLt = null;
    }
}

/// <summary>
/// 邮件物品
/// </summary>
public class MailItemInfo
{
    /// <summary>
    /// 物品数量
    /// </summary>
    public int ItemAmount;
    /// <summary>
    /// 物品ID
    /// </summary>
    public int ItemID;
}
