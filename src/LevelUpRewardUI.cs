/*
 * Shows the level-up reward panel over a blurred backdrop. Its confirm button destroys the panel
 * and removes the LevelUpRewardUI entry from TownCmdMrg.
 */
using Client;
using UnityEngine;

public class LevelUpRewardUI : UIBase
{
    //获取预设名称
    public static string GetUIName_Impl()
    {
        return "TownUI/LevelUpReward";
    }

    public override void FirstInit(params object[] arg)
    {
       
        Initialization();
    }

    public override void Show()
    {
        base.Show();

        ShowBlur();
    }

    private UIButton m_SureBtn;

    public override void Initialization()
    {
        base.Initialization();

        m_SureBtn = UISystem.FindChild<UIButton>(gameObject, "Panel/SureBtn");
        // onClick is assigned with =, so running Initialization again replaces the handler rather
        // than adding a second one.
        UIEventListener.Get(m_SureBtn.gameObject).onClick = Close;
    }


    void Close(GameObject go)
    {
        UISystem.DestroyUI<LevelUpRewardUI>();
        TownCmdMrg.Instance.RemoveCmd(TownCmdMrg.PriorityEnum.LevelUpRewardUI);
       
    }



}
