// Stand-in for NGUI: UIButtonColor, UIButton (state, colours, onClick) and UIButtonMessage (a view's click wiring to a method by name)
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone = false;
    protected State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) ApplyColor(value); }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    protected virtual void OnEnable()
    {
        if (!mInitDone) OnInit();
        SetState(State.Normal, true);
    }

    protected void ApplyColor(Color c)
    {
        if (tweenTarget == null) return;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) w.color = c;
    }

    /// <summary>
    /// Colours are set at once in this stub, which ignores instant and duration, while NGUI fades
    /// them over duration with a TweenColor unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        switch (state)
        {
            case State.Hover: ApplyColor(hover); break;
            case State.Pressed: ApplyColor(pressed); break;
            case State.Disabled: ApplyColor(disabledColor); break;
            default: ApplyColor(mDefaultColor); break;
        }
    }

    public virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }

    public virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}

// NGUI's camera touches only an object's enabled collider, which a real prefab gives each touch receiver;
// the views leave it out, so the stand-in brings a BoxCollider with the component.
[RequireComponent(typeof(BoxCollider))]
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public string ButtonSound;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;
    UISprite mSprite;

    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = gameObject.GetComponent<Collider>();
            // With no collider this stub reports enabled, while NGUI's UIButton then looks for a
            // Collider2D and reports disabled when there is none.
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = gameObject.GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else enabled = value;
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            if (mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName)
            {
                mNormalSprite = value;
                SetSprite(value);
            }
            else
            {
                mNormalSprite = value;
                if (mState == State.Normal) SetSprite(value);
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = tweenTarget.GetComponent<UISprite>();
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    protected override void OnEnable()
    {
        if (!mInitDone) OnInit();
        SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    protected void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
    }

    public virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

[RequireComponent(typeof(BoxCollider))]
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// This fires on click alone and sends only to the target, while NGUI's UIButtonMessage has a
    /// choice of trigger (hover, press, release, double-click) and can include the target's
    /// children.
    /// </summary>
    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
