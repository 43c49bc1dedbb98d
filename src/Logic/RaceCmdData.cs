using UnityEngine;

//  解析每一帧的操作

namespace Logic
{
    /// <summary>
    /// One player command for one frame; which fields apply depends on eCmdType.
    /// </summary>
    public class RaceCmdData
    {
        public RaceCmdType eCmdType;
        
        //  操作出卡的ID
        public int iCardIndex;
        //  第多少帧
        public int iFrame;
        //  那个玩家
        public uint uiPlayerID;
        //  操作坐标 1.英雄点击
        public int iHeroPosX;
        public int iHeroPosY;

        //  2.魔法点击
        public long iMagicUnitID;
        public int iMagicPosX;
        public int iMagicPosY;
        //  龙息    替换的卡ID
        public int iNewCardIndex = 0;
        //  龙魂    科技ID
        public int uScienceIdx;
        //  龙灵
        public int iTimeScale;
    }    
}
