using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for fDuration seconds the camera is moved to a new random offset
/// fRate times a second, at most fStrength tenths of a unit from where it stood, then put back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private float m_fLeftTime = 0;
    private float m_fRate = 0;
    private float m_fStrength = 0;
    private float m_fNextMoveTime = 0;
    private Vector3 m_vOffset = Vector3.zero;

    public void ShakeCamera(float fDuration, float fRate, float fStrength)
    {
        m_fLeftTime = fDuration;
        m_fRate = fRate;
        m_fStrength = fStrength;
        m_fNextMoveTime = 0;
    }

    void LateUpdate()
    {
        if (m_fLeftTime <= 0)
        {
            return;
        }
        transform.localPosition -= m_vOffset;
        m_fLeftTime -= Time.deltaTime;
        if (m_fLeftTime <= 0)
        {
            m_vOffset = Vector3.zero;
            return;
        }
        m_fNextMoveTime -= Time.deltaTime;
        if (m_fNextMoveTime <= 0)
        {
            m_fNextMoveTime = m_fRate > 0 ? 1.0f / m_fRate : 0;
            m_vOffset = Random.insideUnitSphere * (m_fStrength * 0.1f);
        }
        transform.localPosition += m_vOffset;
    }
}
