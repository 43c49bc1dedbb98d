/*
 * Carries the content text, button labels, button count and click callbacks for one message box.
 * Its static helpers fill an instance and pass it to MessageBoxUI.ShowMessageBox, along with the
 * effect flag and message type. The helpers differ in how many buttons they set up: a caller-given
 * count with all three handlers, two side buttons, one center button, or none. Unused buttons get
 * empty labels and null handlers. An instance made with new and filled only through the properties
 * keeps the placeholder strings.
 */
using UnityEngine;

public class MessageBoxInfo
{
    private string m_szMessage = "message";
    private string m_szContent = "content";
    private string m_szLeftBtn = "left";
    private string m_szCenterBtn = "center";
    private string m_szRightBtn = "right";
    private CloseHandler m_LeftHandler;
    private CloseHandler m_RightHandler;
    private CloseHandler m_CenterHandler;
    private int m_BtnCount;

    /// <summary>
    /// Signature for the button callbacks; the helpers store null for any button they don't use.
    /// </summary>
    public delegate void CloseHandler();

    public string szMessage
    {
        set { m_szMessage = value; }
        get { return m_szMessage; }
    }

    public string szContent
    {
        set { m_szContent = value; }
        get { return m_szContent; }
    }

    public string szLeftBtn
    {
        set { m_szLeftBtn = value; }
        get { return m_szLeftBtn; }
    }

    public string szRightBtn
    {
        set { m_szRightBtn = value; }
        get { return m_szRightBtn; }
    }

    public string szCenterBtn
    {
        set { m_szCenterBtn = value; }
        get { return m_szCenterBtn; }
    }

    public CloseHandler LeftHandler
    {
        set { m_LeftHandler = value; }
        get { return m_LeftHandler; }
    }

    public CloseHandler RightHandler
    {
        set { m_RightHandler = value; }
        get { return m_RightHandler; }
    }

    public CloseHandler CenterHandler
    {
        set { m_CenterHandler = value; }
        get { return m_CenterHandler; }
    }

    /// <summary>
    /// Number of buttons for MessageBoxUI; the helpers set 0, 1 or 2, or pass the caller's value
    /// through.
    /// </summary>
    public int BtnCount
    {
        set { m_BtnCount = value; }
        get { return m_BtnCount; }
    }

    /// <summary>
    /// The general form stores ibtnCnt as given, without checking it against the handlers or labels
    /// supplied. Handlers come in left, center, right order, but labels in left, right, center
    /// order.
    /// </summary>
    public static void ShowMessageBox(string content, int ibtnCnt, CloseHandler leftHander, CloseHandler centerHander, CloseHandler rightHandler,
                                      string leftStr, string rightStr, string centerStr, bool bEffShow, bool bTop, MessageBoxUI.Enum_MessageType type)
    {
        MessageBoxInfo info = new MessageBoxInfo();
        info.m_LeftHandler = leftHander;
        info.m_RightHandler = rightHandler;
        info.m_CenterHandler = centerHander;
        info.m_szContent = content;
        info.m_szRightBtn = rightStr;
        info.m_szLeftBtn = leftStr;
        info.m_szCenterBtn = centerStr;
        info.m_BtnCount = ibtnCnt;
        UISystem.GetUI<MessageBoxUI>().ShowMessageBox(info, bEffShow, type);
    }

    /// <summary>
    /// Two-button form: the center handler is null and its label empty, so only the left and right
    /// buttons carry content.
    /// </summary>
    public static void ShowTwoMessagebox(string content, CloseHandler leftHander, CloseHandler rightHandler, string leftStr, string rightStr,
                                         bool bEffShow, bool bTop, MessageBoxUI.Enum_MessageType type)
    {
        MessageBoxInfo info = new MessageBoxInfo();
        info.m_LeftHandler = leftHander;
        info.m_RightHandler = rightHandler;
        info.m_CenterHandler = null;
        info.m_szContent = content;
        info.m_szRightBtn = rightStr;
        info.m_szLeftBtn = leftStr;
        info.m_szCenterBtn = string.Empty;
        info.m_BtnCount = 2;
        UISystem.GetUI<MessageBoxUI>().ShowMessageBox(info, bEffShow, type);
    }

    /// <summary>
    /// One-button form: only the center handler and label are filled, while the side labels are
    /// empty and their handlers null.
    /// </summary>
    public static void ShowOneMessagebox(string content, CloseHandler centerHandler, string centerStr,
                                         bool bEffShow, bool bTop, MessageBoxUI.Enum_MessageType type)
    {
        MessageBoxInfo info = new MessageBoxInfo();
        info.m_LeftHandler = null;
        info.m_RightHandler = null;
        info.m_CenterHandler = centerHandler;
        info.m_szContent = content;
        info.m_szRightBtn = string.Empty;
        info.m_szLeftBtn = string.Empty;
        info.m_szCenterBtn = centerStr;
        info.m_BtnCount = 1;
        UISystem.GetUI<MessageBoxUI>().ShowMessageBox(info, bEffShow, type);
    }


    /// <summary>
    /// Content-only form with a button count of 0 and every handler null.
    /// </summary>
    public static void ShowNoneMessagebox(string content, bool bEffShow, bool bTop, MessageBoxUI.Enum_MessageType type)
    {
        MessageBoxInfo info = new MessageBoxInfo();
        info.m_LeftHandler = null;
        info.m_RightHandler = null;
        info.m_CenterHandler = null;
        info.m_szContent = content;
        info.m_szRightBtn = string.Empty;
        info.m_szLeftBtn = string.Empty;
        info.m_szCenterBtn = string.Empty;
        info.m_BtnCount = 0;
        UISystem.GetUI<MessageBoxUI>().ShowMessageBox(info, bEffShow, type);
    }
}
