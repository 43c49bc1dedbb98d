/*
 * Drives one scrolling message label: Init sets its text, records its corner points, and hooks its
 * position tween so that, once the tween finishes, the label hides its parent, leaves the
 * marquee's barrage list and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
public class BarrageControl : MonoBehaviour
{
    [HideInInspector]
    public Vector3 leftTopPoint;
    [HideInInspector]
    public Vector3 leftBottomPoint;
    [HideInInspector]
    public Vector3 rightTopPoint;
    [HideInInspector]
    public Vector3 rightBottomPoint;
    [HideInInspector]
    public TweenPosition LabelTween;
    public UILabel msgLabel;

    public void Init(string msg)
    {
        msgLabel = gameObject.GetComponent<UILabel>();
        LabelTween = gameObject.GetComponent<TweenPosition>();
        EventDelegate.Add (LabelTween.onFinished, new EventDelegate.Callback(DestroyLabel));
        SetLabelMessage(msg);
    }

    private void SetLabelMessage(string msg)
    {
        msgLabel.text = msg;
        // A top-left pivot makes localPosition the top-left corner; e.g. position (100, 50, 0),
        // width 80, height 20 gives leftBottom (100, 30, 0), rightTop (20, 50, 0), rightBottom
        // (20, 30, 0).
        msgLabel.pivot = UIWidget.Pivot.TopLeft;
        leftTopPoint = msgLabel.transform.localPosition;
        leftBottomPoint = new Vector3(leftTopPoint.x, leftTopPoint.y - msgLabel.height, leftTopPoint.z);
        rightTopPoint = new Vector3(leftTopPoint.x - msgLabel.width,  leftTopPoint.y, leftTopPoint.z);
        rightBottomPoint = new Vector3(leftTopPoint.x - msgLabel.width, leftTopPoint.y - msgLabel.height, leftTopPoint.z);
    }

    void DestroyLabel()
    {
        transform.parent.gameObject.SetActive(false);
        UISystem.GetUI<UINoticeMarquee>().barrageList.Remove(this.gameObject.GetComponent<BarrageControl>());
        DestroyImmediate(this.gameObject);
    }
}
