/*
 * Drops unit models from above the player's army factory with a falling, growing animation.
 * LoadModelById loads the model named in the unit table and places it at a random offset around
 * the factory, at height 12. It gives the model a random rotation and half scale, plays an effect
 * at its position, and queues a DropInfo. FreeFallUpdate advances every queued drop by one step
 * per call and despawns the drops that have landed. The single shared instance is created lazily
 * by Instance.
 */
using Logic;
using UnityEngine;
using System.Collections.Generic;
using System;

    public class DropInfo
    {
        public bool bFreeFall = false;
        /// <summary>
        /// This is used as a step counter that FreeFallUpdate increments once per call, not as a
        /// time value.
        /// </summary>
        public float fFreeStartTime = 0;
        public bool bIsOver = false;
        public UnityObjectWrap DropObj;
        public int iCamp = -1;
    }


    public class UnitDrop
    {
        private static UnitDrop m_Instance = null;

        private List<DropInfo> m_DropUnitDic = new List<DropInfo>();
        private float m_Offset_X = 0;
        private float m_Offset_Z = 0;

        private float m_fHeroDropHeight = 20;
        private Vector3 m_StartPosCenter = new Vector3(0, 12, 0);

        private float m_OffsetMax_X = 1.8f;
        private float m_OffsetMax_Z = 2.8f;

        private int m_szEffectHeight = 80;
        private string m_szEffectName = "Ruchang02";

        public static UnitDrop Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UnitDrop();
                }

                return m_Instance;
            }
        }

        public List<DropInfo> DropUnitDic
        {
            get
            {
                return m_DropUnitDic;
            }
        }
        void FreeFallUpdate()
        {
            foreach (DropInfo drop in m_DropUnitDic)
            {
                if (drop.DropObj == null)
                {
                    return;

                }
                GameObject DropUnit = drop.DropObj.m_kGO;

                // On the first call the counter is 1, so the model falls 0.252 and its scale grows
                // by 0.005. By call 50 it falls 0.35 and grows 0.25 per call.
                drop.fFreeStartTime++;
                float V = 0.25f + 0.002f * drop.fFreeStartTime;
                float TraninY = DropUnit.transform.localPosition.y - V;

                float W = 0.005f * drop.fFreeStartTime;
                float LocalS = DropUnit.transform.localScale.x + W;

                // A drop that would pass below y 0 is clamped to 0 and marked over.
                if (TraninY > 0)
                {
                    DropUnit.transform.localPosition = new Vector3(DropUnit.transform.localPosition.x, TraninY, DropUnit.transform.localPosition.z);
                }
                else
                {
                    DropUnit.transform.localPosition = new Vector3(DropUnit.transform.localPosition.x, 0, DropUnit.transform.localPosition.z);
                    drop.bIsOver = true;
                }

                // Scale changes only while the next value stays below 1. For example, 0.9 plus a
                // growth of 0.15 would give 1.05, which is not applied, so the scale stays at 0.9.
                if (LocalS < 1)
                {
                    DropUnit.transform.localScale = new Vector3(LocalS, LocalS, LocalS);
                }
            }

            for (int i = 0; i < m_DropUnitDic.Count; i++)
            {
                if (m_DropUnitDic[i].bIsOver)
                {
                    // The object is despawned before its DropInfo leaves the list.
                    m_DropUnitDic[i].DropObj.Despawn(true);
                    m_DropUnitDic.Remove(m_DropUnitDic[i]);
                }

            }

        }

        public void LoadModelById(int iTypeID, int iCamp)
        {
            string modelName = Logic.StaticData.KUnitTableInfo.Get(iTypeID).sModelFile;
            
            var prefab = ResManager.Instance.lowResMgr.LoadResUnityObjectWrap(modelName, ResType.RT_CHARACTER);
            if (prefab != null)
            {
                // The model is parented under the scene root, so the start position below is
                // relative to that root.
                prefab.m_kTranform.parent = Singleton<ClientMain>.Instance.GoSceneRoot.transform;
                prefab.m_kTranform.localPosition = SetObjStartPos(iCamp);
              
                // One random integer in [-180, 180) is used for both the X and the Y Euler angle.
                int rot = UnityEngine.Random.Range(-180, 180);
                prefab.m_kTranform.localRotation = UnityEngine.Quaternion.Euler(rot, rot, prefab.m_kTranform.localRotation.z);
                prefab.m_kTranform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                PlayDropEffect(prefab.m_kGO);

                DropInfo dinfo = new DropInfo();
                dinfo.DropObj = prefab;
                m_DropUnitDic.Add(dinfo);
            }
        }

        void PlayDropEffect(GameObject goUnit)
        {
            // The effect position is given in hundredths, so an x of 1.5 becomes 150. This matches
            // the hundredths-based factory position used in SetObjStartPos.
            BeMain.KLogicMain.KEffectMgr.AddEffect((int)(goUnit.transform.localPosition.x * 100), (int)(goUnit.transform.localPosition.z * 100), m_szEffectHeight, null, m_szEffectName, 1500, 0, true, "");

        }

        Vector3 SetObjStartPos(int iCamp)
        {
            // With the defaults, X falls in [-1.2, 0.6] and Z in [-1.4, 1.4].
            m_Offset_X = UnityEngine.Random.Range(-m_OffsetMax_X + m_OffsetMax_X / 3, m_OffsetMax_X / 3);
            m_Offset_Z = UnityEngine.Random.Range(-m_OffsetMax_Z / 2, m_OffsetMax_Z / 2);

            // The factory position is in hundredths, so it is divided by 100 to get scene units.
            int[] aCenterPoint = BeMain.KLogicMain.GetMyArmyFactoryPos();
            float X = aCenterPoint[0] / 100.0f + m_Offset_X;
            float Z = aCenterPoint[1] / 100.0f + m_Offset_Z;
            Vector3 StartPos = new Vector3(X, m_StartPosCenter.y, Z);

            return StartPos;
        }

        public void GUpdate(int iDealTime)
        {

        }

    }
