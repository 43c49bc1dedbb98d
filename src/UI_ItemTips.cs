/*
 * Shows the floating item tooltip. A caller fills it through one of the SetItemAttribute
 * overloads, sets the widget to follow with SetPostion and calls ShowTip, and HideTip fades it
 * out. FadeIn and FadeOut run as name-started coroutines so each can stop the other, and both
 * resume from the background's current alpha. While that alpha is above zero, Update places the
 * tooltip at the target's corner and shifts it back inside the screen. The end of FadeOut clears
 * the anchor and calls DestroyUI.
 */
using UnityEngine;
using System.Collections;
using Logic;
public class UI_ItemTips : UIBase
{
	public enum AnchorPoint
	{
		BottomLeft 	= 0,
		TopLeft		= 1,
		TopRight	= 2,
		BottomRight	= 3,
	}

	private UISprite m_bkSprite;
    private UISprite m_icon;
    private UILabel m_itemName;
    private UILabel m_ChipDes;
	// Target to anchor the position of the ToolTip to.
	private UIWidget anchorPositionTo;

	private UISprite m_background;
	private Camera uiCamera = null;

	// Target to anchor the position of the ToolTip to in world coordinates if anchor widget is not set.
	private Vector3 targetPosition;

    /// <summary>
    /// True from the start of FadeIn until FadeOut completes; FadeOut exits at once while it is
    /// false.
    /// </summary>
    private bool  mIsVisible = false;
    /// <summary>
    /// Seconds for a full fade; a partial fade takes its share, for example half of it when
    /// starting from alpha 0.5.
    /// </summary>
    public float fadeDuration = 0.3f;

    void Awake()
    {
		m_bkSprite = UISystem.FindChild<UISprite>(gameObject, "Itemslot");
        m_itemName = UISystem.FindChild<UILabel>(gameObject, "ItemName");
        m_icon = UISystem.FindChild<UISprite>(gameObject, "ItemSprite");
		m_ChipDes = UISystem.FindChild<UILabel>(gameObject, "ItemDesc");
		m_background = UISystem.FindChild<UISprite>(gameObject, "BK");

        // Prefers the camera that renders this object's layer and falls back to the main camera.
        if(uiCamera==null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		if (uiCamera == null)
			uiCamera = Camera.main;
    }

	new public static string GetUIName_Impl()
	{
		return "ItemTips";
	}

    //设定显示的物品ID
    /*
     * szTipsPicName
     * 发入tips的本地图片
     */
    public void SetItemAttribute(uint uID,string szTipsPicName = "" )
    {
        // An unknown item clears only the description, so the icon, name and frame keep what the
        // previous tooltip showed. An empty szTipsPicName selects the item's own icon.
        if (StaticData.KItemsInfo.Get(uID) == null)
        {
            m_ChipDes.text = string.Empty;
            return;
        }

        if(szTipsPicName == string.Empty)
        {
             m_icon.spriteName = StaticData.KItemsInfo.Get(uID).acIcon;
        }
        else
        {
            m_icon.spriteName = szTipsPicName;
        }
        m_itemName.text = StaticData.KItemsInfo.Get(uID).acName;
        int iQuality = StaticData.KItemsInfo.Get(uID).iItemQuality;
        if (iQuality > 0)
        {
            m_bkSprite.spriteName = "icon_kong_" + iQuality.ToString();
        }
        m_ChipDes.text = StaticData.KItemsInfo.Get(uID).acDesc;
    }

    /// <summary>
    /// Unit variant: the icon comes from the item row's unit icon, and the name and description
    /// come from the unit row; if either row is missing, only the description is cleared.
    /// </summary>
    public void SetItemAttribute(uint uItemID, int iUnitID)
    {
        if (StaticData.KItemsInfo.Get(uItemID) == null)
        {
            m_ChipDes.text = string.Empty;
            return;
        }

        if (StaticData.KUnitTableInfo.Get(iUnitID) == null)
        {
            m_ChipDes.text = string.Empty;
            return;
        }

        m_icon.spriteName = StaticData.KItemsInfo.Get(uItemID).acUnitIcon;
        m_itemName.text = StaticData.KUnitTableInfo.Get(iUnitID).sName;
        int iQuality = StaticData.KItemsInfo.Get(uItemID).iItemQuality;
        if (iQuality > 0)
        {
            m_bkSprite.spriteName = "icon_kong_" + iQuality.ToString();
        }
        m_ChipDes.text = StaticData.KUnitTableInfo.Get(iUnitID).sDesc;
    }

    public void SetPostion(UIWidget target)
    {
		// A null target keeps the previous anchor.
		if (target == null)
			return;
        anchorPositionTo = target;
    }

	public void HideTip()
	{
		StopCoroutine("FadeIn");
		StartCoroutine("FadeOut");
	}

	public void ShowTip()
	{
		// Records the mouse position as the world position used when no anchor widget is set.
		targetPosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
		StopCoroutine("FadeOut");
		StartCoroutine("FadeIn");
	}

    void SetAlpha(float val)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            UIWidget w = widgets[i];
            Color c = w.color;
            c.a = val;
            w.color = c;
        }
    }

    /// <summary>
    /// The background's alpha stands for the whole tooltip, since SetAlpha writes the same value to
    /// every widget.
    /// </summary>
    private float currentAlpha { get { return m_background.alpha; } }

    public override bool IsVisible()
    {
        return mIsVisible;
    }

    IEnumerator FadeIn()
	{
        mIsVisible = true;
        
		float startTime = Time.time;
		// Moves the start time back so the fade resumes from the current alpha. With fadeDuration
		// 0.3 and alpha 0.5, internalDuration is 0.15 and startTime moves back 0.15, so the first
		// frame computes 0.15 / 0.3 = 0.5.
		float internalDuration = fadeDuration*(1f - currentAlpha);
		startTime -= fadeDuration - internalDuration;

		while(Time.time < startTime + fadeDuration)
		{
			float RemainingTime = startTime + fadeDuration - Time.time;
			float ElapsedTime = fadeDuration - RemainingTime;

			SetAlpha(ElapsedTime / fadeDuration);

			yield return 0;
		}

		// Sets exact full opacity after the last frame.
		SetAlpha(1.0f);

	}

	IEnumerator FadeOut()
	{
        if (!IsVisible())
        {
            yield break;
        }
		float startTime = Time.time;
		// Mirror of FadeIn: at alpha 0.5, the remaining time starts at 0.15 of 0.3, so alpha falls
		// from 0.5 to 0.
		float internalDuration = fadeDuration*(currentAlpha);
		startTime -= fadeDuration - internalDuration;

		while(Time.time < startTime + fadeDuration)
		{
            float RemainingTime = startTime + fadeDuration - Time.time;
            SetAlpha(RemainingTime / fadeDuration);

			yield return 0;
		}

		SetAlpha(0.0f);
        mIsVisible = false;
        anchorPositionTo = null;
		
		DestroyUI();
	}

	void UpdatePosition()
	{
		AnchorPoint expectedAnchorPoint = AnchorPoint.BottomLeft;

		// Update the app position first
		if (anchorPositionTo != null)
		{
			// In NGUI, worldCorners index 2 is the top-right corner, so the tooltip starts at the
			// anchor's top-right.
			transform.position = anchorPositionTo.worldCorners[2];
		}
		else
		{
			transform.position = targetPosition;
		}

		// Set an offset
		transform.localPosition += new Vector3(-30,10,0);

		// Now verify that its on screen and update the anchor point
		if (uiCamera.WorldToScreenPoint(m_background.worldCorners[2]).x > Screen.width)
		{
			// When the background's top-right corner is past the right screen edge, the tooltip
			// moves left by its own width plus the anchor's width, then 50 back to the right.
			transform.localPosition += new Vector3(-(m_background.width + ((anchorPositionTo != null) ? anchorPositionTo.width : 0)), 0, 0);
            transform.localPosition += new Vector3(50, 0, 0);
			expectedAnchorPoint = AnchorPoint.BottomRight;
        }

        // worldCorners[1] is the top-left corner; if it is above the top of the screen, the
        // tooltip moves down by its height plus the anchor's height.
        if (uiCamera.WorldToScreenPoint(m_background.worldCorners[1]).y > Screen.height)
        {
            transform.localPosition += new Vector3(0, -(m_background.height + ((anchorPositionTo != null) ? anchorPositionTo.height : 0)), 0);
            expectedAnchorPoint = (expectedAnchorPoint == AnchorPoint.BottomLeft) ?
                AnchorPoint.TopLeft : AnchorPoint.TopRight;
        }


		
	}


	protected void Update() 
	{
		// Positioning runs only while the tooltip is at least partly visible.
		if (currentAlpha > 0.0f)
		{
			UpdatePosition();
		}
	}
}
