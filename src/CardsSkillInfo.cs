/*
 * A clickable feature slot. TechnologyUI passes itself to Init, which finds the icon, name, arrow
 * and effect children and registers the click handler. SetSkillInfo stores a state, id and index
 * and fills the name and icon from the unit feature table. A click sends those stored values back
 * to TechnologyUI.ShowSkillInfo. A "RemoveHightLight" broadcast destroys any stored TweenAlpha.
 */
using UnityEngine;
public class CardsSkillInfo : MonoBehaviour
{
    public static CardsSkillInfo current;
    public int iCardSkillId;

    UISprite m_SpIcon;
    UILabel m_NameLabel;

    int m_ID = 0;
    int m_Index = 0;
    TechnologyUI m_kTechnologyUI;
    TweenAlpha m_Tween;
    bool bShow = false;

    GameObject m_SkillEffect;
    UISprite m_Arrow;
    UnitSkillState m_state = UnitSkillState.Unit_UnLearn;

    AudioUIPlay asAudio;

    void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the listener lives exactly as long as
        // the component.
        Messenger.AddListener("RemoveHightLight", DeleteTween);
    }

    void OnDestroy()
    {
        DeleteTween();
        Messenger.RemoveListener("RemoveHightLight", DeleteTween);
    }

    public void Init(TechnologyUI kTechnologyUI)
    {
        m_kTechnologyUI = kTechnologyUI;
        asAudio = gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/BigButton");
        m_Arrow = UISystem.FindChildInGameObject<UISprite>(gameObject, "Arrow");
        m_NameLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "SkillName");
        m_SpIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");
        m_SkillEffect = UISystem.FindChildInGameObject(gameObject, "SkillEffect");
        // The effect starts hidden. SetSkillEffect turns it on together with the arrow tint.
        m_SkillEffect.SetActive(false);
        UIEventListener.Get(gameObject).onClick = OnShowGetWay;
    }

    void DeleteTween()
    {
        if (m_Tween != null)
        {
            Destroy(m_Tween);
            m_Tween = null;
        }
    }

    public void OnShowGetWay(GameObject go)
    {
        // Clears the highlight flag and tween if they are set, then forwards the stored state, id
        // and index.
        if (bShow)
        {
            bShow = false;
            DeleteTween();
            m_SpIcon.alpha = 255;
        }
        m_kTechnologyUI.ShowSkillInfo(m_state, m_ID, m_Index);
    }

    void SetArrowShow(bool bUnlock)
    {
        // Does nothing when the slot has no Arrow child. Otherwise the arrow is full white when
        // unlocked and half grey when locked.
        if (m_Arrow == null)
        {
            return;
        }
        if (bUnlock)
        {
            m_Arrow.color = new Color(1, 1, 1);
        }
        else
        {
            m_Arrow.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    void SetSkillEffect(bool bShow)
    {
        m_SkillEffect.SetActive(bShow);
        SetArrowShow(bShow);
    }

    /// <summary>
    /// The slot shows its feature's name and icon. bShowHighlight is ignored, and the stored state is
    /// only sent on click.
    /// </summary>
    public void SetSkillInfo(UnitSkillState state, int iID, int index, bool bShowHighlight = false)
    {
        m_state = state;
        m_ID = iID;
        m_Index = index;
        Table.UnitFeature kFeature = Logic.StaticData.KUnitFeatureTableInfo.Get(iID, index, 1);
        m_NameLabel.text = kFeature.acName;
        m_SpIcon.spriteName = kFeature.sFeatureIcon;
    }
}
