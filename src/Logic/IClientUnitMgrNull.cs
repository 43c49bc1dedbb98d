using System;

namespace Logic
{
    //单位管理器空实现
    public class IClientUnitMgrNull : IClientUnitMgr
    {
        //更改单位缩放
        public void SetUnitScaleByID(Int64 iID, float fScale)
        {
        }

        //改变血条的阵营显示
        public void ChangeBoardCamp(BeUnit kBeUnit)
        {
        }
    }
}
