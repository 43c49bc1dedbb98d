// Stand-in for NGUI: UIRect and UIWidget (size, pivot, depth, colour and anchors kept as state; nothing draws)
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;
        public UIRect rect;
        public Camera targetCam;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
        public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
    public abstract Vector3[] worldCorners { get; }

    bool isAnchored { get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; } }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = t; rightAnchor.target = t; topAnchor.target = t; bottomAnchor.target = t;
        leftAnchor.relative = 0f; rightAnchor.relative = 1f; bottomAnchor.relative = 0f; topAnchor.relative = 1f;
        leftAnchor.absolute = left; rightAnchor.absolute = right; bottomAnchor.absolute = bottom; topAnchor.absolute = top;
        ResetAnchors();
        UpdateAnchors();
    }

    public void ResetAnchors()
    {
        leftAnchor.rect = leftAnchor.target ? leftAnchor.target.GetComponent<UIRect>() : null;
        rightAnchor.rect = rightAnchor.target ? rightAnchor.target.GetComponent<UIRect>() : null;
        bottomAnchor.rect = bottomAnchor.target ? bottomAnchor.target.GetComponent<UIRect>() : null;
        topAnchor.rect = topAnchor.target ? topAnchor.target.GetComponent<UIRect>() : null;
    }

    public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }

    public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

    public void Update() { UpdateAnchors(); }

    /// <summary>
    /// Empty here, and UIWidget keeps it, so anchors never move or resize a widget, unlike NGUI,
    /// where a widget positions and sizes itself against its anchor targets.
    /// </summary>
    protected virtual void OnAnchor() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    public UIPanel panel;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public virtual Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 offset = NGUIMath.GetPivotOffset(mPivot);
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(x0, y0, 0f),
                t.TransformPoint(x0, y1, 0f),
                t.TransformPoint(x1, y1, 0f),
                t.TransformPoint(x1, y0, 0f),
            };
        }
    }

    /// <summary>
    /// Does nothing here, where NGUI snaps the widget's position to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}
