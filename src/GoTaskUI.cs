/*
 * Toggles a task panel on click. Each time the panel becomes visible, it fills three condition
 * labels from the barrier table entry for the level manager's current level ID. A condition turns
 * green when that row of the current star array holds -1 in its first slot.
 */
using UnityEngine;
using Logic;

public class GoTaskUI : MonoBehaviour 
{
    public UISprite[] spStar;
    public UILabel[] lbConditions;
    public GameObject goTaskUI;
    void OnClick()
    {
        ShowTaskPanel(!goTaskUI.activeSelf);
    }

    public void ShowTaskPanel(bool bShow)
    {
        if (goTaskUI != null)
        {
            // Returning early when the state already matches keeps a redundant call from refilling
            // the labels.
            if (goTaskUI.activeSelf == bShow)
                return;


            goTaskUI.SetActive(bShow);
            if (goTaskUI.activeSelf)
            {
                lbConditions[0].text = StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar1;
                lbConditions[1].text = StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar2;
                lbConditions[2].text = StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).acStar3;

                // Labels are only ever set green here and never reset, so a color set during an
                // earlier opening stays.
                if (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 0] == -1)
                {
                    lbConditions[0].color = new Color(0, 255, 0);
                }
                if (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 0] == -1)
                {
                    lbConditions[1].color = new Color(0, 255, 0);
                }
                if (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 0] == -1)
                {
                    lbConditions[2].color = new Color(0, 255, 0);
                }
            }
        }
    }
}
