/*
 * Implements the path-finder interface by moving units and answering area queries straight from
 * the logic's unit list, with no navigation agents. UpdateMove runs once per tick and steps every
 * live, non-building unit that is not in the stopped set. A unit with no attack target slides
 * along x toward MoveTarPosX, and one with a target closes in on it. The two Find queries filter
 * units through IsUnitMatch, then test geometry, writing indices into the caller's buffer.
 * AddAgent, DelAgent, StopUnit and ResumeUnit keep the stopped set that UpdateMove reads.
 */
using static Logic.BeMain;
using System;
using System.Collections.Generic;
using System.Linq;

//寻路系统
namespace Logic
{
    /// <summary>
    /// Movement and the unit queries run here on the logic's own unit list. An agent keeps only
    /// whether it is stopped; the other agent and path hooks keep no state and return zero, false
    /// or true.
    /// </summary>
    public class BePathFinder : IPathFinder
    {
        // Indices of the units whose agent is stopped (attacking, stunned, rooted): UpdateMove
        // leaves them where they stand until ResumeUnit.
        private readonly HashSet<int> m_kStoppedUnits = new HashSet<int>();

        public void AddLog(string kMsg) { }
        public void UpdateLog() { }
        public void InitMapData(int iWidth, int iHeight, int iLeftX, int iTopY, int iGridSize, int[] kGridData, Boolean b4Dir = false) { }
        /// <summary>
        /// Clearing the index means a unit added under an index that was stopped before starts out
        /// moving; no agent object exists, so the handle is zero.
        /// </summary>
        public IntPtr AddAgent(int iUnitIdx, int iUnitTypeId, int iMoveSpeed, int iObsFlag, int iCollision, int iCamp, int iUnitRace)
        {
            m_kStoppedUnits.Remove(iUnitIdx);
            return IntPtr.Zero;
        }
        public void DelAgent(int iUnitIdx, IntPtr pkAgent) { m_kStoppedUnits.Remove(iUnitIdx); }
        public void SetUnitCamp(int iUnitIdx, IntPtr pkAgent, int iCamp) { }
        /// <summary>
        /// Writes matching unit indices from the front of kFindUnitArray in unit-list order, stops
        /// once kFindUnitArraySize are found, and returns the count. Half sizes use integer
        /// division: a width of 5 gives 2, so units up to 2 away on x count.
        /// </summary>
        public int FindUnitInRect(int[] kFindUnitArray, int kFindUnitArraySize, int iCenterX, int iCenterZ, int iWidth, int iHeight, int iUnitBelong, int iCamp, int iUnitInclude)
        {
            int iFindCount = 0;
            FreeList akListSlot = KLogicMain.GetAllUnitList();
            for (int i = 0; i < akListSlot.Count && iFindCount < kFindUnitArraySize; ++i)
            {
                BeUnit kUnit = (BeUnit)akListSlot[i].v;
                if (!IsUnitMatch(kUnit, iUnitBelong, iCamp, iUnitInclude))
                    continue;

                // The rect is centred on the point; a unit counts when its centre lies inside.
                if (Math.Abs(kUnit.PosX - iCenterX) <= iWidth / 2 && Math.Abs(kUnit.PosZ - iCenterZ) <= iHeight / 2)
                    kFindUnitArray[iFindCount++] = kUnit.KAttr.iIdx;
            }
            return iFindCount;
        }

        /// <summary>
        /// Example: base collision 20, unit collision 30, centre distance 40 gives 40 - 10 - 15 =
        /// 15, so the unit counts when iDis is 15 or more. Overlapping units get a negative
        /// distance and count for any iDis of zero or more.
        /// </summary>
        public int FindUnitInRange(int[] kFindUnitArray, int kFindUnitArraySize, int iPosX, int iPosZ, int iDis, int iBaseCol, int iUnitBelong, int iCamp, int iUnitInclude)
        {
            int iFindCount = 0;
            FreeList akListSlot = KLogicMain.GetAllUnitList();
            for (int i = 0; i < akListSlot.Count && iFindCount < kFindUnitArraySize; ++i)
            {
                BeUnit kUnit = (BeUnit)akListSlot[i].v;
                if (!IsUnitMatch(kUnit, iUnitBelong, iCamp, iUnitInclude))
                    continue;

                // Edge to edge, as BeUnit.GetUnitDistance: the centre distance less half of the
                // base collision and half of the unit's own.
                int iEdgeDis = BeSupport.GetDis(iPosX, iPosZ, kUnit.PosX, kUnit.PosZ) - iBaseCol / 2 - kUnit.KAttr.kUnitRes.iCollision / 2;
                if (iEdgeDis <= iDis)
                    kFindUnitArray[iFindCount++] = kUnit.KAttr.iIdx;
            }
            return iFindCount;
        }

        /// <summary>
        /// iUnitBelong holds BeSkill.UnitBelong bits (enemy: another camp, friend: iCamp);
        /// heroes, buildings and bosses count only when iUnitInclude holds their BeSkill.UnitInclude bit.
        /// </summary>
        private static bool IsUnitMatch(BeUnit kUnit, int iUnitBelong, int iCamp, int iUnitInclude)
        {
            // The unit list can hold empty slots, so both queries rely on this check to skip them.
            if (kUnit == null || kUnit.IsDead())
                return false;

            // Any camp other than iCamp is enemy, so a caller wanting both sides sets both
            // UnitBelong bits.
            bool bFriend = kUnit.KAttr.ICamp == iCamp;
            if (bFriend && (iUnitBelong & (int)BeSkill.UnitBelong.UB_FRIEND) == 0)
                return false;
            if (!bFriend && (iUnitBelong & (int)BeSkill.UnitBelong.UB_ENEMY) == 0)
                return false;

            switch (kUnit.KAttr.uUnitRace)
            {
                case UnitRaceType.U_Hero:
                    return (iUnitInclude & (int)BeSkill.UnitInclude.UI_IncludeHero) != 0;
                case UnitRaceType.U_Building:
                    return (iUnitInclude & (int)BeSkill.UnitInclude.UI_IncludeBuilding) != 0;
                case UnitRaceType.U_Boss:
                    return (iUnitInclude & (int)BeSkill.UnitInclude.UI_IncludeBoss) != 0;
            }
            // Races other than hero, building and boss need no include bit.
            return true;
        }
        /// <summary>
        /// iDeltaTime is in milliseconds and the move speed is per second.
        /// </summary>
        public void UpdateMove(int iDeltaTime)
        {
            FreeList akListSlot = KLogicMain.GetAllUnitList();
            int iCount = akListSlot.Count;

            for (int i = 0; i < iCount; ++i)
            {
                BeUnit kUnit = (BeUnit)akListSlot[i].v;
                if (kUnit == null)
                    continue;

                // Buildings never move.
                if (kUnit == null || kUnit.IsDead() || kUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
                    continue;

                // A stopped agent keeps its place.
                if (m_kStoppedUnits.Contains(kUnit.KAttr.iIdx))
                    continue;

                BeUnit kAtkTar = kUnit.WantAtkUnit;
                // Example: speed 300 and a 50 ms tick give a step of 300 * 50 / 1000 = 15.
                int iDis = kUnit.KAttr.iUnitMoveSpeed * iDeltaTime / 1000;

                // Without a target only x changes, clamped at MoveTarPosX so the unit never
                // overshoots. Facing is 0 going right and PI going left, and it is left as is once
                // the unit has arrived.
                if (kAtkTar == null)
                {
                    int iNewX = kUnit.KAttr.iPosX;
                    int iNewTarX = kUnit.MoveTarPosX;
                    if (iNewX < iNewTarX)
                    {
                        iNewX += iDis;
                        iNewX = Math.Min(iNewTarX, iNewX);
                        kUnit.KAttr.fFace = 0.0;
                    }
                    else if (iNewX > iNewTarX)
                    {
                        iNewX -= iDis;
                        iNewX = Math.Max(iNewTarX, iNewX);
                        kUnit.KAttr.fFace = Math.PI;
                    }
                    kUnit.UpdateUnitPos(iNewX, kUnit.KAttr.iPosY, kUnit.KAttr.iPosZ);
                }
                else
                {
                    int iXDis = kAtkTar.KAttr.iPosX - kUnit.KAttr.iPosX;
                    int iYDis = kAtkTar.KAttr.iPosY - kUnit.KAttr.iPosY;

                    int iHypote = BeMath.CalcHypotenuse(iXDis, iYDis);
                    // A unit already on its target is not moved, which also keeps the division
                    // below from dividing by zero.
                    if (iHypote != 0)
                    {
                        int iNewX = kUnit.KAttr.iPosX;
                        int iNewY = kUnit.KAttr.iPosY;
                        // The step is capped at the gap so the unit stops on the target. Example:
                        // gaps 30 and 40 with iHypote 50 and a step of 10 move the unit 6 on x and
                        // 8 on y.
                        iDis = Math.Min(iDis, iHypote);
                        iNewX += iXDis * iDis / iHypote;
                        iNewY += iYDis * iDis / iHypote;
                        kUnit.UpdateUnitPos(iNewX, iNewY, kUnit.KAttr.iPosZ);
                    }

                    // Facing is updated even when the unit did not move; Atan2(0, 0) gives 0.
                    double dTan = Math.Atan2(iYDis, iXDis);
                    kUnit.KAttr.fFace = dTan;
                }
            }
        }
        public void GetUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY) { }
        public void SetMoveTarget(int iUnitIdx, IntPtr pkAgent, int iTarUnitIdx, int iTarPosX, int iTarPosY) { }
        /// <summary>
        /// Unknown indices are ignored.
        /// </summary>
        public void SetUnitFace(int iUnitIdx, IntPtr pkAgent, double dFace)
        {
            BeUnit pkUnit = KLogicMain.ActGetUnitByIdx(iUnitIdx);
            if (pkUnit == null)
                return;

            pkUnit.KAttr.fFace = dFace;
        }
        public Boolean IsPathComplete(int iUnitIdx, IntPtr pkAgent) { return false; }
        public void SetUnitMoveSpeed(int iUnitIdx, IntPtr pkAgent, int iSpeed) { }
        /// <summary>
        /// The agent's ground pair (x, z) is stored in KAttr x and y, and the height in KAttr z.
        /// </summary>
        public void SetUnitPos(int iUnitIdx, IntPtr pkAgent, int iPosX, int iPosZ, int iHeight)
        {
            BeUnit pkUnit = KLogicMain.ActGetUnitByIdx(iUnitIdx);
            if (pkUnit == null)
                return;

            pkUnit.KAttr.iPosX = iPosX;
            pkUnit.KAttr.iPosY = iPosZ;
            pkUnit.KAttr.iPosZ = iHeight;
        }
        /// <summary>
        /// A set makes repeated stops harmless, and resuming a unit that is not stopped does
        /// nothing.
        /// </summary>
        public void StopUnit(int iUnitIdx, IntPtr pkAgent) { m_kStoppedUnits.Add(iUnitIdx); }
        public void ResumeUnit(int iUnitIdx, IntPtr pkAgent) { m_kStoppedUnits.Remove(iUnitIdx); }
        /// <summary>
        /// The stopped set is left untouched here.
        /// </summary>
        public void StopAllUnit() { }
        public void FixUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY, int iMaxDistance = 10) { }
        /// <summary>
        /// Every position is accepted.
        /// </summary>
        public Boolean IsPosCanStay(int iX, int iY) { return true; }
    }//BePathFinder
}
