/*
 * Places a marker under the BattleBG node for each barrier table row whose uID is at least 1000,
 * at that row's map x and y. Rows are read by position, for as many rows as LevelData reports
 * levels. Each marker is a loaded "Widgets/Tips" prefab with a UIScrollView added.
 */
using Logic;
using UnityEngine;
public class ThebattleUI : UIBase {
    GameObject goBattleCount;
    public override void Initialization()
    {
        //battle
        goBattleCount = UISystem.FindChildInGameObject(this.gameObject, "BattleBG");
        for (int i = 0; i < Singleton<LevelDataMgr>.Instance.LevelData.GetLevelCount(); i++)
        {
            Table.Barrier barrierData = StaticData.KBarrierTableInfo.At(i);
            if (barrierData.uID >= 1000)
            {
                AddPVELevel(barrierData);
            }
        }
    }

    // 每关
    void AddPVELevel(Table.Barrier data)
    {
        // The marker is parented first, so the unit scale and map position set next are local to
        // BattleBG.
        GameObject LevelObj = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/Tips", false);
        LevelObj.transform.parent = goBattleCount.transform;
        LevelObj.transform.localScale = new Vector3(1, 1, 1);
        LevelObj.transform.localPosition = new Vector3((float)data.iMapXPos, (float)data.iMapYPos, 0);
        LevelObj.SetActive(true);

        LevelObj.AddComponent<UIScrollView>();
    }
}
