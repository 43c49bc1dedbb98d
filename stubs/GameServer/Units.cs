// Stand-in for the game's server: super-unit requests (unlock, level-up), each answered with the unit's new data.
using System.Collections.Generic;
using System.Linq;
using Protocol;

class SuperUnitRecord
{
    public string Id = "";
    public int Level = 1;
}

partial class PlayerRecord
{
    public List<SuperUnitRecord> SuperUnits = new List<SuperUnitRecord>();
}

partial class Session
{
    void SuperUnitChanged(uint id, int levels)
    {
        SuperUnitRecord unit = m_kPlayer.SuperUnits.FirstOrDefault(u => GameServer.Code(u.Id) == id);
        if (unit == null)
        {
            unit = new SuperUnitRecord();
            unit.Id = id.ToString();
            m_kPlayer.SuperUnits.Add(unit);
        }
        else
        {
            unit.Level += levels;
        }
        m_kServer.Save();
        SeLC_SPUnitDataUpdate reply = new SeLC_SPUnitDataUpdate();
        reply.kData.uAccountID = m_kPlayer.Id;
        reply.kData.uUnitID = id;
        reply.kData.iLevel = unit.Level;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_UnlockSPUnit data) { SuperUnitChanged(data.uUnitID, 0); }
    public override void OnRecvProtocol(SeCL_LevelUpSPUnit data) { SuperUnitChanged(data.uUnitID, 1); }
}
