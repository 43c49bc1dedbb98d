// Stand-in for NGUI: UIInput (text value shown on its label, onChange/onSubmit)
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText;
    bool mDoInit = true;

    void Init()
    {
        mDoInit = false;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null) mDefaultText = label.text;
    }

    public string value
    {
        get { if (mDoInit) Init(); return mValue; }
        set
        {
            if (mDoInit) Init();
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    void UpdateLabel()
    {
        // The value is shown as it is, while NGUI's UIInput shows asterisks instead for a password
        // input.
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    protected void ExecuteOnChange()
    {
        if (current == null && EventDelegate.IsValid(onChange))
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
