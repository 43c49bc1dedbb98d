/*
 * Holds per-camp match state: its players, whose turn it is, spawn and attack coordinates, the
 * road points and the timing of unit sends. CreateUnitData describes one batch of units to create
 * and sorts by move speed.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    public class CreateUnitData : IComparable<CreateUnitData>
    {
        public int iIndex;
        public int iUnitTypeID;
        public int iUnitNum;
        public int iMoveSpeed;
        public int iCollision;
        public int iPlayerIndex;

        /// <summary>
        /// Compares the other item's speed against this one's, so sorting puts faster units first,
        /// e.g. speeds 300 and 500 sort as 500, 300.
        /// </summary>
        public int CompareTo(CreateUnitData other)
        {
            return other.iMoveSpeed.CompareTo(iMoveSpeed);
        }
    };

    public class BeCampData
    {
        // 玩家列表
        public List<BePlayerData> kPlayers = new List<BePlayerData>();
        // 当前回合
        public BePlayerData kCurTurnPlayer = null;
        //当前回合玩家下标
        public int iCurTurnPlayerIndex = 0;

        // 排序当中的怪物列表
        public List<CreateUnitData> kSortUnitTypeIDList = new List<CreateUnitData>();

        // 出生点座标
        public int iBornX = 0;
        public int iBornY = 0;
        // 攻击到的目标点座标
        public int iAttackX = 0;
        public int iAttackY = 0;

        // 路径的  SortMap
        public List<BePoint> kPlayerRoadPoint = null;

        // 攻击暂停
        public bool bPauseAttack = false;

        // 上次派怪的时间
        public int iLastSendTime = 0;
        // 当前派怪次数
        public int iSendCnt = 0;
    }
}
