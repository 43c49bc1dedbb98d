namespace Logic
{
    /// <summary>
    /// Members before BBA_MAX_PROPTYPE are attribute buffs. BBA_MAX_PROPTYPE works as a count, so
    /// new attributes must be inserted before it.
    /// </summary>
    public enum BeBufferPropType
    {
        BBA_UPPER_HP = 0,       //上限生命 乘
        BBA_ATTACK_NUM,        //攻击力  加
        BBA_ATTACK_SPEED,      //攻击速度  乘
        BBA_MOVE_SPEED,        //移动速度 乘
        BBA_DAMAGE_BOUNCE,     //伤害弹射
        BBA_DAMAGE_APPEND,     //增加伤害
        BBA_GAIN_HP,           //每秒生命恢复
        BBA_TREAT_APPEND,      //增加治疗
        BBA_MONEY_APPEND,      //获得金钱
        BBA_BEDAMEGE,          //承受伤害
        BBA_BLIND,             //失明 AI用
        BBA_ATTACK_RANGE,      //攻击距离
        BBA_CRIT_HIT,          //暴击几率
        BBA_DODGE,             //闪避几率
        BBA_IGNORE_MAX_DAMAGE, //免疫最大值伤害
        BBA_IGNORE_MIN_DAMAGE, //免疫最小值伤害
        //新增单位克制
        BBA_CORE_SENTINEL,      //核心加成前锋
        BBA_CORE_GUARD,         //核心加成守卫
        BBA_CORE_UNDEAD,        //核心加成不死
        BBA_SENTINEL_TO_GUARD,  //前锋破防·战士
        BBA_SENTINEL_TO_UNDEAD, //前锋破防·不死
        BBA_GUARD_TO_SENTINEL,  //守卫破防·前锋
        BBA_GUARD_TO_UNDEAD,    //守卫破防·不死
        BBA_UNDEAD_TO_SENTINEL, //不死破防·前锋
        BBA_UNDEAD_TO_GUARD,    //不死破防·守卫
        /// <summary>
        /// Currently equals 25.
        /// </summary>
        BBA_MAX_PROPTYPE,      //属性类Buff最大量 加属性的放在前面  //25
    };

    /// <summary>
    /// BBS_MAX_STATUS works as a count, so new statuses go before it.
    /// </summary>
    public enum BeBufferStatus   //状态类Buff  都是互斥的
    {
        BBS_NONE = 0,
        BBS_CANNOT_MOVE, //禁止移动
        BBS_MAGIC_IMMUNE,   //魔法免疫
        BBS_CANNOT_ATTACK, //禁止攻击
        BBS_CANNOT_SKILL,  //禁止普通技能
        BBS_STUN,          //眩晕
        BBS_USE_SKILL,   //使用技能
        BBS_USE_ATTACK,  //使用普通攻击
        BBS_INVINCIBLE,     //无敌
        BBS_FLY,            //飞行
        BBS_KILL_UNIT,      //击杀目标
        BBS_TRUE_DAMAGE,   //真实伤害
        BBS_BLOCK,         //格挡  免疫伤害
        BBS_MAX_STATUS,    //状态类Buff最大量
    }

    public enum BeBufferNumType
    {
        BBN_NONE = 0,
        BBN_ABS, //绝对值
        BBN_PER, //百分比
    }

    public enum BeBuffActTimeType
    {
        ActNow,         //立即触发生效
        UnitCreate,     //单位被创建
    }

    public enum BeBufferType
    {
        BBT_NONE = 0,
        BBT_STATUSBUFF,
        BBT_ATTRIBBUFF,
    }
}
