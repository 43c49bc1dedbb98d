/*
 * Settings panel with a close button and two toggles bound to AudioManager's music and
 * sound-effect mute flags. Each toggle is seeded from its flag before its handler is added. The
 * handlers write UIToggle.current back to the flag, and only the music handler then calls
 * SetBKSoundState.
 */
using UnityEngine;

public class SystemSetChildUI : UIBase
{
    UIButton m_Close;

    
    public override void Initialization()
    {
        m_Close = FindChild<UIButton>("Btn_Close");

        UIToggle toggle;

        toggle = this.FindChild<UIToggle>("MusicBtn");
        // The toggle value maps straight to the mute flag, so a checked toggle means muted.
        toggle.value = AudioManager.BKSoundMute;
        EventDelegate.Add(toggle.onChange, OnSetBkSoundOn);
		toggle = this.FindChild<UIToggle>("yinxiaoBtn");
		toggle.value = AudioManager.AudioMute;
		EventDelegate.Add(toggle.onChange, OnSetAudioOn);

        UIEventListener.Get(m_Close.gameObject).onClick = OnCloseUI;
        m_Close.ButtonSound = "UISound/Close";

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

    public static string GetUIName_Impl()
    {
        return "TownUI/SystemSetChildUI";
    }

    void OnCloseUI(GameObject go)
    {
        UISystem.DestroyUI<SystemSetChildUI>();
    }



    void OnSetBkSoundOn()
    {
        Log.Debug("UIToggle.current.value = " + UIToggle.current.value);
        AudioManager.BKSoundMute = UIToggle.current.value;
        AudioManager.instance.SetBKSoundState();
    }

	void OnSetAudioOn()
	{
		AudioManager.AudioMute = UIToggle.current.value;
	}
}
