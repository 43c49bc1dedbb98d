// Stand-in for NGUI: UIToggle (checked state, groups, onChange)
using System.Collections.Generic;
using UnityEngine;

// The collider a prefab gave it, as UIButton's.
[RequireComponent(typeof(BoxCollider))]
public class UIToggle : UIWidgetContainer
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public int CurrentId;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            // With no optionCanBeNone here, a grouped toggle can only be switched on through
            // value.
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value, true);
        }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.size; ++i)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
        }
        return null;
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, true);
    }

    public void OnClick() { if (enabled) value = !value; }

    public void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        }
        else if (mIsActive != state)
        {
            if (group != 0 && state)
            {
                for (int i = 0, imax = list.size; i < imax;)
                {
                    UIToggle cb = list[i];
                    if (cb != this && cb.group == group) cb.Set(false, true);
                    if (list.size != imax) { imax = list.size; i = 0; }
                    else ++i;
                }
            }
            mIsActive = state;
            // Alpha jumps to 1 or 0 here, where NGUI fades it with a short tween unless
            // instantTween is set.
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            if (notify && current == null)
            {
                UIToggle tog = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = tog;
            }
        }
    }
}
