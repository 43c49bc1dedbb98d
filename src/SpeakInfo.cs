/*
 * Dialogue panel pieces: a head sprite, main text, a clickable background and a character model
 * shown beside it. Init must run first because it looks up the child widgets that the setters
 * write to. ShowModel reuses the loaded model when the name matches; otherwise it destroys the
 * model and loads the new one in a coroutine, which drops its result if a newer request has
 * superseded it.
 */
using System.Collections;
using UnityEngine;
using Logic;
public class SpeakInfo : MonoBehaviour 
{
	string m_ModelName = string.Empty;
	GameObject  m_ModelLink = null;
	UISprite m_spHead;
	UILabel m_DescLabel;
	UISprite m_spBottom;
	UILabel m_BtnLabel;
	public void Init(UIEventListener.VoidDelegate func)
	{
		m_spHead = UISystem.FindChildInGameObject<UISprite>(gameObject, "Head");
		m_DescLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "MainText");
		m_spBottom = UISystem.FindChildInGameObject<UISprite>(gameObject, "bg");
		m_BtnLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "btnLabel");
		// Clicks on the bg sprite go to the caller's handler.
		UIEventListener.Get(m_spBottom.gameObject).onClick = func;
	}

	public string HeadPic
	{
		set
		{
			m_spHead.spriteName = value;
		}
	}
	public string MainText
	{
		set
		{
			m_DescLabel.text = value;
		}
	}

	public void HideModel()
	{
		if(m_ModelLink == null)
			return ;
		if(m_ModelLink.activeInHierarchy)
			NGUITools.SetActive(m_ModelLink,false);
	}

	public void ShowModel(string name, int size)
	{
		// With the same name, the model is only reactivated, and its stand animation restarts if
		// it is not already playing; nothing is reloaded.
		if (m_ModelLink != null && m_ModelName == name)
		{
			if (!m_ModelLink.activeInHierarchy)
            {
                NGUITools.SetActive(m_ModelLink, true);
                AnimationControl ac = m_ModelLink.GetComponent<AnimationControl>();
                if (ac != null && !m_ModelLink.animation.isPlaying)
                {
                    ac.PlayAction(UnitActionType.Stand, true);
                }
            }
            return;
		}
		m_ModelName = name;
		if(m_ModelLink != null)
		{
			DestroyImmediate(m_ModelLink.gameObject);
            m_ModelLink = null;
		}
		StartCoroutine(LoadModel(size));
	}
	
	IEnumerator LoadModel(int size)
	{
        UnityObjectOutWrap kUnityObjectOutWrap;
        string loadName = m_ModelName;
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(loadName, out kUnityObjectOutWrap);
        GameObject loaded = kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO;
        // Calling ShowModel("A") and then ShowModel("B") before A loads makes A's coroutine see
        // loadName A differ from B, so it destroys its object and leaves the slot for B.
        if (m_ModelLink != null || loadName != m_ModelName)
        {
            if (loaded != null)
                DestroyImmediate(loaded);
            yield break;
        }
        m_ModelLink = loaded;
		
		// The model is parented under the guide link with a fixed scale, a fixed offset and a half
		// turn about the Y axis.
		m_ModelLink.transform.parent = UIModelMgr.Instance.GetGuideLink().transform;
		m_ModelLink.transform.localScale = new Vector3(1f,1f,1f);
		m_ModelLink.transform.localPosition = new Vector3(-2f,-2f,0f);
		m_ModelLink.transform.localRotation = Quaternion.Euler(0f,-180f,0f);

		NGUITools.SetLayer(m_ModelLink, 19);
        AnimationControl control = m_ModelLink.GetComponent<AnimationControl>();
		if(control != null)
        {
            control.PlayAction(UnitActionType.Stand, true);
        }
	}
}
