// Stand-in for the game server's part in a new account's guide: what a new account starts with.
partial class Session
{
    // A new account (no hero yet) gets the hero the guide's tutorial levels send into battle (ClientMain.NewPlayerLearMap)
    // and the units of the guide's default lineup (GameDefine.SystemGuidUnit, ArmsDataMgr.SetDefaultCard).
    void NewAccount()
    {
        if (m_kPlayer.Heroes.Count > 0)
        {
            return;
        }
        HeroRecord hero = new HeroRecord();
        hero.Id = "UH01";
        m_kPlayer.Heroes.Add(hero);
        foreach (string id in GameDefine.SystemGuidUnit)
        {
            if (!m_kPlayer.Units.Exists(u => u.Id == id))
            {
                UnitRecord unit = new UnitRecord();
                unit.Id = id;
                m_kPlayer.Units.Add(unit);
            }
        }
        m_kServer.Save();
    }
}
