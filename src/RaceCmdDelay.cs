/*
 * Holds minimum and maximum delays for sending and receiving race commands as serialized,
 * inspector-hidden fields, and exposes the component that last ran Awake through a static
 * Instance. Each setter clamps negative values to zero; minimum and maximum are not checked
 * against each other.
 */
using UnityEngine;
using dble = System.Double;

public class RaceCmdDelay : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    private int m_iMinSendRaceCmdDelay = 0;
    [SerializeField]
    [HideInInspector]
    private int m_iMaxSendRaceCmdDelay = 0;
    [SerializeField]
    [HideInInspector]
    private int m_iMinRecvRaceCmdDelay = 0;
    [HideInInspector]
    [SerializeField]
    private int m_iMaxRecvRaceCmdDelay = 0;

    /// <summary>
    /// Null until some RaceCmdDelay runs Awake; a later Awake replaces the reference.
    /// </summary>
    private static RaceCmdDelay m_Instance = null;


    #region properties

    public int MinSendRaceCmdDelay
    {
        get
        {
            return m_iMinSendRaceCmdDelay;
        }
        set
        {
            // Mathf.Max(0, value) turns -3 into 0 and keeps 5 as 5; the same clamp is used in all
            // four setters.
            m_iMinSendRaceCmdDelay = Mathf.Max(0, value);
        }
    }

    public int MaxSendRaceCmdDelay
    {
        get
        {
            return m_iMaxSendRaceCmdDelay;
        }
        set
        {
            m_iMaxSendRaceCmdDelay = Mathf.Max(0, value);
        }
    }

    public int MinRecvRaceCmdDelay
    {
        get
        {
            return m_iMinRecvRaceCmdDelay;
        }
        set
        {
            m_iMinRecvRaceCmdDelay = Mathf.Max(0, value);
        }
    }

    public int MaxRecvRaceCmdDelay
    {
        get
        {
            return m_iMaxRecvRaceCmdDelay;
        }
        set
        {
            m_iMaxRecvRaceCmdDelay = Mathf.Max(0, value);
        }
    }

    public static RaceCmdDelay Instance
    {
        get
        {
            return m_Instance;
        }
    }

    #endregion

    void Awake()
    {
        m_Instance = this;
    }
}
