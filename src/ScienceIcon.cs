/*
 * Shows one science entry as an icon sprite with a border that can blink, taking the sprite name
 * from the unit science table by id. Init must run first, because it finds the sprites and the
 * border's alpha tween, which it leaves disabled until SetShine turns it on.
 */
using Table;
using UnityEngine;

public class ScienceIcon : MonoBehaviour {
    private UISprite m_SpQuality;
    private UISprite m_SpIcon;
    private TweenAlpha m_TweenAplha;
    private int m_ID;
    public int ID {
        get {
            return m_ID;
        }
    }
    public void Init() {
        m_SpIcon = gameObject.GetComponent<UISprite>();
        m_SpQuality = UISystem.FindChild<UISprite>(gameObject, "border");
        m_TweenAplha = UISystem.FindChild<TweenAlpha>(gameObject, "border");
        m_TweenAplha.enabled = false;
    }
    public void SetShine(bool bEnable) {
        if (m_TweenAplha != null && m_TweenAplha.enabled != bEnable) {
            m_TweenAplha.enabled = bEnable;
        }
    }
    public void SetScienceInfo(int id) {
        // A repeated id skips the table lookup, and m_ID starts at 0, so passing 0 to a fresh icon
        // does nothing.
        if (m_ID == id) {
            return;
        }
        m_ID = id;
        Table.UnitScience data = Logic.StaticData.KUnitScience.Get(m_ID);
        if (data != null) {
            if (data.sIconName != null && m_SpIcon != null) {
                m_SpIcon.spriteName = data.sIconName;
            }
        } else {
            // m_ID has already changed at this point, so the icon keeps its previous sprite while
            // reporting the new id.
            Log.Error("id " + m_ID + "怎么会不在unit_science 表里面的呢");
        }
    }
}
