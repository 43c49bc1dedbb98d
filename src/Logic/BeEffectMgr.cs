/*
 * Keeps a list of live logic effects and pairs each with a client-side effect under the same
 * integer ID. It supports moving projectiles aimed at a unit or a point, lasers tied to a unit,
 * effects hung on a unit's attach point, and stationary effects. Every Add method takes its ID
 * from one shared counter, registers the effect through BeMain.KIClientEffectMgr and returns the
 * ID, or returns 0 when it rejects the input. Removal is deferred: RemoveEffect only flags an
 * effect, and the next UpdateEffect deletes flagged effects while advancing all others by the
 * elapsed time.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    public class BeEffectMgr
    {

        /// <summary>
        /// The list is created here and never replaced; ClearAllEffect only empties it.
        /// </summary>
        public BeEffectMgr()
        {
            kAllEffect = new List<BeEffect>();
        }

        // 添加特效-带伤害值
        public int AddEffect(BeUnit kTarUnit, BeUnit kOwenUnit, int iPosX, int iPosY, int iDamage, int iMoveSpeed, int iMaxHeight, int iMaxDistance, string kFileName, BeEffect.BeEffectAttackType kType = BeEffect.BeEffectAttackType.BET_SKILL)
        {
            // A zero speed is rejected before the counter moves, so no ID is used up and the
            // caller gets 0.
            if ( iMoveSpeed == 0 )
            {
                Log.Error("AddEffect BET_TARGET_UNIT iMoveSpeed == 0");
                return 0;
            }
            // The counter is pre-incremented, so with the start value of 50000 the first effect
            // gets ID 50001.
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();
            kEffect.SetDamage(iDamage);
            kEffect.SetTargetUnit(kTarUnit);
            kEffect.SetOwenUnit(kOwenUnit);
            kEffect.SetBasePos(iPosX, iPosY);
            kEffect.SetStartPos(iPosX, iPosY);
            kEffect.SetMoveSpeed(iMoveSpeed);
            kEffect.SetMoveMaxHeight(iMaxHeight);
            
            kEffect.SetMaxAttackDistance( iMaxDistance );
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            // BET_TARGET_UNIT effects carry a target unit, start and base positions, speed, arc
            // height and maximum distance, and Init runs only after all of these are set.
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_TARGET_UNIT);
            kEffect.SetEffectAttackType(kType);
            kEffect.Init();
            kAllEffect.Add(kEffect);

            // The logic effect is stored even when no file is given; in that case nothing is
            // created on the client, and the owner's unit ID is not read.
            if (!string.IsNullOrEmpty(kFileName))
            {
                // The client effect starts at the owner's "Throw Ref" attach point and uses the
                // same ID as the logic effect.
                BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, kOwenUnit.ActGetUnitID(), "Throw Ref", false, 0, 0);
            }

            return iEffectCounter;
        }

        // 添加激光类效果，位置需要强制跟随目标 2014-4-13
        public int AddLaserEffect(BeUnit kTarUnit, BeUnit kOwenUnit, string kFileName, int iPersistentTime, BeEffect.BeEffectAttackType kType = BeEffect.BeEffectAttackType.BET_SKILL)
        {
            // Without a file name nothing is created and 0 is returned.
            if ( string.IsNullOrEmpty(kFileName) ) return 0;
            // The duration is stored per file name on the client manager before the effect is
            // added.
            BeMain.KIClientEffectMgr.SetEffectPersistentTime( kFileName, iPersistentTime );
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();
            kEffect.SetTargetUnit(kTarUnit);
            kEffect.SetOwenUnit(kOwenUnit);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_TARGET_LASER);
            kEffect.SetPersistentTime( iPersistentTime );
            kEffect.SetEffectAttackType(kType);
            kAllEffect.Add(kEffect);

            // The client laser is created at position 0,0 and bound to the owner's "Throw Ref"
            // point; its placement comes from the units rather than a world position.
            BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, 0, 0, kOwenUnit.ActGetUnitID(), "Throw Ref", false, 0, 0);

            return iEffectCounter;
        }

        // 添加悬挂特效类型 2014-4-13
        public int AddHangingEffect(BeUnit kTargetUnit, string kFileName, string kAttachTo, int iPersistentTime)
        {
            if (string.IsNullOrEmpty(kFileName)) return 0;

            BeMain.KIClientEffectMgr.SetEffectPersistentTime(kFileName, iPersistentTime);
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();

            // The unit the effect hangs on is stored as the owner, which is what bExistEffect
            // compares against.
            kEffect.SetOwenUnit(kTargetUnit);
            kEffect.SetBasePos(0, 0);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_ATTACH);
            kEffect.SetPersistentTime(iPersistentTime);
            kAllEffect.Add(kEffect);

            // The client effect is bound to the target's unit ID and to the named attach point
            // kAttachTo.
            BeMain.KIClientEffectMgr.AddHangingEffect(iEffectCounter, kFileName, 0, 0, kTargetUnit.KAttr.iUnitID, kAttachTo);
            return iEffectCounter;
        }
        
        // 添加地点特效-不带伤害值
        public int AddEffect(int iPosX, int iPosY, int iPosZ, BeUnit kOwenUnit, string kFileName, int iPersistentTime, double dbFace = 0, bool bSetZ = false, string kAttach = "")
        {
            if (string.IsNullOrEmpty(kFileName)) return 0;

            BeMain.KIClientEffectMgr.SetEffectPersistentTime(kFileName, iPersistentTime);
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();

            kEffect.SetOwenUnit(kOwenUnit);
            kEffect.SetBasePos(iPosX, iPosY);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_STAY);
            kEffect.SetPersistentTime( iPersistentTime );
            kEffect.SetFace(dbFace);
            kAllEffect.Add(kEffect);

            // When bSetZ is false the client gets a height of 0, and iPosZ is ignored; iPosZ is
            // used only when bSetZ is true.
            if (!bSetZ)
            {
                // A unit ID of -1 places the effect at the given coordinates without binding it to
                // a unit, facing dbFace.
                BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, -1, kAttach, true, dbFace, 0);
            }
            else
            {
                BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, -1, kAttach, true, dbFace, iPosZ);
            }

            return iEffectCounter;
        }

        // 获取特效名字用于伤害通知的特肖携带
        public static string EffectPositionToName(EffectPosition ePos)
        {
            string szName;
            switch ( ePos )
            {
                case EffectPosition.EP_HEAD:
                    szName = "OverHead Ref";
                    break;
                case EffectPosition.EP_CHEST:
                    szName = "Chest Ref";
                    break;
                case EffectPosition.EP_ORIGIN:
                    szName = "Origin Ref";
                    break;
                case EffectPosition.EP_THROW:
                    szName = "Throw Ref";
                    break;
                default:
                    szName = "Origin Ref";
                    break;
            }
            return szName;
        }


        // 添加挂点特殊
        public int AddEffect(BeUnit kTargetUnit, string kFileName, string kAttachTo, int iPersistentTime)
        {
            if (string.IsNullOrEmpty(kFileName)) return 0;

            BeMain.KIClientEffectMgr.SetEffectPersistentTime(kFileName, iPersistentTime );
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();

            kEffect.SetOwenUnit(kTargetUnit);
            // The base position is taken from the target's position at call time and does not
            // follow the unit later.
            kEffect.SetBasePos(kTargetUnit.KAttr.iPosX, kTargetUnit.KAttr.iPosY);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_STAY);
            kEffect.SetPersistentTime(iPersistentTime);
            kAllEffect.Add(kEffect);

            BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, kTargetUnit.KAttr.iPosX, kTargetUnit.KAttr.iPosY, kTargetUnit.KAttr.iUnitID, kAttachTo, true, 0, 0);
            return iEffectCounter;
        }

        // 添加地点特效-带伤害值
        public int AddPositionEffect(BeUnit kTargetUnit, BeUnit kOwenUnit, int iPosX, int iPosY, int iDamage, int iMoveSpeed, int iMaxHeight, int iMaxDistance, string kFileName, BeEffect.BeEffectAttackType kType = BeEffect.BeEffectAttackType.BET_SKILL)
        {
            if (iMoveSpeed == 0)
            {
                Log.Error("AddPositionEffect BET_TARGET_POSITION iMoveSpeed == 0");
                return 0;
            }
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();

            kEffect.SetTargetUnit(kTargetUnit);
            kEffect.SetDamage(iDamage);
            // The target point uses PosX and PosZ as read at creation; the target unit is stored
            // as well.
            kEffect.SetTargetPosition(kTargetUnit.PosX, kTargetUnit.PosZ);
            kEffect.SetOwenUnit(kOwenUnit);
            kEffect.SetBasePos(iPosX, iPosY);
            kEffect.SetStartPos(iPosX, iPosY);
            kEffect.SetMoveSpeed(iMoveSpeed);
            kEffect.SetMoveMaxHeight(iMaxHeight);

            kEffect.SetMaxAttackDistance(iMaxDistance);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_TARGET_POSITION);
            kEffect.SetEffectAttackType(kType);
            kEffect.Init();
            kAllEffect.Add(kEffect);

            if (!string.IsNullOrEmpty(kFileName))
            {
                BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, kOwenUnit.ActGetUnitID(), "Throw Ref", false, 0, 0);
            }

            return iEffectCounter;
        }

        // 添加地点特效-带伤害值 和AddPositionEffect的区别是 目标坐标不需要自动追踪
        public int AddPositionEffect(int iTarPosX, int iTarPosZ, BeUnit kOwenUnit, int iPosX, int iPosY, int iDamage, int iMoveSpeed, int iMaxHeight, int iMaxDistance, string kFileName, BeEffect.BeEffectAttackType kType = BeEffect.BeEffectAttackType.BET_SKILL)
        {
            if (iMoveSpeed == 0)
            {
                Log.Error("AddPositionEffect BET_TARGET_POSITION iMoveSpeed == 0");
                return 0;
            }
            ++iEffectCounter;
            BeEffect kEffect = new BeEffect();

            // A null target unit means the effect flies toward iTarPosX and iTarPosZ only.
            kEffect.SetTargetUnit(null);
            kEffect.SetDamage(iDamage);
            kEffect.SetTargetPosition(iTarPosX, iTarPosZ);
            kEffect.SetOwenUnit(kOwenUnit);
            kEffect.SetBasePos(iPosX, iPosY);
            kEffect.SetStartPos(iPosX, iPosY);
            kEffect.SetMoveSpeed(iMoveSpeed);
            kEffect.SetMoveMaxHeight(iMaxHeight);

            kEffect.SetMaxAttackDistance(iMaxDistance);
            kEffect.SetID(iEffectCounter);
            kEffect.SetModleFile(kFileName);
            kEffect.SetEffectType(BeEffect.BeEffectType.BET_TARGET_POSITION);
            kEffect.SetEffectAttackType(kType);
            kEffect.Init();
            kAllEffect.Add(kEffect);

            if (!string.IsNullOrEmpty(kFileName))
            {
                // The owner may be null here; the client effect is then placed at iPosX and iPosY
                // without binding it to a unit, using -1.
                if (kOwenUnit == null )
                {
                    BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, -1, "Throw Ref", false, 0, 0);
                }
                else
                {
                    BeMain.KIClientEffectMgr.AddEffect(iEffectCounter, kFileName, iPosX, iPosY, kOwenUnit.ActGetUnitID(), "Throw Ref", false, 0, 0);
                }
            }

            return iEffectCounter;
        }

        /// <summary>
        /// Only flags the first match, searching from the end of the list; the client effect is
        /// deleted and the entry removed in the next UpdateEffect, and an unknown ID is ignored.
        /// </summary>
        public void RemoveEffect(int iID)
        {
            for ( int i = kAllEffect.Count - 1; i >= 0; --i )
            {
                BeEffect kEffect = kAllEffect[i];
                if (kEffect.GetID() == iID)
                {
                    kEffect.SetNeedRemove();
                    return;
                }
            }
        }

        /// <summary>
        /// Runs one pass over all effects with the elapsed time iDealTime, removing those flagged
        /// for removal and updating the rest.
        /// </summary>
        public void UpdateEffect(int iDealTime)
        {
            if (kAllEffect.Count == 0)
            { return; }

            // The loop runs backward, so RemoveAt(i) shifts only entries that have already been
            // handled.
            for (int i = kAllEffect.Count - 1; i >= 0; --i)
            {
                // These bounds checks end the pass if an earlier Update call in this loop made the
                // list shorter than i.
                if (i < 0) return;
                if (i >= kAllEffect.Count) return;

                BeEffect kEffect = kAllEffect[i];
                if (kEffect.IsNeedRemove())
                {
                    // A delete is sent to the client only when the effect has not timed out; a
                    // timed-out effect is just dropped from the list.
                    if (kEffect.IsTimeOut() == false)
                    {
                        BeMain.KIClientEffectMgr.DelEffect(kEffect.GetID());
                    }
                    kAllEffect.RemoveAt(i);
                }
                else
                    kEffect.Update(iDealTime);
            }
        }

        /// <summary>
        /// Unlike UpdateEffect, this sends a client delete for every stored effect, whether flagged
        /// or timed out, then empties the list at once.
        /// </summary>
        public void ClearAllEffect()
        {
            if ( kAllEffect.Count == 0 )
            { return; }

            for (int i = kAllEffect.Count - 1; i >= 0; --i)
            {
                BeEffect kEffect = kAllEffect[i];
                BeMain.KIClientEffectMgr.DelEffect(kEffect.GetID());
            }
            kAllEffect.Clear();
        }

        //判断是否存在相同的挂载点特效
        public bool bExistEffect(BeUnit kBeUnit, string szName)
        {
            for (int i = 0; i < kAllEffect.Count; i++)
            {
                BeEffect kEffect = kAllEffect[i];
                if (kEffect.IsNeedRemove() || kEffect.IsTimeOut())
                    continue;

                if (kEffect.CompareModleFileName(szName) && kEffect.CompareOwnUnit(kBeUnit))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts active effects with this file name across all owners, skipping flagged and
        /// timed-out entries; it returns 0 when none match.
        /// </summary>
        public int ExistEffectNum(string szName)
        {
            int iCount = 0;
            for (int i = 0; i < kAllEffect.Count; i++)
            {
                BeEffect kEffect = kAllEffect[i];
                if (kEffect.IsNeedRemove() || kEffect.IsTimeOut())
                    continue;

                if (kEffect.CompareModleFileName(szName))
                {
                    iCount += 1;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Holds effects in the order they were added; flagged entries stay here until the next
        /// UpdateEffect.
        /// </summary>
        List<BeEffect> kAllEffect;
        /// <summary>
        /// The last ID handed out, shared by all Add methods and used as the client effect ID as
        /// well; 0 is never returned for an effect that was stored.
        /// </summary>
        int iEffectCounter = 50000;
 

    }
}
