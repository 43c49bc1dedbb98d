/*
 * Runs the tutorial guide. GuideManager builds the shared GuideData.GuideList from the Guide
 * table, with one GuideStep per step number holding its sub-steps in table order. It then loads
 * per-step done flags from a server byte array and lets a sub-step start or end only when ordering
 * allows: step 1 any time, a step in m_SysGuideDic once the player level is reached, and any other
 * step only after step - 1 is done. InitTable must run before InitGuideData, because InitGuideData
 * only updates keys already in GuideList; until InitGuideData sets bDataInit, several queries
 * return false and several actions do nothing. GuideVariable holds static input flags, HelpAssist
 * shows guide text and a character model, and HeroEquipEventMgr chains hero-equipment clicks
 * through ForceCall (enter a sub-step) and ForceExecute (end one) for steps 9 to 15.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Table;

public class GuideManager
{
    /// <summary>
    /// Built once by the static initializer; m_Instance is still null inside that constructor call,
    /// so no error is logged. Any later new GuideManager() logs an error and replaces the instance
    /// that Instance returns.
    /// </summary>
    private static GuideManager m_Instance = new GuideManager();
    /// <summary>
    /// Holds the character resources that InitTable queues for preloading, one entry per Guide
    /// table row.
    /// </summary>
    public ResPreLoadDict ResPreLoadDict { get { return m_kResPreLoadDict; } set { m_kResPreLoadDict = value; } }

    private bool m_bGuideLevel = false;
    /// <summary>
    /// Becomes true only when InitGuideData sees a nonzero byte for every listed step and the byte
    /// count covers GuideList.Count, or when FinishAllGuide runs with m_SkipGuide set.
    /// </summary>
    private bool m_bFinish     = false;
    /// <summary>
    /// Set by InitGuideData to the highest step number whose byte is nonzero, because its loop
    /// ascends and the last done step wins.
    /// </summary>
    private uint m_CurStep     = 0;
    private bool m_SkipGuide   = false;
    /// <summary>
    /// Set only by InitGuideData and never cleared here; it gates ForceExecute, UnForceExecute,
    /// GetStepDone, Breath and ClearAllState.
    /// </summary>
    private bool bDataInit     = false;

    /// <summary>
    /// Bound in the constructor to SetForceGuideState, so every ForceCall passes through the same
    /// ordering and level checks.
    /// </summary>
    private GuideData.OnGuideResult m_ForceCall;
    private GuideData.OnGuideResult m_UnForceCall;

    /// <summary>
    /// Maps a system guide step to the minimum player level that opens it. Steps in this map skip
    /// the rule that step - 1 must be done first.
    /// </summary>
    private Dictionary<int, int> m_SysGuideDic = new Dictionary<int, int>();
    private ResPreLoadDict m_kResPreLoadDict = new ResPreLoadDict();

    public GuideManager()
    {
        // The static field initializer is the first caller; by the time any other code can call
        // this constructor, m_Instance is already set.
        if (m_Instance != null)
        {
            Debug.LogError("GuideManager create again");
        }
        m_Instance = this;
        m_ForceCall = new GuideData.OnGuideResult(SetForceGuideState);
    }

    public bool BFinish
    {
        get { return m_bFinish; }
    }

    public uint CurStep
    {
        get { return m_CurStep; }
        set { m_CurStep = value; }
    }

    public bool BSkipGuide
    {
        get { return m_SkipGuide; }
        set { m_SkipGuide = value; }
    }

    public bool BGuideLevel
    {
        get { return m_bGuideLevel; }
        set { m_bGuideLevel = value; }
    }

    public static GuideManager Instance
    {
        get
        {
            return m_Instance;
        }
    }
    //UnForceCall
    public void UnForceExecute(int step, int index)
    {
        // Tips steps live in GuideData.TipsList, apart from GuideList, and are ended with no
        // ordering or level check. The sub-step at index is ended only while the whole tips step
        // is not yet done.
        if (!bDataInit)
        {
            return;
        }
        if(GuideData.TipsList.ContainsKey(step))
        {
            if(GuideData.TipsList[step].IsDone != true)
            {
                GuideData.TipsList[step].EndStep(index);
            }
        }
    }
    //ForceCall
    public void ForceExecute(int step, int index)
    {
        // Ends sub-step index only when the step is not done and GetStepDoneByIndex(index) is
        // true, under the same gating as SetForceGuideState but with no level check for system
        // steps. For example, ForceExecute(10, 2) ends sub-step 2 only if step 9 is done;
        // otherwise nothing happens. Afterwards, whether or not the gate passed, the step is
        // finished once GetStepDone reports every sub-step done.
        if (!bDataInit)
        {
            return;
        }
        if (GuideData.GuideList.ContainsKey(step))
        {
            // System steps are gated here only by their own done state; the level check exists
            // only in SetForceGuideState when the step is entered.
            if(m_SysGuideDic.ContainsKey(step))
            {
                if(GuideData.GuideList[step].IsDone != true
                    && GuideData.GuideList[step].GetStepDoneByIndex(index) == true)
                {
                    GuideData.GuideList[step].EndStep(index);
                }
            }
            else if(step == 1)
            {
                if(GuideData.GuideList[step].IsDone != true
                    && GuideData.GuideList[step].GetStepDoneByIndex(index) == true)
                {
                    GuideData.GuideList[step].EndStep(index);
                }
            }
            else if (GuideData.GuideList.ContainsKey(step - 1) 
                && GuideData.GuideList[step - 1].IsDone == true
                && GuideData.GuideList[step].IsDone != true
                && GuideData.GuideList[step].GetStepDoneByIndex(index) == true)
            {
                GuideData.GuideList[step].EndStep(index);
            }            
        }

        // 整个step都完成了
        if ( GuideData.GuideList.ContainsKey(step) )
            if ( GuideData.GuideList[step].GetStepDone() )
                GuideData.GuideList[step].FinishStep();
    }

    /// <summary>
    /// Has no bDataInit or ordering check, so any listed step can be closed early. The IsDone test
    /// means a repeated call does not run FinishStep a second time.
    /// </summary>
    public void FinishStep(int step)
    {
        //把某一步提前设为完成状态，因为有时不做某些引导步骤直接做下一步
        if (GuideData.GuideList.ContainsKey(step))
        {
            if (GuideData.GuideList[step].IsDone != true)
            {
                GuideData.GuideList[step].IsDone = true;
                GuideData.GuideList[step].FinishStep();
            }
        }
    }

    public void InitTable()
    {
        if(GuideData.GuideList.Count > 0) //避免登陆的时候重复创建
        {
            return;
        }

        // Each table row becomes one sub-step object, grouped by iStep through AddForceStep. Type
        // 0 is story, 1 and 4 are lead, 2 is frame and 3 is screen; a row of any other type adds
        // only its preload entry.
        int nCount = StaticData.KGuideTableInfo.GetSize();
        for (int i = 0; i < nCount; i++)
        {
            Table.Guide tbl = StaticData.KGuideTableInfo.At(i);

            #region 2015.7.16 策划要求 资源预加载
            // Added for every row before the type is checked, so rows of unknown types still queue
            // their model.
            m_kResPreLoadDict.AddResPreLoad(tbl.sModelName, ResType.RT_CHARACTER);
            #endregion


            if (tbl.iType == 0)
            {
                SpeakStepData data = new SpeakStepData();
                data.GuideType = GuideType.GUIDE_STORY;
                data.Step = (Enum_GuideStep)tbl.iStep;
                data.Index = tbl.iIndex;
                data.StartID = tbl.iStartId;
                data.EndID = tbl.iEndID;
                data.Text = tbl.iNeedText;
                data.BrightName = tbl.sBrightName;
                data.m_AssistData.m_ModelTowards = (ModelTowards)tbl.iModelTowards;
                data.m_AssistData.m_PreFuncName = tbl.sPreFunName;
                data.m_AssistData.m_FuncName = tbl.sFunName;
                // The two-argument Vector3 constructor leaves z at 0.
                data.m_AssistData.m_Position = new Vector3(tbl.iStartX, tbl.iStartY);
                data.m_AssistData.m_Desc = tbl.iNeedText;
                // Only an iFingerShow of exactly 1 shows the finger; 0, 2 or any other value hides
                // it.
                data.m_AssistData.m_bFingerShow = tbl.iFingerShow == 1 ? true : false;
                data.m_AssistData.m_ArrowPos = new Vector3(tbl.iArrowX,tbl.iArrowY,0);
                data.m_AssistData.m_ModelName = tbl.sModelName;
                data.m_AssistData.m_Size = tbl.iSize;
                data.m_AssistData.m_MusicName = tbl.sMusicName;
                AddForceStep(tbl.iStep , data);
            }
            else if(tbl.iType == 1)
            {
                GuideStepData data = new GuideStepData();
                data.GuideType = GuideType.GUIDE_LEAD;
                data.Step = (Enum_GuideStep)tbl.iStep;
                data.Index = tbl.iIndex;
                data.GOName = tbl.sUIName;
                data.BrightName = tbl.sBrightName;
                data.Text = tbl.iNeedText;
                data.m_AssistData.m_ModelTowards = (ModelTowards)tbl.iModelTowards;
                data.m_AssistData.m_PreFuncName = tbl.sPreFunName;
                data.m_AssistData.m_FuncName = tbl.sFunName;
                data.m_AssistData.m_Position = new Vector3(tbl.iStartX, tbl.iStartY);
                data.m_AssistData.m_Desc = tbl.iNeedText;
                data.m_AssistData.m_bFingerShow = tbl.iFingerShow == 1 ? true : false;
                data.m_AssistData.m_ArrowPos = new Vector3(tbl.iArrowX, tbl.iArrowY, 0);
                data.m_AssistData.m_ModelName = tbl.sModelName;
                data.m_AssistData.m_Size = tbl.iSize;
                data.m_AssistData.m_MusicName = tbl.sMusicName;
                AddForceStep(tbl.iStep , data);
            }
            else if(tbl.iType == 2)
            {
                FrameStepData data = new FrameStepData();
                data.StartID = tbl.iStartId;
                data.EndID = tbl.iEndID;
                data.GuideType = GuideType.GUIDE_LEAD;
                data.Step = (Enum_GuideStep)tbl.iStep;
                data.Index = tbl.iIndex;
                data.GOName = tbl.sUIName;
                data.BrightName = tbl.sBrightName;
                data.Text = tbl.iNeedText;
                data.m_AssistData.m_ModelTowards = (ModelTowards)tbl.iModelTowards;
                data.m_AssistData.m_PreFuncName = tbl.sPreFunName;
                data.m_AssistData.m_FuncName = tbl.sFunName;
                data.m_AssistData.m_Position = new Vector3(tbl.iStartX, tbl.iStartY);
                data.m_AssistData.m_Desc = tbl.iNeedText;
                data.m_AssistData.m_bFingerShow = tbl.iFingerShow == 1 ? true : false;
                data.m_AssistData.m_ArrowPos = new Vector3(tbl.iArrowX, tbl.iArrowY, 0);
                data.m_AssistData.m_ModelName = tbl.sModelName;
                data.m_AssistData.m_Size = tbl.iSize;
                data.m_AssistData.m_MusicName = tbl.sMusicName;
                // FrameIndex keeps the table's frame key. FrameID is copied only when that Frame
                // row exists, and otherwise keeps its default value.
                data.FrameIndex = tbl.iFrameID;
                Table.Frame tf = StaticData.KFrameTableInfo.Get(tbl.iFrameID);
                if(tf != null)
                {
                    data.FrameID = tf.iFrameID;
                }
                AddForceStep(tbl.iStep , data);
            }
            else if(tbl.iType == 3)
            {
                ScreenStepData data = new ScreenStepData();
                data.GuideType = GuideType.GUIDE_SCREEN;
                data.Step = (Enum_GuideStep)tbl.iStep;
                data.Index = tbl.iIndex;
                data.BrightName = tbl.sBrightName;
                data.Text = tbl.iNeedText;
                data.m_AssistData.m_ModelTowards = (ModelTowards)tbl.iModelTowards;
                data.m_AssistData.m_PreFuncName = tbl.sPreFunName;
                data.m_AssistData.m_FuncName = tbl.sFunName;
                data.m_AssistData.m_Position = new Vector3(tbl.iStartX, tbl.iStartY);
                data.m_AssistData.m_Desc = tbl.iNeedText;
                data.m_AssistData.m_bFingerShow = tbl.iFingerShow == 1 ? true : false;
                data.m_AssistData.m_ArrowPos = new Vector3(tbl.iArrowX, tbl.iArrowY, 0);
                data.m_AssistData.m_ModelName = tbl.sModelName;
                data.m_AssistData.m_Size = tbl.iSize;
                data.m_AssistData.m_MusicName = tbl.sMusicName;
                AddForceStep(tbl.iStep, data);
            }
            else if (tbl.iType == 4)
            {
                // Builds exactly the same lead data as type 1.
                GuideStepData data = new GuideStepData();
                data.GuideType = GuideType.GUIDE_LEAD;
                data.Step = (Enum_GuideStep)tbl.iStep;
                data.Index = tbl.iIndex;
                data.GOName = tbl.sUIName;
                data.BrightName = tbl.sBrightName;
                data.Text = tbl.iNeedText;
                data.m_AssistData.m_ModelTowards = (ModelTowards)tbl.iModelTowards;
                data.m_AssistData.m_PreFuncName = tbl.sPreFunName;
                data.m_AssistData.m_FuncName = tbl.sFunName;
                data.m_AssistData.m_Position = new Vector3(tbl.iStartX, tbl.iStartY);
                data.m_AssistData.m_Desc = tbl.iNeedText;
                data.m_AssistData.m_bFingerShow = tbl.iFingerShow == 1 ? true : false;
                data.m_AssistData.m_ArrowPos = new Vector3(tbl.iArrowX, tbl.iArrowY, 0);
                data.m_AssistData.m_ModelName = tbl.sModelName;
                data.m_AssistData.m_Size = tbl.iSize;
                data.m_AssistData.m_MusicName = tbl.sMusicName;
                AddForceStep(tbl.iStep, data);
            }
        }

        // Only row 0 of the global table is read for system guide settings.
        Table.Global tg = StaticData.KGlobalTableInfo.At(0);
        if(tg != null)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so the daily-task step
            // and the competitive step must be different. The daily-task step is keyed to
            // iAchievementTaskOpenLevel.
            m_SysGuideDic.Add(tg.iDailyTaskStep,tg.iAchievementTaskOpenLevel);
            //竞技引导开启条件
            m_SysGuideDic.Add(tg.iCompetiveGuideStep, tg.iCompetiveGuideLevel);
        }

    }

    public bool IsGuideDemoFinish()
    {
        // GetStepDone returns false before InitGuideData runs, so before then this is false while
        // IsFirstLevel and IsSecondLevel both return true.
        return Instance.GetStepDone(5) == true ? true : false;
    }
    public bool IsFirstLevel()
    {
        return Instance.GetStepDone(2) == false ? true : false;
    }

    public bool IsSecondLevel()
    {
        return Instance.GetStepDone(5) == false ? true : false;
    }

    public bool IsScienceShow()
    {
        // True once step 4 is done, except while step 18 is the current step.
        return Instance.GetStepDone(4) == true && Instance.IsCurrentStepDoing(18) == false;
    }

    public bool IsGuideBGShow()
    {
        // True while step 2, 16 or 19 is the current step, as decided by IsCurrentStepDoing.
        if (Instance.IsCurrentStepDoing(2))
        {
            return true;
        }
        if(Instance.IsCurrentStepDoing(16))
        {
            return true;
        }
        if(Instance.IsCurrentStepDoing(19))
        {
            return true;
        }
        return false;
    }

    public bool IsInGuideLevel()
    {
        // Does not check bDataInit; if step 26 is not in the table the answer is false.
        if(GuideData.GuideList.ContainsKey(26))
        {
            return GuideData.GuideList[26].IsDone == false;
        }
        return false;
    }

    public bool IsInGuideFirstPhase()
    {
        if( GuideData.GuideList.ContainsKey(22) )
        {
            return !GuideData.GuideList[22].IsDone;
        }
        return false;
    }

    public bool IsInThreeOrFourLevelGuide()
    {
        // True only in the window after step 17 is done and before step 21 is done.
        if (GuideData.GuideList.ContainsKey(17) && GuideData.GuideList.ContainsKey(21)
            && !GuideData.GuideList[21].IsDone && GuideData.GuideList[17].IsDone)
        {
            return true ;
        }
        return false;
    }

    public void AddEventListener()
    {
        // RemoveEventListener unregisters this same list of types, so a type added here should
        // also be added there.
        EventDispatcher.GetInstance().AddEventListener(typeof(GuideEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(LuckDrawEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(BarrackEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(AchivementEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(HeroEquipEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(LevelEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(MagicEventMgr));
		EventDispatcher.GetInstance().AddEventListener(typeof(XunBaoEventMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(CompetiveGuideMgr));
        EventDispatcher.GetInstance().AddEventListener(typeof(ChangeNameGuideMgr));
    }

    public void RemoveEventListener()
    {
        EventDispatcher.GetInstance().RemoveEventListener(typeof(GuideEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(LuckDrawEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(BarrackEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(AchivementEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(HeroEquipEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(LevelEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(MagicEventMgr));
		EventDispatcher.GetInstance().RemoveEventListener(typeof(XunBaoEventMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(CompetiveGuideMgr));
        EventDispatcher.GetInstance().RemoveEventListener(typeof(ChangeNameGuideMgr));
    }

    /// <summary>
    /// The first row of a step creates its GuideStep; later rows with the same step number are
    /// appended in table order.
    /// </summary>
    private void AddForceStep(int step, GuideDataBase data)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
            GuideData.GuideList[step].AddStep(data);
        }
        else
        {
            GuideStep guideStep = new GuideStep();
            guideStep.AddStep(data);
            GuideData.GuideList.Add(step, guideStep);
        }
    }

    /// <summary>
    /// Before bDataInit this returns false even for listed steps, unlike GetOneStepDone, which
    /// reads the list directly.
    /// </summary>
    public bool GetStepDone(int step)
    {
        if (!bDataInit)
        {
            return false;
        }
        if (GuideData.GuideList.ContainsKey(step))
        {
          return  GuideData.GuideList[step].IsDone;
        }
        return false;
    }

    public bool GetOneStepDone(int step , int index)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
           return GuideData.GuideList[step].GetOneStepDone(index);
        }
        return false;
    }

    /// <summary>
    /// Step 1 is current while it is not done; any other listed step is current when it is not done
    /// and step - 1 is done. System steps get no special case here. The indexer throws
    /// KeyNotFoundException if step - 1 is not in GuideList.
    /// </summary>
    public bool IsCurrentStepDoing(int step)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
            if (GuideData.GuideList[step].IsDone)
            {
                return false;
            }
            if(step == 1)
            {
                return true;
            }
            if (GuideData.GuideList[step - 1].IsDone)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool GetStepDoing(int step , int index)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
            return GuideData.GuideList[step].GetStepDoing(index);
        }
        return false;
    }

    public bool BDataInit
    {
        get { return bDataInit; }
    }

    /// <summary>
    /// Sends the guide save and then the guide notice, in that order.
    /// </summary>
    public static void SaveGuideDataToServer()
    {
        NetSend.Instance.SaveGuideData();
        NetSend.Instance.SendNoticeGuideData();
    }

    public void FinishAllGuide()
    {
        // Marks only keys 1 through GuideList.Count, so full coverage depends on step numbers
        // being contiguous from 1. With keys 1, 2 and 5, Count is 3 and step 5 is left as it was.
        // The save at the end runs even when m_SkipGuide is false.
        if(m_SkipGuide)
        {
            for (int i = 1; i <= GuideData.GuideList.Count; ++i)
            {
                if (GuideData.GuideList.ContainsKey(i))
                {
                    GuideData.GuideList[i].IsDone = true;
                    GuideData.GuideList[i].ClearAllState();
                }
            }
            m_bFinish = true;
        }
        SaveGuideDataToServer();
    }

    /// <summary>
    /// Byte i - 1 holds step i, and data must hold at least byteCnt bytes. Example: byteCnt 3 with
    /// data {1, 0, 1} and steps 1 to 5 marks steps 1 and 3 done and step 2 undone, sets m_CurStep
    /// to 3, and returns false. Steps 4 and 5 keep their earlier IsDone. A byteCnt of 0 or less
    /// resets every step to undone.
    /// </summary>
    public bool InitGuideData(int byteCnt, byte[] data)
	{
		m_bFinish = true;
		if (byteCnt > 0)
		{
			for (int i = 1; i <= byteCnt; ++i)
			{
				if (GuideData.GuideList.ContainsKey(i))
				{
					GuideData.GuideList[i].IsDone = data[i-1] != 0 ? true : false;
                    GuideData.GuideList[i].ClearAllState();
                    if (GuideData.GuideList[i].IsDone)
					{
						// m_CurStep is not reset first, so if no byte is nonzero it keeps its
						// earlier value.
						m_CurStep = (uint)i;
					}
					// Any zero byte for a listed step means the guide is not finished; bytes for
					// step numbers not in the list are ignored.
					if (!(data[i-1] != 0))
					{
						m_bFinish = false;
					}
				}
			}
            // Steps beyond the bytes sent count as unfinished, even though their IsDone was not
            // touched.
            if (byteCnt < GuideData.GuideList.Count)
            {
                m_bFinish = false;
            }
		}
        else
		{
            m_bFinish = false;
            foreach (var kv in GuideData.GuideList)
            {
                kv.Value.IsDone = false;
                kv.Value.ClearAllState();
            }
        }
		bDataInit = true;
		return m_bFinish;
	}

    /// <summary>
    /// Runs each tick once data is loaded and no level is loading. It calls DoGuideStep on every
    /// undone step, not just the current one.
    /// </summary>
    public void Breath()
    {
        if(!bDataInit)
        {
            return;
        }

        if(Application.isLoadingLevel)
        {
            return;
        }

        foreach(var kv in GuideData.GuideList)
        {
            if(!kv.Value.IsDone)
            {
                kv.Value.DoGuideStep();
            }
        }
    }
    public bool IsInGuideProcess()
    {
        return GuideStep.IsInGuideProcess();
    }

    /// <summary>
    /// The delegate takes step, index, isDoing, isDone and an optional bReset; SetForceGuideState
    /// uses only step, index and bReset.
    /// </summary>
    public GuideData.OnGuideResult ForceCall
    {
        get{ return m_ForceCall; }
    }

    public GuideData.OnGuideResult UnForceCall
    {
        get{return m_UnForceCall; }
    }


    public bool IsSystemGuideCanDo(ref int iStep)
    {
        // Returns the first system step found whose level requirement is met and which is not
        // done, writing it to iStep; iStep is left unchanged when the result is false. The
        // GuideList indexer throws KeyNotFoundException if a system step has no table rows.
        foreach(KeyValuePair<int,int> kv in m_SysGuideDic)
        {
            if(kv.Value <= Singleton<CharacterDataMgr>.Instance.GetLevel()
               && GuideData.GuideList[kv.Key].IsDone == false)
            {
                iStep = kv.Key;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Enters sub-step index of a step that is not done, if ordering allows: a system step needs
    /// the player level from m_SysGuideDic, step 1 needs nothing, and any other step needs step - 1
    /// done. Example: for a non-system step 10, nothing happens until step 9 is done. Unlike
    /// ForceExecute, it has no bDataInit check.
    /// </summary>
    private void SetForceGuideState(int nStep, int index, bool isDoing, bool isDone , bool bReset = true)
    {
        if(GuideData.GuideList.ContainsKey(nStep))
        {
            if (m_SysGuideDic.ContainsKey(nStep))
            {
                if (GuideData.GuideList[nStep].IsDone != true && m_SysGuideDic[nStep] <= Singleton<CharacterDataMgr>.Instance.GetLevel())
                {
                    GuideData.GuideList[nStep].EnterForceStep(index, bReset);
                }
            }
            else if(nStep == 1)
            {
                if (GuideData.GuideList[nStep].IsDone != true)
                {
                    GuideData.GuideList[nStep].EnterForceStep(index, bReset);
                }
            }
            else
            {
                // Indexes step - 1 directly, which throws KeyNotFoundException when that step
                // number has no rows.
                if (GuideData.GuideList[nStep].IsDone != true  && GuideData.GuideList[nStep - 1].IsDone == true)
                {
                    GuideData.GuideList[nStep].EnterForceStep(index, bReset);
                }
            }
        }
    }

    public void ResetStepUndo(int step)
    {
        // Unlike most helpers here, this has no IsDone or bDataInit check, so it also acts on
        // steps that are already done.
        if (GuideData.GuideList.ContainsKey(step))
        {
            GuideData.GuideList[step].ClearState(0); // 清除全部
            GuideData.GuideList[step].FinishStep(false); // false 没触发完
        }
    }

    public void ClearCurrentStepStateByIndex(int step ,int index)
    {
        // Clears sub-step state only while the step is current in the IsCurrentStepDoing sense.
        if (IsCurrentStepDoing(step))
        {
            GuideData.GuideList[step].ClearState(index);
        }
    }

    /// <summary>
    /// Resumes the paused game and drops frame triggers before clearing undone steps, so no guide
    /// is left holding the game stopped, nor marked in process (TownUI then queues its popups again).
    /// </summary>
    public void ClearAllState()
    {
        if(!bDataInit)
        {
            return;
        }
        GeFrameTrigger.Instance.ClearFrameTrigger();
        GeMain.Instance.Continue();
        // Done steps keep their state; only undone steps are cleared.
        foreach (var kv in GuideData.GuideList)
        {
            if (kv.Value.IsDone == false)
            {
                kv.Value.ClearAllState();
            }
        }
        GuideStep.SetGuideProcess(false);
    }

    public void AddFrameTrigger(int step)
    {
        // Frame triggers are added only for steps that are not done; there is no ordering check.
        if(GuideData.GuideList.ContainsKey(step))
        {
            if(GuideData.GuideList[step].IsDone != true)
            {
                GuideData.GuideList[step].AddFrameTrigger();
            }
        }
    }


    /// <summary>
    /// Marks a sub-step done with no ordering check, unlike ForceExecute. HeroEquipEventMgr uses
    /// this to skip sub-steps without entering them; index defaults to 0.
    /// </summary>
    public void SetStepDoneByIndex(int step, int index = 0)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
            if (GuideData.GuideList[step].IsDone != true)
            {
                GuideData.GuideList[step].SetStepDoneByIndex(index);
            }
        }
    }

    public void SetStepUndoByIndex(int step, int index)
    {
        if (GuideData.GuideList.ContainsKey(step))
        {
            if (GuideData.GuideList[step].IsDone != true)
            {
                GuideData.GuideList[step].SetStepUndoByIndex(index);
            }
        }
    }
};

/// <summary>
/// Static flags shared by all guide code. The card state starts enabled; the hero state starts at
/// the enum's default value.
/// </summary>
public static class GuideVariable
{
    static private Enum_HeroHitState s_HeroOpeState;
    private static Enum_CardState s_CardState = Enum_CardState.Enum_CardEnable;

    /// <summary>
    /// A counter that only grows through AddUnitNum until ResetUnitNum sets it back to 0.
    /// </summary>
    private static int m_UnitNum = 0;

    static public void AddUnitNum()
    {
        ++m_UnitNum;
    }

    static public void ResetUnitNum()
    {
        m_UnitNum = 0;
    }

    static public int GetUnitNum()
    {
        return m_UnitNum;
    }

    static public void SetCardState(Enum_CardState state)
    {
        s_CardState = state;

        Log.Debug("!!!!!!!!!!!!!!!!!!!!!!!SetCardState === " + s_CardState.ToString());
    }

    static public void SetHeroState(Enum_HeroHitState state)
    {
        s_HeroOpeState = state;
    }

    static public bool CanCardOperator()
    {
        return s_CardState == Enum_CardState.Enum_CardEnable;
    }

    static public bool CanHeroOperator()
    {
        return s_HeroOpeState == Enum_HeroHitState.Enum_HeroEnable;
    }
};

//Guide Help Assist
public class HelpAssist : MonoBehaviour
{
    #region fields
    /// <summary>
    /// Set by SetAssist and read by ShowModel, LoadModel and SetModelPos, so SetAssist must run
    /// before any of them.
    /// </summary>
    private AssistData m_AssistData;
    private GameObject m_ModelGo;
    private Transform m_LeftModel;
    private Transform m_RightModel;
    private UILabel m_TextGo;
    private string m_ModelName;
    #endregion

    #region functions
    public HelpAssist()
    {
    }

    /// <summary>
    /// Must run before SetAssist, which writes m_TextGo without a null check; SetDesc does check
    /// for null.
    /// </summary>
    public void Init()
    {
        m_LeftModel = UISystem.FindChildInGameObject<Transform>(gameObject, "leftModPos");
        m_RightModel = UISystem.FindChildInGameObject<Transform>(gameObject, "rightModPos");
        m_TextGo = UISystem.FindChildInGameObject<UILabel>(gameObject, "conductText");
    }

    public void SetDesc(string desc)
    {
        if(m_TextGo != null)
        {
            m_TextGo.text = desc;
        }
    }

    public void SetAssist(AssistData data)
    {
        m_AssistData = data;
        m_TextGo.text = m_AssistData.m_Desc;
    }

    void ShowModel()
    {
        // Reloads only when the model name changed and is not empty, so repeating the same name
        // keeps the existing model. The old model is destroyed at once, before the new one loads.
        if(m_ModelName != m_AssistData.m_ModelName && m_AssistData.m_ModelName != string.Empty)
        {
            m_ModelName = m_AssistData.m_ModelName;
            if(m_ModelGo != null)
            {
                DestroyImmediate(m_ModelGo);
                m_ModelGo = null;
            }
            // The load runs as a coroutine, so the SetModelPos call below sees m_ModelGo as null
            // while loading, and positioning happens again when LoadModel ends.
            StartCoroutine(LoadModel());
        }
        SetModelPos();
    }

    IEnumerator LoadModel()
    {
        Logic.UnityObjectOutWrap _outRes = null;
        // The loader fills _outRes through its out parameter before the coroutine yields on the
        // result.
        yield return SingletonBehaviourGO<LoadRealization>.Instance.CoroutineLoadCharacterRes(m_ModelName, out _outRes);
        m_ModelGo = _outRes.m_kUnityObjectWrap.m_kGO;
        AnimationControl ctAc = m_ModelGo.GetComponent<AnimationControl>(); 
        if(ctAc != null)
        {
            ctAc.PlayAction(UnitActionType.Stand);
        }

        m_ModelGo.transform.parent = gameObject.transform;
        // m_Size is used as a uniform scale on all three axes.
        m_ModelGo.transform.localScale = new Vector3(m_AssistData.m_Size, m_AssistData.m_Size, m_AssistData.m_Size);
        // Turns the model 180 degrees about its vertical axis relative to this object.
        m_ModelGo.transform.localRotation = Quaternion.Euler(0, -180, 0);
        if(m_ModelGo.animation != null)
        {
            m_ModelGo.animation.wrapMode = WrapMode.Loop;
        }
        

        // Passing true includes inactive children, so every transform under the model gets layer
        // 19.
        Transform[] childTrans = m_ModelGo.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in childTrans)
        {
            tran.gameObject.layer = 19;
        }
        SetModelPos();
    }

    void SetModelPos()
    {
        if(m_ModelGo != null)
        {
            // Left and right copy the local position of the matching anchor found in Init; any
            // other value logs an error and leaves the model where it is.
            switch (m_AssistData.m_ModelTowards)
            {
                case ModelTowards.Towards_Left:
                    m_ModelGo.gameObject.transform.localPosition = m_LeftModel.transform.localPosition;
                    Log.Debug("m_ModelPos = " + m_ModelGo.gameObject.transform.localPosition);
                    break;
                case ModelTowards.Towards_Right:
                    m_ModelGo.gameObject.transform.localPosition = m_RightModel.transform.localPosition;
                    Log.Debug("m_ModelPos = " + m_ModelGo.gameObject.transform.localPosition);
                    break;
                default:
                    Log.Error("the model towards is wrong");
                    break;
            }
        }
    }
    #endregion
};

/// <summary>
/// Handlers for the hero-equipment guide. Each click usually ends the current sub-step with
/// ForceExecute and enters the next with ForceCall. Both calls go through the ordering gates, so
/// calls for steps that are not yet allowed do nothing.
/// </summary>
internal static class HeroEquipEventMgr
{
    static public void SetHeroBtnPos()
    {
        TownUI ui = UISystem.GetUI<TownUI>();
        // Rotates the town UI by -60 degrees about z.
        ui.SetRotation(new Vector3(0.0f, 0.0f, -60.0f));
    }

    static public void ClickReturnToTownBtn()
    {
        GuideManager.Instance.ForceCall(9, 0, true, false);
    }

    /// <summary>
    /// A step in 9 to 13 is current only if it is undone and its predecessor is done, so at most
    /// one of these five checks can pass. The rotation is applied at most once.
    /// </summary>
    static public void ClickTownHeroBtn()
    {
        if(GuideManager.Instance.IsCurrentStepDoing(9))
        {
            SetHeroBtnPos();
        }
        if(GuideManager.Instance.IsCurrentStepDoing(10))
        {
            SetHeroBtnPos();
        }
        if(GuideManager.Instance.IsCurrentStepDoing(11))
        {
            SetHeroBtnPos();
        }
        if(GuideManager.Instance.IsCurrentStepDoing(12))
        {
            SetHeroBtnPos();
        }
        if(GuideManager.Instance.IsCurrentStepDoing(13))
        {
            SetHeroBtnPos();
        }
        // Marks sub-step 0 of step 9 done directly, then enters sub-step 1. The ForceCall calls
        // for steps 10 to 13 only take effect for a step whose predecessor is already done.
        GuideManager.Instance.SetStepDoneByIndex(9 , 0);
        ShowUpHeroStory();
        GuideManager.Instance.ForceCall(10, 0, true, false);
        GuideManager.Instance.ForceCall(11, 0, true, false);
        GuideManager.Instance.ForceCall(12, 0, true, false);
        GuideManager.Instance.ForceCall(13, 0, true, false);
        FinishHeroStep();
    }

    static void ShowUpHeroStory()
    {
        GuideManager.Instance.ForceCall(9,1,true,false);
    }

    static public void HideUpHeroStory()
    {
        // Ends the story sub-step 1 of step 9, then enters sub-step 2.
        GuideManager.Instance.ForceExecute(9,1);
        GuideManager.Instance.ForceCall(9, 2, true, false);
    }

    static public void ClickFirstHeroBtn()
    {
        // Ends the matching sub-step for steps 9 to 13 and enters the next one for each. The gates
        // let only the step that is currently allowed actually change.
        GuideManager.Instance.ForceExecute(9,2);
        GuideManager.Instance.ForceExecute(10,0);
        GuideManager.Instance.ForceExecute(11,0);
        GuideManager.Instance.ForceExecute(12,0);
        GuideManager.Instance.ForceExecute(13,0);
        GuideManager.Instance.ForceCall(9,3,true,false);
        GuideManager.Instance.ForceCall(10,1,true,false);
        GuideManager.Instance.ForceCall(11,1,true,false);
        GuideManager.Instance.ForceCall(12,1,true,false);
        GuideManager.Instance.ForceCall(13,1,true,false);
    }

    static public void ClickWeaponBtn()
    {
        GuideManager.Instance.ForceExecute(9,3);
        GuideManager.Instance.ForceCall(9,4,true,false);
    }

    static public void ClickUpWeaponBtn()
    {
        GuideManager.Instance.ForceExecute(9,4);
        GuideManager.Instance.ForceCall(9,5,true,false);
    }

    static public void FinishUpWeapon()
    {
        GuideManager.Instance.ForceExecute(9,5);
    }

    static public void ClickClothBtn()
    {
        // Marks sub-steps 0 and 1 of step 10 done without entering them, then enters sub-step 2.
        // The trouser, ring and star handlers follow the same pattern for steps 11, 12 and 13.
        GuideManager.Instance.SetStepDoneByIndex(10, 0);
        GuideManager.Instance.SetStepDoneByIndex(10, 1);
        GuideManager.Instance.ForceCall(10,2,true,false);
    }

    static public void ClickUpClothBtn()
    {
        GuideManager.Instance.ForceExecute(10,2);
        GuideManager.Instance.ForceCall(10,3,true,false);
    }

    static public void FinishUpCloth()
    {
        GuideManager.Instance.ForceExecute(10,3);
    }

    static public void ClickTrouserBtn()
    {
        GuideManager.Instance.SetStepDoneByIndex(11, 0);
        GuideManager.Instance.SetStepDoneByIndex(11, 1);
        GuideManager.Instance.ForceCall(11,2,true,false);
    }

    static public void ClickUpTrouserBtn()
    {
        GuideManager.Instance.ForceExecute(11,2);
        GuideManager.Instance.ForceCall(11,3,true,false);
    }

    static public void FinishUpTrouser()
    {
        GuideManager.Instance.ForceExecute(11,3);
    }

    static public void ClickRingBtn()
    {
        GuideManager.Instance.SetStepDoneByIndex(12, 0);
        GuideManager.Instance.SetStepDoneByIndex(12, 1);
        GuideManager.Instance.ForceCall(12,2,true,false);
    }

    static public void ClickUpRingBtn()
    {
        GuideManager.Instance.ForceExecute(12,2);
        GuideManager.Instance.ForceCall(12,3,true,false);
    }

    static public void FinishUpRing()
    {
        GuideManager.Instance.ForceExecute(12,3);
    }

    static public void ClickHeroStarBtn()
    {
        GuideManager.Instance.SetStepDoneByIndex(13, 0);
        GuideManager.Instance.SetStepDoneByIndex(13, 1);
        GuideManager.Instance.ForceCall(13,2,true,false);
    }

    static public void HideHeroStarStory()
    {
        GuideManager.Instance.ForceExecute(13,2);
        GuideManager.Instance.ForceCall(13,3,true,false);
    }

    static public void ClickUpHeroStarBtn()
    {
        GuideManager.Instance.ForceExecute(13,3);
        GuideManager.Instance.ForceCall(13,4,true,false);
    }

    static public void FinishUpStartBtn()
    {
        GuideManager.Instance.ForceExecute(13,4);
    }

    static public void ClickReturnToHeroBtn()
    {
        GuideManager.Instance.ForceCall(14,0,true,false);
    }

    static public void ClickHeroCloseBtnToTown()
    {
        // Ends sub-step 0 of step 14 and enters sub-step 1, the close-window prompt.
        GuideManager.Instance.ForceExecute(14,0);
        GuideManager.Instance.ForceCall(14,1,true,false);
    }

    static public void CloseHeroWnd()
    {
        // Ends step 14's last prompted sub-step, repositions the level button, then tries to enter
        // step 15.
        GuideManager.Instance.ForceExecute(14,1);
        LevelEventMgr.SetZhengJiuBtnPosition();
        GuideManager.Instance.ForceCall(15,0,true,false);
    }

    static void FinishHeroStep()
    {
        // If step 13 is done and step 14 is not, step 14 is closed at once without its sub-steps.
        // Before InitGuideData runs, GetStepDone returns false, so nothing happens.
        if (GuideManager.Instance.GetStepDone(13) && !GuideManager.Instance.GetStepDone(14))
        {
            GuideManager.Instance.FinishStep(14);
        }
    }
};
