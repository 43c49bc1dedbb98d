/*
 * Drives a second boss skill with the same pattern: AbilityInfo entries keyed by BossSkill, a
 * shared _bShouldCast flag set by each check callback, and _eCurrentSkill routing BeginCast,
 * ShouldUnusable and EndCast to the chosen entry. The Skill2 entry spawns four mirror-image units
 * around the boss at EndCast. UpdateOther moves the boss through health stages that halve its
 * cooldown time and add buffs to it.
 */
using System.Collections.Generic;

namespace Logic
{
    class UF03_skill_1 : BeSkill
    {
        private enum BossSkill
        {
            Skill1,
            Skill2,
        }

        private MapDifficuty _eDifficuty = MapDifficuty.Normal;
        private BossSkill _eCurrentSkill = BossSkill.Skill1;
        readonly private Dictionary<BossSkill, AbilityInfo> _kBossSkillInfoDic = new Dictionary<BossSkill, AbilityInfo>();

        /// <summary>
        /// Unit id passed to CreateUnit for each mirror image.
        /// </summary>
        const string kMirrorImage = "UF04";
        const int KMirrorImageCd = 8 * 1000;// 镜像CD 8s
        const int KFlyCd = 8 * 1000;		// 飞行CD 8s
        const int KMirrorImageDuration = 1500;
        const int KFlyDuration = 0;

        /// <summary>
        /// Buff ids added to the boss itself at the last stage.
        /// </summary>
        const int KAttackNumberBuff = 1000;
        const int KAttackSpeedBuff = 1000;
        const int KGainHPBuff = 1000;

        private bool _bActiveHard = false;
        private bool _bActiveHell = false;
        private bool _bActiveNightmare = false;
        private bool _bShouldCast = false;

        public override void SetBaseUnit(BeUnit kUnit)
        {
            InitSkill(kUnit, 4002);
            // Overrides the Normal default, so the Skill2 entry below is added.
            _eDifficuty = MapDifficuty.Nightmare;

            AbilityInfo kFly = new AbilityInfo(
                KFlyDuration,
                KFlyCd,
                ShouldFly,
                BeginFly,
                EndFly
                );
            _kBossSkillInfoDic.Add(BossSkill.Skill1, kFly);
            if (_eDifficuty != MapDifficuty.Normal)
            {
                AbilityInfo kMirrorImage = new AbilityInfo(
                    KMirrorImageDuration,
                    KMirrorImageCd,
                    ShouldMirrorImage,
                    BeginMirrorImage,
                    EndMirrorImage
                );
                _kBossSkillInfoDic.Add(BossSkill.Skill2, kMirrorImage);
            }
        }

        protected override bool ShouldCast()
        {
            // Stops at the first entry whose check sets the flag and makes that entry current.
            foreach (var kBossSkillInfo in _kBossSkillInfoDic)
            {
                kBossSkillInfo.Value.ShouldCast();
                if (_bShouldCast)
                {
                    _eCurrentSkill = kBossSkillInfo.Key;
                    _bShouldCast = false;
                    return true;
                }
            }

            return false;
        }

        protected override void BeginCast()
        {
            _kBossSkillInfoDic[_eCurrentSkill].BeginCast();
        }

        protected override bool ShouldUnusable()
        {
            // Skill2 lasts until state time exceeds 1500 ms, and Skill1, with zero duration, ends
            // as soon as state time exceeds 0.
            return m_iStateTime > _kBossSkillInfoDic[_eCurrentSkill].Duration;
        }

        protected override void EndCast()
        {
            _kBossSkillInfoDic[_eCurrentSkill].EndCast();
        }

        protected override void UpdateOther(int iDeltaTime)
        {
            // Truncated integer percent of current over max health.
            int iHpPercentage = 100 * m_kBaseUnit.CurHp / m_kBaseUnit.MaxHp;
            // Stages latch once through their flags and depend on the declared order of
            // MapDifficuty values.
            if (iHpPercentage < 60 && _eDifficuty > MapDifficuty.Normal && !_bActiveHard)
            {
                _bActiveHard = true;
            }

            if (iHpPercentage < 30 && _eDifficuty > MapDifficuty.Hard && !_bActiveHell)
            {
                _bActiveHell = true;
                // Halves the base skill's cooldown field once, for example 8000 ms to 4000;
                // integer math rounds odd values down.
                m_iCooldownTime = 50 * m_iCooldownTime / 100;
            }

            if (iHpPercentage < 15 && _eDifficuty > MapDifficuty.VeryHard && !_bActiveNightmare)
            {
                _bActiveNightmare = true;
                // Each buff is applied with the boss as both source and target.
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackNumberBuff);
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KAttackSpeedBuff);
                m_kBaseUnit.AddUnitBuff(m_kBaseUnit, KGainHPBuff);
            }
        }

        private void ShouldMirrorImage()
        { }

        private void BeginMirrorImage()
        { }

        private void EndMirrorImage()
        {
            // Four copies spawn 100 units from the boss along plus and minus X and Z, each with a
            // 1000 ms effect.
            int iPosX = m_kBaseUnit.PosX;
            int iPosZ = m_kBaseUnit.PosZ;

            var left = CreateUnit(kMirrorImage, iPosX - 100, iPosZ, m_kBaseUnit);
            PlayEffectAtPoint(left, m_sEffectTo, 1000);

            var right = CreateUnit(kMirrorImage, iPosX + 100, iPosZ, m_kBaseUnit);
            PlayEffectAtPoint(right, m_sEffectTo, 1000);

            var top = CreateUnit(kMirrorImage, iPosX, iPosZ -100, m_kBaseUnit);
            PlayEffectAtPoint(top, m_sEffectTo, 1000);

            var buttom = CreateUnit(kMirrorImage, iPosX, iPosZ + 100, m_kBaseUnit);
            PlayEffectAtPoint(buttom, m_sEffectTo, 1000);
        }

        private void ShouldFly()
        { }

        private void BeginFly()
        { }

        private void EndFly()
        { }
    }
}
