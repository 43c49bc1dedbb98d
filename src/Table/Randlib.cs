using UnityEngine;
using System;

namespace Table
{
    /// <summary>
    /// Reward-table row. Several rows can share one uID and are told apart by iIndex. iProbability
    /// is in hundred-thousandths, so 50000 means 50%.
    /// </summary>
    [System.Serializable]
	public class Randlib
	{
		/// <summary>
		/// 奖励编号
		/// </summary>
		public uint uID;
		
		/// <summary>
		/// 子ID
		/// </summary>
		public int iIndex;
		
		/// <summary>
		/// 类型(0-奖励列/1-概率列/2-见习兵概率/3-下阵英雄概率/4-专业兵概率/5-表情/6-标题/7-至臻/8-破界/100-GM)
		/// </summary>
		public ushort uType;
		
		/// <summary>
		/// 奖励类型
		/// </summary>
		public ushort uAwardType;
		
		/// <summary>
		/// 英雄ID
		/// </summary>
		public int uHeroID;
		
		/// <summary>
		/// 兵种ID
		/// </summary>
		public int uUnitID;
		
		/// <summary>
		/// 物品ID
		/// </summary>
		public int uItemID;
		
		/// <summary>
		/// 物品数量
		/// </summary>
		public int iItemCount;
		
		/// <summary>
		/// 几率(十万分比)
		/// </summary>
		public int iProbability;
		
		/// <summary>
		/// 抽出奖励后的提示
		/// </summary>
		public string cTips;
		
		/// <summary>
		/// 抽出奖励后的提示2
		/// </summary>
		public string cTips2;
	}
}
