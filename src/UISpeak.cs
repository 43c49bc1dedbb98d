/*
 * Shows a run of speech table entries, from a begin id to an end id, in the SpeakInfo template,
 * one entry per click. SetSpeechID starts a run and shows the first entry; OnClickBottom advances
 * it and, after the last entry, calls m_onSpeakSpeechEnd. SetDisable hides the model and the
 * window and drops the callback.
 */
using UnityEngine;
using Logic;

public class UISpeak : UIBase 
{
	AssistData m_AssistData;
	//头按钮对话框模板
	SpeakInfo m_BottomTemplate;
	int m_nBeginSpeechID = int.MaxValue;
	int m_nCurrSpeechID = int.MaxValue;
	int m_nEndSpeechID = int.MaxValue;
	bool m_bTalking = false;

	public GuideData.OnSpeechEnd m_onSpeakSpeechEnd = null;

	#region imp_interface

	public static string GetUIName_Impl()
	{
		return "SpeakUI";
	}

	public override void FirstInit(params object[] arg)
	{
		m_bDestroy = false;
		Init();
	}

	protected override void Init()
	{
		base.Init();
		m_BottomTemplate = FindChild<SpeakInfo>("bottomTemplate");
		if(m_BottomTemplate != null)
		{
			m_BottomTemplate.Init(OnClickBottom);
			NGUITools.SetActive(m_BottomTemplate.gameObject,false);
		}
	}
	#endregion

	public void ClearDelegate()
	{
		m_onSpeakSpeechEnd = null;
	}

	public bool IsTalking()
	{
		return m_bTalking;
	}

	protected void OnClickBottom(GameObject gb)
	{
		if(!m_bTalking)
			return ;
		//当只有一句话时,设置m_bTalking为false使Bottom UI消失
		if (m_nCurrSpeechID < m_nEndSpeechID)
		{
			m_nCurrSpeechID++;
			m_bTalking = ShowCurrSpeechID();
		} 
		else 
		{
			m_bTalking = false;
		}

		if (m_bTalking)
		{
			// Restarts the run at the advanced id, so m_nCurrSpeechID stays on the entry just
			// shown.
			SetSpeechID(m_nCurrSpeechID++, m_nEndSpeechID, m_AssistData);
		} 
		else 
		{
			// The window hides itself only when a callback is set.
			if (m_onSpeakSpeechEnd != null)
			{
				m_onSpeakSpeechEnd();
				gameObject.SetActive(false);
			}
		}
	}

	public bool IsSpeakActive()
	{
		return m_BottomTemplate.gameObject.activeInHierarchy;
	}

	public void SetSpeechID(int nBeginSpeechID, int nEndSpeechID, AssistData data)
	{
		m_AssistData = data;
		m_nBeginSpeechID = nBeginSpeechID;
		m_nCurrSpeechID = nBeginSpeechID;
		m_nEndSpeechID = nEndSpeechID;
		m_bTalking = true;
		ShowCurrSpeechID();
	}

	public void ShowModel(string name)
	{
		m_BottomTemplate.ShowModel(name, m_AssistData.m_Size);
	}
	
	protected bool ShowCurrSpeechID()
	{
		ShowSpeech();
		// The entry text and head sprite come from the speech config row for the current id.
		Table.Speech temp = StaticData.KSpeechConfig.Get(m_nCurrSpeechID);
		SetSelfState(false);
		m_BottomTemplate.MainText = temp.sText;
		m_BottomTemplate.HeadPic = temp.spicture;

		return true;
	}

	protected void ShowSpeech()
	{
		if (!IsVisible())
		{
			Show();
		}
	}

	private void SetSelfState(bool bShow)
	{
		NGUITools.SetActive(m_BottomTemplate.gameObject, !bShow);
	}

	//播放对话框向上的动作完成后的回调函数，使对话框一次性消失	
	private void OnFinishTween()
	{
		// Jumping to the end id makes the click handler close the run at once.
		m_nCurrSpeechID = m_nEndSpeechID;
		OnClickBottom(null);
	}

	public void SetDisable()
	{
		m_BottomTemplate.HideModel();
		NGUITools.SetActive(gameObject,false);
		ClearDelegate();
	}
}
