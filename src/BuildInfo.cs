#region Header
/*
 * 代码创建时间: 2017/04/19 14:08:16
*/
#endregion

using UnityEngine;

public class BuildInfo : MonoBehaviour
{
    /// <summary>
    /// Identifier values set and read only through the TypeID and UnitID properties; nothing else
    /// in this class uses them.
    /// </summary>
    private long m_UnitID;
    private int m_TypeID;

    private UISprite m_SpIcon;
    private TweenAlpha m_TweenAlpha;

    //特效部分
    public GameObject m_EffTemplate;
    private GameObject m_EffectInstance;
    private Transform m_Panel;

    public int TypeID 
    {
        get
        {
            return m_TypeID;
        }
        set
        {
            m_TypeID = value;
        }
    }

    public long UnitID 
    {
        get
        {
            return m_UnitID;
        }
        set
        {
            m_UnitID = value;
        }
    }

    /// <summary>
    /// Must run before the other methods. It caches the sprite and alpha tween on this same
    /// GameObject and the child named Panel, and it creates the effect copy under Panel. Until it
    /// runs, SetIcon, SetAlpha and ShowEffect find null fields and do nothing.
    /// </summary>
    public void Init()
    {
        m_SpIcon = gameObject.GetComponent<UISprite>();
        m_TweenAlpha = gameObject.GetComponent<TweenAlpha>();

        m_Panel = UISystem.FindChild(gameObject, "Panel");
        //初始化特效
        m_EffectInstance = Instantiate(m_EffTemplate) as GameObject;
        if (m_EffectInstance!=null)
        {
            // Parenting comes first so that the scale and position set next are relative to Panel,
            // which puts the effect at Panel's origin at unit scale.
            m_EffectInstance.transform.parent = m_Panel;
            m_EffectInstance.GetComponent<EffectLayer>().Init();
            m_EffectInstance.transform.localScale = Vector3.one;
            m_EffectInstance.transform.localPosition = Vector3.zero;
            //策划要求默认不显示，具体的显示在修改建筑状态里显示
            m_EffectInstance.SetActive(false);
        }
    }

    public void SetIcon(string name)
    {
        if (m_SpIcon!=null)
            m_SpIcon.spriteName = name;
    }

    public void SetAlpha()
    {
        // The enabled check keeps a running fade from being restarted; a new 0.1 second fade
        // starts from the beginning only when the tween is idle.
        if (m_TweenAlpha != null && !m_TweenAlpha.enabled)
        {
            m_TweenAlpha.ResetToBeginning();
            m_TweenAlpha.duration = 0.10f;
            m_TweenAlpha.PlayForward();
        }

    }

    /// <summary>
    /// 显示特效
    /// </summary>
    public void ShowEffect()
    {
        if (m_EffectInstance != null)
        {
            m_EffectInstance.SetActive(true); 
        }
    }
}
