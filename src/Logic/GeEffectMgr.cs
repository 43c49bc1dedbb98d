/*
 * Spawns, moves and removes visual effects by integer ID for logic code, keeping one GeEffect per
 * spawned ID. When an effect's pool cannot be loaded yet, its spawn arguments are parked in a
 * pending table. The spawn is retried on the next UpdateEffectPos call for that ID, so a pending
 * effect only appears if position updates keep arriving. Hanging effects are parented to a unit
 * attach point; other effects sit under the scene root and are moved by later updates. Per-file
 * persistent times are stored apart and are only read back by GetEffectPersistentTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class GeEffectMgr: IClientEffectMgr
    {       
        /// <summary>
        /// Spawned effects keyed by the caller's ID; while an ID is here, every Add call for it
        /// does nothing until DelEffect or Clear.
        /// </summary>
        private Dictionary<int, GeEffect> m_kEffectDict = new Dictionary<int, GeEffect>();
        /// <summary>
        /// Requests whose pool failed to load. An ID is only here while it is absent from
        /// m_kEffectDict, and entries are consumed by the retry in UpdateEffectPos.
        /// </summary>
        private Dictionary<int, GeEffectData> m_kDelayEffectDict = new Dictionary<int,GeEffectData>();
        /// <summary>
        /// Height argument of AddEffect for pending entries, since GeEffectData is not given it;
        /// read back with a default of 0 on retry.
        /// </summary>
        private Dictionary<int, int> m_kDelayEffectPosY = new Dictionary<int, int>();
        private Dictionary<string, int> m_kEffectPersistentTime = new Dictionary<string, int>();

        private static GeEffectMgr kEffectMgr = null;
        public static GeEffectMgr Instance
        {
            get
            {
                // Created on first access and shared by every caller afterwards; Clear empties it
                // without replacing it.
                if (kEffectMgr == null)
                {
                    kEffectMgr = new GeEffectMgr();
                }
                return kEffectMgr;
            }
        }

        public void SetEffectPersistentTime(string kFileName, int iPersistentTime)
        {
            // Null or empty names are ignored rather than stored.
            if (string.IsNullOrEmpty(kFileName))
            {
                return;
            }
            m_kEffectPersistentTime[kFileName] = iPersistentTime;
        }
        public int GetEffectPersistentTime(string kFileName)
        {
            int iPersistentTime = 0;
            // Unknown names yield 0, because TryGetValue leaves the out value at its default on a
            // miss.
            m_kEffectPersistentTime.TryGetValue(kFileName, out iPersistentTime);
            return iPersistentTime;
        }

        public void AddHangingEffect(int iID, string kFileName, int iPosX, int iPosZ, long iUnitID = -1, string kAttachTo = "")
        {
            if (string.IsNullOrEmpty(kFileName))
            {
                return;
            }
            if (m_kEffectDict.ContainsKey(iID))
            {
                return;
            }
            UnityObjectPool kPool = ResManager.Instance.lowResMgr.LoadResUnityObjectPool(kFileName, ResType.RT_EFFECT);
            // A pending entry for this ID keeps the arguments it was first recorded with, so
            // repeated calls while the pool is still missing neither overwrite it nor spawn.
            if (kPool == null && m_kDelayEffectDict.ContainsKey(iID))
            {
                return;
            }

            GeEffectData kData = new GeEffectData();
            kData.iID = iID;
            kData.kFileName = kFileName;
            kData.iPosX = iPosX;
            kData.iPosZ = iPosZ;
            kData.iUnitID = iUnitID;
            kData.kAttachTo = kAttachTo;
            kData.bHangingEffect = true;
            if (kPool == null)
            {
                m_kDelayEffectDict[iID] = kData;
                return;
            }
            // The pool is available, so any pending copy is dropped; from here the request is
            // either spawned or discarded.
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                m_kDelayEffectDict.Remove(iID);
            }

            GeUnit kUnit  = GeUnitMgr.Instance.GetUnitByID(iUnitID);
            // With no unit or no unit object nothing is spawned and nothing stays pending, since
            // the pending entry was already removed above.
            if (kUnit == null || kUnit.GetUnitObiect == null)
            {
                return;
            }

            // An attach point that is not found also ends the call without spawning.
            GameObject kAttachPoint = kUnit.GetUnitAttachPt(kAttachTo);
            if (kAttachPoint != null)
            {
                UnityObjectWrap kEffect = kPool.Spawn();
                // Parented to the attach point at its local origin so it moves with the bone.
                kEffect.m_kTranform.parent = kAttachPoint.transform;
                kEffect.m_kTranform.localPosition = new Vector3(0, 0, 0);
                kEffect.m_kTranform.rotation = kUnit.GetUnitObiect.transform.rotation;        
                // Base height 0 and no offset are enough here because GeEffect.UpdateEffectPos
                // returns early for hanging effects.
                m_kEffectDict.Add(iID, new GeEffect(kEffect, kData, 0, Vector2.zero, false));
            }
        }

        public void AddEffect(int iID, string kFileName, int iPosX, int iPosZ, long iUnitID = -1, string kAttachTo = "", bool bHanging = true, double dbFace = 0, int iPosY = 0)
        {
           if (string.IsNullOrEmpty(kFileName))
            {
                return;
            }
            if (m_kEffectDict.ContainsKey(iID))
            {
                return;
            }
            UnityObjectPool kPool = ResManager.Instance.lowResMgr.LoadResUnityObjectPool(kFileName, ResType.RT_EFFECT);
            // Same guard as in AddHangingEffect: a pending request keeps its first arguments.
            if (kPool == null && m_kDelayEffectDict.ContainsKey(iID))
            {
                return;
            }

            GeEffectData kData = new GeEffectData();
            kData.iID = iID;
            kData.kFileName = kFileName;
            kData.iPosX = iPosX;
            kData.iPosZ = iPosZ;
            kData.iUnitID = iUnitID;
            kData.kAttachTo = kAttachTo;
            kData.dbFace = dbFace;
            if (kPool == null)
            {
                m_kDelayEffectDict[iID] = kData;
                // The height goes into its own table so the retry can pass it back as iPosY.
                m_kDelayEffectPosY[iID] = iPosY;
                return;
            }
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                m_kDelayEffectDict.Remove(iID);
            }

            Vector3 kPosition = Vector3.zero;
            // Turns the logic facing in radians into a Unity yaw: yaw = 180 - (degrees + 90), so a
            // face of 0 gives 90 and a face of π/2 gives 0; GeEffect.UpdateEffectPos uses the same
            // formula.
            float angle = (float)(dbFace * 180 / Mathf.PI);
            angle += 90;
            angle = 180 - angle;
            GameObject goUnit = null;
            GeUnit unit = GeUnitMgr.Instance.GetUnitByID(iUnitID);
            if (unit != null && unit.GetUnitObiect != null)
            {
                goUnit = unit.GetUnitObiect;
            }
  
            // A height of 0 means none was given, and the unit's local y is used, or the pool
            // template's local y when there is no unit. Any other value is in hundredths, so 250
            // becomes 2.5.
            if (iPosY == 0)
            {
                if (goUnit == null)
                {
                    kPosition = new Vector3(iPosX / 100.0f, kPool.tempLate.transform.localPosition.y, iPosZ / 100.0f);
                }
                else
                {
                    kPosition = new Vector3(iPosX / 100.0f, goUnit.transform.localPosition.y, iPosZ / 100.0f);
                }
            }
            else
            {
                kPosition = new Vector3(iPosX / 100.0f, iPosY / 100.0f, iPosZ / 100.0f);
            }

            // Without a unit object the effect is placed in the world under the scene root, and
            // its spawn height becomes the base that later dHeight values are added to.
            if (unit == null || goUnit == null)
            {
                UnityObjectWrap kEffect = kPool.Spawn(kPosition, Quaternion.Euler(0, angle, 0));
                kEffect.m_kTranform.parent = ClientMain.Instance.GoSceneRoot.transform;                
                m_kEffectDict.Add(iID, new GeEffect(kEffect, kData, kPosition.y, Vector2.zero, false));
            }
            else
            {
                UnityObjectWrap kEffect = null;
                GameObject goAttachTo = unit.GetUnitAttachPt(kAttachTo);
                // A unit whose attach point is not found is handled the same as having no unit.
                if (goAttachTo == null)
                {
                    kEffect = kPool.Spawn(kPosition, Quaternion.Euler(0, angle, 0));
                    kEffect.m_kTranform.parent = ClientMain.Instance.GoSceneRoot.transform;
                    m_kEffectDict.Add(iID, new GeEffect(kEffect, kData, kPosition.y, Vector2.zero, false));
                }
                else
                {
                    //  在骨骼位置显示
                    Vector3 vPosition = new Vector3(goAttachTo.transform.position.x, goAttachTo.transform.position.y, goAttachTo.transform.position.z);
                    // If the template has a child named "jimu_01", that child's world y is added
                    // to the bone height; otherwise the effect spawns exactly at the bone.
                    GameObject goEffect = Utils.FindChildInGameObject(kPool.tempLate, "jimu_01");
                    if (goEffect != null)
                    {
                        //  如果特效定义了挂接点偏移值，就使用挂接点偏移，否则，使用骨骼位置
                        vPosition = new Vector3(goAttachTo.transform.position.x, goAttachTo.transform.position.y + goEffect.transform.position.y, goAttachTo.transform.position.z);
                    }

                    kEffect = kPool.Spawn(vPosition, Quaternion.Euler(0, angle, 0));
                    kEffect.m_kTranform.parent = ClientMain.Instance.GoSceneRoot.transform;
                    // The horizontal distance between the effect and the unit is stored, so later
                    // UpdateEffectPos calls add it to the logic position they receive and the
                    // effect keeps its place beside the unit.
                    Vector2 vOffset = new Vector2(kEffect.m_kTranform.position.x - goUnit.transform.position.x, kEffect.m_kTranform.position.z - goUnit.transform.position.z);
                    m_kEffectDict.Add(iID, new GeEffect(kEffect, kData, kEffect.m_kTranform.position.y, vOffset, true));
                }
            }
        }

        public void DelEffect(int iID)
        {
            // A pending request is cancelled without touching the scene; a spawned effect is
            // returned to its pool before its entry is removed; unknown IDs are ignored.
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                m_kDelayEffectDict.Remove(iID);
                return;
            }
            GeEffect kEffect = null;
            bool bFound = m_kEffectDict.TryGetValue(iID, out kEffect);
            if (!bFound)
            {
                return;
            }
            kEffect.OnRemove();
            m_kEffectDict.Remove(iID);
        }

        public void SetEffectState(int iID, bool bState)
        {
            GeEffect kEffect = null;
            bool bFound = m_kEffectDict.TryGetValue(iID, out kEffect);
            if (!bFound)
            {
                return;
            }            
            // Only spawned effects are toggled; for a pending ID the call does nothing and the
            // state is not remembered.
            kEffect.m_kEffectOb.m_kGO.gameObject.SetActive(bState);
        }

        public void UpdateEffectPos(int iID, int iPosX, int iPosZ, double dFace, double dHeight, double dEffectVFace) 
        {
            // For a pending ID this call only retries the spawn with the stored arguments, and the
            // position passed in is not applied. The effect first appears at its original spawn
            // point and follows updates from the next call on. If the pool is still missing, the
            // Add call returns at its pending guard and the entry stays.
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                GeEffectData kData = m_kDelayEffectDict[iID];
                if (kData.bHangingEffect)
                {
                    AddHangingEffect(kData.iID, kData.kFileName, kData.iPosX, kData.iPosZ, kData.iUnitID, kData.kAttachTo);
                }
                else
                {
                    int iDelayPosY = 0;
                    m_kDelayEffectPosY.TryGetValue(iID, out iDelayPosY);
                    AddEffect(kData.iID, kData.kFileName, kData.iPosX, kData.iPosZ, kData.iUnitID, kData.kAttachTo, true, kData.dbFace, iDelayPosY);
                }
                return;
            }
            GeEffect kEffect = null;
            bool bFound = m_kEffectDict.TryGetValue(iID, out kEffect);
            if (!bFound)
            {
                return;
            }
            kEffect.UpdateEffectPos(iPosX, iPosZ, dFace, dHeight, dEffectVFace);
        }

        public void UpdateEffectScale(int iID, int iX, int iY, int iZ)
        {
            // Scale sent while an effect is pending is dropped, not queued for the spawn.
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                return;
            }
            GeEffect kEffect = null;
            bool bFound = m_kEffectDict.TryGetValue(iID, out kEffect);
            if (!bFound)
            {
                return;
            }
            kEffect.UpdateEffectScale(iX, iY, iZ);
        }

        public void UpdateEffectRotationAngle(int iID, int iX, int iY, int iZ)
        {
            // Rotation sent while an effect is pending is dropped in the same way.
            if (m_kDelayEffectDict.ContainsKey(iID))
            {
                return;
            }
            GeEffect kEffect = null;
            bool bFound = m_kEffectDict.TryGetValue(iID, out kEffect);
            if (!bFound)
            {
                return;
            }
            kEffect.UpdateEffectRotationAngle(iX, iY, iZ);
        }

        internal void Clear()
        {
            // Pending requests are dropped, and each spawned effect is returned to its pool before
            // the table is emptied.
            m_kDelayEffectDict.Clear();
            m_kDelayEffectPosY.Clear();
            foreach (var kPair in m_kEffectDict)
            {
                kPair.Value.OnRemove();
            }
            m_kEffectDict.Clear();
        }
    }
}
