// Stand-in for NGUI: UIWrapContent (the children of a scroll view's content wrap round as its panel's clip region moves, so the content never runs out)
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    // The distance between two children along the scroll view's movement.
    public int itemSize = 100;

    Transform mTrans;
    UIPanel mPanel;
    bool mHorizontal;
    List<Transform> mChildren = new List<Transform>();

    void Start()
    {
        mTrans = transform;
        for (Transform t = mTrans.parent; t != null && mPanel == null; t = t.parent) mPanel = t.GetComponent<UIPanel>();
        if (mPanel == null) return;
        UIScrollView scroll = mPanel.GetComponent<UIScrollView>();
        mHorizontal = scroll != null && scroll.movement == UIScrollView.Movement.Horizontal;
        mPanel.onClipMove = OnMove;
        SortBasedOnScrollMovement();
        WrapContent();
    }

    void OnMove(UIPanel panel) { WrapContent(); }

    // Takes the children in the order of their place along the movement and lays them out itemSize apart.
    void SortBasedOnScrollMovement()
    {
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
        if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
        else mChildren.Sort(UIGrid.SortVertical);
        for (int i = 0; i < mChildren.Count; ++i)
            mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
    }

    // A child further than half the content from the clip region's centre moves the whole content's length to its other side.
    void WrapContent()
    {
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        for (int i = 0; i < 4; ++i) corners[i] = mTrans.InverseTransformPoint(corners[i]);
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        foreach (Transform t in mChildren)
        {
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
            if (shift == 0f) continue;
            if (mHorizontal) pos.x += shift;
            else pos.y += shift;
            t.localPosition = pos;
        }
    }
}
