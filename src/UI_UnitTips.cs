/*
 * Tooltip that shows a unit's icon, name, description and stats from the unit table, fading in and
 * out near an anchor widget or the mouse. ShowTip and HideTip start the FadeIn and FadeOut
 * coroutines by name and stop the other one. Each fade resumes from the background's current
 * alpha, so reversing midway causes no jump. While that alpha is above zero, Update repositions
 * the tip and shifts it left or down when it would leave the screen. A finished fade-out destroys
 * the UI.
 */
using UnityEngine;
using System.Collections;
using Logic;

public class UI_UnitTips : UIBase
{
    public enum AnchorPoint
    {
        BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3,
    }
    private UISprite m_bkSprite;
    private UISprite m_icon;
    private UILabel m_UnitName;
    private UILabel m_UnitDes;
    private UILabel m_UnitAttack;
    private UILabel m_UnitHp;
    private UILabel m_UnitMoveSpeed;
    private UILabel m_UnitAttackSpeed;
    private static string[] m_DesArray = new string[] { "攻击：", "生命：", "移速：", "攻速：" };
    private UIWidget anchorPositionTo = null;
    private UISprite m_background;    
    private Camera uiCamera = null;
    private Vector3 targetPosition;

    private bool mIsVisible;

    public float fadeDuration = 0.3f;
  
    void Awake()
    {
        m_bkSprite = UISystem.FindChild<UISprite>(gameObject, "Unitslot");
        m_icon = UISystem.FindChild<UISprite>(gameObject, "UnitSprite");
        m_UnitName = UISystem.FindChild<UILabel>(gameObject, "UnitName");
        m_UnitDes = UISystem.FindChild<UILabel>(gameObject, "UnitDesc");
        m_UnitAttack = UISystem.FindChild<UILabel>(gameObject, "UnitAttack");
        m_UnitHp = UISystem.FindChild<UILabel>(gameObject, "UnitHp");
        m_UnitMoveSpeed = UISystem.FindChild<UILabel>(gameObject, "UnitMoveSpeed");
        m_UnitAttackSpeed = UISystem.FindChild<UILabel>(gameObject, "UnitAtSpeed");    
        m_background = UISystem.FindChild<UISprite>(gameObject, "BK");      

        // Falls back to Camera.main when no camera renders this object's layer; ShowTip and
        // UpdatePosition both need a camera.
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        if (uiCamera == null)
        {
            uiCamera = Camera.main;
        }
    }

    public static string GetUIName_Impl()
    {
        return "UnitTips";
    }

    public void SetItemAttribute(int iID)
    {
        Table.Unit unitDate = Logic.StaticData.KUnitTableInfo.Get(iID);

        // An unknown unit id leaves every label as it was.
        if (unitDate == null)
        {
            return;
        }

        m_icon.spriteName = unitDate.sIcon;
        m_UnitName.text = unitDate.sName;
        m_UnitDes.text = unitDate.sDesc;
        m_UnitAttack.text = m_DesArray[0] + unitDate.iAttackNum.ToString();
        m_UnitHp.text = m_DesArray[1] + unitDate.iHp.ToString();
        SetMoveAndAttackSpeed(unitDate.iMoveSpeed, unitDate.iAttackCD);
    }

    public void SetUnitHpAndAttack(int iID, int iHpCorrect, int iAttackCorrect)
    {
        Table.Unit unitDate = Logic.StaticData.KUnitTableInfo.Get(iID);

        if (unitDate == null)
        {
            return;
        }

        // The corrections are percentages applied with integer math. Attack 75 at 133 gives
        // 75*133/100 = 9975/100 = 99, with the fraction dropped.
        m_UnitAttack.text = m_DesArray[0] + unitDate.iAttackNum * iAttackCorrect / 100;
        m_UnitHp.text = m_DesArray[1] + unitDate.iHp * iHpCorrect / 100;
    }

    private void SetMoveAndAttackSpeed(int iMoveSpeed, int iAttackSpeend)
    {
        // An attack CD below 1000 is 快, 1000 to 1500 is 中, and above 1500 is 慢. Move speed runs
        // the other way: 350 or less is 慢, 351 to 399 is 中, and 400 or more is 快.
        string strSpeed = iAttackSpeend < 1000 ? "快" : ((iAttackSpeend <= 1500) ? "中" : "慢");
        string strMoveSpeed = iMoveSpeed <= 350 ? "慢" : ((iMoveSpeed < 400) ? "中" : "快");
        m_UnitAttackSpeed.text = m_DesArray[3] + strSpeed;
        m_UnitMoveSpeed.text = m_DesArray[2] + strMoveSpeed;
    }

    public void SetPostion(UIWidget target)
    {
         if (target == null)
        {
            return;
        }
        anchorPositionTo = target;
    }

    public void HideTip()
    {
        // Stopping by name works only because both fades are also started by name, which lets each
        // one cancel the other.
        StopCoroutine("FadeIn");
        StartCoroutine("FadeOut");
    }

    public void ShowTip()
    {   
        // The mouse position is captured once here and used as the anchor when no widget was set.
        targetPosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        StopCoroutine("FadeOut");
        StartCoroutine("FadeIn");
    }
  
    void SetAlpha(float val)
    {
        // GetComponentsInChildren without arguments skips inactive objects, so only active widgets
        // are faded.
        UIWidget[] alphaItems = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget item in alphaItems)
        {
            Color color = item.color;
            color.a = val;
            item.color = color;
        }
    }

    private float currentAlpha
    {
        get
        {
            return m_background.alpha;
        }
    }

    public override bool IsVisible()
    {
        return mIsVisible;
    }

    IEnumerator FadeIn()
    {
        mIsVisible = true;

        float startTime = Time.time;

        // Shifting startTime back by the part already faded makes the first step resume at the
        // current alpha. With fadeDuration 0.3 and alpha 0.5, the loop runs 0.15 s and starts near
        // 0.5.
        float internalDuration = fadeDuration * (1f-currentAlpha);

        startTime -= (fadeDuration - internalDuration);

        while (Time.time < startTime + fadeDuration)
        {
            float RemainingTime = (startTime + fadeDuration) - Time.time;

            float ElapsedTime = fadeDuration - RemainingTime;

            SetAlpha(ElapsedTime / fadeDuration);
            yield return 0;
        }
        SetAlpha(1f);
    }

    IEnumerator FadeOut()
    {
        // A tip that never faded in is left alone, neither faded nor destroyed.
        if (!IsVisible())
        {
            yield break;
        }

        float startTime = Time.time;

        float internalDuration = fadeDuration * currentAlpha;

        startTime -= (fadeDuration - internalDuration);

        while (Time.time < startTime + fadeDuration)
        {
            float RemainingTime = (startTime + fadeDuration) - Time.time;

            SetAlpha(RemainingTime / fadeDuration);
            yield return 0;
        }

        SetAlpha(0f);
        mIsVisible = false;
        anchorPositionTo = null;
        DestroyUI();
    }
    
    void UpdatePosition()
    {
        AnchorPoint point = AnchorPoint.BottomLeft;

        if (anchorPositionTo != null)
        {
            // worldCorners[2] is the top-right corner in NGUI's bottom-left, top-left, top-right,
            // bottom-right order, which the AnchorPoint values also follow.
            transform.position = anchorPositionTo.worldCorners[2];
        }
        else
        {
            transform.position = targetPosition;
        }

        transform.localPosition = transform.localPosition + new Vector3(-30, 10, 0);

        // If the background's top-right corner passes the right screen edge, the tip moves left by
        // its own width plus the anchor's width, then back right by 120.
        if (uiCamera.WorldToScreenPoint(m_background.worldCorners[2]).x > Screen.width)
        {
            transform.localPosition = transform.localPosition + new Vector3(0 - (m_background.width + (anchorPositionTo != null ? anchorPositionTo.width : 0)), 0, 0);
            transform.localPosition = transform.localPosition + new Vector3(120, 0, 0);
            point = AnchorPoint.BottomRight;
        }

        // Likewise, a top-left corner above the top of the screen moves the tip down by its own
        // height plus the anchor's height.
        if (uiCamera.WorldToScreenPoint(m_background.worldCorners[1]).y > Screen.height)
        {
            transform.localPosition = transform.localPosition + new Vector3(0, 0 - (m_background.height + (anchorPositionTo != null ? anchorPositionTo.height : 0)));
            point = (point == AnchorPoint.BottomLeft) ? AnchorPoint.TopLeft : AnchorPoint.TopRight;
        }
    }
    
    protected void Update()
    {
        // Positioning runs only while the tip is at least partly visible.
        if (currentAlpha > 0f)
            UpdatePosition();
    }
}
