/*
 * Represents one buff that a source unit places on a target unit, built from the buff table row
 * for its type ID. The constructor decides whether the row describes a status flag or an attribute
 * change. For attribute buffs it turns the table number into an absolute or a percentage value in
 * the prop holder. Update counts the remaining lifetime down and returns false once it runs out,
 * and EndLife and RenewLifeTime reset that counter. OnRemove applies the kill status and removes
 * the attached effect when the buff is dropped.
 */
using System;

namespace Logic
{
    //Buff类声明
    public class BeBuff
    {
        protected Table.Buffer m_kBufferTable;                  //Buff表格
        protected int m_iBuffTypeId;                            //Buff类型
        protected BeUnit m_kAddToUnit = null;                   //作用兵种
        protected BeUnit m_kAddFromUnit = null;                 //来源兵种
        /// <summary>
        /// Handle of the visual effect on the target; 0 means none, and OnRemove removes only
        /// nonzero handles.
        /// </summary>
        protected int m_iEffectId = 0;                          //Buff作用与兵种上特效句柄
        /// <summary>
        /// Remaining lifetime, in the same units as Update's delta; starts at the table's
        /// iBufferTime.
        /// </summary>
        protected int m_iLifeTime = 0; //剩余时间 
        protected int m_iCurAddNum = 1;						//该效果BUff添加数量信息
		public int EffectId 
        { 
            get { return m_iEffectId; }
			set { m_iEffectId = value; }
        }
        //Buff类型读取域
        public int BuffTypeId { get { return m_iBuffTypeId; } }
        //添加次数
		public int CurAddNum 
        {
            get { return m_iCurAddNum; }
            set 
            { 
                m_iCurAddNum = value; 
                // Clamped to the table's iMaxAddNum: setting 5 with a maximum of 3 stores 3. There
                // is no lower bound.
                m_iCurAddNum = Math.Min(m_iCurAddNum,m_kBufferTable.iMaxAddNum); 
            }
         }
		//BUFF添加单位
        public BeUnit AddToUnit { get { return m_kAddToUnit; } }
		//BUFF添加源
        public BeUnit AddFromUnit { get { return m_kAddFromUnit; } set{ m_kAddFromUnit = value;} }
        //BUFF属性存储域
        public BeBufferType BufferType { get { return m_eBufferType; } } 
        //BUFF状态存储域
        public BeBufferStatus BufferStatus { get { return m_eBufferStatus; } }
        //BUFF类型存储域
        private BeBufferType m_eBufferType = BeBufferType.BBT_NONE;
        //BUFF状态存储域
        private BeBufferStatus m_eBufferStatus = BeBufferStatus.BBS_NONE;
        /// <summary>
        /// Attribute changes of this buff; empty for status buffs or when the table row is missing.
        /// </summary>
        protected BeBufferPropHolder m_kBufferPropHolder = new BeBufferPropHolder();
        public BeBufferPropHolder BufferPropHolder
        {
            get { return m_kBufferPropHolder; }
        }

        #region  构造析构函数
        //构造函数初始化相关数据
        public BeBuff(BeUnit kAddToUnit, BeUnit kAddFromUnit, int iBuffTypeId)
        {
            m_kAddToUnit = kAddToUnit;
            m_kAddFromUnit = kAddFromUnit;
            m_iBuffTypeId = iBuffTypeId;

            m_kBufferTable = StaticData.KBufferTableInfo.Get(m_iBuffTypeId);
            // With no table row, the buff keeps type and status NONE and a lifetime of 0, so its
            // first Update with a non-negative delta reports it expired.
            if (m_kBufferTable == null)
                return;

            // BUFF的作用类型
            m_eBufferType = (BeBufferType)m_kBufferTable.iBuffType;
            //区分BUFF的效果为状态还是属性
            if (m_eBufferType == BeBufferType.BBT_STATUSBUFF)
            {
                // sBufferComm must be the exact name of a BeBufferStatus member, or Enum.Parse
                // throws ArgumentException; the same holds for BeBufferPropType below.
                m_eBufferStatus = (BeBufferStatus)Enum.Parse(typeof(BeBufferStatus), m_kBufferTable.sBufferComm);
            }
            else if (m_eBufferType == BeBufferType.BBT_ATTRIBBUFF)
            {
                BeBufferPropType ePropType = (BeBufferPropType)Enum.Parse(typeof(BeBufferPropType), m_kBufferTable.sBufferComm);
                // An unknown number type leaves both values at 0.
                int iAddNum = 0;
                int iAddPercent = 0;
                //区分加成值或是百分比加成
                switch((BeBufferNumType)m_kBufferTable.iBufferNumType)
                {
                    case BeBufferNumType.BBN_ABS://绝对值扣血或加血
                    {
                        iAddNum = m_kBufferTable.iBufferDamage;
                    }
                        break;
                    case BeBufferNumType.BBN_PER://百分比扣血或加血
                    {
                        iAddPercent = m_kBufferTable.iBufferDamage;
                    }
                        break;
                }
                
                //燃烧时按来源单位攻击力的百分比折算伤害
                if(ePropType ==BeBufferPropType.BBA_BEDAMEGE)
                {
                    // For this prop, the percentage is also turned into a flat amount from the
                    // source unit's attack, using integer division. For example, 20 percent of an
                    // attack of 153 adds 30 to iAddNum, and iAddPercent stays 20. kAddFromUnit
                    // must be non-null here.
                    iAddNum += iAddPercent * kAddFromUnit.KAttr.iUnitAtkNum / 100;
                }
                m_kBufferPropHolder.AddBufferProp(ePropType, new BeBufferProp(iAddNum,iAddPercent));
            }
            //BUFF持续时间
            m_iLifeTime = m_kBufferTable.iBufferTime;
        }
        //初始化相关数据
        public virtual bool Init()
        {
            return true;
        }
        #endregion

        #region  更具体buff情况更新功能
        public virtual bool Update(int iDeltaTime)
        {
            // Example: lifetime 1000 and delta 300 give 700, 400 and 100, then -200 on the fourth
            // call, which returns false.
            m_iLifeTime -= iDeltaTime;
            if(m_iLifeTime <= 0)
            {
                return false;
            }
            return true;
        }
        //手动更新BUFF列表中
        public virtual void EndLife()
        {
            // Any later Update with a delta of 0 or more then returns false.
            m_iLifeTime = 0;
        }
        #endregion
        
        #region  Buff自身刷新
        public void RenewLifeTime()
        {
            // Restores the full table duration rather than adding to what is left.
            m_iLifeTime = m_kBufferTable.iBufferTime;
        }
        #endregion

        #region 清点管理函数
        public virtual void OnRemove()
        {
            // A kill-status buff kills its target when removed, whether it expired or was ended
            // early.
            if (m_eBufferStatus == BeBufferStatus.BBS_KILL_UNIT)
            {
                m_kAddToUnit.SetDead(true);
            }

            //删除BUFF战斗模块
            if (m_iEffectId != 0)
            {
                BeMain.KLogicMain.KEffectMgr.RemoveEffect(m_iEffectId);
            }
        }
        #endregion
    }
}
