/*
 * Supplies random screen offsets for showing draw results, plus a record type for each drawn
 * reward. ShowVectorInit refills a fixed pool of ten offsets. Each GetShowVector call removes one
 * offset at random and returns it, so an offset is not handed out again until the pool is
 * refilled; an empty pool yields Vector3.zero. LuckDrawGood holds one reward's count, ID and type,
 * and whether the player already had it.
 */
using System;
using UnityEngine;
using Client;
using System.Collections.Generic;
public class LuckDrawShowVector
{
    private static List<Vector3> m_ShowVector = new List<Vector3>();
    public static void ShowVectorInit()
    {
        m_ShowVector.Clear();
        m_ShowVector.Add(new Vector3(250, 0, 0));
        m_ShowVector.Add(new Vector3(0, 250, 0));
        m_ShowVector.Add(new Vector3(-150, 150, 0));
        m_ShowVector.Add(new Vector3(-250, 0, 0));
        m_ShowVector.Add(new Vector3(0, -150, 0));
        m_ShowVector.Add(new Vector3(150, -150, 0));
        m_ShowVector.Add(new Vector3(250, 0, 0));
        m_ShowVector.Add(new Vector3(-150, -150, 0));
        m_ShowVector.Add(new Vector3(350, 0, 0));
        m_ShowVector.Add(new Vector3(150, 150, 0));
    }
    public static Vector3 GetShowVector()
    {
        if (m_ShowVector.Count != 0)
        {
            int iRandom = UnityEngine.Random.Range(0, m_ShowVector.Count);
            Vector3 kVector3 = new Vector3();
            // Only x and y are copied; the returned z is always 0.
            kVector3.x = m_ShowVector[iRandom].x;
            kVector3.y = m_ShowVector[iRandom].y;
            // Remove deletes the first element equal to the picked one. The pool holds (250,0,0)
            // twice, so picking either copy removes the earlier one.
            m_ShowVector.Remove(m_ShowVector[iRandom]);
            return kVector3;
        }
        return Vector3.zero;
    }
}

namespace Client
{
	/// <summary>
	/// 1.0单抽十抽抽卡逻辑封装
	/// </summary>
	public class LuckDrawGood
	{
		public int             m_iCount;		      // 获得物品数量
		public uint            m_uID;				  // 获得物品ID
        public uint            m_uID2;                // 获得物品ID2 用于副卡修改
		public RewardGoodType  m_eRewardType;			// 获得物品类型
        public RewardGoodType  m_eRewardType2;         // 获得物品类型2 用于副卡修改
		public bool			   m_bExist;			// 是否已经获取此物品
		public LuckDrawGood(int iCount = 0, uint uid = 0, RewardGoodType eRewardType = 0, bool bExist = false)
		{
			m_iCount = iCount;
			m_uID = uid;
			m_eRewardType = eRewardType;
			m_bExist = bExist;
		}
        // 钻石或者武器名字
		public void SetLuckDrawGood(int iCount = 0, RewardGoodType eRewardType = 0)
		{
			m_iCount = iCount;
			m_eRewardType = eRewardType;
		}
	}
}
