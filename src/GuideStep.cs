/*
 * Holds the ordered sub-steps of one guide and moves them through the GuideState values.
 * EnterForceStep makes a sub-step Guide_CanDo only at index 0 or directly after the current one
 * finished, and DoGuideStep starts every Guide_CanDo sub-step. EndStep and SetStepDoneByIndex
 * close a sub-step and record it as current. A static flag shared by all guides tracks whether a
 * guide step is in progress, and FinishStep marks the whole guide and saves through GuideManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GuideStep
{
    private List<GuideDataBase> m_StepList = new List<GuideDataBase>();
    private bool isDone;

    private DateTime CurTime = DateTime.Now;
    private bool bInTime = false;

    /// <summary>
    /// Index of the last sub-step entered or closed; -1 means none, as after ClearAllState or
    /// FinishStep.
    /// </summary>
    private int m_CurrentIndex = -1;
    /// <summary>
    /// Static, so one flag covers every GuideStep instance.
    /// </summary>
    private static bool g_mInGuideProcess = false;

    public static bool IsInGuideProcess()
    {
        return g_mInGuideProcess;
    }

    public static void SetGuideProcess(bool bInProcess)
    {
        g_mInGuideProcess = bInProcess;
    }

    /// <summary>
    /// Both lookups return false for an index past the end of the list.
    /// </summary>
    public bool GetStepDoing(int index)
    {
        if (index < m_StepList.Count)
        {
            return m_StepList[index].CurrentState == GuideState.Guide_Doing;
        }
        return false;
    }

    public bool GetOneStepDone(int index)
    {
        if (index < m_StepList.Count)
        {
            return m_StepList[index].CurrentState == GuideState.Guide_Done;
        }
        return false;
    }

    public void AddStep(GuideDataBase step)
    {
        m_StepList.Add(step);
    }

    /// <summary>
    /// CurTime is stamped before each DoStep. A sub-step whose UI is absent stays Guide_CanDo and
    /// is started again on the next call.
    /// </summary>
    public void DoGuideStep()
    {
        for (int i = 0; i < m_StepList.Count; i++)
        {
            if (m_StepList[i].CurrentState == GuideState.Guide_CanDo)
            {
                CurTime = DateTime.Now;
                m_StepList[i].DoStep();
            }
        }
    }

    /// <summary>
    /// Clears the shared in-process flag before the sub-step's own EndStep disables its UI.
    /// </summary>
    public void EndStep(int index)
    {
        if (index < m_StepList.Count)
        {
            GuideStep.SetGuideProcess(false);
            m_StepList[index].EndStep();
            m_CurrentIndex = index;
        }
    }

    /// <summary>
    /// bReset is stored on the sub-step before any check, so it changes even when the step is not
    /// entered; an index past the end does nothing.
    /// </summary>
    public void EnterForceStep(int index, bool bReset)
    {
        if (index < m_StepList.Count)
        {
            // Index 0 first resets every sub-step to Guide_UnDo, so the not-done test below passes
            // and index 0 always restarts the guide.
            if (index == 0)
            {
                ClearAllState();
            }
            m_StepList[index].BReset = bReset;
            //若ID为0
            if (index == 0 && m_StepList[index].CurrentState != GuideState.Guide_Done)
            {
                GuideStep.SetGuideProcess(true);
                m_CurrentIndex = index;
                m_StepList[index].CurrentState = GuideState.Guide_CanDo;
            }
            //若上一个已经执行完
            else if (index >= 1 && m_StepList[index - 1].CurrentState == GuideState.Guide_Done && m_StepList[index].CurrentState != GuideState.Guide_Done)
            {
                // A later index starts only when the previous sub-step is Guide_Done, this one is
                // not, and m_CurrentIndex equals index - 1; for example, after EndStep(1),
                // EnterForceStep(2) makes step 2 Guide_CanDo. If only this index check fails, the
                // process flag is left unchanged, whereas the outer else clears it.
                if (m_CurrentIndex + 1 == index && m_CurrentIndex != -1)
                {
                    GuideStep.SetGuideProcess(true);
                    m_CurrentIndex = index;
                    m_StepList[index].CurrentState = GuideState.Guide_CanDo;
                }        
            }
            else
            {
                GuideStep.SetGuideProcess(false);
            }
        }
    }

    public void ClearAllState()
    {
        for (int i = 0; i < m_StepList.Count; i++)
        {
            m_StepList[i].CurrentState = GuideState.Guide_UnDo;
        }
        m_CurrentIndex = -1;
    }

    /// <summary>
    /// Unlike ClearAllState, this leaves m_CurrentIndex as it was.
    /// </summary>
    public void ClearState(int fromIndex)
    {
        for (int i = fromIndex; i < m_StepList.Count; i++)
        {
            m_StepList[i].CurrentState = GuideState.Guide_UnDo;
        }
    }

    /// <summary>
    /// 加钩子
    /// </summary>
    public void AddFrameTrigger()
    {
        // Registers a GeFrameTrigger for each FrameStepData whose Frame row exists, using the
        // step's FrameID and the row's sFuncName; other step types are skipped.
        for (int i = 0; i < m_StepList.Count; i++)
        {
            FrameStepData frameStepData = m_StepList[i] as FrameStepData;
            if (frameStepData != null)
            {
                var frameTable = Logic.StaticData.KFrameTableInfo.Get(frameStepData.FrameIndex);
                if (frameTable != null)
                {
                    Logic.GeFrameTrigger.Instance.AddFrameTrigger(frameStepData.FrameID, true, frameTable.sFuncName);
                }
            }
        }
    }

    /// <summary>
    /// A sub-step still in Guide_Doing is ended first so its UI is disabled, then it is forced to
    /// Guide_Done. m_CurrentIndex is updated even for an index past the end.
    /// </summary>
    public void SetStepDoneByIndex(int index)
    {
        if (index < m_StepList.Count)
        {
            if (m_StepList[index].CurrentState == GuideState.Guide_Doing)
            {
                m_StepList[index].EndStep();
            }
            m_StepList[index].CurrentState = GuideState.Guide_Done;
		}
        m_CurrentIndex = index;
    }

    public void SetStepUndoByIndex(int index)
    {
        if (index < m_StepList.Count)
        {
            m_StepList[index].CurrentState = GuideState.Guide_UnDo;
        }
    }

	/// <summary>
	/// Returns true while the sub-step is Guide_CanDo or Guide_Doing, false once it is Guide_UnDo
	/// or Guide_Done, and true for an index past the end.
	/// </summary>
	public bool GetStepDoneByIndex(int index)
    {
        if (index < m_StepList.Count)
        {
            return m_StepList[index].CurrentState == GuideState.Guide_Doing || m_StepList[index].CurrentState == GuideState.Guide_CanDo;
        }

        return true;
    }
	
	/// <summary>
	/// The guide counts as done only when its last sub-step is Guide_Done; an empty list always
	/// returns false.
	/// </summary>
	public bool GetStepDone()
    {
        if (m_StepList.Count > 0)
        {
            return m_StepList[m_StepList.Count - 1].CurrentState == GuideState.Guide_Done;
        }

        return false;
    }

    /// <summary>
    /// Sets the guide-level flag, which is separate from the sub-step states, resets the current
    /// index and saves guide data to the server.
    /// </summary>
    public void FinishStep(bool bFinish = true)
    {
        isDone = bFinish;
        m_CurrentIndex = -1;
        GuideManager.SaveGuideDataToServer();
    }

    public bool IsDone
    {
        get { return isDone; }
        set { isDone = value; }
    }
}
