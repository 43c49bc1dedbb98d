/*
 * Collects guide links unlocked by a level-up. For each level reached between the old level and
 * the current one, it adds the row's sLink when that row's uType is 1, skipping links already in
 * the list. For example, going from level 3 to 5 checks rows 4 and 5. It then asks TownUI to
 * highlight system buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class SystemGuidMgr : Singleton<SystemGuidMgr>
{
    private List<string> ltSystemGuid = new List<string>();
    public List<string> LtSystemGuid
    {
        get { return ltSystemGuid; }
        set { ltSystemGuid = value; }
    }

    public void ClearData()
    {
        ltSystemGuid.Clear();
    }

    public void SetSystemGuidData()
    {
        int iOldLevel = Singleton<CharacterDataMgr>.Instance.GetOldLevel();
        int iLevel = Singleton<CharacterDataMgr>.Instance.GetLevel();
        // Levels past the table size are logged and the call returns early, before any row lookup.
        if (iLevel > StaticData.KAccountlevelTableInfo.GetSize())
        {
            Log.Debug("等级超出限制！！！");
            return;
        }
        for (int i = iOldLevel; i < iLevel; i++)
        {
            if (StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).uType == (uint)1)
            {
                if (ltSystemGuid.Contains(StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).sLink))
                {
                    Debug.Log("StaticData.KAccountlevelTableInfo.Get(" + (i + 1) + ").sLink" + "  :" + ltSystemGuid.Contains(StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).sLink));
                    continue;
                }
                string s = StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).sLink;
                ltSystemGuid.Add(StaticData.KAccountlevelTableInfo.Get((uint)(i + 1)).sLink);
            }
        }
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().SetSystemBtnHighlight();
        }
    }
}
