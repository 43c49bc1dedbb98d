/*
 * Provides a camera base component whose virtual members do nothing or return zero, null or
 * Vector3.zero, so a derived controller overrides only what it supports. It holds two input flags
 * that derived input code can check together, and Init clears bAutoUpdate.
 */
using UnityEngine;

// Base class of camera.
public class CameraBase : MonoBehaviour
{
    // Is auto update
    public bool bAutoUpdate = false;

    /// <summary>
    /// RTSCamera.DoInputMouse ignores the mouse unless both this flag and m_bInputOpened are true,
    /// so either one can block input on its own.
    /// </summary>
    protected bool m_bInputEnable = true;
    protected bool m_bInputOpened = true;

    public void SetInputEnable(bool bEnbale)
    {
        m_bInputEnable = bEnbale;
    }

    public void SetInputOpened(bool bOpen)
    {
        m_bInputOpened = bOpen;
    }

    public virtual Vector3 RayCenterPos
    {
        get { return Vector3.zero; }
        // The setter drops the value because the base has no center point to move.
        set {  }
    }

    public virtual float fDistance
    {
        get { return 0f; }
        set { }
    }

    // Do init.
    public virtual void Init()
    {
        bAutoUpdate = false;
    }

    // Do input for Mouse.
    public virtual void DoInputMouse(double dElapse)
    {
    }

    public virtual Camera GetCamera()
    {
        // Null here means the base has no camera of its own.
        return null;
    }

    public virtual void SetCarmeraTransform(Transform tm)
    {
    }

    public virtual void SetCarmeraLocalPos( Vector3 pos )
    {
    }

    public virtual void SetupDistance( bool bFirst = false )
    {
    }

    public virtual void CameraTranslation(float delta_x, float delta_y)
    {
    }

    public virtual void CameraScroll(float delta_z)
    {
    }

    public virtual void SetDragArea( float fMax_x, float fMin_x )
    {
    }

    public virtual float GetDistance(int iDistanceCount)
    {
        return 0f;
    }
}
