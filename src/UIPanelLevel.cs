/*
 * Static UI configuration. strPanelLevel is the record that UIMain keeps for each open panel.
 * UIPanelLevel is a lazily created singleton whose constructor fills three things: a table mapping
 * panel names to layers, a list of panels that must not be closed, and two lists of unit model
 * names for tutorial and normal levels. The list properties have setters that replace a whole list
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIMain.UIPanelJudge sets bIsClose when a close is first requested. A second close request for
/// the same key then does nothing, and UIPanelJudge still returns -1.
/// </summary>
public class strPanelLevel
{
    public bool bIsClose;
    public UIBase UIBase;
    /// <summary>
    /// This is the key that UIMain uses to match panels in ltOpenUI and ltCloseDex.
    /// </summary>
    public string strDex;
}
public class UIPanelLevel
{
    public static UIPanelLevel m_Level;
    /// <summary>
    /// Layers are numbered in declaration order, 0 to 5. dicPannelLevel stores these numbers as
    /// plain ints.
    /// </summary>
    public enum EUILayer
    {
        UILayer_Undefine = 0,			// 未定义
        UILayer_Backdrop,
        UILayer_SecondLv,				// UI层次位二级
        UILayer_FirstLv,				// UI层次位顶级
        UILayer_MessageBox,				// 层次为消息盒
        UILayer_Tops,					// 最顶层UI
    }

    private EUILayer m_Currentlayer;

    /// <summary>
    /// Maps each panel name to its EUILayer cast to int. It is public and can be changed after
    /// construction.
    /// </summary>
    public Dictionary<string, int> dicPannelLevel = new Dictionary<string, int>();

    //UI不能关闭的关卡
    private List<string> m_ltUISource = new List<string>();
    private List<string> ltUINoAction = new List<string>();
    //教学关卡加载的模型
    private List<string> ltTeachUnitPre = new List<string>();
    //普通关卡加载的模型   Ui中界面预设部分
    private List<string> ltPVEUnitPre = new List<string>();

    public List<string> LtPVEUnitPre
    {
        get { return ltPVEUnitPre; }
        set { ltPVEUnitPre = value; }
    }
    public List<string> LtTeachUnitPre
    {
        get { return ltTeachUnitPre; }
        set { ltTeachUnitPre = value; }
    }
    public List<string> LtUINoAction
    {
        get { return ltUINoAction; }
        set { ltUINoAction = value; }
    }
    public List<string> LtUISource
    {
        get { return m_ltUISource; }
        set { m_ltUISource = value; }
    }
    //Ui深度 默认将NGUI的深度设为-1000000;
    private static int m_nUIDeep = -1000000;

    /// <summary>
    /// Together with m_nUIDeep, this marks the depth range from -1000000 to 1000000.
    /// </summary>
    private static int MAX_UIDEEP = 1000000;
    //专门管理UI的队列
    private static int m_nUIQueue;
    /// <summary>
    /// UIDeapth returns this same dictionary, so callers change it in place.
    /// </summary>
    private Dictionary<string, UIQueue> m_UIDeapth = new Dictionary<string, UIQueue>();
    //标记队列容纳最大的UI节点
    private static int MAX_QUEUE = 10000 * 3;


    public Dictionary<string, UIQueue> UIDeapth
    {
        get { return m_UIDeapth; }
    }

    /// <summary>
    /// m_Level is public, so code can also assign it directly without going through this getter.
    /// </summary>
    public static UIPanelLevel Instance
    {
        get
        {
            if (m_Level == null)
            {
                m_Level = new UIPanelLevel();
            }
            return m_Level;
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated key, so each panel name may appear
    /// only once in this table.
    /// </summary>
    public UIPanelLevel()
    {
        //添加整个游戏中所有的UI深度
        dicPannelLevel.Add("LogInUI", (int)EUILayer.UILayer_Backdrop);
        dicPannelLevel.Add("TownUI", (int)EUILayer.UILayer_Backdrop);
        dicPannelLevel.Add("SystemCenterUI", (int)EUILayer.UILayer_Backdrop);
       
        dicPannelLevel.Add("ScienceUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("ArmsIntoUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("BarracksUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("LuckDraw", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("MailSystem", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("MagicMagicUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("HeroSystemUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("PVPRankHelp", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("TaskDescriptionUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("LoadingUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("PVEResultUI", (int)EUILayer.UILayer_SecondLv);
        dicPannelLevel.Add("PVPModeUI", (int)EUILayer.UILayer_SecondLv);

        dicPannelLevel.Add("HeroAttributeUI", (int)EUILayer.UILayer_FirstLv);
        dicPannelLevel.Add("SkillLearnUI", (int)EUILayer.UILayer_FirstLv);
        dicPannelLevel.Add("SystemSettingUI", (int)EUILayer.UILayer_FirstLv);

        dicPannelLevel.Add("UseDiamondConfirmationUI", (int)EUILayer.UILayer_Tops);
        //军备选择界面,关卡设置界面
        dicPannelLevel.Add("TownUI/SystemSetUI", (int)EUILayer.UILayer_SecondLv); 

        //添加不能关闭的UI
        ltUINoAction.Add("SystemCenterUI"); 
        ltUINoAction.Add("LogInUI");
        ltUINoAction.Add("LevelChooseUI");
      
        //Teach关卡ModelUnit
        LtTeachUnitPre.Add("UY01"); 
        LtTeachUnitPre.Add("UX05");
        LtTeachUnitPre.Add("UX06");
        LtTeachUnitPre.Add("UX07");
        LtTeachUnitPre.Add("UX08");
        LtTeachUnitPre.Add("UX09");
        LtTeachUnitPre.Add("UX10");
        LtTeachUnitPre.Add("UX11");
        LtTeachUnitPre.Add("UX12");
        LtTeachUnitPre.Add("UZ01");
        LtTeachUnitPre.Add("UZ00");
        LtTeachUnitPre.Add("UZ07");
        LtTeachUnitPre.Add("UA01"); //坦克(科技)
        //PVEModelUnit
        LtPVEUnitPre.Add("UZ13");                                                                   
        LtPVEUnitPre.Add("UZ12");
        LtPVEUnitPre.Add("UZ14");
        LtPVEUnitPre.Add("UZ09");
        LtPVEUnitPre.Add("UZ08");
        LtPVEUnitPre.Add("UZ07");
      
    }

}
