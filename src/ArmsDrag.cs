/*
 * Runs a two-panel horizontal pager. Drag and press events from each DragList item are forwarded
 * to OnDrag and OnPress. A press records the pointer and the current panel's start position in
 * shared fields, which later drags read, so a press has to come before the drag. While dragging,
 * the current panel follows the pointer and the other panel sits one page width beside it. On
 * release both panels are tweened either to finish a page turn, which swaps their roles and
 * changes iCurrPage, or back to where they started.
 */
using UnityEngine;

public class ArmsDrag : MonoBehaviour
{
    public Transform target;
    public GameObject[] DragList;
    /// <summary>
    /// Needs at least two entries: index 0 and 1 take turns as goCurrent and goNext.
    /// </summary>
    public GameObject[] DragCont;
    float fStartX;
    float fStartY;
    float fWidth = 900;
    Vector3 offset;
    Bounds bounds;
    GameObject goCurrent;
    GameObject goNext;

    /// <summary>
    /// Together with iMaxPage and iMinPage this bounds dragging: OnDrag ignores leftward moves at
    /// the last page and rightward moves at the first page.
    /// </summary>
    public int iCurrPage = 1;
    public int iMaxPage = 1;
    public int iMinPage = 1;

    void Start()
    {
        for (int i = 0; i < DragList.Length; i++)
        {
            UIEventListener.Get(DragList[i].gameObject).onDrag = onItemDrag;
            UIEventListener.Get(DragList[i].gameObject).onPress = OnItemPress;
        }
        goCurrent = DragCont[0];
        goNext = DragCont[1];
        // Page width comes from the collider; it overrides the 900 default, and OnDrag offsets
        // by it too.
        fWidth = this.GetComponent<BoxCollider>().size.x;
    }
    void onItemDrag(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    void OnItemPress(GameObject go, bool isPressed)
    {
        OnPress(isPressed);
    }
    void OnPress(bool pressed)
    {
        // With no target, a press records no start point and a release starts no animation.
        if (target == null)
            return;

        if (!pressed)
        {
            // A panel still at x = 0 was not dragged, so the method returns before any tween is
            // added.
            if (goCurrent.transform.localPosition.x == 0)
                return;

            // New tween components are added on each release and start from each panel's current
            // position.
            TweenPosition tweenPosCurrent = goCurrent.gameObject.AddComponent<TweenPosition>();
            TweenPosition tweenPosNext = goNext.gameObject.AddComponent<TweenPosition>();

            // The quarter-width threshold picks the outcome. With fWidth 900 the threshold is
            // -225: a release at x = -300 completes the move to the next page, while a release at
            // x = -100 falls to the snap-back branch below.
            if (goCurrent.transform.localPosition.x < -fWidth / 4)         // 左移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(-fWidth, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                // The next panel's target y is taken from the current panel, so both stay on one
                // row.
                tweenPosNext.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                // Roles are swapped only after both tweens have their targets, so each tween still
                // drives the object it was set up for.
                goCurrent = goNext;
                goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];

                iCurrPage++;
            }
            else if (goCurrent.transform.localPosition.x < 0)     // 回撤左移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(fWidth, goCurrent.transform.localPosition.y, 0);
            }
            else if (goCurrent.transform.localPosition.x > fWidth / 4)     // 右移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(fWidth, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);


                goCurrent = goNext;
                goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];
                iCurrPage--;
            }
            else if (goCurrent.transform.localPosition.x > 0)     // 回撤右移
            {
                // 动画设置
                tweenPosCurrent.from = new Vector3(goCurrent.transform.localPosition.x, goCurrent.transform.localPosition.y, 0);
                tweenPosCurrent.to = new Vector3(0, goCurrent.transform.localPosition.y, 0);

                tweenPosNext.from = new Vector3(goNext.transform.localPosition.x, goNext.transform.localPosition.y, 0);
                tweenPosNext.to = new Vector3(-fWidth, goCurrent.transform.localPosition.y, 0);
            }

            tweenPosCurrent.duration = 0.3f;
            tweenPosNext.duration = 0.3f;

            tweenPosCurrent.PlayForward();
            tweenPosNext.PlayForward();
        }
        if (pressed)
        {
            // The pointer position and panel origin are the reference for every later OnDrag call.
            offset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            fStartX = goCurrent.transform.localPosition.x;
            fStartY = goCurrent.transform.localPosition.y;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Pointer movement in screen pixels maps one-to-one onto local x, and y stays fixed. For
        // example, with fStartX 0, a press at mouse x 500 and the pointer now at 400, curPos.x is
        // -100, a move to the left.
        Vector3 curPos = new Vector3(Input.mousePosition.x - offset.x, fStartY, 0);
        curPos.x += fStartX;

        if (curPos.x < 0 && iCurrPage >= iMaxPage)
            return;
        if (curPos.x > 0 && iCurrPage<=iMinPage)
            return;

        goCurrent.transform.localPosition = curPos;

        // goNext is recomputed as whichever panel is not current, so the two roles never point at
        // the same panel.
        goNext = goCurrent == DragCont[0] ? DragCont[1] : DragCont[0];

        // The neighbour panel trails one page width behind, on the side the finger moved away
        // from.
        if (Input.mousePosition.x - offset.x > 0)
            curPos.x -= fWidth;
        else
            curPos.x += fWidth;
        goNext.transform.localPosition = curPos;
    }
}
