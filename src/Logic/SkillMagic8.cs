/*
 * Runs the same flag-driven cycle as SkillMagic4. The first DoSomeThing while usable opens an 800
 * ms window, and later calls inside the window move the target point. Update, clocked by
 * iSkillAllTime, resolves the blast when the window ends and then holds the skill in cooldown
 * until iEnterCDTime + iCDTime + iPersistentTime. It differs in skill ID 108, the final lookup
 * flag, skipping base buildings, its own effect, and exposing the window through
 * IsMagicInPersistent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 大招
    /// </summary>
    class SkillMagic8:BeSkill
    {
        int iSkillAllTime = 0;

        int iEnterCDTime = 0;

        bool bInCD = false;

        bool bInPersistent = false;
        bool bFirstUse = true;

        bool bCanUse = true;

        /// <summary>
        /// These defaults are replaced by skill table values in SetBaseUnit.
        /// </summary>
        int iAtkRange = 4000;
        int iDamage = 180000;

        int iEnterSkillTime = 0;
        int iPersistentTime = 800;
        int iCDTime = 30000;

        int iSkillPosX = 0;
        int iSkillPosY = 0;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 108);

            iCDTime = kSkillRes.iSkillCdTime;
            iAtkRange = kSkillRes.iSkillScope;
            iDamage = kSkillRes.iSkillDamageNum;
        }

        public override void Update(int iDeltaTime , int iPlayerIndex)
        {
            iSkillAllTime += iDeltaTime;

            if (bInCD)
            {
                // Cooldown starts after the window: a window opened at 5000 with iCDTime 30000
                // ends after 5800, and cooldown ends after 35800.
                if (iSkillAllTime > iEnterCDTime + iCDTime + iPersistentTime)
                {
                    bInCD = false;
                    bFirstUse = true;
                    BeMain.KLogicMain.SetMagicEnable(true, iPlayerIndex);
                }
            }
            else
            {
                if (bInPersistent)
                {
                    BeMain.KLogicMain.SetMagicEnable(false, iPlayerIndex);
                    if (iSkillAllTime > iEnterCDTime + iPersistentTime)
                    {
                        bInCD = true;
                        bFirstUse = false;
                        bCanUse = false;
                        bInPersistent = false;
                        
                        Log.Debug(iSkillPosX +" , " +iSkillPosY);

                        // Enemies within iAtkRange of the last chosen point; the final argument is
                        // true here, where SkillMagic4 passes false.
                        List<BeUnit> list = BeSkill.FindEnemyUnitAtPoint(iSkillPosX, iSkillPosY, iAtkRange,
                            BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex), true, true);

                        for (int i = 0; i < list.Count; i++)
                        {
                            BeUnit kEnemy = list[i];

                            // 北极星大招对N塔无效
                            if (!kEnemy.KAttr.bBaseBuilding)
                            {
                                kEnemy.OnBeDamaged(iDamage, m_kBaseUnit, m_iSkillTypeID, 0);
                                BeMain.KIClientMain.SetMagicSkillDamage(kEnemy.ActGetUnitID(), iDamage, iPlayerIndex);
                            }
                        }
                    }
                }
                else
                {
                    // Usability returns on the first Update after cooldown ends, not in the same
                    // tick.
                    bCanUse = true;
                }
            }
        }

        public override bool DoSomeThing(int iPosX, int iPosY, long iHitUnitID, int iCamp)
        {
            bool bRet = false;

            if (bCanUse)
            {
                if (bFirstUse)
                {
                    bFirstUse = false;
                    bInPersistent = true;
                    iEnterCDTime = iSkillAllTime;

                    bRet = true;
                }
            }

            // Every call during the window, including those returning false, respawns the effect
            // and moves the blast point.
            if (bInPersistent)
            {
                BeMain.KLogicMain.KEffectMgr.AddEffect(iPosX, iPosY, 0, m_kBaseUnit, "bkill01", 3500, 90, false, "");

                iSkillPosX = iPosX;
                iSkillPosY = iPosY;
            }

            return bRet;
        }

        /// <summary>
        /// True only between the opening call and the Update that resolves the blast.
        /// </summary>
        public override bool IsMagicInPersistent()
        {
            return bInPersistent;
        }
    }
}
