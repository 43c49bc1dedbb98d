/*
 * Casts a straight band of flame at a random enemy and burns everything inside the band on a fixed
 * beat while the cast lasts. ShouldCast picks the target. BeginCast turns the owner toward it and
 * stores the sine and cosine used to rotate offsets into the flame's frame. CastSkill switches
 * burning on, and UpdateCasting then calls BurnEnemy every KFlameInterval ms. BurnEnemy narrows a
 * circular search with IsUnitInRect, and each level adds buffs by overriding BurnUnit and chaining
 * to base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    internal class UnitSkill_302301 : BeSkill
    {
        private const int KFlameInterval = 268;     // 熊熊烈火持续间隔, 0.268秒
        private const int KFlameWidth = 500;        // 熊熊烈火延伸的长度
        private const int KFlameHeight = 250;       // 熊熊烈火烧伤的高度

        /// <summary>
        /// Stays false from BeginCast until CastSkill runs, so no burning happens before the cast
        /// point.
        /// </summary>
        private bool m_bShouldBurn;
        private int m_iBurnTime;
        /// <summary>
        /// Sine and cosine of the negated facing angle, shared by every IsUnitInRect call during
        /// one cast.
        /// </summary>
        private double m_dSinR;
        private double m_dCosR;
        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302301);
        }

        protected override bool ShouldCast()
        {
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange, true, true, true, true);
            if (kEnemyUnitList.Count > 0)
            {
                // Only the ID is kept; BeginCast looks the unit up again and gives up if it is
                // gone.
                m_iSkillTarget = GetRandomUnit(kEnemyUnitList).ActGetUnitID();
                return true;
            }
            else
                return false;
        }

        protected override void BeginCast()
        {
            BeUnit kEnemy = GetUnitByID(m_iSkillTarget);
            if (kEnemy == null)
                return;
            ShowSkillName();
            int iOffsetX = kEnemy.PosX - m_kBaseUnit.PosX;
            int iOffSetZ = kEnemy.PosZ - m_kBaseUnit.PosZ;
            // Atan2 gives the angle in radians in the XZ plane: an enemy straight along +X gives
            // 0, and one straight along +Z gives π/2.
            double dR = Math.Atan2(iOffSetZ, iOffsetX); // 得到角度
            m_kBaseUnit.KAttr.fFace = dR;
            // The facing is also set in the path finder so movement agrees with the stored fFace.
            BeMain.KIPathFinder.SetUnitFace(m_kBaseUnit.KAttr.iIdx, m_kBaseUnit.KAttr.pkAgent, dR);
            // The angle is negated so that IsUnitInRect rotates offsets back into a frame where
            // the flame runs along the local H axis.
            m_dSinR = Math.Sin(-dR);
            m_dCosR = Math.Cos(-dR);
            m_iBurnTime = 0;
            m_bShouldBurn = false;
            PlaySkillAction(UnitActionType.Skill_A, -1);
        }

        protected override bool CastSkill()
        {
            m_bShouldBurn = true;
            PlayEffectAtUnit(m_kBaseUnit, m_sEffectFrom, m_iActionTime, EffectPosition.EP_THROW); // 播放那一下是kBaseUnit的颜色
            return true;
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            if (!m_bShouldBurn)
                return;
            m_iBurnTime += iDeltaTime; // 这个东西实际上有10多毫秒的误差
            if (m_iBurnTime >= KFlameInterval && m_bShouldBurn)
            {
                // Subtracting the interval keeps the leftover time: a 300 ms delta burns once and
                // keeps 32 ms. Only one burn happens per update, however large the delta.
                m_iBurnTime -= KFlameInterval;
                BurnEnemy();
            }
        }
        private void BurnEnemy()
        {
            // The 500-unit circle is only a first cut; the loop below removes anything outside the
            // flame band.
            List<BeUnit> kEnemyUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, KFlameWidth, true, true, true, true);
            int iIndex = kEnemyUnitList.Count - 1;
            // The list is walked backwards so that RemoveAt does not shift entries that have not
            // been checked yet.
            for (; iIndex >= 0; iIndex--)
            {
                BeUnit kEnemy = kEnemyUnitList[iIndex];
                if (!IsUnitInRect(kEnemy))
                {
                    kEnemyUnitList.RemoveAt(iIndex);
                }
            }

            for (iIndex = 0; iIndex < kEnemyUnitList.Count; ++iIndex)
            {
                BurnUnit(kEnemyUnitList[iIndex]);
            }
        }

        /// <summary>
        /// Flag 0 makes a plain skill hit; each level's override calls base first, so the damage
        /// always comes before its own buffs.
        /// </summary>
        protected virtual void BurnUnit(BeUnit kUnit)// 燃烧实际上是一个添加效果
        {
            DamageUnit(kUnit, 0);
        }

        protected override void EndCast()
        {
            // Puts the owner back into its walk action once the cast finishes.
            m_kBaseUnit.ActSetUnitAction(UnitActionType.Walk, KFlameWidth);
        }
        // 只有XZ平面就好，因为高度是已知的
        protected bool IsUnitInRect(BeUnit kUnit)
        {
            // 算直线近点距离，可以根据面积比较：S = DX*DZ 与 S = aH + bH
            int iOffsetX = kUnit.PosX - m_kBaseUnit.PosX; // 相对距离，可以表现出相对位置
            // The X offset is pulled toward the caster by half the target's collision size, so a
            // unit whose body edge is in the band counts as hit.
            if (Math.Abs(iOffsetX) > kUnit.KAttr.kUnitRes.iCollision / 2)
            {
                if (iOffsetX > 0)
                {
                    iOffsetX -= kUnit.KAttr.kUnitRes.iCollision / 2;
                }
                else
                {
                    iOffsetX += kUnit.KAttr.kUnitRes.iCollision / 2;
                }
            }
            int iOffsetZ = kUnit.PosZ - m_kBaseUnit.PosZ;
            // H is the distance along the facing direction and W is the sideways offset. For a
            // facing angle of 0, H equals X and W equals Z.
            int iOffsetH = (int)((iOffsetX*m_dCosR) - iOffsetZ*m_dSinR);
            int iOffsetW = (int)((iOffsetX*m_dSinR) + iOffsetZ*m_dCosR);
            // The band runs from the caster out to KFlameWidth plus half the target's collision
            // size, and is 250 wide. Example at angle 0: a target at X 300 with collision 100 is
            // shifted to 250, and with Z 50 it gives H 250 and W 50, which is inside.
            bool bIsInRect = iOffsetH >= 0 && iOffsetH <= (KFlameWidth + kUnit.KAttr.kUnitRes.iCollision / 2) && iOffsetW >= -125 && iOffsetW <= 125; // 高度是可以确定的
            return bIsInRect;
        }
    }

    // 二级
    internal class UnitSkill_302302 : UnitSkill_302301
    {
        private const int KAttackSlowBuff = 3023021; // 攻击减速状态
        private const int kMoveSlowBuff = 3023022; // 移动减速

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302302);
        }

        /// <summary>
        /// Level 2 adds an attack slow and a move slow to each burned unit on top of the damage.
        /// </summary>
        protected override void BurnUnit(BeUnit kUnit)
        {
            base.BurnUnit(kUnit);
            kUnit.AddUnitBuff(m_kBaseUnit, KAttackSlowBuff);
            kUnit.AddUnitBuff(m_kBaseUnit, kMoveSlowBuff);
        }
    }

    // 三级
    internal class UnitSkill_302303 : UnitSkill_302302
    {
        private const int KDamageIncreaseBuff = 3023031;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302303);
        }

        protected override void BurnUnit(BeUnit kUnit)
        {
            // Level 3 also applies the damage-increase buff, after the level-2 slows.
            base.BurnUnit(kUnit);
            kUnit.AddUnitBuff(m_kBaseUnit, KDamageIncreaseBuff);
        }
    }

    // 四级
    internal class UnitSkill_302304 : UnitSkill_302303
    {
        private const int KDamageOfTimeBuff = 3023041;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 302304);
        }

        protected override void BurnUnit(BeUnit kUnit)
        {
            // Level 4 adds a damage-over-time buff after every lower-level effect.
            base.BurnUnit(kUnit);
            kUnit.AddUnitBuff(m_kBaseUnit, KDamageOfTimeBuff);
        }
    }
}
