using System;

namespace Logic
{
    /// <summary>
    /// 修改卡牌的数量
    /// </summary>
    public class IClientUIComponentsNull : IClientUIComponents
    {
        public void UpdateUnitNum(int index, int nNum)
        {

        }

        /// <summary>
        /// 创建掉落模型
        /// </summary>
        /// <param name="iUnitTypeID"></param>
        ///  <param name="iPlayerIndex"></param>
        public void CreateDropModel(int iUnitTypeID, int iPlayerIndex)
        {

        }

        /// <summary>
        /// 显示gold变化时的动画
        /// </summary>
        public void ShowGoldTween(int index)
        {

        }

        /// <summary>
        /// 设置金币显示
        /// </summary>
        public void SetGold()
        {

        }

        /// <summary>
        /// 添加飘字动作
        /// </summary>
        /// <param name="iNum"></param>
        /// <param name="iIndex"></param>
        /// <param name="iID"></param>
        /// <param name="kUnit"></param>
        /// <param name="kKillerUnit"></param>
        public void AddGoldAction(int iNum, int iIndex, Int64 iID, BeUnit kUnit = null, BeUnit kKillerUnit = null)
        {

        }

        /// <summary>
        /// 设置单步任务提示
        /// </summary>
        /// <param name="bShow"></param>
        public void SetGoTaskActive(Boolean bShow)
        {

        }
    }
}
