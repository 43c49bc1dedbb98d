/*
 * Shows floating text tips, created from prefabs under the UI root, that destroy themselves when
 * their position tween finishes. The single component is added to UIMain's object the first time
 * Instance is read.
 */
using UnityEngine;
public class TextTip : MonoBehaviour
{
    private static TextTip m_Tip=null;

    public static TextTip Instance
    {
        get {
            // Created on first access and reused after that.
            if (null == m_Tip)
                m_Tip = UIMain.Instance.gameObject.AddComponent<TextTip>();
            return m_Tip;
        }
    }
    /// <summary>
    ///  显示用的最基本的Tips
    /// </summary>
    public void ShowTextTips(string msg)
    {
        // A null or empty message shows nothing.
        if (string.IsNullOrEmpty(msg))
            return;

        GameObject TweenMove = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/Tips",false);
        if (null == TweenMove)
            return;

        TweenMove.transform.Find("msg").GetComponent<UILabel>().text = msg;
        TweenMove.transform.parent = UISystem.UIRootGameObject.transform;
        TweenMove.transform.localPosition = Vector3.zero;
        TweenMove.transform.localScale = new Vector3(1, 1, 1);
        TweenMove.GetComponent<TweenAlpha>().PlayForward();
        TweenMove.GetComponent<TweenPosition>().PlayForward();
        // TweenEnd destroys the object whose tween just finished, read from UITweener.current, so
        // each tip removes its own clone.
        EventDelegate.Add(TweenMove.GetComponent<TweenPosition>().onFinished, TweenEnd);
    }
    //显示带图标信息的Tips
    public void ShowtipsSprite(string sIcon=""/*可以为null不设置显示图片*/, string sTips=null)
    {
        GameObject TweenMove = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/TipsSprite", false);
        if (null == TweenMove)
            return;
        TweenMove.transform.parent = UISystem.UIRootGameObject.transform;
        UISprite icon = TweenMove.transform.Find("icon").GetComponent<UISprite>();
        UILabel title = TweenMove.transform.Find("msg").GetComponent<UILabel>();
        title.text = sTips;

        // Only an exact empty string, which is the default, hides the icon and centers the
        // message; any other value becomes the sprite name. This method plays no tween itself, so
        // removal waits for the prefab's TweenPosition to finish.
        if (sIcon == string.Empty)
        {
            icon.gameObject.SetActive(false);
            title.pivot = UIWidget.Pivot.Center;
            title.transform.position = Vector3.zero;
        }
        else
        {
            icon.spriteName = sIcon;
        }
        EventDelegate.Add(TweenMove.GetComponent<TweenPosition>().onFinished, TweenEnd);
    }
    private void TweenEnd()
    {
        DestroyImmediate(UITweener.current.gameObject);
    }
}
