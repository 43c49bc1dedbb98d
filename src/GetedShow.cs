/*
 * Spawns a flying item icon for a claimed reward. A clone of a template gets the item's icon, is
 * placed at a start object, and is tweened linearly to a target transform. It is destroyed when
 * its tween finishes; TweenEnd is the shared finish callback that removes whichever clone raised
 * it.
 */
using UnityEngine;

/// <summary>
/// 领取物品显示
/// </summary>
public class GetedShow
{
    /// <summary>
    /// 实例化
    /// </summary>
    /// <param name="_name">_name.</param>
    /// <param name="to">To.</param>
    /// <param name="go">Go.</param>
    /// <param name="PaGo">Pa go.</param>
    /// <param name="kItem">K item.</param>
    public static void InstantSprite(string _name, Transform to, GameObject go, GameObject PaGo, Table.Item kItem)
    {
        GameObject obj = GameObject.Instantiate(go) as GameObject;
        if (obj != null)
        {
            MailItems msi = obj.GetComponent<MailItems>();
            if (msi == null)
            {
                msi = obj.AddComponent<MailItems>();
            }
            msi.Init();
            msi.SetInfo(kItem.acIcon);
            obj.transform.parent = PaGo.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            TweenTransform tween = obj.gameObject.GetComponent<TweenTransform>();
            if (tween == null)
            {
                tween = obj.gameObject.AddComponent<TweenTransform>();
            }
            // The start object PaGo is both the icon's parent and the tween's from transform, and
            // the to argument is the destination.
            tween.from = PaGo.transform;
            tween.to = to;
            Vector3 pos = tween.from.localPosition;
            tween.from.localPosition = new Vector3(pos.x, pos.y, pos.z);
            // TweenEnd finds the object to destroy through UITweener.current, not through a
            // captured reference.
            EventDelegate.Add(tween.onFinished, TweenEnd);
            //版式
            tween.method = (UITweener.Method.Linear);
        }
    }
    /// <summary>
    /// 结束
    /// </summary>
    public static void TweenEnd()
    {
        // UITweener.current is the tweener raising onFinished, so this destroys the icon whose
        // flight just ended.
        GameObject.DestroyImmediate(UITweener.current.gameObject);
    }
}
