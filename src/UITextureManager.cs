/*
 * Lazily creates one persistent component that caches loaded objects by name, with a usage count
 * beside each. AddObject stores an entry at count zero, and GetObject and AddObjectCount raise the
 * count. DecObjectCount lowers it; when it reaches zero, the entry is dropped and Unity and the
 * garbage collector are asked to free memory.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class UITextureManager : MonoBehaviour
{
    private static UITextureManager m_Instance;
    private Dictionary<string, object> m_ObjectDic = new Dictionary<string, object>();
    private Dictionary<string, int> m_ObjectCountDic = new Dictionary<string, int>();
    private bool m_bInit;
    public static UITextureManager Instance
    {
        get
        {
            if (UITextureManager.m_Instance == null)
            {
                // The host object survives scene loads through DontDestroyOnLoad, so the cache
                // lives for the whole run.
                GameObject gameObject = new GameObject("UITextureManager");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                UITextureManager.m_Instance = gameObject.AddComponent<UITextureManager>();
                UITextureManager.m_Instance.Init();
            }
            return UITextureManager.m_Instance;
        }
    }
    protected void Init()
    {
        // The flag keeps a repeated Init from wiping entries already cached.
        if (!this.m_bInit)
        {
            this.m_bInit = true;

            Log.Debug("UITextureManager Init");
            this.m_ObjectDic.Clear();
            this.m_ObjectCountDic.Clear();
        }
    }
    public bool HasTexture(string name)
    {
        if (this.m_ObjectDic.ContainsKey(name))
        {
            return true;
        }
        return false;
    }
    public object GetObject(string name)
    {
        if (this.m_ObjectDic.ContainsKey(name))
        {
            this.m_ObjectCountDic[name]++;
            return this.m_ObjectDic[name];
        }
        return null;
    }
    public void AddObjectCount(string name)
    {
        if (this.m_ObjectCountDic.ContainsKey(name))
        {
            this.m_ObjectCountDic[name]++;
        }
    }
    public void DecObjectCount(string name)
    {
        if (this.m_ObjectCountDic.ContainsKey(name))
        {
            this.m_ObjectCountDic[name]--;
            // Removal happens only when the count lands exactly on zero. Example: AddObject
            // followed by two GetObject calls gives 2, and two decrements then remove the entry.
            if (this.m_ObjectCountDic[name] == 0)
            {
                this.m_ObjectCountDic.Remove(name);
                this.m_ObjectDic.Remove(name);
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
        }
    }
    public void AddObject(string name, object tex)
    {
        // Overwrites any existing entry under the same name and resets its count to zero.
        this.m_ObjectDic[name] = tex;
        this.m_ObjectCountDic[name] = 0;
    }
}
