/*
 * Sends Unity log messages to a set of output sinks. Log's static constructor runs Init, which
 * creates a GUILogger and a FileLogger, initializes them and registers HandleLog as Unity's log
 * callback. The Debug, Trace, Warning and Error helpers add a tag and the TimeManager time text,
 * then write through UnityEngine.Debug, so their text comes back through HandleLog. HandleLog
 * joins message and stack trace, sends the result to every logger and, except for warnings, passes
 * the entry to Bugsnag.OnHandleLog. GuILogObject keeps the last 100 lines as an on-screen console
 * that the backquote key toggles in debug builds.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public static class XYStackTrace
{
    public static string GetInfo()
    {
        // Passes 1, which skips only GetInfo(int)'s own frame, so this overload's frame is still
        // the first one listed.
        return GetInfo(1);
    }

    public static string GetInfo(int skipStackFrams)
    {
        // The true argument asks for file names and line numbers; where that information is
        // unavailable, GetFileName returns null.
        var stackTrace = new StackTrace(skipStackFrams, true);
        var stackFrames = stackTrace.GetFrames();

        var builder = new StringBuilder(1024);
        foreach (var frame in stackFrames)
        {
            var fileName = frame.GetFileName();
            // Stops at the first frame without a file name, so later frames are left out even if
            // they have one.
            if (fileName == null || fileName.Length == 0)
                break;
            var method = frame.GetMethod();
            // Entries are joined with tabs and no newline, so the whole trace comes back as a
            // single line.
            builder.AppendFormat("\tFunc: {0}\tLine: {1}, File: {2}",
                method != null ? method.Name : "(Unknown)",
                frame.GetFileLineNumber().ToString(),
                fileName);
        }

        return builder.ToString();
    }
}


#region Log

/// <summary>
/// Log打印
/// </summary>
public static class Log
{
    #region Method

    /// <summary>
    /// Runs Init before any member of Log is first used, so the loggers and callback exist even if
    /// no caller invokes Init.
    /// </summary>
    static Log()
    {
        Init();
    }

    /// <summary>
    /// Sinks that OutPut writes to, in insertion order: on-screen console first, then file.
    /// </summary>
    static List<ILogger> m_LoggerList = new List<ILogger>();
    static bool m_bInitd = false;

    public static void Init()
    {
        // Guards against repeat calls; an explicit call after the static constructor returns here
        // at once.
        if (m_bInitd)
        {
            return;
        }

        // Loggers are initialized before the callback is registered, so an error logged inside
        // FileLogger.Init reaches only Unity's own log, not these sinks.
        m_LoggerList.Add(new GUILogger());
        m_LoggerList.Add(new FileLogger());
        foreach (var v in m_LoggerList)
        {
            v.Init();
        }

        // From here on every Unity log message, including those from the helpers below, arrives in
        // HandleLog.
        Application.RegisterLogCallback(HandleLog);
        m_bInitd = true;
    }

    public static void Assert(bool v)
    {
        if (!v)
        {
            //打包机集成用
            //不断言导致启动报错无法做好单元测试（影响集成）,报错信息不会阻塞游戏无错报错变相做迭代回归
            UnityEngine.Debug.LogError(TimeManager.GetLogTimeString( ) + "Assert failed");            
        }
    }

    public static void Assert(bool v, string msg)
    {
        if (!v)
        {
            //打包机集成用
            //不断言导致启动报错无法做好单元测试（影响集成）,报错信息不会阻塞游戏无错报错变相做迭代回归
            UnityEngine.Debug.LogError(TimeManager.GetLogTimeString() + "Assert failed:" + msg);            
        }
    }

    public static void Debug(string message)
    {
        // Only this overload checks DebugCfg; both debug mode and bLogDebug must be on, otherwise
        // the message is dropped.
        if (!(DebugCfg.Instance.DebugMode && DebugCfg.Instance.DebugCfgData.bLogDebug))
            return;

        UnityEngine.Debug.Log("[D]" + TimeManager.GetLogTimeString() + message);
    }

    public static void Debug(string fmt, object arg)
    {
        // string.Format throws FormatException if fmt refers to more placeholders than the
        // arguments supplied.
        UnityEngine.Debug.Log("[D]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Debug(string fmt, params object[] arg)
    {
        UnityEngine.Debug.Log("[D]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Trace(string fmt, object arg)
    {
        UnityEngine.Debug.Log("[T]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Trace(string fmt, params object[] arg)
    {
        UnityEngine.Debug.Log("[T]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Warning(string fmt, object arg)
    {
        UnityEngine.Debug.LogWarning("[W]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Warning(string fmt, params object[] arg)
    {
        UnityEngine.Debug.LogWarning("[W]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Error(string fmt, object arg)
    {
        UnityEngine.Debug.LogError("[E]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void Error(string fmt, params object[] arg)
    {
        UnityEngine.Debug.LogError("[E]" + TimeManager.GetLogTimeString() + string.Format(fmt, arg));
    }

    public static void HandleLog(string logString, string stackTrace, LogType type)
    {
        // One block of text: the message, a CRLF, then Unity's stack trace.
        StringBuilder res = new StringBuilder();
        res.Append(logString);
        res.Append("\r\n");
        res.Append(stackTrace);
        switch (type)
        {
            case LogType.Assert:
            case LogType.Error:
            case LogType.Exception:
                // Outside the Windows editor, Assert, Error and Exception entries get a fixed
                // label in front.
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("程序异常: ");
                    sb.Append(res);
                    res = sb;
                }
               break;
            case LogType.Log:
                break;
            // Warnings reach the loggers but return before Bugsnag.OnHandleLog, unlike every other
            // log type.
            case LogType.Warning:
                OutPut(res.ToString());
                return;
        }
        OutPut(res.ToString());
        Bugsnag.OnHandleLog(logString, stackTrace, type);
    }

    public static void OutPut(string szLog)
    {
        foreach(var v in m_LoggerList)
        {
            v.OutPut(szLog);
        }
    }
    #endregion

}
#endregion

#region FileLogger

class FileLogger : ILogger
{
    private System.IO.TextWriter writer_;

    #region ILogger Members

    public void Init()
    {
        try
        {
            // In the Windows editor the process id goes into the file name, so each running editor
            // process writes its own file.
            string logPath = UnityEngine.Application.persistentDataPath + "/HouGonglog.txt";
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
            {
                logPath = UnityEngine.Application.persistentDataPath + "/HouGonglog_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt";
            }

            // FileMode.Create truncates the previous run's file; FileShare.Read lets other
            // programs read it while it stays open.
            System.IO.FileStream fs = new System.IO.FileStream(logPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
            writer_ = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8);
            var log = "DataPath: " + UnityEngine.Application.dataPath + "\r\n";
            OutPut(log);
        }
        catch (System.Exception e)
        {
            // On failure writer_ stays null and OutPut does nothing for the rest of the run.
            UnityEngine.Debug.LogError(e.ToString());
        }        
    }

    public void OutPut(string s)
    {
        if (writer_ != null)
        {
            writer_.WriteLine(s);
            // Flushed after every line so the file stays current even if the process ends
            // abruptly.
            writer_.Flush();
        }
    }
    #endregion
}
#endregion

#region ClassGUILogger
class GUILogger : ILogger
{
    UnityEngine.GameObject m_Object;

    #region ILogger Members
    public void Init()
    {
        // DontDestroyOnLoad keeps the console's host object alive across scene loads.
        m_Object = new UnityEngine.GameObject("GUILogger");
        m_Object.AddComponent<GuILogObject>();

        UnityEngine.Object.DontDestroyOnLoad(m_Object);
    }

    public void OutPut(string s)
    {
        // Looks the component up on every call and skips output if it has been removed.
        GuILogObject comp = m_Object.GetComponent<GuILogObject>();
        if( comp != null )
        {
            comp.OutPut( s );
        }
    }
    #endregion
}
#endregion

#region GuILogObject

class GuILogObject : UnityEngine.MonoBehaviour
{
    private int mFps;
    private int mNextFps;
    private float mLastUpTime;
    /// <summary>
    /// These are static, so visibility, messages and scroll position are shared by every instance.
    /// </summary>
    static private bool bHide = true;

    static private List<string> messages = new List<string>();
    static private float scroll_pos = 0;

    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnGUI()
    {
        if (bHide) return;
        UnityEngine.GUI.depth = -300;
        // A 200-pixel panel along the bottom edge; with 20-pixel rows it shows 10 lines.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, UnityEngine.Screen.height - 200, UnityEngine.Screen.width, 200));
        UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, 200), "");

        if (messages.Count > 10)
        {
            scroll_pos = GUI.VerticalScrollbar(new UnityEngine.Rect(UnityEngine.Screen.width - 20, 0, 20, 200), scroll_pos, 10, 0, messages.Count);
        }

        // Draws rows from the first i with i + 1 >= scroll_pos up to scroll_pos + 10; with 30
        // messages and scroll_pos 20, rows 19 to 29 are drawn at y = (i - 20) * 20, row 19 falling
        // above the panel.
        for (int i = 0; i < messages.Count; i++)
        {
            if (i > scroll_pos + 10)
                break;

            if (i + 1 >= scroll_pos)
                UnityEngine.GUI.Label(new UnityEngine.Rect(2, (i - scroll_pos) * 20, UnityEngine.Screen.width - 22, 20), messages[i]);
        }
        UnityEngine.GUI.EndGroup();
    }

    public void OutPut(string s)
    {
        messages.Add(s);
        // Caps the list at 100 by dropping the oldest line when the 101st arrives.
        if (messages.Count == 101)
        {
            messages.RemoveAt(0);
        }
        if (messages.Count > 10)
        {
            // Jumps the view to the newest lines; with 15 messages scroll_pos becomes 5 and rows 5
            // to 14 show.
            scroll_pos = messages.Count - 10;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // The toggle works only in debug builds, so release builds never show the console.
        if (UnityEngine.Input.GetKeyDown("`") && UnityEngine.Debug.isDebugBuild)
        {
            bHide = !bHide;
        }

        // Counts frames in one-second windows; when a window ends, mFps takes the count plus the
        // current frame and the window restarts.
        if (UnityEngine.Time.realtimeSinceStartup - mLastUpTime < 1.0f)
        {
            mNextFps++;
        }
        else
        {
            mFps = mNextFps + 1;
            mNextFps = 0;
            mLastUpTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }
}
#endregion


#region ClassConsoleLog
class ConsoleLog : ILogger
{
    #region ILogger Members
    public void Init()
    {
    }

    public void OutPut(string s)
    {
        // Maps tags back to Unity levels: [E] and [A] as errors, [W] as warnings, [D] and [T] as
        // plain logs; lines without a known tag produce no output.
        if (s.StartsWith("[D]"))
        {
            UnityEngine.Debug.Log(s);
        }
        else if (s.StartsWith("[E]"))
        {
            UnityEngine.Debug.LogError(s);
        }
        else if (s.StartsWith("[W]"))
        {
            UnityEngine.Debug.LogWarning(s);
        }
        else if (s.StartsWith("[T]"))
        {
            UnityEngine.Debug.Log(s);
        }
        else if (s.StartsWith("[A]"))
        {
            UnityEngine.Debug.LogError(s);
        }
    }
    #endregion
}
#endregion
