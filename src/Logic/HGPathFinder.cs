/*
 * Implements IPathFinder by forwarding most calls to the native HGPathFinderDll, passing each
 * unit's index together with its native agent handle. The constructor registers a managed log
 * callback before native initialization. Messages from the native side arrive in LogFun, are
 * queued by AddLog, and are written to Log.Debug only when UpdateLog runs. UpdateMove advances the
 * native simulation and copies positions and facing back into the managed attributes of moving
 * units.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Logic 
{
    public class HGPathFinder : IPathFinder
    {
        /// <summary>
        /// Mono and IL2CPP recognize this attribute by its name, so a local empty definition is
        /// enough to mark a static method as a native callback target.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public sealed class MonoPInvokeCallbackAttribute : System.Attribute
        {
            public MonoPInvokeCallbackAttribute(System.Type t) { }
        }

        private PathFinderLogFun m_pkPathFinderLogFun;
        private List<string> m_kLogs = new List<string>();

        public HGPathFinder()
        {
            // The delegate is kept in a field so the garbage collector cannot reclaim it while the
            // native side holds its function pointer. It is set before InitPathFinder, so the
            // callback is already in place during native initialization.
            m_pkPathFinderLogFun = new PathFinderLogFun(LogFun);
            IntPtr pkPathFinderLogFun = Marshal.GetFunctionPointerForDelegate(m_pkPathFinderLogFun);
            HGPathFinderDll.SetLogFun(pkPathFinderLogFun);
            HGPathFinderDll.InitPathFinder();
        }

        /// <summary>
        /// Static because native callbacks under ahead-of-time compilation cannot target instance
        /// methods. It reaches the path finder through BeMain.KIPathFinder and returns 0 to the
        /// native caller.
        /// </summary>
        [MonoPInvokeCallback(typeof(PathFinderLogFun))]
        public static int LogFun(string kMsg)
        {
            BeMain.KIPathFinder.AddLog(kMsg);
            return 0;
        }

        /// <summary>
        /// Queues messages in arrival order; they stay queued until UpdateLog writes them out and
        /// clears the list.
        /// </summary>
        public void AddLog(string kMsg)
        {
            m_kLogs.Add(kMsg);
        }

        public void UpdateLog()
        {
            if (m_kLogs.Count == 0)
                return;
            string kTemp = null;
            for (int i = 0; i < m_kLogs.Count; ++i)
            {
                kTemp = m_kLogs[i];
                Log.Debug(kTemp);
            }
            m_kLogs.Clear();
        }

        public void InitMapData(int iWidth, int iHeight, int iLeftX, int iTopY, int iGridSize, int[] kGridData, bool b4Dir = false)
        {
            HGPathFinderDll.InitMapData(iWidth, iHeight, iLeftX, iTopY, iGridSize, kGridData, b4Dir, 2);
        }

        public IntPtr AddAgent(int iUnitIdx, int iUnitTypeId,int iMoveSpeed, int iObsFlag, int iCollision, int iCamp, int iUnitRace)
        {
            return HGPathFinderDll.AddAgent(iUnitIdx, iUnitTypeId, iMoveSpeed, iObsFlag, iCollision, iCamp, iUnitRace);
        }

        public void DelAgent(int iUnitIdx, IntPtr pkAgent)
        {
            HGPathFinderDll.DelAgent(iUnitIdx, pkAgent);
        }

        public void SetUnitCamp(int iUnitIdx, IntPtr pkAgent, int iCamp)
        {
            HGPathFinderDll.SetUnitCamp(iUnitIdx, pkAgent, iCamp);
        }

        public int FindUnitInRect(int[] kFindUnitArray, int kFindUnitArraySize, int iCenterX, int iCenterZ, int iWidth, int iHeight, int iUnitBelong, int iCamp, int iUnitInclude)
        {
            return HGPathFinderDll.FindUnitInRect(kFindUnitArray, kFindUnitArraySize, iCenterX, iCenterZ, iWidth, iHeight, iUnitBelong, iCamp, iUnitInclude);
        }

        public int FindUnitInRange(int[] kFindUnitArray, int kFindUnitArraySize, int iPosX, int iPosZ, int iDis, int iBaseCol, int iUnitBelong, int iCamp, int iUnitInclude) 
        {
            return HGPathFinderDll.FindUnitInRange(kFindUnitArray, kFindUnitArraySize, iPosX, iPosZ, iDis, iBaseCol, iUnitBelong, iCamp, iUnitInclude);
        }

        /// <summary>
        /// After the native step, only live, non-building units in US_Move state have their KAttr
        /// position and facing overwritten by ref from their agents. Stopped or idle units keep the
        /// values the managed side last set.
        /// </summary>
        public void UpdateMove(int iDeltaTime)
        {
            HGPathFinderDll.UpdateMove(iDeltaTime);

            FreeList kUnitList = BeMain.KLogicMain.GetAllUnitList();
            for (int i = 0; i < kUnitList.Count; ++i)
            {
                BeUnit kUnit = (BeUnit)kUnitList[i].v;
                if (kUnit == null || kUnit.IsDead() || kUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
                    continue;

                if (kUnit.CurUnitState == BeUnitState.US_Move)
                    HGPathFinderDll.GetUnitPos(kUnit.KAttr.iIdx, kUnit.KAttr.pkAgent, ref kUnit.KAttr.iPosX, ref kUnit.KAttr.iPosY, ref kUnit.KAttr.fFace);
            }
        }

        /// <summary>
        /// Facing is read into a local and discarded, so only X and Y reach the caller.
        /// </summary>
        public void GetUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY)
        {
            double dFace = 0;
            HGPathFinderDll.GetUnitPos(iUnitIdx, pkAgent, ref iX, ref iY, ref dFace);
        }

        public void SetMoveTarget(int iUnitIdx, IntPtr pkAgent, int iTarUnitIdx, int iTarPosX, int iTarPosY)
        {
            HGPathFinderDll.SetMoveTarget(iUnitIdx, pkAgent, iTarUnitIdx, iTarPosX, iTarPosY);
        }

        public void SetUnitFace(int iUnitIdx, IntPtr pkAgent, double dFace)
        {
            HGPathFinderDll.SetUnitFace(iUnitIdx, pkAgent, dFace);
        }

        public bool IsPathComplete(int iUnitIdx, IntPtr pkAgent)
        {
            return false;
        }

        public void SetUnitMoveSpeed(int iUnitIdx, IntPtr pkAgent, int iSpeed)
        {
            HGPathFinderDll.SetUnitMoveSpeed(iUnitIdx, pkAgent, iSpeed);
        }

        public void SetUnitPos(int iUnitIdx, IntPtr pkAgent, int iPosX, int iPosZ, int iHeight)
        {
            HGPathFinderDll.SetUnitPos(iUnitIdx, pkAgent, iPosX, iPosZ, iHeight);
        }

        public void StopUnit(int iUnitIdx, IntPtr pkAgent)
        {
            HGPathFinderDll.StopUnit(iUnitIdx, pkAgent);
        }

        public void ResumeUnit(int iUnitIdx, IntPtr pkAgent)
        {
            HGPathFinderDll.ResumeUnit(iUnitIdx, pkAgent);
        }

        public void StopAllUnit()
        {
            HGPathFinderDll.StopAllUnit();
        }

        public void FixUnitPos(int iUnitIdx, IntPtr pkAgent, ref int iX, ref int iY, int iMaxDistance = 10)
        {
        }

        public bool IsPosCanStay(int iX, int iY)
        {
            return HGPathFinderDll.IsPosCanStay(iX, iY);
        }
    }
}
