/*
 * Plays a shrink-to-zero close animation on a secondary panel and removes the helper components
 * when the panel is opened or closed. The close tween copies its curve and duration from a loaded
 * prefab, and the last panel passed to CloseSecondUIAction is kept in goTemp for SetFalse.
 */
using UnityEngine;
using Logic;

public class SecondUIOpen : MonoBehaviour
{

    public GameObject goTemp;
    public void OpenSencondUIAction(GameObject go,EventDelegate.Callback call = null)
    {
    }

    public void CloseSecondUIAction(GameObject go)
    {
        goTemp = go;

        GameObject prefab = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("Widgets/UITweenCloseAction", false);
        // Only the curve and duration of the prefab's TweenScale are used; any tween already on
        // the panel is replaced so the 1-to-0 scale starts fresh.
        TweenScale ts = prefab.gameObject.GetComponent<TweenScale>();

        TweenScale Ts = null;
        Ts = go.GetComponent<TweenScale>();
        if (Ts != null)
        {
            DestroyImmediate(Ts);
        }

        Ts = go.gameObject.AddComponent<TweenScale>();
        Ts.animationCurve = ts.animationCurve;
        Ts.to = new Vector3(0, 0, 0);
        Ts.from = new Vector3(1, 1, 1);
        Ts.duration = ts.duration;
        Ts.PlayForward();
		prefab = null;
    }
    //关闭二级UI
    public void CloseSecondUI(GameObject UITemp)
    {
        // Acts only on panels carrying a SecondUIOpen; the panel is hidden and both helper
        // components are removed.
        if (UITemp.GetComponent<SecondUIOpen>() != null)
        {
            UITemp.SetActive(false);
            Destroy(UITemp.GetComponent<SecondUIOpen>());
            Destroy(UITemp.GetComponent<TweenScale>());
        }
    }

    //打开二级UI
    public void OpenSecondUI(GameObject UITemp,EventDelegate.Callback call = null)
    {
        if (UITemp.GetComponent<SecondUIOpen>()!=null)
        {
            UITemp.GetComponent<SecondUIOpen>().OpenSencondUIAction(UITemp,call);
            Destroy(UITemp.GetComponent<SecondUIOpen>());
        }
    }

    private void SetFalse()
    {
        goTemp.SetActive(false);
        Destroy(goTemp.GetComponent<SecondUIOpen>());
        Destroy(goTemp.GetComponent<TweenScale>());
    }
}
