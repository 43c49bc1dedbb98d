/*
 * Parses the skill XML table into Skill rows kept in a document-order list and a map keyed by
 * iSkillTypeID. Load fills all 29 fields by plain text reads or decimal int parses, with an empty
 * string or 0 for a missing attribute. A row with no iSkillTypeID therefore lands under key 0.
 * Get, At and GetSize only read what Load built.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析技能表表数据
    /// 对应Table/SkillTable.xml
    /// </summary>
    public class Skill
    {
        public int iSkillTypeID; // ID
        public string sSkillName; // 名称
        public string sSkillDesc; // 技能详细描述
        public string sSkillClass; // 占位1
        public int iSkillCdTime; // 技能CD时间 单位毫秒
        public int iSkillEnterCdTime; // 占位
        public int iCastPoint; // 施法延时时间 伤害点时间
        public int iSkillActionTime; // 技能结束时间 单位毫秒 结束时间比施法时间和伤害时间都长的话
        public int iSkillSpellDis; // 施法距离
        public int iSkillScope; // 影响范围半径
        public int iSkillDamageType; // 伤害类型 1是物伤
        /// <summary>
        /// Parsed with int.Parse, so negative values in the table are accepted.
        /// </summary>
        public int iSkillDamageNum; // 技能伤害倍数 香草为1 正数为增益 负数为减益
        public int iSkillDamageComm; // 技能伤害增加数值
        public string sSkillEffect; // 技能特效
        /// <summary>
        /// An absent attribute becomes string.Empty, not null.
        /// </summary>
        public string sSkillMissile; // 投射物特效 如果为空则为瞬发技能
        public int iSkillMissileSpeed; // 投射物速度米/秒
        /// <summary>
        /// The attribute Load reads uses this exact capitalisation. XML attribute names are
        /// case-sensitive, so a column spelled differently leaves this 0.
        /// </summary>
        public int iSKillMissileHeight; // 投射物浮空高度(米)
        public string sSkillIcon; // 技能图标
        public string sSkillSound; // 技能音效
        public int iSoundNum; // 占位
        public string sSkillVoice; // 技能语音
        public int iSkillkind; // 技能类型：目标类型 单位技能1 英雄技能2 指向型技能3 非指向型技能4 魔法技能5
        public int iSkillBufferTypeID; // BUFF ID
        public int iSkillStopTarget; // 是否停止逃跑
        public string sSkillActionName; // 技能动画
        /// <summary>
        /// Load reads an attribute named exactly iSkillTatgetCamp, and likewise iSkillTatgetType; a
        /// column with any other spelling leaves the field 0.
        /// </summary>
        public int iSkillTatgetCamp; // 发动目标类型1.友方，2.敌方，3.全体性技能
        public int iSkillTatgetType; // 目标类型1.空中2.地面3.全体
        public int iSkillTargetNum; // 目标数量,占位用途20130627
        public int iSkillEffectTime; // 技能特效停留时间– skilleffect //技能持续效果时间 20131117
    }

    public class SkillConfig
    {
        List<Skill> m_kDatas = new List<Skill>();
        /// <summary>
        /// Holds the first row per iSkillTypeID only; later duplicates remain reachable through At.
        /// </summary>
        Dictionary<int, Skill> m_kMapDatas = new Dictionary<int, Skill>();

        public SkillConfig() { }
        public string GetXmlName()
        {
            // Table name reported by this config; Load does not use it.
            return "Skill";
        }

        /// <summary>
        /// Appends on each call and returns true. Malformed XML, a missing root element, a
        /// non-element child, or a non-integer numeric attribute throws and leaves the rows parsed
        /// so far in place.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            // SelectSingleNode returns null without a root element, making ChildNodes throw
            // NullReferenceException.
            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            // Each child of the root must be an element; a comment node fails the cast and throws
            // InvalidCastException.
            foreach (XmlElement element in root)
            {
                Skill data = new Skill();
                // An empty value such as iSkillTypeID="" is present but not numeric, so int.Parse
                // throws FormatException rather than giving 0.
                data.iSkillTypeID = element.Attributes["iSkillTypeID"] == null ? 0 : int.Parse(element.Attributes["iSkillTypeID"].Value);
                data.sSkillName = element.Attributes["sSkillName"] == null ? string.Empty : element.Attributes["sSkillName"].Value;
                data.sSkillDesc = element.Attributes["sSkillDesc"] == null ? string.Empty : element.Attributes["sSkillDesc"].Value;
                data.sSkillClass = element.Attributes["sSkillClass"] == null ? string.Empty : element.Attributes["sSkillClass"].Value;
                // Values beyond int range, e.g. 3000000000, throw OverflowException.
                data.iSkillCdTime = element.Attributes["iSkillCdTime"] == null ? 0 : int.Parse(element.Attributes["iSkillCdTime"].Value);
                data.iSkillEnterCdTime = element.Attributes["iSkillEnterCdTime"] == null ? 0 : int.Parse(element.Attributes["iSkillEnterCdTime"].Value);
                data.iCastPoint = element.Attributes["iCastPoint"] == null ? 0 : int.Parse(element.Attributes["iCastPoint"].Value);
                data.iSkillActionTime = element.Attributes["iSkillActionTime"] == null ? 0 : int.Parse(element.Attributes["iSkillActionTime"].Value);
                data.iSkillSpellDis = element.Attributes["iSkillSpellDis"] == null ? 0 : int.Parse(element.Attributes["iSkillSpellDis"].Value);
                data.iSkillScope = element.Attributes["iSkillScope"] == null ? 0 : int.Parse(element.Attributes["iSkillScope"].Value);
                data.iSkillDamageType = element.Attributes["iSkillDamageType"] == null ? 0 : int.Parse(element.Attributes["iSkillDamageType"].Value);
                data.iSkillDamageNum = element.Attributes["iSkillDamageNum"] == null ? 0 : int.Parse(element.Attributes["iSkillDamageNum"].Value);
                data.iSkillDamageComm = element.Attributes["iSkillDamageComm"] == null ? 0 : int.Parse(element.Attributes["iSkillDamageComm"].Value);
                // Text fields such as this one are stored as read; Load does not check that the
                // named asset exists.
                data.sSkillEffect = element.Attributes["sSkillEffect"] == null ? string.Empty : element.Attributes["sSkillEffect"].Value;
                data.sSkillMissile = element.Attributes["sSkillMissile"] == null ? string.Empty : element.Attributes["sSkillMissile"].Value;
                data.iSkillMissileSpeed = element.Attributes["iSkillMissileSpeed"] == null ? 0 : int.Parse(element.Attributes["iSkillMissileSpeed"].Value);
                data.iSKillMissileHeight = element.Attributes["iSKillMissileHeight"] == null ? 0 : int.Parse(element.Attributes["iSKillMissileHeight"].Value);
                data.sSkillIcon = element.Attributes["sSkillIcon"] == null ? string.Empty : element.Attributes["sSkillIcon"].Value;
                data.sSkillSound = element.Attributes["sSkillSound"] == null ? string.Empty : element.Attributes["sSkillSound"].Value;
                data.iSoundNum = element.Attributes["iSoundNum"] == null ? 0 : int.Parse(element.Attributes["iSoundNum"].Value);
                data.sSkillVoice = element.Attributes["sSkillVoice"] == null ? string.Empty : element.Attributes["sSkillVoice"].Value;
                // Stored as the raw number; Load does not restrict it to the kinds listed on the
                // field.
                data.iSkillkind = element.Attributes["iSkillkind"] == null ? 0 : int.Parse(element.Attributes["iSkillkind"].Value);
                data.iSkillBufferTypeID = element.Attributes["iSkillBufferTypeID"] == null ? 0 : int.Parse(element.Attributes["iSkillBufferTypeID"].Value);
                data.iSkillStopTarget = element.Attributes["iSkillStopTarget"] == null ? 0 : int.Parse(element.Attributes["iSkillStopTarget"].Value);
                data.sSkillActionName = element.Attributes["sSkillActionName"] == null ? string.Empty : element.Attributes["sSkillActionName"].Value;
                data.iSkillTatgetCamp = element.Attributes["iSkillTatgetCamp"] == null ? 0 : int.Parse(element.Attributes["iSkillTatgetCamp"].Value);
                data.iSkillTatgetType = element.Attributes["iSkillTatgetType"] == null ? 0 : int.Parse(element.Attributes["iSkillTatgetType"].Value);
                data.iSkillTargetNum = element.Attributes["iSkillTargetNum"] == null ? 0 : int.Parse(element.Attributes["iSkillTargetNum"].Value);
                data.iSkillEffectTime = element.Attributes["iSkillEffectTime"] == null ? 0 : int.Parse(element.Attributes["iSkillEffectTime"].Value);

                // Added to the list before the map check, so the list holds every row.
                m_kDatas.Add(data);
                // Checked rather than assigned, so the first row for an ID is kept.
                if (!m_kMapDatas.ContainsKey(data.iSkillTypeID))
                {
                    m_kMapDatas[data.iSkillTypeID] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Null when no row has that iSkillTypeID.
        /// </summary>
        public Skill Get(int iSkillTypeID)
        {
            Dictionary<int, Skill> kMap = m_kMapDatas;
            Skill retValue = null;
            if (!kMap.TryGetValue(iSkillTypeID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Index in load order; throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Skill At(int index)
        {
            return m_kDatas[index];
        }

        /// <summary>
        /// Counts every loaded row, including duplicates the map dropped.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
