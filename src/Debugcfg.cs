/*
 * Turns on debug mode when a DebugCfg.json file exists in the persistent data folder and parses it
 * into DebugCfgData; otherwise it keeps default settings.
 */
using UnityEngine;
using System.IO;
public class DebugCfgData
{
    public bool bLogDebug = false;
    public bool bSkipGuide = false;
    public string kIpAddr = string.Empty;
}

public class DebugCfg : Singleton<DebugCfg>
{
    /// <summary>
    /// Stays null until Init runs, so DebugCfgData returns null before then.
    /// </summary>
    DebugCfgData m_kDebugCfgData = null;
    bool m_bDebugMode = false;
    public DebugCfgData DebugCfgData
    {
        get { return m_kDebugCfgData; }
    }

    public bool DebugMode
    {
        get { return m_bDebugMode; }
    }

    public void Init()
    {
        string szFileName = "DebugCfg.json";
        string szFullPath = Application.persistentDataPath + "//" + szFileName;
        if (File.Exists(szFullPath))
        {
            // Debug mode depends only on whether the file exists, not on what it contains.
            m_bDebugMode = true;
            string szFileData = File.ReadAllText(szFullPath);
            m_kDebugCfgData = JsonHelp.ReadFromJsonString<DebugCfgData>(szFileData);
        }
        else
        {
            m_kDebugCfgData = new DebugCfgData();
        }

    }
	
}
