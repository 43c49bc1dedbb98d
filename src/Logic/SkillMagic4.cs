/*
 * Implements a delayed area blast with flags rather than a state enum, clocked by iSkillAllTime,
 * which Update advances each tick. The first DoSomeThing while usable opens an 800 ms window and
 * returns true; every DoSomeThing during the window respawns the effect and moves the target
 * point. When the window ends, Update damages enemies within iAtkRange of the last point, reports
 * each hit and enters cooldown; once that expires, magic is re-enabled and the next cast is
 * allowed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 闪电球
    /// </summary>
    class SkillMagic4:BeSkill
    {
        int iSkillAllTime = 0;

        /// <summary>
        /// Holds the time the window opened; both the window end and the cooldown end are measured
        /// from it.
        /// </summary>
        int iEnterCDTime = 0;

        bool bInCD = false;

        bool bInPersistent = false;
        bool bFirstUse = true;

        bool bCanUse = true;

        /// <summary>
        /// These defaults are replaced by skill table values in SetBaseUnit.
        /// </summary>
        int iAtkRange = 700;
        int iDamage = 300;

        int iEnterSkillTime = 0;
        int iPersistentTime = 800;
        int iCDTime = 30000;

        int iSkillPosX = 0;
        int iSkillPosY = 0;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 104);

            iCDTime = kSkillRes.iSkillCdTime;
            iAtkRange = kSkillRes.iSkillScope;
            iDamage = kSkillRes.iSkillDamageNum;
        }

        public override void Update(int iDeltaTime , int iPlayerIndex)
        {
            iSkillAllTime += iDeltaTime;

            if (bInCD)
            {
                // Cooldown counts from the end of the window: opened at 10000 with iCDTime 30000,
                // the window closes after 10800 and cooldown ends after 40800.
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

                        List<BeUnit> list = BeSkill.FindEnemyUnitAtPoint(iSkillPosX, iSkillPosY, iAtkRange,
                            BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex), true, false);

                        for (int i = 0; i < list.Count; i++)
                        {
                            BeUnit kEnemy = list[i];
                            kEnemy.OnBeDamaged(iDamage, m_kBaseUnit, m_iSkillTypeID, 0);
                            BeMain.KIClientMain.SetMagicSkillDamage(kEnemy.ActGetUnitID(), iDamage, iPlayerIndex);
                        }
                    }
                }
                else
                {
                    // bCanUse comes back only on an Update outside both cooldown and window, one
                    // tick after cooldown ends.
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

            // Also runs for later calls inside the window, which return false but still respawn
            // the effect and move the blast point.
            if (bInPersistent)
            {
                BeMain.KLogicMain.KEffectMgr.AddEffect(iPosX, iPosY, 0, m_kBaseUnit, "MA02_hit02", 3500, 0, false, "");

                iSkillPosX = iPosX;
                iSkillPosY = iPosY;
            }


            return bRet;
        }
    }
}
