/*
 * Builds a scrollable PVE chapter map for Easy or Difficult mode, plus pinch and keyboard zoom
 * input. InitData must run first to find the templates, scroll view and grid root. Initialization
 * then destroys the previously built objects and counts how many chapters to show from the barrier
 * star data in LevelDataMgr. It clones one chapter template per counted chapter, fills each with
 * level clones placed at table coordinates, and adds hidden levels into the same chapters. Normal
 * levels are tracked by index in parallel lists, and the lookup methods rely on those shared
 * indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

public class PveLevelMapUI : UIBase
{
    GameObject m_PveTemplate;//地图关卡预设
    GameObject m_ChapterTemplate;//地图章节预设

    UIScrollView m_ScrollViewNormal;//滚动条

    GameObject m_ViewNormalScale;//缩放使用

    GameObject m_MapRoot;//地图根节点

    /// <summary>
    /// Filled in lockstep with m_MapIdAry, so index i in both lists refers to the same level. An
    /// index from GetIndexByBattleId can therefore be passed to GetPveLevelByDex.
    /// </summary>
    List<PVELevel> m_PveMapAry = new List<PVELevel>();//pve关卡物品
    List<PVELevel> m_HideLevelMapAry = new List<PVELevel>();//隐藏关卡物品

    List<uint> m_MapIdAry = new List<uint>();//地图的关卡按顾序存放id

    List<string> m_ChapterName = new List<string>();//章节名称

    bool bAllLevelPassed = false;//已通关全部关卡
    /// <summary>
    /// Holds one texture per built chapter. The texture's parent is the chapter instance, which
    /// InitHideLevelMap uses to find LevelRoot and ClearMapLevel destroys.
    /// </summary>
    List<UITexture> m_BarrierTexture = new List<UITexture>();//关卡背景
    public UITexture[] m_Material;//材质球
    Dictionary<int , List<uint>> m_ChapterWithLevelID = new Dictionary<int, List<uint>>();//章节解锁标记，已解锁的关卡(策划配表，第几章关卡 , 第几名关卡ID）

 

    UIGrid m_MapRootGrid;//根节点格子
    /// <summary>
    /// Set by CalculateUnlockChapter. It bounds the chapter loops of both map builders.
    /// </summary>
    int m_ChapterCount;//总章节数


    //缩放参数
    Vector2 oldPosition1 = new Vector2();
    Vector2 oldPosition2 = new Vector2();
    bool bTouch2Point;
    float m_LastShowPosX = 0.0f;//最后显示位置X轴
    float m_AdvanceShowDis = 700.0f;//预先显示距离
    int m_AdvanceLeftIdx = 0;//预先显示左边章节小边
    int m_AdvanceRightIdx = 0;//预先显示右边章节大边

    public List<string> ChapterName
    {
        get { return this.m_ChapterName; }
    }

    public bool BAllLevelPassed
    {
        get { return bAllLevelPassed; }
    }

    #region UNITY FUNC
    //初始化组件
    public void InitData()
    {
        // The templates are deactivated so that only their clones appear on the map.
        m_PveTemplate = this.FindChild("PveTemplate");
        m_PveTemplate.SetActive(false);

        m_ScrollViewNormal = this.FindChild<UIScrollView>("PveLevelMapViewDrag");
        m_ViewNormalScale = this.FindChild("PveLevelMapView");

        m_ChapterTemplate = this.FindChild("ChapterTemplate");
        m_ChapterTemplate.SetActive(false);
        m_MapRoot = this.FindChild("MapRoot");
        m_MapRootGrid = m_MapRoot.GetComponent<UIGrid>();
    }
    #endregion

    #region Active Func
    /// <summary>
    /// 初始化关卡地图
    /// </summary>
    /// <param name="type">关卡类型</param>
    public void Initialization(MapLevelType type)
    {
        // Chapter names are rebuilt from scratch on every call, in step with the chapter objects.
        m_ChapterName.Clear();

        //记录当前类型，每次都清空旧关卡再重建
        if (LevelChooseMgr.Instance.MapLevelType != type)
        { 
            LevelChooseMgr.Instance.MapLevelType = type;
        }
        // Clearing empties m_BarrierTexture, so InitLevelMap always creates fresh chapter objects
        // instead of reusing old ones.
        ClearMapLevel();

        //初始化地图
        InitMap(type);
      
        //根节点格子重排序
        m_MapRootGrid.Reposition();

        // Bounds are recomputed after the grid repositions, so the scroll view is clamped to the
        // new content.
        m_ScrollViewNormal.InvalidateBounds();
        m_ScrollViewNormal.RestrictWithinBounds(true);
    }


    private void InitMap(MapLevelType MapType)
    {
        // Any other type leaves the map empty after the clear. CalculateUnlockChapter must run
        // first because both builders loop up to m_ChapterCount.
        switch (MapType)
        {
            case MapLevelType.Easy:
                CalculateUnlockChapter(LevelChooseMgr.Instance.Data.dicEasyLevelChapter);
                InitLevelMap(LevelChooseMgr.Instance.Data.dicEasyLevelChapter);
                InitHideLevelMap(LevelChooseMgr.Instance.Data.dicEasyHideLevelChapter);
                break;
            case MapLevelType.Difficult:
                CalculateUnlockChapter(LevelChooseMgr.Instance.Data.dicDifficultLevelChapter);
                InitLevelMap(LevelChooseMgr.Instance.Data.dicDifficultLevelChapter);
                InitHideLevelMap(LevelChooseMgr.Instance.Data.dicDifficultHideLevelChapter);
                break;
        }
    }

    /// <summary>
    /// 计算解锁多少章节
    /// </summary>
	/// <param name="dicChapter">传入的章节数据</param>
    private void CalculateUnlockChapter(Dictionary<int , List<uint>> dicChapter)
    {
        // Chapters are keyed from 1 to Count, and only each chapter's first and last IDs are
        // checked. For example: chapter 1 is fully starred, and chapter 2 has a starred first
        // level but an unplayed last level, so the count is 2. When every chapter is cleared the
        // count equals Count. An empty dictionary leaves the previous value in place.
        for (int i = 1; i <= dicChapter.Count; ++i)
        {
            // A starred first level with a missing or zero-star last level means progress stops
            // inside this chapter, which is still counted.
            if (LevelDataMgr.Instance.BarrierData.ContainsKey(dicChapter[i][0]) && LevelDataMgr.Instance.BarrierData[dicChapter[i][0]].iStar != 0) //判断当前章节第一关是否存在并且星数不为0
            {
                if ((LevelDataMgr.Instance.BarrierData.ContainsKey(dicChapter[i][dicChapter[i].Count - 1]) && LevelDataMgr.Instance.BarrierData[dicChapter[i][dicChapter[i].Count - 1]].iStar == 0)
                    || !LevelDataMgr.Instance.BarrierData.ContainsKey(dicChapter[i][dicChapter[i].Count - 1]))
                {
                    m_ChapterCount = i;
                    break;
                }
            }
            else if ((LevelDataMgr.Instance.BarrierData.ContainsKey(dicChapter[i][0]) && LevelDataMgr.Instance.BarrierData[dicChapter[i][0]].iStar == 0)
                    || !LevelDataMgr.Instance.BarrierData.ContainsKey(dicChapter[i][0]))
            {
                m_ChapterCount = i;
                break;
            }
            // This chapter is fully starred, so the loop moves on to the next one.
            m_ChapterCount = i;
        }
    }

    /// <summary>
    /// 通过策划表初始化副本关卡
    /// </summary>
    private void InitLevelMap(Dictionary<int , List<uint>> dicChapter)
    {
        Transform LevelRoot = null;//关卡根节点

        int PveIndex = 0;
        for (int i = 1; i <= m_ChapterCount; ++i)
        {
            // The chapter name is read from the barrier table row of the chapter's first level.
            string sChapterName = StaticData.KBarrierTableInfo.Get(dicChapter[i][0]).sChapterName;//根据章节ID获得章节的名字
            m_ChapterName.Add(sChapterName);
            if (m_BarrierTexture.Count < i)
            {
                GameObject chapter = GameObject.Instantiate(m_ChapterTemplate) as GameObject;
                chapter.SetActive(true);
                chapter.transform.parent = m_MapRoot.transform;
                chapter.transform.localScale = Vector3.one;
                chapter.name = "Chapter" + i;
                chapter.SetActive(true);

                LevelRoot = chapter.transform.Find("LevelRoot");

                m_BarrierTexture.Add(chapter.transform.Find("PveTexture").GetComponent<UITexture>());

                // When there are more chapters than materials, the first material is reused. For
                // example, with 3 materials chapter 4 gets m_Material[0].
                if (i > m_Material.Length)
                {
                    m_BarrierTexture[i - 1].mainTexture = m_Material[0].mainTexture;
                }
                else
                {
                    m_BarrierTexture[i - 1].mainTexture = m_Material[i - 1].mainTexture;
                }
            }
            else
            {
                LevelRoot = m_BarrierTexture[i - 1].transform.parent.Find("LevelRoot");
            }

            // PveIndex runs across chapters, so chapter 2's first level gets an index equal to the
            // number of levels in chapter 1.
            for (int j = 0; j < dicChapter[i].Count; ++j)
            {
                m_MapIdAry.Add(dicChapter[i][j]);

                GameObject go = GameObject.Instantiate(m_PveTemplate) as GameObject;
                go.SetActive(true);
                go.transform.parent = LevelRoot;
                m_PveMapAry.Add(go.GetComponent<PVELevel>());
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(StaticData.KBarrierTableInfo.Get(dicChapter[i][j]).iMapXPos, StaticData.KBarrierTableInfo.Get(dicChapter[i][j]).iMapYPos, -20); ;
                go.name = "PVELevel" + j;
                go.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";




                // The info and star setters read this component's Level, so they are called only
                // after InitPVELevel is given the table ID.
                m_PveMapAry[PveIndex].InitPVELevel(PveIndex, m_MapIdAry[PveIndex]);
                SetOneLevelInfo(PveIndex);
                SetOneLevelStar(PveIndex);
                PveIndex++;
            }
        }
        Log.Debug("Init Map  " + LevelChooseMgr.Instance.MapLevelType + "finish!!");
    }

    /// <summary>
    /// 初始化隐藏副本关卡
    /// </summary>
    /// <param name="dicChapter"></param>
    private void InitHideLevelMap(Dictionary<int, List<uint>> dicChapter)
    {
        Transform LevelRoot = null;//关卡根节点
        int iHideIndex = 0;//当前第多少个副本
        for (int i = 1; i <= m_ChapterCount; ++i)
        {
            // The hidden-level dictionary may have fewer chapters than were counted. It indexes
            // m_BarrierTexture, so InitLevelMap must have run first.
            if (i > dicChapter.Keys.Count)
                break;
            LevelRoot = m_BarrierTexture[i - 1].transform.parent.Find("LevelRoot");//拿到
            for (int j = 0; j < dicChapter[i].Count; ++j)
            {
                GameObject go = GameObject.Instantiate(m_PveTemplate) as GameObject;
                go.SetActive(true);
                go.transform.parent = LevelRoot;
                m_HideLevelMapAry.Add(go.GetComponent<PVELevel>());
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(StaticData.KBarrierTableInfo.Get(dicChapter[i][j]).iMapXPos, StaticData.KBarrierTableInfo.Get(dicChapter[i][j]).iMapYPos, -20); ;
                go.name = "HideLevel" + j;
                go.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

                // Hidden levels have their own index sequence and are not added to m_MapIdAry.
                // GetIndexByBattleId and GetPveLevelById therefore never return them.
                m_HideLevelMapAry[iHideIndex].InitPVELevel(iHideIndex, dicChapter[i][j]);
                SetOneHideLevelStar(iHideIndex);
                SetOneHideLevelInfo(iHideIndex);
                iHideIndex++;
            }
        }
    }

    /// <summary>
    /// 清空当前地图关卡
    /// </summary>
    private void ClearMapLevel()
    {
        // DestroyImmediate removes the objects at once, so the rebuild in the same call does not
        // overlap the old ones. Level objects go first, then the chapter parents.
        for (int i = 0; i < m_PveMapAry.Count; i++)
        {
            GameObject.DestroyImmediate(m_PveMapAry[i].gameObject);
        }
        for (int i = 0; i < m_HideLevelMapAry.Count; i++)
        {
            GameObject.DestroyImmediate(m_HideLevelMapAry[i].gameObject);
        }
        for (int i = 0; i < m_BarrierTexture.Count; ++i)
        {
            GameObject.DestroyImmediate(m_BarrierTexture[i].transform.parent.gameObject);
        }

        m_PveMapAry.Clear();
        m_HideLevelMapAry.Clear();
        m_MapIdAry.Clear();
        m_BarrierTexture.Clear();
    }


    /// <summary>
    /// 设置一个关卡的信息
    /// </summary>
    /// <param name="index">pve列表的序列</param>
    private void SetOneLevelInfo(int index)
    {
        // A level missing from BarrierData is disabled. Any entry, even one with zero stars, makes
        // the level normal.
        if (!LevelDataMgr.Instance.BarrierData.ContainsKey(m_PveMapAry[index].Level))
        {
            m_PveMapAry[index].SetLevelDisable();
            return;
        }
        m_PveMapAry[index].SetLevelNormal();
    }

    /// <summary>
    /// 设置隐藏关卡显示信息是 显示还是隐藏
    /// </summary>
    /// <param name="index"></param>
    private void SetOneHideLevelInfo(int index)
    {
        // A hidden level is enabled only once the level named by its uPrevID has at least one
        // star.
        uint id = StaticData.KBarrierTableInfo.Get(m_HideLevelMapAry[index].Level).uPrevID;
        if (LevelDataMgr.Instance.BarrierData.ContainsKey(id) && LevelDataMgr.Instance.BarrierData[id].iStar > 0)
        {
            m_HideLevelMapAry[index].SetLevelNormal();
        }
        else
        {
            m_HideLevelMapAry[index].SetLevelDisable();
        }
    }


    /// <summary>
    /// 设置选中时可拖拽
    /// </summary>
    /// <param name="bDrag"></param>
    /// <param name="index"></param>
    public void SetDragEnbale(bool bDrag, int index)
    {
        // Empty lists, out-of-range indexes and destroyed entries are ignored.
        if (m_PveMapAry.Count == 0 || index < 0 || index >= m_PveMapAry.Count || m_PveMapAry[index] == null)
            return;
        if (index < m_PveMapAry.Count && index >= 0)
        {
            m_PveMapAry[index].SetDragEnable(bDrag);
        }
    }


    /// <summary>
    /// 设置一个隐藏关卡的星星
    /// </summary>
    /// <param name="index"></param>
    private void SetOneHideLevelStar(int index)
    {
        // Stars are shown only for a recorded level with a non-zero star count; otherwise they are
        // hidden.
        if (LevelDataMgr.Instance.BarrierData.ContainsKey(m_HideLevelMapAry[index].Level) && LevelDataMgr.Instance.BarrierData[m_HideLevelMapAry[index].Level].iStar != 0)
        {
            m_HideLevelMapAry[index].SetPVELevelStar(LevelDataMgr.Instance.BarrierData[m_HideLevelMapAry[index].Level].iStar);
        }
        else
        {
            m_HideLevelMapAry[index].SetStarVisible(false);
        }
    }

    /// <summary>
    /// 设置一个关卡的星星
    /// </summary>
    /// <param name="index"></param>
    private void SetOneLevelStar(int index)
    {
        // Uses the same rule as the hidden-level version, applied to normal levels.
        if (LevelDataMgr.Instance.BarrierData.ContainsKey(m_PveMapAry[index].Level) && LevelDataMgr.Instance.BarrierData[m_PveMapAry[index].Level].iStar != 0)
        {
            m_PveMapAry[index].SetPVELevelStar(LevelDataMgr.Instance.BarrierData[m_PveMapAry[index].Level].iStar);
        }
        else
        {
            m_PveMapAry[index].SetStarVisible(false);
        }
    }


    public void SetCloud()
    {
    }



    /// <summary>
    /// 获得解锁到第几章
    /// </summary>
    /// <returns></returns>
    public int GetUnLockChapter()
    {
        // Returns the value from the most recent CalculateUnlockChapter, which is 0 before any map
        // has been built.
        return m_ChapterCount;
    }
    /// <summary>
    /// 获得解锁关卡，如果已解锁全部关卡返回Int32.Max
    /// </summary>
    /// <returns></returns>
    public int GetPveLevelUnLock()
    {
        // Returns the first level in map order that is missing or has zero stars. For example, if
        // indexes 0 to 4 are starred and index 5 has 0 stars, the result is 5. Null entries are
        // skipped.
        for (int i = 0; i < m_PveMapAry.Count; ++i)
        {
            if (m_PveMapAry[i] == null)
                continue;
            if (LevelDataMgr.Instance.BarrierData.ContainsKey(m_PveMapAry[i].Level) && LevelDataMgr.Instance.BarrierData[m_PveMapAry[i].Level].iStar == 0
                || !LevelDataMgr.Instance.BarrierData.ContainsKey(m_PveMapAry[i].Level))
            {
                return i;
            }
        }
        return int.MaxValue;
    }
    public PVELevel GetPveLevelByDex(int id)
    {
        if (id < m_PveMapAry.Count && id >= 0)
            return m_PveMapAry[id];
        return null;
    }

    /// <summary>
    /// Linear search over the normal levels of the current map. Returns -1 when the ID is not among
    /// them.
    /// </summary>
    public int GetIndexByBattleId(int battleId)
    {
        int length = m_MapIdAry.Count;
        for (int i = 0; i < length; i++)
        {
            if (m_MapIdAry[i] == battleId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the first normal level whose Level matches. Hidden levels are not searched.
    /// </summary>
    public PVELevel GetPveLevelById(uint id)
    {
        foreach (PVELevel pve in m_PveMapAry)
        {
            if (pve != null && pve.Level == id)
            {
                return pve;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置放大界面参数
    /// </summary>
    /// <param name="bShow"></param>
    public void GuidSetScale(bool bShow)
    {
        // True restores the normal scale; false enlarges the view by 1.3.
        if (bShow)
        {
            m_ViewNormalScale.transform.localScale = new Vector3(1, 1, 1);

        }
        else
        {
            m_ViewNormalScale.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
    }

    /// <summary>
    /// 移动端缩放
    /// </summary>
    public void MovileScale()
    {
        // While two fingers touch, scrolling is disabled so the drag does not compete with the
        // pinch. The first two-finger frame only records positions. Later frames with movement
        // compare finger spread and pass plus or minus 0.08 to SetScale.
        if (Input.touchCount == 2)
        {
            float Speed = 0.08f;

            m_ScrollViewNormal.enabled = false;
            if (!bTouch2Point)
            {
                bTouch2Point = true;
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
            }
            else
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {

                    Vector3 tempPosition1 = Input.GetTouch(0).position;
                    Vector3 tempPosition2 = Input.GetTouch(1).position;

                    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2))
                    {
                        SetScale(Speed);
                    }
                    else
                    {
                        SetScale(-Speed);
                    }
                    oldPosition1 = tempPosition1;
                    oldPosition2 = tempPosition2;
                }
            }
        }
        // The A and S keys give a desktop zoom of minus or plus 0.1 for each frame a key is held.
        if (Input.GetKey(KeyCode.A))
        {
            SetScale(-0.1f);

        }
        if (Input.GetKey(KeyCode.S))
        {
            SetScale(0.1f);

        }
        // Lifting every finger re-enables scrolling and resets the pinch, so the next pinch starts
        // by recording fresh positions.
        if (Input.touchCount == 0)
        {
            m_ScrollViewNormal.enabled = true;
            bTouch2Point = false;
        }
    }
    //计算缩放参数
    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        // Compares the Euclidean distance between the two touches before and after the move. An
        // equal distance counts as shrinking.
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    private void SetScale(float Speed)
    {
    }
    #endregion
}
