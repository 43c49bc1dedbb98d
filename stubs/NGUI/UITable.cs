// Stand-in for NGUI: UITable (orders its children and lays them out in columns by their widget bounds)
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    protected bool mReposition = false;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t && t.gameObject.activeInHierarchy)) list.Add(t);
        }
        System.Comparison<Transform> cmp = null;
        if (sorting == Sorting.Alphabetic) cmp = UIGrid.SortByName;
        else if (sorting == Sorting.Horizontal) cmp = UIGrid.SortHorizontal;
        else if (sorting == Sorting.Vertical) cmp = UIGrid.SortVertical;
        if (cmp != null)
        {
            // An insertion sort keeps children that compare equal in child order, where NGUI sorts
            // with List.Sort, which does not promise that.
            for (int i = 1; i < list.Count; ++i)
            {
                Transform t = list[i];
                int j = i - 1;
                for (; j >= 0 && cmp(list[j], t) > 0; --j) list[j + 1] = list[j];
                list[j + 1] = t;
            }
        }
        return list;
    }

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>
    /// Unlike NGUI, repositioning here calls no onReposition callback and does not keep the content
    /// within a scroll view's panel.
    /// </summary>
    public override void Reposition()
    {
        mReposition = false;
        RepositionVariableSize(GetChildList());
    }

    protected void RepositionVariableSize(List<Transform> children)
    {
        float xOffset = 0, yOffset = 0;
        int cols = columns > 0 ? children.Count / columns + 1 : 1;
        int rows = columns > 0 ? columns : children.Count;
        Bounds[,] bounds = new Bounds[cols, rows];
        Bounds[] boundsRows = new Bounds[rows];
        Bounds[] boundsCols = new Bounds[cols];
        int x = 0, y = 0;
        for (int i = 0; i < children.Count; ++i)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i]);
            Vector3 scale = children[i].localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);
            bounds[y, x] = b;
            boundsRows[x].Encapsulate(b);
            boundsCols[y].Encapsulate(b);
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }
        x = 0; y = 0;
        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];
            Bounds b = bounds[y, x];
            Bounds br = boundsRows[x];
            Bounds bc = boundsCols[y];
            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            pos.x += padding.x;
            if (direction == Direction.Down)
            {
                pos.y = -yOffset - b.extents.y - b.center.y;
                pos.y -= padding.y;
            }
            else
            {
                pos.y = yOffset + b.extents.y - b.center.y;
                pos.y += padding.y;
            }
            xOffset += br.size.x + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += bc.size.y + padding.y * 2f;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft && children.Count > 0)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
            float fx = Mathf.Lerp(0f, b.size.x, po.x);
            float fy = Mathf.Lerp(-b.size.y, 0f, po.y);
            foreach (Transform t in children)
            {
                Vector3 pos = t.localPosition;
                pos.x -= fx;
                pos.y -= fy;
                t.localPosition = pos;
            }
        }
    }
}
