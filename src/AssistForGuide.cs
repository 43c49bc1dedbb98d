/// <summary>
/// Holds one pending guide hint: SetGuideLevel stores its text and sound name and arms m_bCanPlay,
/// and later Breath calls hand them to the GameUI assist system once that UI exists.
/// </summary>
public class AssistForGuideLevel : UnityEngine.MonoBehaviour
{
    public static AssistGuideObj m_AssistGuideObj = new AssistGuideObj();

    public static bool m_bCanPlay = false;
    public static void Breath()
    {
        if (m_bCanPlay)
        {
            if (UISystem.IsUIExist<GameUI>())
            {
        		UISystem.GetUI<GameUI>().m_GameAssistSys.SetAssistGuideLabel(m_AssistGuideObj.m_szDes, m_AssistGuideObj.m_szSoundName);
            	// The flag is cleared only after delivery, so a hint set while GameUI is absent
            	// waits for a later Breath call.
            	m_bCanPlay = false;
            }
        }
    }

    public static void SetGuideLevel( string szDes , string szSoundName )
    {
        m_bCanPlay = true;
        m_AssistGuideObj.m_szDes = szDes;
        m_AssistGuideObj.m_szSoundName = szSoundName;
    }
}


public class AssistGuideObj
{
    public string m_szDes;
    public string m_szSoundName;
}
