/*
 * Declares the game's event delegate types and a static field for each, and supplies default
 * handlers. DelegateDefault.Init binds one handler to each field except
 * kDelegateOnPlayerAbortMagic, which stays null unless set elsewhere. Every default handler is
 * empty except the death handler. That handler marks a dead hero for its revival timer and pays
 * the kill reward to the killer's player or camp. Logic code such as BeUnitMgr.CreateUnit invokes
 * these fields directly, so Init has to run before the events fire.
 */
namespace Logic
{
    //委托写在这里
    internal class DelegateDefault
    {
        /// <summary>
        /// Plain assignment replaces any handler already on a field, so running Init after another
        /// subscriber attached overwrites that subscriber.
        /// </summary>
        public void Init()
        {
            DelegateMethod.kDelegateCreateUnit = OnCreateUnit;    //创建单位委托
            DelegateMethod.kDelegateGameBegin = OnGameBegin;    //游戏开始委托
            DelegateMethod.kDelegateOnTurn = OnTurn;   //游戏回合委托
            DelegateMethod.kDelegateUnitDead = OnUnitDead;   //单位死亡委托
            DelegateMethod.kDelegateUnitReborn = OnUnitReborn;   //单位复活委托
            DelegateMethod.kDelegateSecondEvent = OnSecondEvent;   //秒定时器事件
            DelegateMethod.kDelegateGameEnd = OnGameEnd;    //游戏结束
            DelegateMethod.kDelegateAddUnitInCreateList = OnAddUnitInCreateList;    //添加卡牌时响应

            DelegateMethod.kDelegateOnMissileHitTarget = OnMissileHitTarget;    //子弹(魔法炸弹)击中目标
            DelegateMethod.kDelegateOnMissileCreate = OnMissileCreate;       //子弹(魔法炸弹)创建
            DelegateMethod.kDelegateOnUnitPreDamage = OnUnitPreDamage;       //单位扣血前
            DelegateMethod.kDelegateOnUnitAfterDamage = OnUnitAfterDamage;     //单位扣血后
            DelegateMethod.kDelegateOnPlayerCallHero = OnPlayerCallHero;      //玩家召唤英雄
            DelegateMethod.kDelegateOnPlayerUseMagic = OnPlayerUseMagic;      //玩家使用魔法
            DelegateMethod.kDelegateOnMissileHitPosition = OnMissileHitPosition; // 子弹（魔法炸弹）击中地面
            DelegateMethod.kDelegateOnUnitDodge = OnUnitDodge;   // 单位伤害闪避
        }

        private void OnMissileHitPosition(BeUnit kSrcUnit, int iTarXPos, int iTarYPos)
        {
        }

        private void OnPlayerUseMagic(int iPlayerCamp, int iMagicSkillTypeID)
        {
        }

        private void OnPlayerCallHero(int iPlayerCamp, int iHeroTypeID)
        {
        }

        private void OnUnitPreDamage(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
        }

        private void OnUnitDodge(BeUnit kAttackUnit, BeUnit kDodgeUnit, int iDamage, int iSKillID = -1)
        {
        }

        private void OnUnitAfterDamage(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0)
        {
        }

        private void OnMissileCreate(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
        }

        private void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit)
        {
        }

        private void OnGameBegin()
        {
        }

        private void OnTurn(int iTurn)
        {
        }

        private void OnCreateUnit(BeUnit kUnit)
        {
        }

        private void OnAddUnitInCreateList(int iUnitTypeID)
        {
        }

        private void OnSecondEvent()
        {
        }

        private void OnGameEnd()
        {
        }

        //单位死亡
        private void OnUnitDead(BeUnit kUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
			// A unit with no owner (iPlayerIndex -1) is never treated as a hero here.
			if (kUnit.KAttr.iPlayerIndex >= 0)
			{
				// Compares against the player's current hero ID, so only that hero starts the
				// revival timer.
				if (kUnit.KAttr.iUnitID == BeMain.KLogicMain.GetHeroID(kUnit.KAttr.iPlayerIndex))
				{
				    BeMain.KLogicMain.SetHeroDead(kUnit.KAttr.iPlayerIndex); //设置英雄死亡状态(复活计时)
				}
			}
			
            // With no killer, no money is paid.
            if (kKillerUnit != null)
            {
                // A kill by the unit's own camp pays nothing.
                if (kKillerUnit.KAttr.ICamp == kUnit.KAttr.ICamp)
                {
                    return;
                }

                // The lookup is keyed by the dead unit's type.
                Table.Unit kDeadUnitTableInfo = StaticData.KUnitTableInfo.Get(kUnit.KAttr.iUnitTypeID);

                // A type missing from the unit table pays nothing.
                if (kDeadUnitTableInfo == null)
                {
                    return;
                }

                // When iAddToAllSeat is 0 and the killer belongs to a player, that player alone is
                // paid. Otherwise, including an unowned killer, the whole killer camp gets
                // iDeathMoney from the dead unit's loaded record.
                if (kDeadUnitTableInfo.iAddToAllSeat == 0 && kKillerUnit.KAttr.iPlayerIndex >= 0)
                {
                    BeMain.KLogicMain.AddPlayerMoney(kKillerUnit.KAttr.iPlayerIndex, kUnit.KAttr.kUnitRes.iDeathMoney
					                                 ,true);
                }
                else
                {
                    BeMain.KLogicMain.AddCampMoney(kKillerUnit.KAttr.ICamp, kUnit.KAttr.kUnitRes.iDeathMoney);
                }
                // Runs in both branches and passes the killer's player index, which may be -1 for
                // an unowned killer.
                BeMain.KIClientUIComponents.AddGoldAction(kUnit.KAttr.kUnitRes.iDeathMoney, kKillerUnit.KAttr.iPlayerIndex, kUnit.KAttr.iUnitID, kUnit, kKillerUnit);
            }
        }

        //单位复活
        private void OnUnitReborn(BeUnit kUnit)
        {
        }
    }

    //其他代理,比较重要的代理写在这里,自定义的代理一般写在这里，用于通知到客户端
    public class DelegateMethod
    {
        //游戏开始、结束
        public delegate void OnGameBegin();
        public delegate void OnGameEnd();

        //经过n个回合
        public delegate void OnTurn(int iTurn);

        //单位死亡和复活
        public delegate void OnCreateUnit(BeUnit kUnit);
        /// <summary>
        /// Default values on a delegate type apply when the field is invoked with fewer arguments,
        /// so a death without a skill reports -1.
        /// </summary>
        public delegate void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID = -1);
        public delegate void OnUnitReborn(BeUnit kRebornUnit);
        public delegate void OnAddUnitInCreateList(int iUnitTypeID);

        //每秒触发一次
        public delegate void OnSecondEvent();

        //放魔法炸弹时伤害通知
        public delegate void OnMissileHitTarget(BeUnit kSrcUnit, BeUnit kTarUnit);
        public delegate void OnMissileHitPosition(BeUnit kSrcUnit, int iTarXPos, int iTarYPos);
        public delegate void OnMissileCreate(BeUnit kSrcUnit, BeUnit kTarUnit);
        public delegate void OnUnitDodge(BeUnit kAttackUnit, BeUnit kDodgeUnit, int iDamage, int iSKillID = -1);// 受击者闪避
        /// <summary>
        /// 单位扣血前
        /// </summary>
        /// <param name="kSrcUnit">发起者</param>
        /// <param name="kTarUnit">承受者</param>
        /// <param name="iDamage">伤害值</param>
        /// <param name="iFlag">0：无溅射1：溅射伤害</param>
        public delegate void OnUnitPreDamage(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0);//扣血前
        /// <summary>
        /// 单位扣血后
        /// </summary>
        /// <param name="kSrcUnit">发起者</param>
        /// <param name="kTarUnit">承受者</param>
        /// <param name="iDamage">伤害值</param>
        /// <param name="iFlag">0：无溅射1：溅射伤害</param>
        public delegate void OnUnitAfterDamage(BeUnit kSrcUnit, BeUnit kTarUnit, int iDamage, int iFlag = 0);//扣血后


        //玩家触发的一些事件
        public delegate void OnPlayerUseMagic(int iPlayerIndex, int iMagicSkillTypeID);//玩家使用魔法
        public delegate void OnPlayerCallHero(int iPlayerIndex, int iHeroTypeID);//玩家召唤英雄
        /// <summary>
        /// Init never binds this type's field, so it stays null unless set elsewhere.
        /// </summary>
        public delegate void OnPlayerAbortMagic(int iPlayerIndex, int iMagicSkillTypeID);//玩家终止魔法


        //定义所有代理委托
        public static OnGameBegin kDelegateGameBegin = null;//游戏开始
        public static OnGameEnd kDelegateGameEnd = null;//游戏结束
        public static OnTurn kDelegateOnTurn = null;//游戏某个回合通知
        /// <summary>
        /// CreateUnit invokes this field directly after Init of the unit, so a handler must be
        /// assigned before any unit is created.
        /// </summary>
        public static OnCreateUnit kDelegateCreateUnit = null;//单位创建后一些处理
        public static OnUnitDead kDelegateUnitDead = null;//单位死亡掉钱之类的都可以在这里通知
        public static OnUnitReborn kDelegateUnitReborn = null;//单位复活
        public static OnAddUnitInCreateList kDelegateAddUnitInCreateList = null;//添加卡牌时响应
        public static OnSecondEvent kDelegateSecondEvent = null;//秒定时器事件


        //魔法炸弹伤害监测
        public static OnMissileHitTarget kDelegateOnMissileHitTarget = null;
        public static OnMissileHitPosition kDelegateOnMissileHitPosition = null;
        public static OnMissileCreate kDelegateOnMissileCreate = null;
        public static OnUnitDodge kDelegateOnUnitDodge = null;
        //玩家相关
        public static OnUnitPreDamage kDelegateOnUnitPreDamage = null;
        public static OnUnitAfterDamage kDelegateOnUnitAfterDamage = null;
        public static OnPlayerUseMagic kDelegateOnPlayerUseMagic = null;
        public static OnPlayerCallHero kDelegateOnPlayerCallHero = null;
        public static OnPlayerAbortMagic kDelegateOnPlayerAbortMagic = null;
    }
}
