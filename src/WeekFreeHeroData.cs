/*
 * Builds a temporary hero from another hero's account, hero and type IDs with a fixed level of 30,
 * rank 3, no rank count and no skill locks. Each of its four skills is taken two upgrade steps
 * past the hero's initial equipment. The input object is only read.
 */
using UnityEngine;
using Logic;

public class WeekFreeHeroData : MonoBehaviour
{
    public static PlayerHeroData SetTempHeroData(PlayerHeroData kTemp)
    {
        PlayerHeroData pyHero = new PlayerHeroData();
        pyHero.AccountID = kTemp.AccountID;
        pyHero.HeroID = kTemp.HeroID;
        pyHero.HeroTypeID = kTemp.HeroTypeID;
        pyHero.Level = 30;
        pyHero.Rank = 3;
        pyHero.RankCount = 0;
        pyHero.SkillLockFlag = 0;
        uint[] Skills = new uint[4];
        Skills[0] = Logic.StaticData.KHeroTableInfo.Get((int)pyHero.HeroID).uInitEquip1ID;
        Skills[1] = Logic.StaticData.KHeroTableInfo.Get((int)pyHero.HeroID).uInitEquip2ID;
        Skills[2] = Logic.StaticData.KHeroTableInfo.Get((int)pyHero.HeroID).uInitEquip3ID;
        Skills[3] = Logic.StaticData.KHeroTableInfo.Get((int)pyHero.HeroID).uInitEquip4ID;
        // Each equipment ID is followed through uNextID twice, e.g. initial A with next B, and B
        // with next C, stores C.
        Skills[0] = StaticData.KHeroEquipTableInfo.Get(StaticData.KHeroEquipTableInfo.Get(Skills[0]).uNextID).uNextID;
        Skills[1] = StaticData.KHeroEquipTableInfo.Get(StaticData.KHeroEquipTableInfo.Get(Skills[1]).uNextID).uNextID;
        Skills[2] = StaticData.KHeroEquipTableInfo.Get(StaticData.KHeroEquipTableInfo.Get(Skills[2]).uNextID).uNextID;
        Skills[3] = StaticData.KHeroEquipTableInfo.Get(StaticData.KHeroEquipTableInfo.Get(Skills[3]).uNextID).uNextID;
        pyHero.Skills = Skills;

        return pyHero;
    }
}
