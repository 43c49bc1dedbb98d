/*
 * Collects the callbacks waiting on the same resource load so that one finished loader can answer
 * all of them. Callers queue an SRCData, which pairs a handler with its context, through
 * AddRequest. CallBackAll later passes the single WWWLoader to each queued handler in the order
 * added, then empties the list. DepResLoadWrap only pairs a path with an asset type.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// 相同资源请求结构
/// </summary>
public class SRCData
{
    public AsyncLoadCompleteHandler callback;
    public object contex;
    public SRCData(AsyncLoadCompleteHandler vCB, object vContex)
    { callback = vCB; contex = vContex; }
}

public class DepResLoadWrap
{
    public string m_szResPath;
    public WWWAssetType m_eWWWAssetType;

    public DepResLoadWrap(string szResPath, WWWAssetType eWWWAssetType)
    {
        m_szResPath = szResPath;
        m_eWWWAssetType = eWWWAssetType;
    }
}

/// <summary>
/// 相同资源请求集合
/// </summary>
public class SameRequestCache
{
    protected LinkedList<SRCData> m_kRequestList = new LinkedList<SRCData>();
    /// <summary>
    /// 获取资源请求列表
    /// </summary>
    private LinkedList<SRCData> kRequestList
    {
        get { return m_kRequestList; }
    }

    /// <summary>
    /// 把一次请求存入列表中
    /// </summary>
    /// <param name="kSRCData"></param>
    public void AddRequest(SRCData kSRCData)
    {
        m_kRequestList.AddLast(kSRCData);
    }

    /// <summary>
    /// 清除所有请求
    /// </summary>
    public void ClearAllRequest()
    {
        m_kRequestList.Clear();
    }
    /// <summary>
    /// 单个请求的回调
    /// </summary>
    /// <param name="onAsyncLoadComplete"></param> 回调
    /// <param name="resObj"></param> 资源加载器
    /// <param name="context"></param> 回调上下文
    public void Callback(AsyncLoadCompleteHandler onAsyncLoadComplete, WWWLoader resObj, object context)
    {
        if (onAsyncLoadComplete != null)
        {
            onAsyncLoadComplete(resObj, context);
        }
    }
    // 回调所有相同的请求，然后清空列表
    public void CallBackAll(WWWLoader resObj)
    {
        // Handlers run in insertion order, each with its own context. A handler that adds to this
        // same cache during the loop changes the list being enumerated, and LinkedList rejects
        // that with an exception.
        foreach (SRCData kSRCData in m_kRequestList)
        {
            if (kSRCData.callback != null)
            {
                kSRCData.callback(resObj, kSRCData.contex);
            }
        }
        // The list is cleared only after every handler returns, so a handler that throws leaves
        // the whole list in place.
        m_kRequestList.Clear();
    }
}
