/*
 * Public overloads choose the panel type, the top flag and which button handlers apply, then Show
 * builds the message from a prompt table row. Show formats the row's text with the arguments. It
 * passes labels and handlers to MessageBoxInfo.ShowMessageBox according to the row's button count.
 */
using Client;
using UnityEngine;


public static class SysNoticeMgr
{
    public static void DoNotice(int id, MessageBoxInfo.CloseHandler centerHandler, bool bEffShow, params object[] arg)
    {
        // System error notices pass false for the top flag; exit and network notices pass true.
        Show(id, null, null,centerHandler, bEffShow, false, MessageBoxUI.Enum_MessageType.Enum_SysErrorInfo, arg);
    }

    public static void DoNotice(int id, MessageBoxInfo.CloseHandler lHandler, MessageBoxInfo.CloseHandler rHandler, bool bEffShow, params object[] arg)
    {
        Show(id, lHandler, rHandler,null, bEffShow, false, MessageBoxUI.Enum_MessageType.Enum_SysErrorInfo, arg);
    }

    public static void DoExitNotice(int id, MessageBoxInfo.CloseHandler lHandler, MessageBoxInfo.CloseHandler rHandler, bool bEffShow, params object[] arg)
    {
        Show(id, lHandler, rHandler, null, bEffShow, true, MessageBoxUI.Enum_MessageType.Enum_ExitInfo, arg);
    }

    public static void DoExitNotice(int id, MessageBoxInfo.CloseHandler centerHandler, bool bEffShow, params object[] arg)
    {
        Show(id, null,null, centerHandler, bEffShow, true, MessageBoxUI.Enum_MessageType.Enum_ExitInfo, arg);
    }

    public static void DoNetNotice(int id, MessageBoxInfo.CloseHandler lHandler, MessageBoxInfo.CloseHandler rHandler, bool bEffShow, params object[] arg)
    {
        Show(id, lHandler, rHandler, null, bEffShow, true, MessageBoxUI.Enum_MessageType.Enum_NetworkInfo, arg);
    }

    public static void DoNetNotice(int id, MessageBoxInfo.CloseHandler centerHandler, bool bEffShow, params object[] arg)
    {
        Show(id, null, null, centerHandler, bEffShow, true, MessageBoxUI.Enum_MessageType.Enum_NetworkInfo, arg);
    }

    static void Show(int id, MessageBoxInfo.CloseHandler lHandler, MessageBoxInfo.CloseHandler rHandler, MessageBoxInfo.CloseHandler cHandler, bool bEffShow,bool bTop, MessageBoxUI.Enum_MessageType type, params object[] arg)
    {
        Table.Promot iTable = Logic.StaticData.KPromorTable.Get(id);

        if (iTable != null)
        {
            string szRes = string.Empty;

            // A bad format string or too few arguments throws, for example text with {0} and {1}
            // given one argument. The error is logged and the box still opens with empty text.
            try
            {
                szRes = string.Format(iTable.sDescribe, arg);
            }
            catch (System.Exception e)
            {
                Log.Error("{0}", e.Message + ", prompt id " + id + ", format str: " + iTable.sDescribe);
            }

            // The row's button count, not the chosen overload, decides which handlers are used, so
            // a one-button row ignores lHandler and rHandler. Counts other than 0 to 2 show
            // nothing and log nothing.
            if (iTable.iButtonCnt == 0)
            {
                MessageBoxInfo.ShowMessageBox(szRes, iTable.iButtonCnt, null, null, null, string.Empty, string.Empty, string.Empty, bEffShow, bTop, type);
            }
            else if (iTable.iButtonCnt == 1)
            {
                // A one-button row takes its centre label from sButtonLeftName.
                MessageBoxInfo.ShowMessageBox(szRes, iTable.iButtonCnt, null, cHandler, null, string.Empty, string.Empty, iTable.sButtonLeftName, bEffShow, bTop, type);
            }
            else if (iTable.iButtonCnt == 2)
            {
                MessageBoxInfo.ShowMessageBox(szRes, iTable.iButtonCnt, lHandler, null,rHandler, iTable.sButtonLeftName, iTable.sButtonRightName, string.Empty, bEffShow, bTop, type);
            }
        }
        else
        {
            Log.Error(string.Format("Promot表缺少id项{0}", id));
        }
    }
}
