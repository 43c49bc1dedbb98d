// Stand-in for NGUI: UIProgressBar, UISlider and UIScrollBar (value, steps, onChange)
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            ForceUpdate();
            if (current == null && gameObject.activeInHierarchy && enabled)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    /// <summary>
    /// Only a Filled foreground sprite follows the value here, unlike NGUI, which also resizes
    /// other foreground widgets.
    /// </summary>
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
