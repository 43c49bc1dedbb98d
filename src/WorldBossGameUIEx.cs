/// <summary>
/// World-boss part of the battle screen: shows the damage done to the boss in this battle.
/// </summary>
public class WorldBossGameUIEx : IGameUIEx
{
    /// <summary>
    /// Boss HP the battle started with (the BossHP passed to InitLogic).
    /// </summary>
    private int m_iStartHp = Protocol.WorldBossNetwork.Instance.iBossHP;

    public void GUpdate(int iDealTime)
    {
        WorldBloodBar kBlood = FighterView.Instance.WorldBlood;
        if (kBlood == null || !kBlood.IsVisible() || !UISystem.IsUIExist<GameUI>())
        {
            return;
        }
        UILabel kDamage = UISystem.GetUI<GameUI>().m_kBossDamage;
        kDamage.gameObject.SetActive(true);
        kDamage.text = (m_iStartHp - kBlood.NowHp).ToString();
    }

    public void Destroy()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().m_kBossDamage.gameObject.SetActive(false);
        }
    }
}
