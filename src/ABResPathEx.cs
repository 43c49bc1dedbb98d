/*
 * Maps each resource group to the asset folder that holds it and to the file extensions that
 * belong to it. Every lookup refills the shared static dictionary through Init first, so callers
 * need no separate setup step. GetResourceGroupPath works the other way, from an asset path back
 * to its group by folder prefix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;



/// <summary>
/// 获得AB资源路径 
/// </summary>
public class ABResPathEx
{
    /// <summary>
    /// Shared by all lookups and returned as is by GetResPaths. A caller that edits the returned
    /// dictionary changes what later lookups see, until Init or the Clear in GetResourceGroupPath
    /// resets those entries.
    /// </summary>
    public static Dictionary<ResourceGroup, string> m_kDictResPath = new Dictionary<ResourceGroup, string>(); 

    /// <summary>
    /// Assigns by key, so repeated calls overwrite entries rather than adding duplicates.
    /// ResourceGroupTex and ResourceGroupCommon get no folder here.
    /// </summary>
    public static void Init()
    {
        m_kDictResPath[ResourceGroup.ResourceGroupScene] = "Assets/Data/Scene";
        m_kDictResPath[ResourceGroup.ResourceGroupEffect] = "Assets/Data/Effect";
        m_kDictResPath[ResourceGroup.ResourceGroupCharacter] = "Assets/Data/Character";
        m_kDictResPath[ResourceGroup.ResourceGroupGUI] = "Assets/Data/GUI";
        m_kDictResPath[ResourceGroup.ResourceGroupAudio] = "Assets/Data/Audio";
        m_kDictResPath[ResourceGroup.ResourceGroupMovie] = "Assets/Data/Movie";
        m_kDictResPath[ResourceGroup.ResourceGroupText] = "Assets/Data/Text";
        m_kDictResPath[ResourceGroup.ResourceGroupLua] = "Assets/Data/Lua";
        m_kDictResPath[ResourceGroup.ResourceGroupULua] = "Assets/uLua/Lua";
    }
    public static  Dictionary<ResourceGroup, string> GetResPaths()
    {
        Init();
        return m_kDictResPath;
    }

    public static string GetResPath(ResourceGroup eResourceGroup)
    {
        Init(); 
        if (m_kDictResPath.ContainsKey(eResourceGroup))
        {
            return m_kDictResPath[eResourceGroup];
        }
        // Reached for groups without a folder, such as ResourceGroupTex.
        return null;
    }

    public static ResourceGroup GetResourceGroupPath(string szPath)
    {
        // Clearing before Init drops any entries a caller added through GetResPaths, so only the
        // nine folders set in Init are matched.
        m_kDictResPath.Clear();
        Init();
        foreach (KeyValuePair<ResourceGroup, string> item in m_kDictResPath)
        {
            // This is a plain prefix test on the raw path. For example,
            // "Assets/Data/GUI/Login.prefab" yields ResourceGroupGUI, and a path under none of the
            // folders falls through to ResourceGroupCommon.
            if (szPath.StartsWith(m_kDictResPath[item.Key]))
            {
                return item.Key;
            }
        }

        return ResourceGroup.ResourceGroupCommon;
    }

    /// <summary>
    /// Extensions are added without a leading dot, and the list is cleared first. Groups not
    /// handled in the switch, such as ResourceGroupCommon, therefore come back with an empty list.
    /// </summary>
    public static void GetResGroupFileExtList(ResourceGroup eResourceGroup, ref List<string> kExtList)
    {
        kExtList.Clear();
        switch (eResourceGroup)
        {
            case ResourceGroup.ResourceGroupGUI:
            case ResourceGroup.ResourceGroupCharacter:
            case ResourceGroup.ResourceGroupEffect:
                kExtList.Add("prefab");
                break;

            case ResourceGroup.ResourceGroupScene:
                kExtList.Add("unity");
                break;

            case ResourceGroup.ResourceGroupAudio:
                kExtList.Add("mp3");
                kExtList.Add("ogg");
                kExtList.Add("wav");
                break;
            case ResourceGroup.ResourceGroupText:
                kExtList.Add("xml");
                break;
            case ResourceGroup.ResourceGroupLua:
                kExtList.Add("lua");
                break;
            case ResourceGroup.ResourceGroupULua:
                kExtList.Add("lua");
                break;
            case ResourceGroup.ResourceGroupTex:
                kExtList.Add("png");
                kExtList.Add("tga");
                kExtList.Add("bmp");
                break;
            case ResourceGroup.ResourceGroupMovie:
                kExtList.Add("mp4");
                break;
        }


    }
}
