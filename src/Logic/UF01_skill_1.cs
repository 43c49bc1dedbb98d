/*
 * Drives a boss skill that chooses between summoning octopuses and a water wave, with each stored
 * as an AbilityInfo keyed by OctopusAbility. ShouldCast runs each entry's check callback, and the
 * callback reports back through the shared _bShouldCast flag. The chosen key is kept in
 * _eCurrentAbility, which routes BeginCast, ShouldUnusable and EndCast to that entry. UpdateOther
 * unlocks the wave and shortens cooldowns at health thresholds, and UpdateCasting plays the
 * delayed wave effect.
 */
using System.Collections.Generic;

namespace Logic
{
    class UF01_skill_1 : BeSkill
    {
        const int KWaterWaveCd = 8 * 1000;
        const int KWaterWaveDuration = 1500;
        const int KSummonOctopusCd = 8 * 1000;
        const string KSummonOctopusId = "UF02";
        const int KSummonOctopusNumber = 3;
        /// <summary>
        /// Zero duration ends a summon cast as soon as state time passes zero, so the octopuses
        /// appear at EndCast almost at once.
        /// </summary>
        const int KSummonOctopusDuration = 0;

        private enum OctopusAbility
        {
            WaterWave,
            SummonOctopus,
        }
        
        private MapDifficuty _eDifficuty = MapDifficuty.Normal;
        private OctopusAbility _eCurrentAbility = OctopusAbility.WaterWave;
        readonly private Dictionary<OctopusAbility, AbilityInfo> _dOctopusAbilities = new Dictionary<OctopusAbility, AbilityInfo>();

        private bool _bActiveHell = false;
        private bool _bActiveNightmare = false;
        private bool _bActiveHard = false;

        private bool _bPlayWaveEffect = false;
        private int _iPlayWaveEffectTime = 0;

        /// <summary>
        /// Set only by the check callbacks and cleared in ShouldCast before it returns true, so a
        /// positive result never carries over to the next test.
        /// </summary>
        private bool _bShouldCast = false;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 4001);
            _eDifficuty = MapDifficuty.Nightmare;

            AbilityInfo kOctopus = new AbilityInfo(
                KSummonOctopusDuration,
                KSummonOctopusCd,
                ShouldSummonOctopus,
                StartSummonOctopus,
                EndSummonOctopus
                );
            _dOctopusAbilities.Add(OctopusAbility.SummonOctopus, kOctopus);
            if (_eDifficuty != MapDifficuty.Normal)
            {
                AbilityInfo kWave = new AbilityInfo(
                    KWaterWaveDuration,
                    KWaterWaveCd,
                    ShouldWaterWave,
                    StartWaterWave,
                    EndWaterWave
                    );
                _dOctopusAbilities.Add(OctopusAbility.WaterWave, kWave);
            }
        }

        protected override bool ShouldCast()
        {
            // The first entry whose check sets the flag becomes current, and later entries are not
            // tested on that call.
            foreach (var kOctopusAbility in _dOctopusAbilities)
            {
                kOctopusAbility.Value.ShouldCast();
                if (_bShouldCast)
                {
                    _eCurrentAbility = kOctopusAbility.Key;
                    _bShouldCast = false;
                    return true;
                }
            }

            return false;
        }

        protected override void BeginCast()
        {
            _dOctopusAbilities[_eCurrentAbility].BeginCast();
        }

        protected override bool ShouldUnusable()
        {
            // For the wave this turns true once state time exceeds 1500 ms; for the summon it
            // turns true once state time exceeds 0.
            return m_iStateTime > _dOctopusAbilities[_eCurrentAbility].Duration;
        }

        protected override void EndCast()
        {
            _dOctopusAbilities[_eCurrentAbility].EndCast();
        }

        protected override void UpdateCasting(int iDeltaTime)
        {
            // Fires the wave effect once, on the first update after the time StartWaterWave
            // stored, then clears the flag.
            if (_bPlayWaveEffect && m_iTotalTime > _iPlayWaveEffectTime)
            {
                _bPlayWaveEffect = false;
                PlayEffectAtUnit(m_kBaseUnit, m_sEffectFrom, m_iActionTime);
            }
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // Integer percent, truncated: 1199 of 2000 HP gives 59, which passes the below-60
            // test.
            int iHpPercentage = 100 * m_kBaseUnit.CurHp / m_kBaseUnit.MaxHp;
            // Each stage latches once through its flag, and the difficulty checks rely on the
            // declared order of MapDifficuty values.
            if (iHpPercentage < 60 && _eDifficuty > MapDifficuty.Normal && !_bActiveHard)
            {
                _bActiveHard = true;
            }

            if (iHpPercentage < 30 && _eDifficuty > MapDifficuty.Hard && !_bActiveHell)
            {
                _bActiveHell = true;
                // Cuts cooldowns to 70%. At Nightmare both stages apply, so 8000 ms becomes 5600
                // and then 3920.
                ChangeStage(70);
            }

            if (iHpPercentage < 15 && _eDifficuty > MapDifficuty.VeryHard && !_bActiveNightmare)
            {
                _bActiveNightmare = true;
                ChangeStage(70);
            }
        }

        /// <summary>
        /// Summons octopuses at once and restarts their cooldown, then scales every stored cooldown
        /// by iCoolDownReduce percent using integer division.
        /// </summary>
        protected void ChangeStage(int iCoolDownReduce)
        {
            EndSummonOctopus();
            foreach (var kOctopusAbility in _dOctopusAbilities)
            {
                kOctopusAbility.Value.CoolDown = kOctopusAbility.Value.CoolDown * iCoolDownReduce / 100;
            }
        }

        private void ShouldWaterWave()
        {
            // LastCastTime plus CoolDown gives the earliest next cast. The wave also needs the
            // Hard stage and more than one enemy in cast range.
            if (m_iTotalTime < _dOctopusAbilities[OctopusAbility.WaterWave].LastCastTime + _dOctopusAbilities[OctopusAbility.WaterWave].CoolDown)
                return;
            if (!_bActiveHard)
                return;
            var kUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iCastRange);
            if (kUnitList.Count > 1)
            {
                _bShouldCast = true;
            }
        }

        private void StartWaterWave()
        {
            PlaySkillAction(UnitActionType.Skill_A);
            // The effect shows 1100 ms after the cast starts, inside the 1500 ms wave duration and
            // before EndWaterWave deals damage.
            _iPlayWaveEffectTime = m_iTotalTime + 1100;
            _bPlayWaveEffect = true;
        }

        private void EndWaterWave()
        {
            // The cooldown is counted from the end of the cast, not its start.
            _dOctopusAbilities[OctopusAbility.WaterWave].LastCastTime = m_iTotalTime;
            // Hits every enemy within the affect radius, not the cast range used to decide the
            // cast.
            var kUnitList = FindEnemyUnitAtUnit(m_kBaseUnit, m_iAffectRadius);
            foreach (var kUnit in kUnitList)
            {
                DamageUnit(kUnit);
            }
        }

        private void ShouldSummonOctopus()
        {
            if (m_iTotalTime < _dOctopusAbilities[OctopusAbility.SummonOctopus].LastCastTime + _dOctopusAbilities[OctopusAbility.SummonOctopus].CoolDown)
                return;
            // The summon needs only its cooldown, with no enemy check.
            _bShouldCast = true;
        }

        private void StartSummonOctopus()
        {}

        private void EndSummonOctopus()
        {
            _dOctopusAbilities[OctopusAbility.SummonOctopus].LastCastTime = m_iTotalTime;

            // All three octopuses spawn at one point, 200 units lower on X.
            int iPosX = m_kBaseUnit.PosX - 200;
            int iPosZ = m_kBaseUnit.PosZ;

            for (int i = 0; i < KSummonOctopusNumber; i++)
            {
                var kUnit = CreateUnit(KSummonOctopusId, iPosX, iPosZ, m_kBaseUnit);
                PlayEffectAtPoint(kUnit, m_sEffectTo, 1000);
            }
        }
    }
}
