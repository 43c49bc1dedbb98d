/*
 * Holds the additive and percentage parts of buff properties, and folds one buff's set of them,
 * scaled by its stack count, into a per-type array. BeBufferProp pairs an abs amount with a per
 * percentage that defaults to 100. BeBufferPropHolder keeps at most one prop per property type in
 * a dictionary, and MergeToBufferPropArray combines them into a destination array indexed by the
 * enum value.
 */
using System.Collections.Generic;

namespace Logic
{
    public class BeBufferProp
    {
        /// <summary>
        /// 加法部分
        /// </summary>
        public int abs;
        /// <summary>
        /// 百分比部分　default = 100
        /// </summary>
        public int per;

        public BeBufferProp(int abs = 0, int per = 100)
        {
            this.abs = abs;
            this.per = per;
        }

        public void Reset(int abs = 0, int per = 100)
        {
            this.abs = abs;
            this.per = per;
        }
    }

    public class BeBufferPropHolder
    {
        /// <summary>
        /// 属性列表
        /// </summary>
        public Dictionary<BeBufferPropType, BeBufferProp> BufferProps
        {
            get { return m_kBufferProps; }
        }

        /// <summary>
        /// 属性列表
        /// </summary>
        private Dictionary<BeBufferPropType, BeBufferProp> m_kBufferProps = new Dictionary<BeBufferPropType, BeBufferProp>();

        public BeBufferPropHolder()
        {
        }

        /// <summary>
        /// 读取单位属性值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public BeBufferProp GetBufferProp(BeBufferPropType type)
        {
            // Returns null for a type with no entry.
            BeBufferProp kResult = null;
            if (m_kBufferProps.TryGetValue(type, out kResult))
            {
                return kResult;
            }
            return null;
        }

        /// <summary>
        /// 添加单位属性
        /// </summary>
        /// <param name="type"></param>
        /// <param name="unitAttr"></param>
        public void AddBufferProp(BeBufferPropType type, BeBufferProp unitAttr)
        {
            // Overwrites any existing entry, so each type holds exactly one prop.
            if (m_kBufferProps.ContainsKey(type) == true)
            {
                m_kBufferProps[type] = unitAttr;
            }
            else
            {
                m_kBufferProps.Add(type, unitAttr);
            }
        }

        /// <summary>
        /// 移除Buffer
        /// </summary>
        /// <param name="type"></param>
        public void RemoveBufferProp(BeBufferPropType type)
        {
            m_kBufferProps.Remove(type);
        }

        /// <summary>
        /// Each destination slot must already hold a BeBufferProp. abs grows linearly with the
        /// stack count, while the source per acts as a delta on 100 that is multiplied into the
        /// destination. For example, destination per 100 with source per 20 and count 2 gives 100 *
        /// 140 / 100 = 140, and a later source per -10 with count 1 gives 140 * 90 / 100 = 126,
        /// truncating at each step.
        /// </summary>
        public void MergeToBufferPropArray(BeBufferProp[] kDstBufferProps, int iCurAddNum)
        {
            int iArrIndex;
            BeBufferProp kDstProp;
            BeBufferProp kSrcProp;
            // 拷贝数据 in KeyValue(type, BeBufferPropType), (type, UnitAttr)
            foreach (KeyValuePair<BeBufferPropType, BeBufferProp> item in m_kBufferProps)
            {
                iArrIndex = (int)item.Key;
                kDstProp = kDstBufferProps[iArrIndex];
                kSrcProp = item.Value;
                // Modify data 加成部分直接填加
                kDstProp.abs += kSrcProp.abs * iCurAddNum;
                // 倍率部分需要改变
                kDstProp.per = (kDstProp.per * (100 + (kSrcProp.per * iCurAddNum))) / 100;
            }
        }
    }
}
