/*
 * Holds the per-unit values the battle logic reads and writes: table records, identity, position,
 * camp, combat numbers, level and rebirth settings. BeUnitMgr.CreateUnit fills it through
 * StaticData.Copy, stamps the slot index and ID, and registers the unit with the path finder,
 * keeping the returned handle in pkAgent. Only two members carry logic: the camp property forwards
 * each change to the path finder, and the HP property clamps into 0..iUnitMaxHp.
 */
using System;
using System.Linq;

namespace Logic
{
    //战斗单位属性
    public class BeUnitAttr
    {
        //  ID，对应表格ID
        public Table.Unit kUnitRes = null;              //Csv中的单位属性
        public Table.UnitLevel kUnitLevelRes = null;    //Csv中的怪物属性
        public Boolean bBaseBuilding = false;           //是否基地建筑
        public int iUnitIncID = 0;                      //生成自增ID

        public int iIdx = 0;                            //数组IDX
        /// <summary>
        /// High 32 bits hold iIdx and low 32 bits hold iUnitIncID, so GetUnitByID can find the slot
        /// and still tell a new occupant of a reused slot apart from the old unit.
        /// </summary>
        public Int64 iUnitID = 0;                       //单位唯一iID
        public Boolean bDeathAction = true;             //死亡是否有动作
        public Boolean bShowBlood = true;

        public UnitRaceType uUnitRace = UnitRaceType.U_Other;   //种族ID	

        public int iFeatureIdx = -1;
        public int iRank = 1;    //卡片等阶

        private int iUnitHp = 0;                        //当前血量

        public int iUnitAtkNum = 0;                     //攻击力
        public int iUnitAtkTime = 0;                    //多长时间攻击一次

        public int iUnitAtkDis = 0;                     //攻击距离百分比
        public int iUnitSkillTime = 0;                  //释放技能时间   如果为0 瞬时释放
        public int iUnitMoveSpeed = 0;                  //移动速度


        public int iUnitTypeID = 0;                     //策划TypeID
        public double fFace = 0;                        //角色朝向
        public BeUnitLocation eUnitLocation = BeUnitLocation.Default;
        public int iPosX = 0;                           //坐标位置X
        public int iPosY = 0;                           //坐标位置Y
        public int iPosZ = 0;                           //士兵的层号
        /// <summary>
        /// Handle returned by the path finder's AddAgent; each later path finder call passes it
        /// together with iIdx.
        /// </summary>
        public nint pkAgent = IntPtr.Zero;              //Agent对象指针

        private int iCamp = 1;                          //阵营
        public int ICamp
        {
            get { return iCamp; }
            // Besides storing the camp, pushes it to the path finder for the current iIdx and
            // pkAgent, so the camp there follows every assignment.
            set
            {
                iCamp = value;
                BeMain.KIPathFinder.SetUnitCamp(iIdx, pkAgent, iCamp);
            }
        }

        public int iPlayerIndex = -1;                   //属于哪个玩家

        public UnitActionType uUnitAction = UnitActionType.Stand;        // 单位当前动作类型 ( 用于客户端表现的，服务器逻辑层不用理会）

        // 单位扩展属性    //////////////////////////////////////////////////////////////////
        public int iUnitMaxHp = 0;   //单位最大的HP
        public int IUnitHp
        {
            get { return iUnitHp; }
            // Clamps into 0..iUnitMaxHp: with a max of 100, 150 stores 100 and -5 stores 0. Set
            // iUnitMaxHp first, because while it is 0 every assignment stores 0.
            set { iUnitHp = Math.Max(0, Math.Min(value, iUnitMaxHp)); }
        }

        public int iUnitBaseAttackNum = 0;      //攻击力
        public int iUnitBaseMaxHp = 0;          //HP上限
        public int iUnitBaseAttackSpeed = 0;    //攻击速度

        public int iUnitPropAddAttackNum = 0;      //攻击力
        public int iUnitPropAddMaxHp = 0;          //HP上限
        public int iUnitPropAddAttackSpeed = 0;    //攻击速度

        public int iUnitPropAddAttackNumPer;        //攻击力百分比提升	
        public int iUnitPropAddMaxHpPer;            //HP上限百分比提升
        public int iUnitPropAddAttackSpeedPer;      //攻击速度百分比提升 影响攻击时间

        //添加时间 主要用于展示信息显示
        public int iCreateTime = 0;
        //等级 主要兵营或者任意等级才用到
        public int iLevel = 1;

        //复活设置
        public bool bCanReborn = false;
        public bool bWaitReborn = false;
        public int iRebornDelayTime = 0;
        public int iRebornHp = 0;
        public int iRebornPosX = 0;
        public int iRebornPosZ = 0;

        public BeUnitAttr()
        {
            bCanReborn = false;
            bWaitReborn = false;
            iRebornDelayTime = 0;
            iRebornHp = 0;
            iRebornPosX = 0;
            iRebornPosZ = 0;

            eUnitLocation = BeUnitLocation.Default;
            iRank = 1;
        }
    }
}
