/*
 * Simulates one visual effect per instance and mirrors its state to the client effect manager.
 * Callers configure it through the setters, call Init once the start point, target, max height and
 * max attack distance are set, and then call Update every tick. Update moves or times the effect
 * according to its type and pushes position, facing, height and pitch to the client. Projectiles
 * that come within 50 units of their goal may deal damage and fire hit delegates, then flag
 * themselves; IsNeedRemove and IsTimeOut expose those flags.
 */
using System;

namespace Logic
{
    public class BeEffect
    {
        private BeUnit kTargetUnit = null; //目标单位
        private int iTargetPositionXPos = 0; //若无目标，则可能为目标坐标
        private int iTargetPositionYPos = 0; //若无目标，则可能为目标坐标
        private BeUnit kOwenUnit = null; //拥有特效的单位
        private bool bNeedRemove = false; //是否需要删除该特效
        private bool bTimeOut = false;  //特效时间是否已结束
        private int iDamage = 0; // 伤害
        private int iMoveSpeed = 0; // 移动速度
        private int iMoveMaxHeight = 0; // 发射的最大抛物线高度 若为0表示平线
        private int iBasePosX = 0; // 　固定坐标X
        private int iBasePosY = 0; // 　固定坐标Y
        private int iID = 0; // 特效编号
        private string kModleFile = "";          //特效模型资源
        private double dEffectFace = 0;   //角色朝向
        private double dHeight = 0; //目前作为抛物线的高度用，但一起发射的物体都是统一高度，故在此也定义为整体高度。
        private double dEffectVFace = 0;   //垂直朝向角
        private int iStartPosX = 0; //计算最大高度时记录的起始点，保持与终点的距离
        private int iStartPosY = 0;
        private int iTargetPosX = 0; //计算距离时。
        private int iTargetPosY = 0;
        private int iDisToTarget = 0;   //用于激光
        private int iMaxAttackDis = 0;  //用于炮弹
        private double dMaxHeight = 0; //总高度
        private BeEffectType kEffectType = BeEffectType.BET_STAY; //　定位类型
        private BeEffectAttackType kEffectAttackType = BeEffectAttackType.BET_SKILL; //　技能类型
        private int iPersistentTime = 0; //　存在的时间
        private int iLastTime = 0; //　已存在的时间
        private double dR = 0; //计算当前高度的参数
        private double dA = 0;

        /// <summary>
        /// BET_ATTACH ages like BET_STAY but returns before the client position update, so its
        /// position is never pushed from here. BET_TARGET_THROW has no case, so it neither moves
        /// nor ages, yet it is still pushed to the client.
        /// </summary>
        public void Update(int iDealTime)
        {
            //根据类型分别处理

            switch (kEffectType)
            {
                case BeEffectType.BET_STAY:
                {
                    UpdateStay(iDealTime);
                }
                    break;
                case BeEffectType.BET_ATTACH:
                {
                    UpdateStay(iDealTime);
                }
                    return;
                case BeEffectType.BET_TARGET_UNIT:
                {
                    UpdateTarget(iDealTime);
                }
                    break;
                case BeEffectType.BET_TARGET_LASER:
                {
                    UpdateLaser(iDealTime);
                }
                    break;
                case BeEffectType.BET_TARGET_POSITION:
                {
                    UpdatePositon(iDealTime);
                }
                    break;
            }

            BeMain.KIClientEffectMgr.UpdateEffectPos(iID, iBasePosX, iBasePosY, dEffectFace, dHeight, dEffectVFace);
            // Only lasers also set a scale, passing the owner-to-target distance computed in
            // UpdateLaser as the last argument.
            if (kEffectType == BeEffectType.BET_TARGET_LASER)
            {
                BeMain.KIClientEffectMgr.UpdateEffectScale(iID, 100, 100, iDisToTarget);
            }
        }

        /// <summary>
        /// Builds the arc used by UpdateTarget and UpdatePositon. dR is half of the start-to-target
        /// distance minus the 50-unit hit radius, the peak is scaled by how much of iMaxAttackDis
        /// the shot covers, and dA makes the parabola zero at both ends. Example: distance 450,
        /// iMoveMaxHeight 300 and iMaxAttackDis 800 give dR 200, a peak of 200 * 2 * 300 / 800 =
        /// 150, and dA of -150 / 40000 = -0.00375.
        /// </summary>
        public void Init()
        {
            int iYPosTemp = kTargetUnit != null ? kTargetUnit.KAttr.iPosY - iStartPosY : iTargetPositionYPos - iStartPosY;
            int iXPosTemp = kTargetUnit != null ? kTargetUnit.KAttr.iPosX - iStartPosX : iTargetPositionXPos - iStartPosX;
            dR = (Math.Sqrt(iYPosTemp*iYPosTemp + iXPosTemp*iXPosTemp) - 50)/2;
            // A zero max distance, or a dR whose integer part is 0, falls back to a flat path with
            // no height.
            if (iMaxAttackDis == 0 || (int)dR == 0)
            {
                dMaxHeight = 0;
                dA = 0;
            }
            else
            {
                dMaxHeight = dR*2*iMoveMaxHeight/iMaxAttackDis;
                dA = -dMaxHeight/(dR*dR);
            }
        }
        /// <summary>
        /// 有流畅型，带有目标的特效
        /// </summary>
        /// <param name="iDealTime"></param>
        private void UpdateTarget(int iDealTime)
        {
            // With a live target, the goal follows the unit each tick; without one, it stays at
            // the last stored position, which is 0,0 if no target was ever read here.
            if (kTargetUnit != null)
            {
                iTargetPosX = kTargetUnit.KAttr.iPosX;
                iTargetPosY = kTargetUnit.KAttr.iPosY;
            }
            int iXPosTemp = iTargetPosX - iBasePosX;
            int iYPosTemp = iTargetPosY - iBasePosY;
            int iDis = BeMath.CalcHypotenuse(iXPosTemp, iYPosTemp);
            // The per-tick step is speed * iDealTime / 1000, e.g. speed 600 and 50 give 30, split
            // along x and y in proportion to the offset.
            int iMoveTemp = (iMoveSpeed*iDealTime)/1000;
            // Arrival means within 50 units. The effect is flagged for removal and, only if a
            // target unit exists, deals area damage and fires the missile-hit delegate; the damage
            // carries the target attack id for BET_ATTACK effects and -1 otherwise.
            if (iDis < 50)
            {
                bNeedRemove = true;

                if (kTargetUnit != null)
                {
                    AttackSkill.TakeAreaDamage(kTargetUnit, iDamage, kOwenUnit,
                        kEffectAttackType == BeEffectAttackType.BET_ATTACK ? AttackSkill.KTargetAttackID : -1);
                    DelegateMethod.kDelegateOnMissileHitTarget(kOwenUnit, kTargetUnit);
                }
            }
            else
            {
                iBasePosX = iBasePosX + (iXPosTemp*iMoveTemp)/iDis;
                iBasePosY = iBasePosY + (iYPosTemp*iMoveTemp)/iDis;
                var dbFace = Math.Atan2(iYPosTemp, iXPosTemp);
                dEffectFace = dbFace;

                // Using the Init example, remaining distances of 450, 250 and 50 give dbTemp
                // values of 200, 0 and -200 and heights of 0, 150 and 0; a zero iMoveMaxHeight
                // leaves height and pitch untouched.
                if (iMoveMaxHeight != 0)
                {
                    double dbOffsetX = iDis - 50;
                    double dbTemp = dbOffsetX - dR;
                    // Height is a parabola over the remaining distance, peaking when that distance
                    // less the 50-unit hit radius equals dR. Its slope becomes the vertical pitch angle.
                    dHeight = dA*dbTemp*dbTemp + dMaxHeight;
                    double dbV = 2*dA*dbTemp;

                    dEffectVFace = Math.Atan(dbV);
                }
            }
        }

        /// <summary>
        /// 停留
        /// </summary>
        /// <param name="iDelaTime"></param>
        private void UpdateStay(int iDelaTime)
        {
            // Only flags a timeout, not removal, and only once elapsed time is strictly past
            // iPersistentTime; the owner has to check IsTimeOut.
            iLastTime += iDelaTime;
            if (iLastTime > iPersistentTime)
            {
                bTimeOut = true;
            }
        }

        /// <summary>
        /// 激光
        /// </summary>
        /// <param name="iDelaTime"></param>
        private void UpdateLaser(int iDelaTime)
        {
            // Unlike UpdateStay, running out of time here flags removal directly, and so does
            // losing either end of the beam.
            iLastTime += iDelaTime;
            if (iLastTime > iPersistentTime)
            {
                bNeedRemove = true;
                return;
            }
            if (kTargetUnit == null || kOwenUnit == null)
            {
                bNeedRemove = true;
                return;
            }
            iTargetPosX = kTargetUnit.KAttr.iPosX;
            iTargetPosY = kTargetUnit.KAttr.iPosY;
            int iXPos = iTargetPosX - kOwenUnit.KAttr.iPosX;
            int iYPos = iTargetPosY - kOwenUnit.KAttr.iPosY;
            iDisToTarget = BeMath.CalcHypotenuse(iXPos, iYPos);
            var dbFace = Math.Atan2(iYPos, iXPos);
            dEffectFace = dbFace;
            // The effect sits at the midpoint between owner and target, using integer halving of
            // the offset, e.g. owner x 100 and target x 300 give 200.
            iBasePosX = (iXPos) / 2 + kOwenUnit.KAttr.iPosX;
            iBasePosY = (iYPos) / 2 + kOwenUnit.KAttr.iPosY;
        }

        private void UpdatePositon(int iDealTime)
        {
            // A target position of exactly 0,0 is treated as unset, so the effect neither moves
            // nor arrives.
            if (iTargetPositionXPos == 0 && iTargetPositionYPos == 0)
            {
                return;
            }
            int iXPosTemp = iTargetPositionXPos - iBasePosX;
            int iYPosTemp = iTargetPositionYPos - iBasePosY;
            int iDis = BeMath.CalcHypotenuse(iXPosTemp, iYPosTemp);
            int iMoveTemp = (iMoveSpeed*iDealTime)/1000;
            if (iDis < 50)
            {
                bNeedRemove = true;
                // Unlike UpdateTarget, area damage lands at the current position and only when
                // iDamage is positive, while the position-hit delegate always fires with the
                // original target coordinates.
                if (iDamage > 0)
                {
                    AttackSkill.TakeAreaDamage(iBasePosX, iBasePosY, iDamage, kOwenUnit,
                        kEffectAttackType == BeEffectAttackType.BET_ATTACK ? AttackSkill.KPositionAttackID : -1);
                }
                DelegateMethod.kDelegateOnMissileHitPosition(kOwenUnit, iTargetPositionXPos, iTargetPositionYPos);
            }
            else
            {
                iBasePosX = iBasePosX + (iXPosTemp*iMoveTemp)/iDis;
                iBasePosY = iBasePosY + (iYPosTemp*iMoveTemp)/iDis;
                var dbFace = Math.Atan2(iYPosTemp, iXPosTemp);
                dEffectFace = dbFace;
                if (iMoveMaxHeight != 0)
                {
                    double dbOffsetX = iDis - 50;
                    double dbTemp = dbOffsetX - dR;
                    dHeight = dA*dbTemp*dbTemp + dMaxHeight;
                    double dbV = 2*dA*dbTemp;

                    dEffectVFace = Math.Atan(dbV);
                }
            }
        }

        public void SetTargetUnit(BeUnit kUnit)
        {
            kTargetUnit = kUnit;
        }

        public void SetTargetPosition(int xPos, int yPos)
        {
            iTargetPositionXPos = xPos;
            iTargetPositionYPos = yPos;
        }

        public void SetOwenUnit(BeUnit kUnit)
        {
            kOwenUnit = kUnit;
        }

        public bool CompareOwnUnit(BeUnit kUnit)
        {
            if (kOwenUnit == kUnit)
                return true;
            return false;
        }

        public void SetEffectType(BeEffectType kType)
        {
            kEffectType = kType;
        }

        public void SetEffectAttackType(BeEffectAttackType kType)
        {
            kEffectAttackType = kType;
        }

        public void SetPersistentTime(int iTime)
        {
            iPersistentTime = iTime;
        }

        public void SetDamage(int iValue)
        {
            iDamage = iValue;
        }

        public void SetMoveSpeed(int iValue)
        {
            iMoveSpeed = iValue;
        }

        public void SetMoveMaxHeight(int iValue)
        {
            iMoveMaxHeight = iValue;
        }

        public void SetBasePos(int iPosX, int iPosY)
        {
            iBasePosX = iPosX;
            iBasePosY = iPosY;
        }

        public void SetStartPos(int iPosX, int iPosY)
        {
            iStartPosX = iPosX;
            iStartPosY = iPosY;
        }

        public void SetID(int iValue)
        {
            iID = iValue;
        }

        public void SetMaxAttackDistance(int iMaxDistance)
        {
            iMaxAttackDis = iMaxDistance;
        }

        public void SetModleFile(string kValue)
        {
            kModleFile = kValue;
        }

        public bool CompareModleFileName(string kValue)
        {
            if (kModleFile == kValue)
                return true;
            return false;
        }

        /// <summary>
        /// IsNeedRemove covers arrival, laser expiry, a lost laser end and SetNeedRemove; IsTimeOut
        /// covers only the stay timer.
        /// </summary>
        public bool IsNeedRemove()
        {
            return bNeedRemove;
        }

        public bool IsTimeOut()
        {
            return bTimeOut;
        }

        public void SetNeedRemove()
        {
            bNeedRemove = true;
        }

        public int GetID()
        {
            return iID;
        }

        public void SetFace(double dbFace)
        {
            dEffectFace = dbFace;
        }

        public enum BeEffectType
        {
            BET_STAY = 0,
            BET_ATTACH,
            BET_TARGET_UNIT,
            BET_TARGET_THROW,
            BET_TARGET_LASER,
            BET_TARGET_POSITION
        };

        public enum BeEffectAttackType
        {
            BET_SKILL = 0,
            BET_ATTACK,
        };
    }
}
