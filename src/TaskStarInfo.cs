/*
 * Manages one star objective row. Init finds the star sprite, two effect objects and the task
 * label under this object, and must run before any setter. SetStarAlpha lights or dims the star.
 * SetStarInitState hides the star and shrinks it to zero scale, then plays its alpha and scale
 * tweens forward.
 */
using UnityEngine;

public class TaskStarInfo : MonoBehaviour
{
    UISprite m_SpStar;

    GameObject m_Effect;
    GameObject m_PaperEff;

    UILabel m_TaskLabel;

    public TaskStarInfo()
    {

    }

    public void Init()
    {
        m_SpStar = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "star");

        m_Effect = UISystem.FindChildInGameObject(this.gameObject, "FX_UIliuxing");
        m_PaperEff = UISystem.FindChildInGameObject(this.gameObject, "UIoutside_PaperExplosion");

        m_TaskLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "LbTask");
    }

    /// <summary>
    /// The description screen passes only 0 or 1. A missing star sprite is logged with the object's
    /// name and nothing changes.
    /// </summary>
    public void SetStarAlpha(int alpha)
    {
        if (m_SpStar != null)
        {
            m_SpStar.alpha = alpha;
        }
        else
        {
            Log.Error("m_SpStar 怎么会空呢？ " + gameObject.name);
        }
    }

    public void SetStarInitState()
    {
        SetStarAlpha(0);

        if (m_SpStar != null)
        {
            m_SpStar.transform.localScale = Vector3.zero;
        }

        //设置动画播放
        if (m_Effect != null)
        {
            m_Effect.gameObject.SetActive(true);
            m_PaperEff.SetActive(true);
        }
        
        //播放动画
        m_SpStar.GetComponent<TweenAlpha>().PlayForward();
        m_SpStar.GetComponent<TweenScale>().PlayForward();
    }

    public void SetTaskText(string text)
    {
        m_TaskLabel.text = text;
    }

}
