/*
 * Drives one chat line built from three child labels (type, name and message). Init finds the
 * labels and hooks clicks on the name. The setters fill in text: the name gets colour and
 * underline markup according to a sign, the message is cut into lines by inserting newlines, and
 * SetPosition then places the labels side by side. The sign stored by SetName decides whether
 * clicking the name opens the player-info window through UIChat.
 */
using Client;
using UnityEngine;

public class MessageInfo : MonoBehaviour
{
    private UILabel m_Type;
    private UILabel m_Name;
    private UILabel m_Msg;

    private uint playerId;

    private string m_sign = string.Empty;
    private string playerName = string.Empty;

    /// <summary>
    /// Must run before SetPosition and GetMsgLabelHight, which use the labels without null checks.
    /// </summary>
    public void Init()
    {
        m_Type = UISystem.FindChildInGameObject<UILabel>(gameObject, "type");
        m_Name = UISystem.FindChildInGameObject<UILabel>(gameObject, "name");
        m_Msg = UISystem.FindChildInGameObject<UILabel>(gameObject, "msg");

        UIEventListener.Get(m_Name.gameObject).onClick = OpenNextWnd;
    }

    public void SetPlayerID(uint id)
    {
        playerId = id;
    }

    public void SetType(string type)
    {
        if (m_Type != null)
        {
            m_Type.text = type;
        }
    }

    /// <summary>
    /// 设置玩家名字
    /// </summary>
    /// <param name="name">显示的名字</param>
    /// <param name="sign">标识</param>
    public void SetName(string name, string sign = "world")
    {
        // The name "系统" is treated as a system name whatever sign is passed, and OpenNextWnd uses
        // the stored "system" sign to ignore clicks on it.
        m_sign = sign;
        if (m_Name != null)
        {
            if (sign == "system" || name == "系统")
            {
                m_Name.text = "[FFFFFF]【" + name + "】：";
                m_sign = "system";
            }
            else if (sign == "PrivateReceive")
            {
                // A received private message has no trailing colon, unlike the sent and world
                // forms.
                m_Name.text = "[FFFFFF]【[u]" + name + "[/u]】";
            }
            else if (sign == "PrivateSend")
            {
                m_Name.text = "[FFFFFF]【[u]" + name + "[/u]】：";
            }
            else if (sign == "world")
            {
                m_Name.text = "[FFFFFF]【[u]" + name + "[/u]】：";
            }

            // playerName is kept even when the sign matches no branch and the label text is left
            // unchanged.
            playerName = name;
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="msg"></param>
    public void SetMsg(string msg, int sendOrReceive = 0)
    {
        if (m_Msg != null)
        {
            if (sendOrReceive == 0)
            {
                // Inserts a newline every 38 characters; the inserted character shifts the rest,
                // so later lines hold 37. Example: an 80-character message splits into lines of
                // 38, 37 and 5, while a message of exactly 38 characters gets no newline.
                for (int i = 38; i < msg.Length; msg = msg.Insert(i, "\n"), i += 38) ;
            }
            else
            {
                // The same wrapping as above, but at a width of 47 for any nonzero sendOrReceive.
                for (int i = 47; i < msg.Length; msg = msg.Insert(i, "\n"), i += 47) ;
            }
            m_Msg.text = msg;
        }
    }
    public float GetMsgLabelHight()
    {
        return m_Msg.height;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    public void SetPosition()
    {
        // Each position is treated as the label's centre: an empty type sits at x = -350, and a
        // non-empty type is moved left by half its width.
        if (m_Type.text == string.Empty)
        {
            m_Type.transform.localPosition = new Vector3(-350, 5, 0);
        }
        else
        {
            m_Type.transform.localPosition = new Vector3(m_Type.transform.localPosition.x - m_Type.localSize.x / 2, 5, 0);
        }

        // The name's centre is placed half its width past the type's right edge, and the message
        // is chained the same way after the name.
        m_Name.transform.localPosition = new Vector3(m_Type.transform.localPosition.x + m_Type.localSize.x / 2 + m_Name.localSize.x / 2, 5, 0);
        m_Msg.transform.localPosition = new Vector3(m_Name.transform.localPosition.x + m_Name.localSize.x / 2 + m_Msg.localSize.x / 2, 5, 0);
    }

    /// <summary>
    /// 查看对方信息
    /// </summary>
    /// <param name="go"></param>
    private void OpenNextWnd(GameObject go)
    {
        //系统信息
        if (m_sign == "system")
            return;

        if (UISystem.GetUI<UIChat>() != null)
        {
            UISystem.GetUI<UIChat>().OpenGoInfoWnd(m_Name, playerName, playerId);
        }
    }
    public uint GetPlayerID()
    {
        return playerId;
    }

}
