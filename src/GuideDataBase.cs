/*
 * Models one sub-step of a guide: GuideDataBase holds the table-driven settings and the state that
 * GuideStep reads and writes, and each subclass picks the UI it drives. DoStep first dispatches
 * the pre-event and moves CurrentState to Guide_Doing only when its UI, and where used its target
 * GameObject or Frame row, is found. EndStep sets Guide_Done and disables that UI. Speech-based
 * steps finish through a callback that either dispatches a named event or executes the step
 * through GuideManager and resumes GeMain.
 */
using System;
using UnityEngine;

public class GuideDataBase
{
    /// <summary>
    /// Most settings below are write-only properties filled when the guide data is built;
    /// CurrentState, BReset and FTime also have getters.
    /// </summary>
    protected GuideType m_GuideType;
    /// <summary>
    /// The sub-step position; the speech callbacks pass m_Index - 1 to ForceExecute.
    /// </summary>
    protected int m_Index;
    /// <summary>
    /// Cast to int and used as the guide id when a speech step executes itself.
    /// </summary>
    protected Enum_GuideStep m_Step;
    protected string m_BrightName;
    protected string m_Text;
    protected GuideState m_CurrentState;
    private bool m_bReset;
    /// <summary>
    /// Per-step extras read here: the pre-event and event names, the music name and the model name.
    /// The same object is passed on to UISpeak and NewGuideUI.
    /// </summary>
    public AssistData m_AssistData = new AssistData();
    protected GuideData.OnSpeechEnd m_CurrentCall;
    protected float fTime = 3.0f;

    public string BrightName
    {
        set { m_BrightName = value; }
    }

    public GuideState CurrentState
    {
        get { return m_CurrentState; }
        set { m_CurrentState = value; }
    }

    public bool BReset
    {
        get { return m_bReset; }
        set { m_bReset = value; }
    }

	public string Text
    {
        set { m_Text = value; }
    }

    public float FTime
    {
        get { return fTime; }
        set { fTime = value; }
    }

    public Enum_GuideStep Step
    {
        set { m_Step = value; }
    }

    public GuideType GuideType
    {
        set { m_GuideType = value; }
    }

    public int Index
    {
        set { m_Index = value; }
    }

    public GuideData.OnSpeechEnd CurrentCall
    {
        set { m_CurrentCall = value; }
    }

    /// <summary>
    /// Treats both an empty name and a name made of two double-quote characters as no pre-event.
    /// Any other value is logged and dispatched through EventDispatcher before the subclass shows
    /// anything.
    /// </summary>
    public virtual void DoStep()
    {
        if (m_AssistData.m_PreFuncName != "\"\"" && m_AssistData.m_PreFuncName != string.Empty)
        {
            Log.Debug("Dispatch Event Name is " + m_AssistData.m_PreFuncName);
            EventDispatcher.GetInstance().DispatchEvent(m_AssistData.m_PreFuncName);
        }
    }

    public virtual void EndStep()
    {
    }

    public virtual void EndTime()
    {

    }
}

/// <summary>
/// Adds nothing beyond the base pre-event dispatch and the empty EndStep.
/// </summary>
public class TipGuideData : GuideDataBase
{
    public override void DoStep()
    {
        base.DoStep();
    }

    public override void EndStep()
    {
        base.EndStep();
    }
}

/// <summary>
/// Finger step on NewGuideUI. Without that UI it only dispatches the pre-event and keeps its state,
/// so GuideStep.DoGuideStep runs it again, pre-event included, while it stays Guide_CanDo.
/// </summary>
public class ScreenStepData : GuideDataBase
{
    public override void DoStep()
    {
        base.DoStep();

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            // Music plays only when a name is set; a null name skips it, while an empty name is
            // still passed on.
            if (m_AssistData.m_MusicName != null)
            {
                GameAssistSound.PlayAssistSound(m_AssistData.m_MusicName);
            }

            m_CurrentState = GuideState.Guide_Doing;

            UISystem.GetUI<NewGuideUI>().SetScreenFinger();
        }
    }

    public override void EndStep()
    {
        m_CurrentState = GuideState.Guide_Done;

		if(UISystem.IsUIExist<NewGuideUI>())
        {
            UISystem.GetUI<NewGuideUI>().SetDisable();
        }
    }
}

public class SpeakStepData : GuideDataBase
{
    private int m_ID;
    private int m_EndID;

    public int StartID
    {
        set { m_ID = value; }
    }

    public int EndID
    {
        set { m_EndID = value; }
    }

    /// <summary>
    /// Runs when UISpeak reports the speech over. A usable event name, that is neither empty nor
    /// the double-quote pair, is dispatched and nothing else happens here. Otherwise the step
    /// executes itself with m_Index - 1 (a step with Index 3 calls ForceExecute with 2), and
    /// GeMain.Continue resumes.
    /// </summary>
    private void DoSpeechCallBack()
    {
        if (m_AssistData.m_FuncName != "\"\"" && m_AssistData.m_FuncName != string.Empty)
        {
            Log.Debug("Dispatch Event Name is " + m_AssistData.m_FuncName);
            EventDispatcher.GetInstance().DispatchEvent(m_AssistData.m_FuncName);
        }
        else
        {
            GuideManager.Instance.ForceExecute((int)m_Step, m_Index - 1);
            Logic.GeMain.Instance.Continue();
        }
      
    }

    public override void DoStep()
    {
        base.DoStep();

        if (UISystem.IsUIExist<UISpeak>())
        {
            if (m_AssistData.m_MusicName != null)
            {
                GameAssistSound.PlayAssistSound(m_AssistData.m_MusicName);
            }

            m_CurrentState = GuideState.Guide_Doing;
            // The end callback is assigned with = before the speech ids and model are set,
            // replacing any earlier handler.
            UISystem.GetUI<UISpeak>().m_onSpeakSpeechEnd = DoSpeechCallBack;
            UISystem.GetUI<UISpeak>().SetSpeechID(m_ID, m_EndID, m_AssistData);
            UISystem.GetUI<UISpeak>().ShowModel(m_AssistData.m_ModelName);
        }
    }

    public override void EndStep()
    {
        m_CurrentState = GuideState.Guide_Done;

	    if(UISystem.IsUIExist<UISpeak>())
        {
            UISystem.GetUI<UISpeak>().SetDisable();
        }
    }
}

/// <summary>
/// FrameIndex selects a Frame row whose iType chooses a speech (0) or a highlight box (1). FrameID
/// is the id that GuideStep.AddFrameTrigger registers with GeFrameTrigger.
/// </summary>
public class FrameStepData : GuideDataBase
{
    private int m_ID;
    private int m_EndID;
    private string m_GoName;
    private int m_iFrameIndex;
    private int m_iFrameID;

    public int StartID
    {
        set { m_ID = value; }
    }

    public int EndID
    {
        set { m_EndID = value; }
    }

    public int FrameIndex
    {
        get { return m_iFrameIndex; }
        set { m_iFrameIndex = value; }
    }

    public int FrameID
    {
        get { return m_iFrameID; }
        set { m_iFrameID = value; }
    }

    public string GOName
    {
        set { m_GoName = value; }
    }

    private void DoSpeechCallBack()
    {
        if (m_AssistData.m_FuncName != "\"\"" && m_AssistData.m_FuncName != string.Empty)
        {
            Log.Debug("Dispatch Event Name is " + m_AssistData.m_FuncName);
            EventDispatcher.GetInstance().DispatchEvent(m_AssistData.m_FuncName);
        }
        else
        {
            GuideManager.Instance.ForceExecute((int)m_Step, m_Index - 1);
            Logic.GeMain.Instance.Continue();
        }
       
    }

    public override void DoStep()
    {
        base.DoStep();

        Table.Frame frameTable = Logic.StaticData.KFrameTableInfo.Get(m_iFrameIndex);
        // A row that is not found logs an error naming the guide and sub-step and returns with the
        // state unchanged; base.DoStep has already dispatched the pre-event.
        if (frameTable == null)
        {
            Log.Error(string.Format("第{0}大引导里面的小引导{1}数据出错", m_Step, m_Index));
            return;           
        }

        // Music plays before the type branch, even when the matching UI is absent or the target
        // object is not found.
        if (m_AssistData.m_MusicName != null)
        {
            GameAssistSound.PlayAssistSound(m_AssistData.m_MusicName);
        }
        
        // Any iType other than 0 or 1 leaves the state as it was.
        if (frameTable.iType == 0)
        {
            if (UISystem.IsUIExist<UISpeak>())
            {
                m_CurrentState = GuideState.Guide_Doing;
                UISystem.GetUI<UISpeak>().m_onSpeakSpeechEnd = DoSpeechCallBack;
                UISystem.GetUI<UISpeak>().SetSpeechID(m_ID, m_EndID, m_AssistData);
                UISystem.GetUI<UISpeak>().ShowModel(m_AssistData.m_ModelName);
            }
        }
        else if (frameTable.iType == 1)
        {
            // The highlight needs both NewGuideUI and a GameObject named m_GoName. A failed Find
            // only logs, so the step stays in its earlier state.
            if (UISystem.IsUIExist<NewGuideUI>())
            {
                GameObject go = GameObject.Find(m_GoName);
                if (go != null)
                {
                    Log.Debug(string.Format("Guide DoStep Name: {0}", m_GoName));
                    m_CurrentState = GuideState.Guide_Doing;
                    UISystem.ShowUI<NewGuideUI>();
                    UISystem.GetUI<NewGuideUI>().SetBoxPosition(m_GoName, m_BrightName, m_Text, m_AssistData, BReset);
                }
                else
                {
                    Log.Debug("cant find " + m_GoName);
                }
            }
        }
    }

    /// <summary>
    /// Both UIs are disabled, since the Frame row may have used either one.
    /// </summary>
    public override void EndStep()
    {
        m_CurrentState = GuideState.Guide_Done;

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            UISystem.GetUI<NewGuideUI>().SetDisable();
        }

        if (UISystem.IsUIExist<UISpeak>())
        {
            UISystem.GetUI<UISpeak>().SetDisable();
        }
    }
}

/// <summary>
/// Highlight step on NewGuideUI; unlike FrameStepData, music plays only after the target object is
/// found.
/// </summary>
public class GuideStepData : GuideDataBase
{
    private string m_GoName;

    public string GOName
    {
        set { m_GoName = value; }
    }

    public override void DoStep()
    {
        base.DoStep();

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            GameObject go = GameObject.Find(m_GoName);
            if (go != null)
            {
                if (m_AssistData.m_MusicName != null)
                {
                    GameAssistSound.PlayAssistSound(m_AssistData.m_MusicName);
                }
                Log.Debug(string.Format("Guide DoStep Name: {0}", m_GoName));
                m_CurrentState = GuideState.Guide_Doing;
                UISystem.GetUI<NewGuideUI>().SetBoxPosition(m_GoName, m_BrightName, m_Text, m_AssistData, BReset);
            }
            else
            {
                Log.Debug("cant find " + m_GoName);
            }
        }
    }

    public override void EndStep()
    {
        m_CurrentState = GuideState.Guide_Done;

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            UISystem.GetUI<NewGuideUI>().SetDisable();
        }
    }
}

/// <summary>
/// Same highlight as GuideStepData, plus EndTime, which completes the step and dispatches its
/// event.
/// </summary>
public class StepHideData : GuideDataBase
{
    private string m_GoName;
    private GuideData.OnTimeEnd m_TimeFunc;
   

    public string GOName
    {
        set { m_GoName = value; }
    }

    public GuideData.OnTimeEnd TimeFunc
    {
        set { m_TimeFunc = value; }
    }

    public override void DoStep()
    {
        base.DoStep();

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            GameObject go = GameObject.Find(m_GoName);
            if (go != null)
            {
                if (m_AssistData.m_MusicName != null)
                {
                    GameAssistSound.PlayAssistSound(m_AssistData.m_MusicName);
                }
                Log.Debug(string.Format("Guide DoStep Name: {0}", m_GoName));
                m_CurrentState = GuideState.Guide_Doing;
                UISystem.GetUI<NewGuideUI>().SetBoxPosition(m_GoName, m_BrightName, m_Text, m_AssistData, BReset);
            }
            else
            {
                Log.Debug("cant find " + m_GoName);
            }
        }
    }

    public override void EndStep()
    {
        m_CurrentState = GuideState.Guide_Done;

        if (UISystem.IsUIExist<NewGuideUI>())
        {
            UISystem.GetUI<NewGuideUI>().SetDisable();
            
        }
    }

    /// <summary>
    /// Marks the step done without disabling NewGuideUI and dispatches m_FuncName unless it is
    /// empty. Unlike the speech callbacks, it has no ForceExecute path.
    /// </summary>
    public override void EndTime()
    {
        m_CurrentState = GuideState.Guide_Done;
        if (m_AssistData.m_FuncName != string.Empty)
        {
            Log.Debug("Dispatch Event Name is " + m_AssistData.m_FuncName);
            EventDispatcher.GetInstance().DispatchEvent(m_AssistData.m_FuncName);
        }
    }
}
