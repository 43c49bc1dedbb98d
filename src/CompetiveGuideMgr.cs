/*
 * Moves guide 27 through sub-steps 0 to 3; each handler executes the current sub-step and requests
 * the next. PreCompetiveGuide destroys the achievement and items UIs beforehand.
 */
using UnityEngine;

internal static class CompetiveGuideMgr
{
    private const int CompetiveGuide = 27;

    public static void PreCompetiveGuide()
    {
        UISystem.DestroyUI<AchievementUI>();
        UISystem.DestroyUI<ItemsSystemUI>();
    }

    /// <summary>
    /// Rotates TownUI to a z angle of 50 before advancing from sub-step 0 to 1.
    /// </summary>
    public static void ClickCompetiveBtn()
    {
        TownUI townUI = UISystem.GetUI<TownUI>();
        townUI.SetRotation(new Vector3(0f, 0f, 50f));
        GuideManager.Instance.ForceExecute(CompetiveGuide, 0);

        GuideManager.Instance.ForceCall(CompetiveGuide, 1, true, false, true);

    }

    public static void ShowCompetiveStory()
    {
        GuideManager.Instance.ForceExecute(CompetiveGuide, 1);

        GuideManager.Instance.ForceCall(CompetiveGuide, 2, true, false, true);
    }

    public static void ClickPiPeiBtn()
    {
        GuideManager.Instance.ForceExecute(CompetiveGuide, 2);

        GuideManager.Instance.ForceCall(CompetiveGuide, 3, true, false, true);
    }

    public static void FinishCompetive()
    {
        GuideManager.Instance.ForceExecute(CompetiveGuide, 3); 
    }

}
