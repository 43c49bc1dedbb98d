/*
 * Guide overlay that highlights one UI element, places a helper figure and a pointing finger near
 * it, and shows a text box. SetBoxPosition is the entry point: it finds the target and highlight
 * objects by name, stores the AssistData read by the click handler and the positioning code,
 * positions the helpers from the target's screen point, and moves the highlight object under the
 * top-most panel. SetDisable undoes that move through ResetPanel and hides the overlay.
 */
using Logic;
using UnityEngine;

public class NewGuideUI : UIBase
{
	private Transform m_TranCollTop;
	private Transform m_TranWrapBoxColl;
	private GameObject m_CurrentGo;
	private GameObject m_BrightGo;
	private GameObject m_ArrowFinger;
	private Transform m_CurrentParent;
	private int m_preLayer;
	private Transform m_ConductPanel;
	private AssistData m_AssistData;
	private GameObject m_NewGuide;
	private UIWidget m_RelativeGo;
	private UILabel m_TextLabel;
	private HelpAssist m_Assistant;

	private bool m_bFillWrapBoxCollision = true;

	#region imp_interface

	//Register UIMgr
	public static string GetUIName_Impl()
	{
		return "NewGuideUI";
	}

	public override void FirstInit(params object[] arg)
	{
		m_bDestroy = false;
		Init();
	}

	protected override void Init()
	{
		m_Assistant = FindChild<HelpAssist>("HelpAssist");
		m_Assistant.Init();
		m_NewGuide = FindChild("newguide");
		m_ConductPanel = FindChild<Transform>("tranPanel");
		m_RelativeGo = FindChild<UIWidget>("GO_NewGuide");
        m_ArrowFinger = FindChild("GuidHand");
		m_TranCollTop = FindChild("Spt_CollTop").transform;
		UIEventListener.Get(m_TranCollTop.gameObject).onClick = OnGuideHandler;
		m_TextLabel = FindChild<UILabel>("conductText");
		// The collider's parent starts hidden, and IsGuideActive reports its hierarchy state.
		m_TranCollTop.transform.parent.gameObject.SetActive(false);
	}
	#endregion

	void OnGuideHandler(GameObject go)
	{
		// Clicking the top collider raises the event named by the current AssistData; this is
		// skipped when the name is empty.
		if (m_AssistData.m_FuncName != string.Empty)
		{
			EventDispatcher.GetInstance().DispatchEvent(m_AssistData.m_FuncName);
		}
	}

	public void SetDesc(string text)
	{
		if (m_Assistant != null)
			m_Assistant.SetDesc(text);
	}

	void SetTweenPosition(Vector3 topLeftCoor)
	{
		if (m_Assistant != null)
		{
			var fY = topLeftCoor.y; var iHeight = m_RelativeGo.height;
			var fX = topLeftCoor.x; var iWidth = m_RelativeGo.width;
			// Scales the screen point into the widget's size, then subtracts half the size because
			// local coordinates are centred. With a 1920x1080 screen, a 1280x720 widget and point
			// (960,540), fRX is 640, and the result before offsets is (0,0).
			var fRY = fY / Screen.height * iHeight;
			var fRX = fX / Screen.width * iWidth;
			var assistposx = m_AssistData.m_Position.x;
			var assistposy = m_AssistData.m_Position.y;
			var fingerposx = m_AssistData.m_ArrowPos.x;
			var fingerposy = m_AssistData.m_ArrowPos.y;
			m_Assistant.transform.localPosition = new Vector3(fRX  + assistposx  - iWidth/2, fRY + assistposy - iHeight / 2, 0);
			Log.Debug("m_Assistant.transform.localPosition  = " + m_Assistant.transform.localPosition);
			m_ArrowFinger.transform.localPosition = new Vector3(fRX + fingerposx - iWidth/2, fRY + fingerposy - iHeight / 2, 0);
			// The assistant figure is shown only when m_bFingerShow is set; the finger keeps its
			// active state.
			m_Assistant.gameObject.SetActive(m_AssistData.m_bFingerShow);
		}
	}

	///阻挡都是阻挡TranTopMask，遮罩是一个全屏的CollTopMask
	public void SetBoxPosition(string name, string brightName, 
		string text, AssistData data, bool bReset)
	{
		m_AssistData = data;
		gameObject.SetActive(true);
		
		m_CurrentGo = GameObject.Find(name);
		m_BrightGo = GameObject.Find(brightName);
		if(m_BrightGo == null )
			Log.Error("cant find brightui "+brightName);
		if(m_CurrentGo != null)
		{
			Log.Debug("当前引导ui "+brightName);
			if(m_BrightGo != null)
				m_CurrentParent = m_BrightGo.transform.parent;
			Vector3 pos = CameraManager.Instance.camUIcamera.WorldToScreenPoint(m_CurrentGo.transform.position);
			// A text made of just two double-quote characters hides the text box instead of
			// displaying those characters.
			if (text == "\"\"")
			{
				m_TextLabel.gameObject.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				m_TextLabel.gameObject.transform.parent.gameObject.SetActive(true);
				m_TextLabel.text = text;
				// Re-anchors the text box background after the text is set.
				m_TextLabel.transform.parent.GetComponent<UISprite>().ResetAndUpdateAnchors();
			}
			m_ArrowFinger.gameObject.SetActive(true);
			SetTweenPosition(pos);
			SetParentPanel(bReset);
			if(m_AssistData.m_bFingerShow)
				m_Assistant.SetAssist(m_AssistData);
		}
	}

	//设置任务描述ui组件的父对象为TranPanel，然后更改其Layer为topMost
	void SetParentPanel(bool bReset)
	{
		if(m_BrightGo != null && m_ConductPanel != null)
		{
			m_BrightGo.gameObject.transform.parent = m_ConductPanel;
			// The layer is saved before the highlight takes on the panel's TopMost layer, so
			// ResetPanel can restore it.
			m_preLayer = m_BrightGo.gameObject.layer;
			NGUITools.SetLayer(m_ConductPanel.gameObject,LayerMask.NameToLayer("TopMost"));
			if(bReset)
			{
				// Toggling the object off and on re-runs its enable handling under its new parent.
				m_BrightGo.gameObject.SetActive(false);
				m_BrightGo.gameObject.SetActive(true);
			}
		}
	}

	void ResetPanel()
	{
		if(m_BrightGo != null && m_CurrentParent != null)
		{
			m_BrightGo.gameObject.transform.parent = m_CurrentParent;
			// Includes inactive children, and every one of them gets the single saved layer back.
			Transform[] childs = m_BrightGo.GetComponentsInChildren<Transform>(true);
			for(int i = 0; i < childs.Length; ++i)
			{
				childs[i].gameObject.layer = m_preLayer;
			}
		}
		if(m_BrightGo != null)
		{
			m_BrightGo.gameObject.SetActive(false);
			m_BrightGo.gameObject.SetActive(true);
		}
	}

	public bool IsGuideActive()
	{
		return m_TranCollTop.gameObject.transform.parent.gameObject.activeInHierarchy;
	}
	public override void Show()
	{
		base.Show();
		m_TranCollTop.gameObject.SetActive(true);
	}
	public void SetDisable()
	{
		ResetPanel();
		m_CurrentGo = null;
		m_BrightGo = null;
		gameObject.SetActive(false);
	}

    public void SetScreenFinger()
    { 
        gameObject.SetActive(true);
        if (m_ArrowFinger != null)
        {
            m_ArrowFinger.gameObject.SetActive(true);
            // Here ArrowPos is read in thousandths of the screen: x 500 on a 1920-wide screen
            // gives 960.
            m_ArrowFinger.transform.localPosition =
                new Vector3(m_AssistData.m_ArrowPos.x / 1000f * Screen.width,
                m_AssistData.m_ArrowPos.y / 1000f * Screen.height);
            SetAssistVisible(false);
        }
    }

	public void SetAssistVisible(bool bshow)
	{
		if (m_Assistant != null)
			m_Assistant.gameObject.SetActive(bshow);
	}
}
