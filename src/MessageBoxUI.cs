/*
 * Hosts three message panels and shows one at a time by message type. Initialization finds the
 * error, network and exit panels in that order, initializes each one, adds it to m_MessageList and
 * hides it. ShowMessageBox then uses the enum value as the list index.
 */
using Client;
using System.Collections.Generic;
using UnityEngine;

 
public class MessageBoxUI : UIBase
{
    public enum Enum_MessageType
    {
        Enum_SysErrorInfo,
        Enum_NetworkInfo,
        Enum_ExitInfo,
    }
    /// <summary>
    /// Enum order must match the order panels are added: with all three found, Enum_NetworkInfo (1)
    /// maps to NetInfoPanel. A missing panel shifts later ones down one index.
    /// </summary>
    List<MessageBoxItem> m_MessageList = new List<MessageBoxItem>();
    Enum_MessageType m_MessageType;

	//获取预设名称
	public static string GetUIName_Impl()
	{
		return "MessageBoxUI";
    }


	public override void FirstInit( params object[] arg)
	{
        m_bDestroy = false;
        //赋值
        Initialization();
	}

    public override void Initialization()
    {
        base.Init();

        MessageBoxItem item = UISystem.FindChildInGameObject<MessageBoxItem>(gameObject, "ErrorInfoPanel");
        if (item != null)
        {
            item.Init();
            m_MessageList.Add(item);
            item.gameObject.SetActive(false);
        }

         item = UISystem.FindChildInGameObject<MessageBoxItem>(gameObject, "NetInfoPanel");
        if (item != null)
        {
            item.Init();
            m_MessageList.Add(item);
            item.gameObject.SetActive(false);
        }


        item = UISystem.FindChildInGameObject<MessageBoxItem>(gameObject, "ExitInfoPanel");
        if (item != null)
        {
            item.Init();
            m_MessageList.Add(item);
            item.gameObject.SetActive(false);
        }

        asAudio = gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/BigButton");
    }

    public void ShowMessageBox(MessageBoxInfo info, bool bEffShow, Enum_MessageType type)
    {
        m_MessageType = type;

        // An index past the end shows no panel, but the host is still activated below.
        if ((int)m_MessageType < m_MessageList.Count)
        {
            m_MessageList[(int)m_MessageType].Show(info, bEffShow);
            m_MessageList[(int)m_MessageType].gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    public void HideMessageBox()
    {
        Log.Debug("HideMessageBox");
        // Only the host is hidden; each panel stays as it is until its own click handler
        // deactivates it.
        gameObject.SetActive(false);
    }

    AudioUIPlay asAudio;
}
