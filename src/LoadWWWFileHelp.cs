/*
 * Loads a file through ResourceManager inside a coroutine hosted on a shared GameObject. LoadFile
 * creates that object on first use and adds a new component for each request. BeginLoad starts
 * DoLoad, which waits one frame at a time for the loader. It then passes the loader to the
 * callback or keeps its text, and finally unloads the loader.
 */
using System.Collections;
using UnityEngine;

public class LoadWWWFileHelp : MonoBehaviour
{
    /// <summary>
    /// The loader is unloaded right after the callback returns, so the callback must read what it
    /// needs synchronously.
    /// </summary>
    public delegate void OnLoadCallback(WWWLoader kWWWLoader);
    private static GameObject m_kGameObject = null;
    public string m_szResName;
    public ArchivePathType m_eArchivePathType;
    protected string m_szText = null;
    protected string m_szError = null;
    protected OnLoadCallback m_fnOnLoadCallback = null;
    protected bool m_bFullPath = false;

    public static LoadWWWFileHelp LoadFile(string resName, ArchivePathType eArchivePathType, OnLoadCallback fnOnLoadCallback = null)
    {
        // Unity's boolean check also treats a destroyed object as missing, so the holder is
        // recreated in that case.
        if (!m_kGameObject)
        {
            m_kGameObject = new GameObject();
            m_kGameObject.name = "LoadWWWFileHelp";
        }
        LoadWWWFileHelp kLoadTextFileHelp = m_kGameObject.AddComponent<LoadWWWFileHelp>();
        kLoadTextFileHelp.m_szResName = resName;
        kLoadTextFileHelp.m_eArchivePathType = eArchivePathType;
        kLoadTextFileHelp.m_fnOnLoadCallback = fnOnLoadCallback;
        return kLoadTextFileHelp;
    }

    public Coroutine BeginLoad()
    {
        return StartCoroutine(DoLoad());
    }

    public string Error
    {
        get
        {
            return m_szError;
        }
    }

    public string Text
    {
        get
        {
            return m_szText;
        }
    }

    public IEnumerator DoLoad()
    {
        WWWLoader kWWWLoader = ResourceManager.Instance.AsyncLoadFile(m_szResName, m_eArchivePathType);
        while (!kWWWLoader.isDone)
        {
            yield return null;
        }
        m_szError = kWWWLoader.Error;
        if (m_fnOnLoadCallback != null)
        {
            m_fnOnLoadCallback(kWWWLoader);
        }
        else
        {
            if (m_szError == null)
            {
                // The text is kept only when there is no callback and no error; otherwise Text
                // stays null.
                m_szText = kWWWLoader.www.text;
            }
        }
        ResourceManager.Instance.UnloadWWWLoader(kWWWLoader);
    }

}
