/*
 * Runs a four-ability boss skill whose abilities unlock over elapsed time rather than health.
 * ShouldCast skips any entry still on cooldown, then lets that entry's check callback set the
 * shared _bShouldCast flag. The matching key becomes _eCurrentAbility, which routes BeginCast,
 * ShouldUnusable and EndCast. EndCast records LastCastTime centrally, so the callbacks never touch
 * cooldowns. UpdateCasting lands the shadow strike partway through its cast, and the shadow wave
 * carries its target point from begin to end in two fields.
 */
using System.Collections.Generic;

namespace Logic
{
    class UF05_skill_1 : BeSkill
    {
        private enum ShadowLordAbility
        {
            SHADOWWAVE,
            FIRERAIN,
            DEMONFURY,
            SHADOWSTRIKE,
        }

        private ShadowLordAbility _eCurrentAbility = ShadowLordAbility.SHADOWWAVE;
        readonly private Dictionary<ShadowLordAbility, AbilityInfo> _dFirelordAbilities = new Dictionary<ShadowLordAbility, AbilityInfo>();

        private const string SHADOWWAVE_EFFECT = "UF02_skill01";
        private const int SHADOWWAVE_DURATION = 0;
        private const int SHADOWWAVE_CAST_RANGE = 800;
        private const int SHADOWWAVE_AFFECT_RANGE = 400;
        private const int SHADOWWAVE_DAMAGE = 1;
        private const int SHADOWWAVE_COOLDOWN = 1500;

        private const string SHADOWSTRIKE_EFFECT = "UF02_hit01";
        private const int SHADOWSTRIKE_DURATION = 2000;
        /// <summary>
        /// State time into a strike cast at which its damage lands, 800 ms before the 2000 ms cast
        /// ends.
        /// </summary>
        private const int SHADOWSTRIKE_POINT = 1200;
        private const int SHADOWSTRIKE_CAST_RANGE = 800;
        private const int SHADOWSTRIKE_DAMAGE = 1;
        private const int SHADOWSTRIKE_COOLDOWN = 7000;
        /// <summary>
        /// ACTIVE_TIME values are elapsed m_iTotalTime thresholds after which UpdateOther unlocks
        /// each ability.
        /// </summary>
        private const int SHADOWSTRIKE_ACTIVE_TIME = 10000;

        private const string DEMONFURY_EFFECT = "UF02_skill03";
        private const int DEMONFURY_DURATION = 1150;
        private const int DEMONFURY_CAST_RANGE = 800;
        private const int DEMONFURY_COOLDOWN = 8000;
        private const int DEMONFURY_STUN_BUFF = 40031;
        private const int DEMONFURY_ACTIVE_TIME = 27000;

        private const string FIRERAIN_EFFECT = "bkill01";
        private const int FIRERAIN_DURATION = 500;
        private const int FIRERAIN_CAST_RANGE = 2000;
        private const int FIRERAIN_DAMAGE = 100;
        private const int FIRERAIN_COOLDOWN = 22000;
        private const int FIRERAIN_ACTIVE_TIME = 40000;

        private bool _bShouldCast = false;
        private bool _bActiveShadowStrike = false;
        private bool _bActiveDemonFury = false;
        private bool _bActiveFireRain = false;

        /// <summary>
        /// Target point chosen in BeginShadowWave and reused in EndShadowWave, so the damage lands
        /// where the effect played even if the target has moved.
        /// </summary>
        private int _iShadowWavePosX = 0;
        private int _iShadowWavePosZ = 0;
        /// <summary>
        /// Guards the strike so it hits only once per cast; EndShadowStrike clears it.
        /// </summary>
        private bool _bShadowStrike = false;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 4003);

            AbilityInfo kShadowWave = new AbilityInfo(
                SHADOWWAVE_DURATION,
                SHADOWWAVE_COOLDOWN,
                ShouldShadowWave,
                BeginShadowWave,
                EndShadowWave
            );

            AbilityInfo kShadowStrike = new AbilityInfo(
                SHADOWSTRIKE_DURATION,
                SHADOWSTRIKE_COOLDOWN,
                ShouldShadowStrike,
                BeginShadowStrike,
                EndShadowStrike
            );

            AbilityInfo kDemonFury = new AbilityInfo(
                DEMONFURY_DURATION,
                DEMONFURY_COOLDOWN,
                ShouldDemonFury,
                BeginDemonFury,
                EndDemonFury
            );

            AbilityInfo kFireRain = new AbilityInfo(
                FIRERAIN_DURATION,
                FIRERAIN_COOLDOWN,
                ShouldFireRain,
                BeginFireRain,
                EndFireRain
            );

            _dFirelordAbilities.Add(ShadowLordAbility.SHADOWWAVE, kShadowWave);
            _dFirelordAbilities.Add(ShadowLordAbility.SHADOWSTRIKE, kShadowStrike);
            _dFirelordAbilities.Add(ShadowLordAbility.DEMONFURY, kDemonFury);
            _dFirelordAbilities.Add(ShadowLordAbility.FIRERAIN, kFireRain);
        }

        protected override bool ShouldCast()
        {
            foreach (var kAbilityPair in _dFirelordAbilities)
            {
                var kAbilityInfo = kAbilityPair.Value;
                // Example: a strike that ended at 15000 ms is skipped until total time reaches
                // 22000. The initial LastCastTime clears this test for every entry until its first
                // cast.
                if (m_iTotalTime < kAbilityInfo.LastCastTime + kAbilityInfo.CoolDown)
                    continue;
                // Each check assigns the flag outright, true or false.
                kAbilityPair.Value.ShouldCast();
                if (_bShouldCast)
                {
                    _eCurrentAbility = kAbilityPair.Key;
                    _bShouldCast = false;
                    return true;
                }
            }

            return false;
        }

        protected override void BeginCast()
        {
            _dFirelordAbilities[_eCurrentAbility].BeginCast();
        }

        protected override bool ShouldUnusable()
        {
            // Shadow wave has zero duration, so its cast ends as soon as state time passes zero.
            return m_iStateTime > _dFirelordAbilities[_eCurrentAbility].Duration;
        }

        protected override void EndCast()
        {
            // Cooldown starts when the cast ends, after the ability's own end callback has run.
            _dFirelordAbilities[_eCurrentAbility].EndCast();
            _dFirelordAbilities[_eCurrentAbility].LastCastTime = m_iTotalTime;
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // Each flag only ever turns on, so an ability stays unlocked once its time passes.
            if (m_iTotalTime > SHADOWSTRIKE_ACTIVE_TIME)
            {
                _bActiveShadowStrike = true;
            }

            if (m_iTotalTime > DEMONFURY_ACTIVE_TIME)
            {
                _bActiveDemonFury = true;
            }

            if (m_iTotalTime > FIRERAIN_ACTIVE_TIME)
            {
                _bActiveFireRain = true;
            }
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            // Runs on the first update at or past 1200 ms of a strike cast.
            if (!_bShadowStrike && (_eCurrentAbility == ShadowLordAbility.SHADOWSTRIKE && m_iStateTime >= SHADOWSTRIKE_POINT))
            {
                _bShadowStrike = true;
                // Effect and damage are centered 1000 units to the unit's minus X side, hitting
                // enemies within 800 of that point for the unit's attack number.
                PlayEffectAtPoint(m_kBaseUnit.PosX - 1000, m_kBaseUnit.PosZ, SHADOWSTRIKE_EFFECT, SHADOWSTRIKE_DURATION);
                List<BeUnit> kFindUnitList = FindEnemyUnitAtPoint(m_kBaseUnit.PosX - 1000, m_kBaseUnit.PosZ, SHADOWSTRIKE_CAST_RANGE, m_kBaseUnit.ActGetUnitBelong());
                for (int i = 0; i < kFindUnitList.Count; ++i)
                {
                    DamageUnit(kFindUnitList[i], m_kBaseUnit.KAttr.iUnitAtkNum);
                }
            }
        }

        private void ShouldShadowWave()
        {
            // Casts only when no enemy is within normal attack distance but at least one is within
            // 800, so it fires only at enemies out of attack reach.
            int iAttCount = FindEnemyUnitAtUnit(m_kBaseUnit, m_kBaseUnit.KAttr.iUnitAtkDis).Count;
            int iCastCount = FindEnemyUnitAtUnit(m_kBaseUnit, SHADOWWAVE_CAST_RANGE).Count;
            _bShouldCast = iAttCount == 0 && iCastCount > 0;
        }

        private void BeginShadowWave()
        {
            var kUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, SHADOWWAVE_CAST_RANGE);
            // Picks one enemy at random from those within 800 at cast start.
            var kRandomunit = GetRandomUnit(kUnitList);
            _iShadowWavePosX = kRandomunit.PosX;
            _iShadowWavePosZ = kRandomunit.PosZ;
            PlayEffectAtPoint(_iShadowWavePosX, _iShadowWavePosZ, SHADOWWAVE_EFFECT, SHADOWWAVE_DURATION);
        }

        private void EndShadowWave()
        {
            // Damage covers a 400 radius around the stored point, smaller than the 800 cast range.
            List<BeUnit> kFindUnitList = FindEnemyUnitAtPoint(_iShadowWavePosX, _iShadowWavePosZ, SHADOWWAVE_AFFECT_RANGE, m_kBaseUnit.ActGetUnitBelong());
            for (int i = 0; i < kFindUnitList.Count; ++i)
            {
                DamageUnit(kFindUnitList[i], m_kBaseUnit.KAttr.iUnitAtkNum);
            }
        }

        private void ShouldShadowStrike()
        {
            List<BeUnit> kFindUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, SHADOWSTRIKE_CAST_RANGE);
            // Needs an enemy within 800 and the unlock after 10000 ms.
            _bShouldCast = kFindUnitList.Count > 0 && _bActiveShadowStrike;
        }

        private void BeginShadowStrike()
        {
            m_kBaseUnit.KAttr.fFace = 3.14f;
            PlaySkillAction(UnitActionType.Skill_B);
        }

        private void EndShadowStrike()
        {
            // Re-arms the one-hit guard for the next strike cast.
            _bShadowStrike = false;
        }

        private void ShouldDemonFury()
        {
            List<BeUnit> kFindUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, DEMONFURY_CAST_RANGE);
            _bShouldCast = kFindUnitList.Count > 0 && _bActiveDemonFury;
        }

        private void BeginDemonFury()
        {
            PlaySkillAction(UnitActionType.Skill_A);
            PlayEffectAtPoint(m_kBaseUnit, DEMONFURY_EFFECT, 2000);
        }

        private void EndDemonFury()
        {
            // Stun targets are searched again at cast end, so only enemies still within 800 after
            // 1150 ms get the buff.
            List<BeUnit> kFindUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, DEMONFURY_CAST_RANGE);
            for (int i = 0; i < kFindUnitList.Count; ++i)
            {
                kFindUnitList[i].AddUnitBuff(m_kBaseUnit, DEMONFURY_STUN_BUFF);
            }
        }

        private void ShouldFireRain()
        {
            List<BeUnit> kFindUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, FIRERAIN_CAST_RANGE);
            // Fire rain needs enemies within 2000 and the unlock after 40000 ms.
            _bShouldCast = kFindUnitList.Count > 0 && _bActiveFireRain;
        }

        private void BeginFireRain()
        {
            // Two effects play 1000 and 2000 units to the minus X side, while damage uses a radius
            // around the unit itself.
            PlayEffectAtPoint(m_kBaseUnit.PosX - 1000, m_kBaseUnit.PosZ, FIRERAIN_EFFECT, 2000);
            PlayEffectAtPoint(m_kBaseUnit.PosX - 2000, m_kBaseUnit.PosZ, FIRERAIN_EFFECT, 2000);
        }

        private void EndFireRain()
        {
            List<BeUnit> kFindUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, FIRERAIN_CAST_RANGE, bIsIncludeBuilding: true);
            for (int i = 0; i < kFindUnitList.Count; ++i)
            {
                // Damage is 100 times the attack number, so an attack number of 50 gives 5000, and
                // the search also includes buildings.
                DamageUnit(kFindUnitList[i], FIRERAIN_DAMAGE * m_kBaseUnit.KAttr.iUnitAtkNum);
            }
        }
    }
}
