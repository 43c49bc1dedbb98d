/*
 * Estimates how late PVP frame commands arrive. NotifyCmd takes the wall-clock time since a
 * reference command and subtracts the time the frames in between should take. It stores positive
 * remainders, and an on-time command becomes the new reference. After 50 late samples,
 * CalculateTimeDelay broadcasts their maximum and may lower the max delay. Like
 * ExpandDelayByCachePackage, this updates GeMain's cache package count. JoinMatch and Matching
 * separately timestamp matchmaking for GetMatchingPing.
 */
using Logic;
using UnityEngine;


public class PVPCmdDelay : Singleton<PVPCmdDelay>
{
    //计算时使用的cmd数量
    private const int m_iMaxCalculateCmdNum = 50;
    //cmd最大延时时间// 根据延时时间计算出的 玩家发包延迟；以及服务器需要的最小包数
    private int m_iCmdMaxDelay = 0;
    //cmd网络延时// 计算出当前网速下的 cmdMax延时时间
    private int m_iCmdNetDelay = 0;
    //当前cmd索引
    private int m_iCurrCmdIndex = 0;
    //cmd延时记录
    private int[] m_arrayCmdDelayTime;
    //上个cmd接收时间
    private float m_fLastCmdReceiveTime = 0;
    //上个cmd对应的帧
    private int m_iLastFrame = 0;


    public PVPCmdDelay()
    {
        m_arrayCmdDelayTime = new int[m_iMaxCalculateCmdNum];
    }

    /// <summary>
    /// 开始匹配计时
    /// </summary>
    private float m_fJoinMatchTime = 0;
    public void JoinMatch()
    {
        // Arms Matching so only its first call after joining records a time.
        m_bCalcMatchingPing = true;
        m_fJoinMatchTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 匹配开始
    /// </summary>
    private float m_fMatchingTime = 0;
    private bool m_bCalcMatchingPing = false;
    public void Matching()
    {
        if (!m_bCalcMatchingPing)
            return;

        m_bCalcMatchingPing = false;
        m_fMatchingTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 获取匹配花费的时长
    /// </summary>
    public int GetMatchingPing()
    {
        // e.g. joining at 10.00 s and matching at 12.35 s gives 2350 ms.
        float fPingTime = m_fMatchingTime - m_fJoinMatchTime;
        int iPingTime = (int)(fPingTime * 1000);
        return iPingTime;
    }

    public void ClearData()
    {
        m_iCurrCmdIndex = 0;
        // Zero means no reference, so the next counted command becomes one; stored samples are not
        // cleared but are all overwritten before they are read again.
        m_fLastCmdReceiveTime = 0;
    }

    public void NotifyCmd(int iFrame)
    {
        // Commands for the first 50 frames are never measured.
        if (iFrame > m_iMaxCalculateCmdNum)
        {
            if (m_fLastCmdReceiveTime == 0)
            {
                m_fLastCmdReceiveTime = Time.realtimeSinceStartup;
                m_iLastFrame = iFrame;
            }
            else
            {
                float fTimeOffset = Time.realtimeSinceStartup - m_fLastCmdReceiveTime;
                int iTimeOffset = (int)(fTimeOffset * 1000);    //时间差
                // e.g. 1.0 s since the reference over 10 frames with FrameInterval 66 leaves 1000
                // - 660 = 340 stored; a result of zero or less resets the reference instead.
                iTimeOffset -= (iFrame - m_iLastFrame) * GeMain.Instance.FrameInterval;
                if (iTimeOffset > 0)
                {
                    m_arrayCmdDelayTime[m_iCurrCmdIndex++] = iTimeOffset;
                }
                else
                {
                    m_fLastCmdReceiveTime = Time.realtimeSinceStartup;
                    m_iLastFrame = iFrame;
                }

                if (m_iCurrCmdIndex == m_iMaxCalculateCmdNum)
                {
                    CalculateTimeDelay();
                    ClearData();
                }
            }
        }
    }

    /// <summary>
    /// 根据服务器发送的缓存包数，扩展接收延时长度
    /// </summary>
    public void ExpandDelayByCachePackage(int iCachePackage)
    {
        // e.g. 3 packages at FrameInterval 66 give 198, and GetCachePackageNum then reports 198 /
        // 66 * 2 = 6.
        m_iCmdMaxDelay = iCachePackage * GeMain.Instance.FrameInterval;
        GeMain.Instance.SetCachePackageNum(GetCachePackageNum());
    }

    /// <summary>
    /// 计算延时时间
    /// </summary>
    private void CalculateTimeDelay()
    {
        int iMaxTime = 0;
        for (int i = 0; i < m_iMaxCalculateCmdNum; i++)
        {
            if (m_arrayCmdDelayTime[i] > iMaxTime)
                iMaxTime = m_arrayCmdDelayTime[i];
        }

        #region
        // 限制 最大延时时间
        int iTempMaxDelay = m_iCmdMaxDelay / 2;
        // 记录 计算出的延时时间长度
        m_iCmdNetDelay = iMaxTime;
        // The max delay is only lowered, and only when the measured maximum is under half of it:
        // 80 against 198 sets it to 80, giving 80 / 66 * 2 = 2 packages.
        if (iMaxTime < iTempMaxDelay)
        {
            m_iCmdMaxDelay = iMaxTime;
            GeMain.Instance.SetCachePackageNum(GetCachePackageNum());
        }
        #endregion

        Messenger.Broadcast<int>("PVPCMDDelayChange", m_iCmdNetDelay);

    }

    /// <summary>
    /// 获取当前cmd延时
    /// </summary>
    public int GetCMDDelay()
    {
        return m_iCmdNetDelay;
    }

    /// <summary>
    /// 返回服务器缓存包数
    /// </summary>
    public int GetCachePackageNum()
    {
        int iCachePackage = m_iCmdMaxDelay / GeMain.Instance.FrameInterval * 2;
        return iCachePackage;
    }

}
