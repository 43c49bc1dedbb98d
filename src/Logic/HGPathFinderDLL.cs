/*
 * Declares the native entry points of the HGPathFinder library for grid path finding and unit
 * movement, all using the cdecl calling convention. The map is set up from a flat int grid with
 * its size, origin and cell size. Each unit is added as an agent, and the pointer AddAgent returns
 * is passed back, together with the unit index, to the per-unit calls. UpdateMove advances
 * movement by a time step, and positions and facing are then read back through GetUnitPos's ref
 * arguments.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Logic
{
    /// <summary>
    /// Holds only static extern methods. Default argument values such as b4Dir, iTurnSpeed and
    /// iMaxDistance are filled in by the C# compiler at each call site, not by the native side.
    /// Bool parameters and returns use the default P/Invoke marshalling, which is a four-byte
    /// value. SetLogFun takes a raw function pointer, and a pointer made from a managed delegate
    /// stays valid only while that delegate is kept reachable.
    /// </summary>
    public class HGPathFinderDll
    {
        /// <summary>
        /// The runtime's native loader resolves this library name for every DllImport below, so
        /// renaming the native binary means changing only this value.
        /// </summary>
        const string HGPATHFINDERDLL = "HGPathFinder";
        //初始化寻路模块
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InitPathFinder();

        //初始化地图
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InitMapData(int iWidth, int iHeight, int iLeftX, int iTopY, int iGridSize,
            int[] kGridData, bool b4Dir = false, int iTurnSpeed = 8);

        //加入一个物件
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr AddAgent(int iUnitIdx, int iUnitTypeId, int iMoveSpeed, int iObsFlag,
            int iCollision, int iCamp, int iUnitRace);

        //删除一个物件
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DelAgent(int iUnitIdx, System.IntPtr pkAgent);

        //设置物件所属阵营
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetUnitCamp(int iUnitIdx, System.IntPtr pkAgent, int iCamp);

        //查找范围内的单位
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FindUnitInRect(int[] kFindUnitArray, int kFindUnitArraySize, int iCenterX, int iCenterZ, int iWidth, int iHeight, int iUnitBelong, int iCamp, int iUnitInclude);

        //查找一个单位范围内的内的物件
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FindUnitInRange(int[] kFindUnitArray, int kFindUnitArraySize, int iPosX, int iPosZ, int iDis, int iBaseCol, int iUnitBelong, int iCamp, int iUnitInclude);

        //迭代逻辑
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UpdateMove(int iDeltaTime);

        //返回物件的坐标
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetUnitPos(int iUnitIdx, System.IntPtr pkAgent, ref int iX, ref int iY, ref double dFace);

        //设置物件的目标
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetMoveTarget(int iUnitIdx, System.IntPtr pkAgent, int iTarUnitIdx, int iTarPosX, int iTarPosY);

        //设置物件的面向
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetUnitFace(int iUnitIdx, System.IntPtr pkAgent, double dFace);

        //物件是否已经走到底
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsPathComplete(int iUnitIdx, System.IntPtr pkAgent);

        //设置物件移动速度
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetUnitMoveSpeed(int iUnitIdx, System.IntPtr pkAgent, int iSpeed);

        //设置物件座标
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetUnitPos(int iUnitIdx, System.IntPtr pkAgent, int iPosX, int iPosZ, int iHeight);


        //停止某个物件
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopUnit(int iUnitIdx, System.IntPtr pkAgent);


        //继续某物件移动
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ResumeUnit(int iUnitIdx, System.IntPtr pkAgent);

        //停止所有物件
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopAllUnit();

        //修正一个不可行点, 搜索范围
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FixUnitPos(int iUnitIdx, System.IntPtr pkAgent,ref int iX, ref int iY, int iMaxDistance = 10);

        //判断某点是否可站
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsPosCanStay(int iX, int iY);

        //注册log回调
        [DllImport(HGPATHFINDERDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetLogFun(System.IntPtr kFun);
    }
}
