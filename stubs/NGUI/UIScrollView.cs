// Stand-in for NGUI: UIScrollView, UIDragScrollView, SpringPanel and UICenterOnChild (content offset, bounds and drag state; no input)
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;

    UIPanel mPanel;
    Bounds mBounds;
    bool mCalculatedBounds = false;
    bool mPressed = false;
    bool mDragStarted = false;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool isDragging { get { return mPressed && mDragStarted; } }

    public Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }

    bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    public bool isLastVIew
    {
        get
        {
            Bounds b = bounds;
            Vector4 clip = panel.finalClipRegion;
            if (canMoveVertically && b.min.y < clip.y - clip.w * 0.5f - 1f) return false;
            if (canMoveHorizontally && b.max.x > clip.x + clip.z * 0.5f + 1f) return false;
            return true;
        }
    }

    public void InvalidateBounds() { mCalculatedBounds = false; }

    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
        {
            Vector3 pos = transform.localPosition + constraint;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(panel.gameObject, pos, 13f).strength = 8f;
        }
        else MoveRelative(constraint);
        return true;
    }

    void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    /// <summary>
    /// A true updateScrollbars only leaves the transform alone here, where NGUI then also refreshes
    /// any attached scroll bars.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
    }

    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        mCalculatedBounds = false;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel == null) return;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        mCalculatedBounds = false;
        mPressed = pressed;
        if (pressed)
        {
            mDragStarted = false;
            DisableSpring();
            return;
        }
        if (restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None)
            RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
        if (mDragStarted && onDragFinished != null) onDragFinished();
        mDragStarted = false;
        if (onStoppedMoving != null) onStoppedMoving();
    }

    public void Drag() { Drag(UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero); }

    /// <summary>
    /// Adds the raw delta on the allowed axes with no momentum, unlike NGUI, whose drag projects
    /// the touch onto the panel and builds momentum for the release.
    /// </summary>
    internal void Drag(Vector2 delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || !mPressed) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        MoveRelative(offset);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }

    public void OnPress(bool pressed)
    {
        if (scrollView && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed);
    }

    public void OnDrag(Vector2 delta)
    {
        if (scrollView && enabled && gameObject.activeInHierarchy) scrollView.Drag(delta);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Transform t = transform;
        bool trigger = false;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = panel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipOffset = cr;
        }
        if (trigger && onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Holds only onFinished here, while NGUI's component springs the scroll view to centre its nearest
/// child.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;
}
