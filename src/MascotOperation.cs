/*
 * Drives a mascot panel. A 3D model is loaded for a render-texture camera and displayed in a UI
 * texture, a toggle button hides or shows the bottom group, and a tip button fades in a random
 * line. Init must run before the other members, because it resolves the children and fills the tip
 * list. m_MascotState links the parts: clicks switch it between StayIn and StayOut, while Breath
 * replays the matching model action whenever the model's animation has stopped. MascotTips holds
 * the twelve fixed tip strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MascotOperation : MonoBehaviour
{
    /// <summary>
    /// Starts as StayOut, matching the StayOut action that LoadModel plays first.
    /// </summary>
    private MascotState m_MascotState = MascotState.StayOut;
    private TweenPosition m_BottomTween = null;
    private UITexture m_kHeroHeadTexture;
    private UIButton m_FlexSprite;
    private bool bOverTurn = false;
    private MascotTips m_MascotTip = new MascotTips();
    private UIButton m_MascotTipBtn;
    private UILabel m_MascotTipLb;
    public void Init()
    {
        m_BottomTween = UISystem.FindChildInGameObject<TweenPosition>(this.gameObject,"BottomGrp");
        m_kHeroHeadTexture = UISystem.FindChildInGameObject<UITexture>(this.gameObject,"Ttmap_Mascot");
        // The texture shows whatever the model render camera draws, so the model added by
        // LoadModel appears here.
        m_kHeroHeadTexture.mainTexture = CameraManager.Instance.m_ModelRDTCamera.targetTexture;
        m_FlexSprite = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "FlexSprite");
        UIEventListener.Get(m_FlexSprite.gameObject).onClick = OnClickMascot;
        m_MascotTipBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "MascotTip_Btn");
        UIEventListener.Get(m_MascotTipBtn.gameObject).onClick = ShowMascotTips;
        m_MascotTipLb = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "MascotTipLabel");
        m_MascotTipLb.gameObject.SetActive(false);
        m_MascotTip.Init();
    }

    /// <summary>
    /// Clicks in any state other than StayIn or StayOut change nothing. Each accepted click flips
    /// the arrow once, which keeps the arrow in step with the state.
    /// </summary>
    private void OnClickMascot(GameObject go)
    {
        if(m_MascotState == MascotState.StayIn)
        {
            m_MascotState = MascotState.StayOut;
            m_BottomTween.gameObject.SetActive(true);
            OverturnFlexSprite();
        }
        else if(m_MascotState == MascotState.StayOut)
        {
            m_MascotState = MascotState.StayIn;
            m_BottomTween.gameObject.SetActive(false);
            OverturnFlexSprite();
        }
    }

    /// <summary>
    /// 翻转箭头图片
    /// </summary>
    void OverturnFlexSprite()
    {
        // bOverTurn starts false, so the first flip sets the kuozhan pair and the next sets the
        // shousuo pair.
        if (bOverTurn)
        {
            m_FlexSprite.normalSprite = "button_shousuo_n";

            m_FlexSprite.pressedSprite = "button_shousuo_p";
        }
        else {
            m_FlexSprite.normalSprite = "button_kuozhan_n";

            m_FlexSprite.pressedSprite = "button_kuozhan_p";
        }
        bOverTurn = !bOverTurn;
    }

    void OnDestroy()
    {
        CameraManager.Instance.DestroyModel(); 
    }

    public void Breath()
    {
        // Guards against a call before Init has resolved the children.
        if(m_BottomTween == null)
        {
            return;
        }
        if(m_MascotState == MascotState.MoveOut)
        {
            if(!CameraManager.Instance.IsModelAnimationPlay())
            {
                m_MascotState = MascotState.StayOut;
                CameraManager.Instance.SetModelRDTAction(Logic.UnitActionType.StayOut,true);
            }
        }
        else
        {
            // Replays the looped StayIn action only after the previous animation has finished. In
            // StayOut nothing is replayed here.
            if (m_MascotState == MascotState.StayIn && !CameraManager.Instance.IsModelAnimationPlay())
            {
                m_MascotState = MascotState.StayIn;
                CameraManager.Instance.SetModelRDTAction(Logic.UnitActionType.StayIn,true);
            }
        }
    }

    public void ShowModel()
    {
        StartCoroutine(LoadModel());
    }

    IEnumerator LoadModel()
    {
        string szModelName = "UB07_UI";
        if (szModelName != null && szModelName != string.Empty)
        {
            GameObject m_CurrentModel = null;

            Logic.UnityObjectOutWrap kUnityObjectOutWrap;
            // Yields until the character resource has loaded; the out wrapper is read only after
            // that.
            yield return LoadRealization.Instance.CoroutineLoadCharacterRes(szModelName, out kUnityObjectOutWrap);

            m_CurrentModel = kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO;
            // NGUITools.SetLayer also moves every child, so the whole model ends up on ModelTe.
            NGUITools.SetLayer(m_CurrentModel, LayerMask.NameToLayer("ModelTe"));
            CameraManager.Instance.AddRenderModel(m_CurrentModel);
            m_CurrentModel.transform.localScale = new Vector3(4f, 4f, 4f);
            m_CurrentModel.transform.localPosition = Vector3.zero;
            m_CurrentModel.transform.localEulerAngles = new Vector3(0f, 135f, 0f);
            m_CurrentModel.GetComponent<AnimationControl>().PlayAction(Logic.UnitActionType.StayOut, true);
        }

    }

    private void ShowMascotTips(GameObject go)
    {
        m_MascotTipLb.gameObject.SetActive(true);
        // Rewinding the tween before playing it forward restarts the fade on every click, even
        // while an earlier fade is still running.
        m_MascotTipLb.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        m_MascotTipLb.gameObject.GetComponent<TweenAlpha>().PlayForward();
        // Range with integer bounds excludes the maximum, so with 12 tips the index runs from 0 to
        // 11. Init must have filled the list first, because an empty list would make index 0 out
        // of range.
        int randomIndex = UnityEngine.Random.Range(0, m_MascotTip.MascotTipDesList.Count);
        m_MascotTipLb.text = m_MascotTip.MascotTipDesList[randomIndex];
    }
}

public class MascotTips
{
    private List<string> m_MascotTipDesList = new List<string>();

    public List<string> MascotTipDesList
    {
        get { return m_MascotTipDesList; }
    }

    /// <summary>
    /// Appends the twelve tips in order; a second call would add another copy of each.
    /// </summary>
    public void Init()
    {
        m_MascotTipDesList.Add(MascotTipDes.sztip1);
        m_MascotTipDesList.Add(MascotTipDes.sztip2);
        m_MascotTipDesList.Add(MascotTipDes.sztip3);
        m_MascotTipDesList.Add(MascotTipDes.sztip4);
        m_MascotTipDesList.Add(MascotTipDes.sztip5);
        m_MascotTipDesList.Add(MascotTipDes.sztip6);
        m_MascotTipDesList.Add(MascotTipDes.sztip7);
        m_MascotTipDesList.Add(MascotTipDes.sztip8);
        m_MascotTipDesList.Add(MascotTipDes.sztip9);
        m_MascotTipDesList.Add(MascotTipDes.sztip10);
        m_MascotTipDesList.Add(MascotTipDes.sztip11);
        m_MascotTipDesList.Add(MascotTipDes.sztip12);
    }

    public static class MascotTipDes
    {
        public static string sztip1 = "你好";
        public static string sztip2 = "欢迎来到玩具争霸";
        public static string sztip3 = "记得要升级兵种哦";
        public static string sztip4 = "扭蛋可以获取必要的材料";
        public static string sztip5 = "今天也要保持好心情";
        public static string sztip6 = "天梯真是好难呢";
        public static string sztip7 = "任务是获取金钱的好途径";
        public static string sztip8 = "只要连续点击1000次就会触发意想不到的任务";
        public static string sztip9 = "不要点了，好痒，好痒";
        public static string sztip10 = "英雄的装备进阶会更加强力";
        public static string sztip11 = "兵种特效需要用碎片解锁哦";
        public static string sztip12 = "没有最强的兵种，只有最佳的搭配";
    }
}
