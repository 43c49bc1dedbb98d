/*
 * Keeps loaded bundles by file name and fronts two ResTemplateMgr instances, one for each model
 * quality. LoadRes is meant to be polled. The first call for a name starts an asynchronous load
 * through ResourceManager, and calls made while that load is pending return null. Once the
 * completion handler has stored the loader, the asset is returned from the cache. ClearRes empties
 * the cache, both template managers and the pending set, so every name can be loaded again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameDefine;


namespace Logic
{
    public class ResManager
    {
        private Dictionary<string, WWWLoader> kResDic = new Dictionary<string, WWWLoader>();
        private Dictionary<string, bool> kHasLoadingFiles = new Dictionary<string, bool>();

        static ResManager kResMgr = null;
        public static ResManager Instance
        {
            get
            {
                if (kResMgr == null)
                {
                    kResMgr = new ResManager();
                }
                return kResMgr;
            }
        }

        ResTemplateMgr kHightResMgr = new ResTemplateMgr(ModelQuality.ModelQuality_Hight);
        ResTemplateMgr kLowResMgr = new ResTemplateMgr(ModelQuality.ModelQuality_Low);
        public ResTemplateMgr hightResMgr
        {
            get
            {
                return kHightResMgr;
            }
        }

        public ResTemplateMgr lowResMgr
        {
            get
            {
                return kLowResMgr;
            }
        }


        public WWWLoader GetLoadedRes(string kFileName)
        {
            if (kResDic.ContainsKey(kFileName))
            {
                return kResDic[kFileName];
            }
            return null;
        }

        /// <summary>
        /// Looks in this cache first, then in the low-quality manager, then in the high-quality
        /// one, and returns null when none of them has the name.
        /// </summary>
        public string GetLoadedResFullPath(string kFileName)
        {
            WWWLoader kWWWLoader = null;
            string szResFullPath;
            if (kResDic.TryGetValue(kFileName,out kWWWLoader))
            {
                szResFullPath = kWWWLoader.FullPath;
            }
            else
            {
                szResFullPath = kLowResMgr.GetLoadedResFullPath(kFileName);
                if (szResFullPath == null)
                {
                    szResFullPath = kHightResMgr.GetLoadedResFullPath(kFileName);
                }
            }
            
            return szResFullPath;
        }

        /// <summary>
        /// Character and effect files load by name. Audio names get the audio suffix appended, and
        /// the background type passes true as the loader's flag. The asset comes back on the first
        /// call only if the loader is already done when the load call returns.
        /// </summary>
        public UnityEngine.Object LoadRes(string kFileName, ResType kType)
        {
            if (string.IsNullOrEmpty(kFileName))
            {
                return null;
            }

            UnityEngine.Object retObj = null;
            if (kResDic.ContainsKey(kFileName))
            {
                retObj = kResDic[kFileName].MainAsset;
            }
            else
            {
                if (kHasLoadingFiles.ContainsKey(kFileName))
                {
                    return null;
                }
                kHasLoadingFiles[kFileName] = true;
                WWWLoader kWWWLoader=null;
                if (kType == ResType.RT_CHARACTER)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadCharacter(kFileName,AsyncLoadCompleteHandler,null);
                }
                else if (kType == ResType.RT_EFFECT)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadEffect(kFileName,AsyncLoadCompleteHandler,null);
                }
                else if (kType == ResType.RT_AUDIO)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadAudio(kFileName + ABDefine.szSuffixAudio, false, AsyncLoadCompleteHandler, null);
                }
                else if(kType == ResType.RT_AUDIO_BK)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadAudio(kFileName + ABDefine.szSuffixAudio,true, AsyncLoadCompleteHandler, null);
                }
                if (kWWWLoader!=null && kWWWLoader.isDone)
                {
                    retObj = kWWWLoader.MainAsset;
                }
            }
            return retObj;
        }

        public void ClearRes()
        {
            kResDic.Clear();
            kHightResMgr.ClearRes();
            kLowResMgr.ClearRes();
            kHasLoadingFiles.Clear();
        }

        /// <summary>
        /// Stores the finished loader under its ResName, which is the key that LoadRes and
        /// GetLoadedRes look up.
        /// </summary>
        private void AsyncLoadCompleteHandler(WWWLoader kWWWLoader,System.Object context)
        {
            kResDic[kWWWLoader.ResName] = kWWWLoader;
        }
    }
}
