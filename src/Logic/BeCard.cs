/*
 * Plain data for one card: its original and current unit type, level, upgrade cost and feature
 * progress, with iCurMaxFeatureIdx starting at -1.
 */
namespace Logic
{
    public class BeCard
    {
        public int iCreateUnitNum = 0;

        // 初始兵种
        public int iOrgUnitTypeID =	0;

        // 当前兵种
        public int iUnitTypeID = 0;

        // 卡片等级
        public int iCardLevel =	0;

        // 升级所需金钱
        public int iNeedMoney = 0;

        // 当前已点的最大天赋编号
        public int iCurMaxFeatureIdx = -1;

        // 阶
        public int iRank = 1;

        // 级别
        public int iFeatureLevel = 1;
    }
}
