/*
 * Tracks buffs on one unit through two parallel mechanisms and answers status and stat queries
 * from both. The older mechanism keeps flat arrays indexed by status or property type.
 * SetBufferStatus and SetBufferAppend fill them, and UpdateBuffer expires them by accumulated
 * elapsed time. The newer mechanism keeps BeBuff objects in a list: AddUnitBuff stacks or creates
 * them, DelUnitBuff ends them, and UpdateBufferList drops those whose Update returns false, then
 * rebuilds the aggregated BeBufferEffect only when something changed. HasStatus and GetPropAdd
 * merge both sources into a single answer.
 */
using System.Collections.Generic;
using  Protocol;
using UnityEngine;
using Table;

namespace Logic
{
    /// <summary>
    /// One instance belongs to one unit, m_kUnitSelf, whose base attributes scale the percentage
    /// part of several properties in GetBufferPropAdd.
    /// </summary>
    public class BeBufferMgr
    {
        /// <summary>
        /// 状态buffer
        /// </summary>
        private bool[] bHasBufferStatus;

        /// <summary>
        /// 添加时间
        /// </summary>
        private int[] iStatusAddTime;

        /// <summary>
        /// 持续时间
        /// </summary>
        private int[] iStatusPersistentTime;

        /// <summary>
        /// 当前时间
        /// </summary>
        private int[] iStatusTime;

        /// <summary>
        /// 附加buffer添加时间
        /// </summary>
        private int[] iAppendAddTime;

        /// <summary>
        /// 持续时间
        /// </summary>
        private int[] iAppendPersistentTime;

        /// <summary>
        /// 当前时间
        /// </summary>
        private int[] iAppendTime;

        /// <summary>
        /// 效果数值
        /// </summary>
        private int[] iAppendEffectNum;

        /// <summary>
        /// 当前BUFF的所属单位
        /// </summary>
        private BeUnit m_kUnitSelf;

        /// <summary>
        /// 当前BUFF
        /// </summary>
        public BeBufferEffect BufferEffect
        {
            get { return m_kBufferEffect; }
        }

        /// <summary>
        /// 当前单位的所有Buffer
        /// </summary>
        public List<BeBuff> Buffs
        {
            get { return m_kBuffs; }
        }

        /// <summary>
        /// 只要有Buffer变量, 就会进行属性收集
        /// </summary>
        private bool m_bRecalcBufferProp = false;

        /// <summary>
        /// 当前单位所有Buffer的效果汇总
        /// </summary>
        private BeBufferEffect m_kBufferEffect = new BeBufferEffect();

        /// <summary>
        /// 当前单位的所有Buffer
        /// </summary>
        private List<BeBuff> m_kBuffs = new List<BeBuff>();

        /// <summary>
        /// 暂时保留BUFF的列表, 本质是个双缓冲, 可以避免SORT的操作
        /// </summary>
        private List<BeBuff> m_kTempKeepBuffList = new List<BeBuff>();

        /// <summary>
        /// Sizes the old-mechanism arrays from the enum sentinels, so each status or property type
        /// casts directly to an index; every status starts off and every append value starts at 0.
        /// </summary>
        public BeBufferMgr(BeUnit kSelf)
        {
            m_kUnitSelf = kSelf;

            bHasBufferStatus = new bool[(int)BeBufferStatus.BBS_MAX_STATUS];
            iStatusAddTime = new int[(int)BeBufferStatus.BBS_MAX_STATUS];
            iStatusPersistentTime = new int[(int) BeBufferStatus.BBS_MAX_STATUS];
            iStatusTime = new int[(int) BeBufferStatus.BBS_MAX_STATUS];

            iAppendAddTime = new int[(int)BeBufferPropType.BBA_MAX_PROPTYPE];
            iAppendPersistentTime = new int[(int) BeBufferPropType.BBA_MAX_PROPTYPE];
            iAppendTime = new int[(int) BeBufferPropType.BBA_MAX_PROPTYPE];
            iAppendEffectNum = new int[(int)BeBufferPropType.BBA_MAX_PROPTYPE];
        }

        /// <summary>
        /// Turns a status on and restarts its elapsed time at 0; calling it again while active
        /// restarts the timer with the new duration rather than adding to the old one.
        /// </summary>
        public void SetBufferStatus(BeBufferStatus kStatus, int iPersistentTime)
        {
            bHasBufferStatus[(int) kStatus] = true;
            iStatusAddTime[(int) kStatus] = BeMain.KLogicMain.IGameTime;
            iStatusPersistentTime[(int) kStatus] = iPersistentTime;
            iStatusTime[(int)kStatus] = 0;
        }

        /// <summary>
        /// With bReset true the effect value replaces the current one; with false it is added, e.g.
        /// 10 then 5 gives 15. Either way the elapsed time restarts, so the whole accumulated value
        /// shares the newest duration.
        /// </summary>
        public void SetBufferAppend(BeBufferPropType kAppend, int iPersistentTime, int iEffectNum, bool bReset = true)
        {
            iAppendAddTime[(int) kAppend] = BeMain.KLogicMain.IGameTime;
            iAppendPersistentTime[(int) kAppend] = iPersistentTime;
            if (bReset)
            {
                iAppendEffectNum[(int) kAppend] = iEffectNum;
            }
            else
            {
                iAppendEffectNum[(int)kAppend] += iEffectNum;
            }
            iAppendTime[(int) kAppend] = 0;
        }

        /// <summary>
        /// Stacks rather than duplicates: a buff type already in the list gets CurAddNum raised by
        /// one, its source replaced and its life renewed, and no new visual effect is played. An
        /// unknown type id is logged and ignored, and a new BeBuff whose Init returns false is
        /// dropped without being listed.
        /// </summary>
        public void AddUnitBuff(BeUnit kAddFromUnit, int iBuffTypeId)
        {
            // 找一个BUFFTypeID
            Table.Buffer kTable = StaticData.KBufferTableInfo.Get(iBuffTypeId);
            if (kTable == null)
            {
                Log.Error("BUFF不存在：" + iBuffTypeId);
                return;
            }
            // 如果出现相同BuffID, 增加BUFF持有次数或是增加BUFF持有时间
            BeBuff kBuff = null;
            for (int i = 0; i < m_kBuffs.Count; i++)
            {
                kBuff = m_kBuffs[i];
                if (kBuff.BuffTypeId == iBuffTypeId)
                {
                    kBuff.CurAddNum += 1;
                    kBuff.AddFromUnit = kAddFromUnit;
                    kBuff.RenewLifeTime();

                    // Both the stacking and the creating path only flag the aggregate as stale;
                    // the BeBufferEffect totals change at the next UpdateBufferList.
                    m_bRecalcBufferProp = true;

                    return;
                }
            }
            // 否则, 新建一个BUFF
            kBuff = new BeBuff(m_kUnitSelf, kAddFromUnit, iBuffTypeId);
            if (kBuff.Init())
            {
                m_kBuffs.Add(kBuff);
                // The returned effect id is kept on the buff; the effect's lifetime is taken from
                // the table's buffer time, not from the buff object.
                kBuff.EffectId = PlayEffectForBuff(kBuff.AddToUnit, kBuff.BuffTypeId);

                m_bRecalcBufferProp = true;
            }
        }

        /// <summary>
        /// Ends every buff of this type when no source is given, or only those added by the given
        /// source. The buffs stay in the list here; the list only shrinks inside UpdateBufferList,
        /// when a buff's Update returns false.
        /// </summary>
        public void DelUnitBuff(int iBuffTypeId, BeUnit kAddFromUnit = null)
        {
            // 找BUFF
            BeBuff kBuff = null;
            for (int i = 0; i < m_kBuffs.Count; i++)
            {
                kBuff = m_kBuffs[i];
                if (kBuff.BuffTypeId == iBuffTypeId)
                {
                    // 如果来源参数为空或者来源一致, BUFF结束
                    if (kAddFromUnit == null || kAddFromUnit == kBuff.AddFromUnit)
                    {
                        kBuff.EndLife();
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the same table row as AddUnitBuff, which only calls this after that row was
        /// found. An empty position name falls back to EP_ORIGIN; any other name is parsed
        /// case-insensitively, and Enum.Parse throws if it names no EffectPosition member.
        /// </summary>
        protected int PlayEffectForBuff(BeUnit kUnit, int iBuffID)
        {
            // 找一个BUFFTypeID
            Table.Buffer kTable = StaticData.KBufferTableInfo.Get(iBuffID);
            // 播放特效
            string sName = kTable.sBufferEffect;
            int iPersistTime = kTable.iBufferTime;
            string sEP = kTable.sBufferEP;
            EffectPosition ep;
            if (sEP == "")
            {
                ep = EffectPosition.EP_ORIGIN;
            }
            else
            {
                ep = (EffectPosition)(System.Enum.Parse(typeof(EffectPosition),sEP, true));
            }
           return BeMain.KLogicMain.KEffectMgr.AddHangingEffect(kUnit, sName, BeEffectMgr.EffectPositionToName(ep), iPersistTime);
        }

        /// <summary>
        /// 是否有某种状态
        /// </summary>
        /// <param name="kStatus"></param>
        /// <returns></returns>
        public bool HasStatus(BeBufferStatus kStatus)
        {
            // A status counts as active if either mechanism has it: the old timed flag, or a
            // status buff folded into the aggregate at the last recalc.
            return bHasBufferStatus[(int) kStatus] || BufferEffect.BufferStatus[(int) kStatus];
        }

        /// <summary>
        /// 通过buffer系统获取当前属性增加
        /// </summary>
        /// <param name="kPropAdd"></param>
        /// <returns></returns>
        public int GetPropAdd(BeBufferPropType kPropAdd)
        {
            // Adds the old append value to the new buffs' contribution, e.g. an append of 20 plus
            // a buff result of 250 gives 270.
            int iBufffer = GetBufferPropAdd(kPropAdd);
            return iAppendEffectNum[(int) kPropAdd] + iBufffer;
        }

        /// <summary>
        /// 获取到的是BUFFER属性的PropValue系数
        /// </summary>
        /// <param name="kPropAdd"></param>
        /// <returns></returns>
        private int GetBufferPropAdd(BeBufferPropType kPropAdd)
        {
            int iBuffer = 0;
            BeBufferProp kBufferProp = BufferEffect.BufferProps[(int)kPropAdd];
            // Returns 0 early only when both fields are 0; a prop with abs 0 and per 100 still
            // reaches the switch, where every formula below also yields 0 for it.
            if (kBufferProp.abs == 0 && kBufferProp.per == 0)
            {
                return 0;
            }
            // per is a percentage where 100 means no change. Types that scale a base stat (max HP,
            // attack, move speed, attack range) return abs plus that percent delta of the base,
            // e.g. base max HP 1000, abs 50, per 120 gives 50 + 20 * 1000 / 100 = 250. Integer
            // division truncates toward zero, so per 95 on base 30 gives -150 / 100 = -1.
            switch (kPropAdd)
            {
                case BeBufferPropType.BBA_UPPER_HP:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100) * m_kUnitSelf.KAttr.iUnitBaseMaxHp / 100;
                        break;
                    }
                case BeBufferPropType.BBA_ATTACK_NUM:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100) * m_kUnitSelf.KAttr.iUnitBaseAttackNum / 100;
                        break;
                    }

                // Attack speed, crit, dodge and the three core types return only the percent delta
                // as a raw number; abs is ignored for them.
                case BeBufferPropType.BBA_ATTACK_SPEED:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }
                case BeBufferPropType.BBA_MOVE_SPEED:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100) * m_kUnitSelf.KAttr.kUnitRes.iMoveSpeed / 100;
                        break;
                    }

                // These types return abs plus the raw percent delta with no base stat involved,
                // e.g. abs 5 and per 110 give 15.
                case BeBufferPropType.BBA_DAMAGE_BOUNCE:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_DAMAGE_APPEND:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per -100);
                        break;
                    }

                case BeBufferPropType.BBA_GAIN_HP:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_TREAT_APPEND:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_MONEY_APPEND:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                // Only abs counts here and in the _TO_ types below; per is ignored.
                case BeBufferPropType.BBA_BEDAMEGE:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_BLIND:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_ATTACK_RANGE:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100) * m_kUnitSelf.KAttr.kUnitRes.iAttackDis / 100;
                        break;
                    }

                case BeBufferPropType.BBA_CRIT_HIT:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_DODGE:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_IGNORE_MAX_DAMAGE:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_IGNORE_MIN_DAMAGE:
                    {
                        iBuffer += kBufferProp.abs;
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_CORE_SENTINEL:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_CORE_GUARD:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_CORE_UNDEAD:
                    {
                        iBuffer += (kBufferProp.per - 100);
                        break;
                    }

                case BeBufferPropType.BBA_SENTINEL_TO_GUARD:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_SENTINEL_TO_UNDEAD:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_GUARD_TO_SENTINEL:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_GUARD_TO_UNDEAD:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_UNDEAD_TO_GUARD:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                case BeBufferPropType.BBA_UNDEAD_TO_SENTINEL:
                    {
                        iBuffer += kBufferProp.abs;
                        break;
                    }

                // Types with no case contribute 0.
                default:
                    {
                        break;
                    }
            }

            return iBuffer;
        }




        /// <summary>
        /// 这里都是老的BUFFER机制
        /// </summary>
        /// <param name="iDeltaTime"></param>
        #region old
        public void UpdateBuffer(int iDeltaTime)
        {
            // A status is dropped on the first update that finds its elapsed time already past the
            // duration. The check comes before the increment, so with duration 100 and steps of 40
            // the time goes 40, 80, 120, and the flag clears on the fourth call.
            for (int i = 0; i < (int)BeBufferStatus.BBS_MAX_STATUS; i++)
            {
                if (bHasBufferStatus[i])
                {
                    if (iStatusTime[i] > iStatusPersistentTime[i])
                    {
                        bHasBufferStatus[i] = false;
                        continue;
                    }
                    iStatusTime[i] += iDeltaTime;
                }
            }
            // Only nonzero append values run their timer, and expiry zeroes the value itself,
            // which is how GetPropAdd stops counting it; a value set to 0 never ages.
            for (int i = 0; i < (int)BeBufferPropType.BBA_MAX_PROPTYPE; i++)
            {
                if (iAppendEffectNum[i] != 0)
                {
                    if (iAppendTime[i] > iAppendPersistentTime[i])
                    {
                        iAppendEffectNum[i] = 0;
                        continue;
                    }
                    iAppendTime[i] += iDeltaTime;
                }
            }
        }
        #endregion

        // 这里是新的BUFFER机制, BUFF对象始终保存在BUFF的系统当中
        #region newBuff
        /// <summary>
        /// 更新多个Buff对象
        /// </summary>
        /// <param name="iDeltaTime"></param>
        public bool UpdateBufferList(int iDeltaTime)
        {
            BeBuff kBuff = null;
            // Walks backward and copies each surviving buff into the spare list, so nothing is
            // removed from the list being iterated. Because of the backward walk, survivors land
            // in reverse order, so the list order flips on every call.
            for (int i = m_kBuffs.Count - 1; i >= 0; i--)
            {
                kBuff = m_kBuffs[i];
                // 是否需要移除
                if (kBuff.Update(iDeltaTime) == false)
                {
                    // A buff whose Update returns false gets OnRemove and is left out of the spare
                    // list, which is how it leaves the manager; the flag forces the aggregate to
                    // be rebuilt without it.
                    m_bRecalcBufferProp = true;
                    kBuff.OnRemove();
                    continue;
                }
                // 暂存到LIST当中反正有主线程进行BUFF的更新
                m_kTempKeepBuffList.Add(kBuff);
            }
            // 更新Buff系统
            UpdateRemoveBuff();

            // The flag is read before OnRecalcBufferProp clears it, so the return value tells the
            // caller whether any buff was added, stacked or removed since the last call.
            bool bResult = m_bRecalcBufferProp;
            // 对Buffer的系统进行一个Reclac
            OnRecalcBufferProp();

            return bResult;
        }

        /// <summary>
        /// Must run after the spare list has been filled: the survivors become the live list, and
        /// the old list is cleared to serve as the empty spare for the next call.
        /// </summary>
        private void UpdateRemoveBuff()
        {
            // 交换双缓冲列表
            var kTemp = m_kBuffs;
            m_kBuffs = m_kTempKeepBuffList;
            m_kTempKeepBuffList = kTemp;
            kTemp = null;
            m_kTempKeepBuffList.Clear();
        }

        /// <summary>
        /// Rebuilds the aggregate from scratch only when flagged. Status buffs set their status
        /// flag, and attribute buffs merge their props scaled by their stack count CurAddNum; buffs
        /// of any other type contribute nothing.
        /// </summary>
        private void OnRecalcBufferProp()
        {
            if (m_bRecalcBufferProp == false)
            {
                return;
            }
            m_bRecalcBufferProp = false;

            // 重新收集BUFF
            m_kBufferEffect.Reset();

            // 重新计算Buff
            BeBuff kBuff = null;
            for (int i = 0; i < m_kBuffs.Count; i++)
            {
                kBuff = m_kBuffs[i];
                if (kBuff.BufferType == BeBufferType.BBT_STATUSBUFF)
                {
                    m_kBufferEffect.BufferStatus[(int) kBuff.BufferStatus] = true;
                }
                else if (kBuff.BufferType == BeBufferType.BBT_ATTRIBBUFF)
                {
                    // 这里倍率可以等于2
                    kBuff.BufferPropHolder.MergeToBufferPropArray(m_kBufferEffect.BufferProps, kBuff.CurAddNum);
                }
            }

        }
        #endregion



    }
}
