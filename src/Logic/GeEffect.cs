using UnityEngine;

namespace Logic
{
    /// <summary>
    /// One spawned effect: follows the logic's position, scale and rotation updates and goes back
    /// to its pool when removed.
    /// </summary>
    public class GeEffect
    {
        public UnityObjectWrap m_kEffectOb;
        private GeEffectData m_kData;
        /// <summary>
        /// World height the effect was spawned at; logic heights are added on top of it.
        /// </summary>
        private float m_fBaseHeight;
        /// <summary>
        /// Horizontal offset from the logic position, kept for effects spawned at a bone.
        /// </summary>
        private Vector2 m_vOffset;
        private bool m_bUseOffset;

        public GeEffect(UnityObjectWrap kEffectOb, GeEffectData kData, float fBaseHeight, Vector2 vOffset, bool bUseOffset)
        {
            m_kEffectOb = kEffectOb;
            m_kData = kData;
            m_fBaseHeight = fBaseHeight;
            m_vOffset = vOffset;
            m_bUseOffset = bUseOffset;
        }

        /// <summary>
        /// Positions and heights arrive in hundredths of a world unit; faces are radians and turn
        /// into a yaw the same way as in GeEffectMgr.AddEffect. Hanging effects sit on their
        /// attach point and are not moved.
        /// </summary>
        public void UpdateEffectPos(int iPosX, int iPosZ, double dFace, double dHeight, double dEffectVFace)
        {
            if (m_kData.bHangingEffect)
            {
                return;
            }
            float fX = iPosX / 100.0f;
            float fZ = iPosZ / 100.0f;
            if (m_bUseOffset)
            {
                fX += m_vOffset.x;
                fZ += m_vOffset.y;
            }
            m_kEffectOb.m_kTranform.position = new Vector3(fX, m_fBaseHeight + (float)(dHeight / 100.0), fZ);

            float fYaw = 180 - ((float)(dFace * 180 / Mathf.PI) + 90);
            float fPitch = -(float)(dEffectVFace * 180 / Mathf.PI);
            m_kEffectOb.m_kTranform.rotation = Quaternion.Euler(fPitch, fYaw, 0);
        }

        /// <summary>
        /// Scales are percentages, so 100 is the original size.
        /// </summary>
        public void UpdateEffectScale(int iX, int iY, int iZ)
        {
            m_kEffectOb.m_kTranform.localScale = new Vector3(iX / 100.0f, iY / 100.0f, iZ / 100.0f);
        }

        public void UpdateEffectRotationAngle(int iX, int iY, int iZ)
        {
            m_kEffectOb.m_kTranform.localEulerAngles = new Vector3(iX, iY, iZ);
        }

        public void OnRemove()
        {
            m_kEffectOb.Despawn();
        }
    }
}
